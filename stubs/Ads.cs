// Ad stand-ins (no ad network): Ads shows interstitials and GameServices hides the banner by
// printing what the network would show.
using UnityEngine;

public class Ads : MonoBehaviour
{
    public static Ads ads;

    void Awake()
    {
        ads = this;
        DontDestroyOnLoad(gameObject);
    }

    public void ShowFullAds(bool secondKind)
    {
        Debug.Log("Ad stand-in: interstitial of the " + (secondKind ? "second" : "first") + " kind");
    }
}

public class GameServices : MonoBehaviour
{
    public static GameServices service;

    void Awake()
    {
        service = this;
        DontDestroyOnLoad(gameObject);
    }

    public void HideBanner()
    {
        Debug.Log("Ad stand-in: banner hidden");
    }
}
