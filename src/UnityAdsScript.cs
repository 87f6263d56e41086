/*
 * Shows a Unity Ads rewarded video on request and grants a reward only when the video is watched
 * to the end. showRewardAd stores the chosen option in a field and registers AdCallbackhandler as
 * the result callback. The callback later reads that field to pick the reward, writes new totals
 * to PlayerPrefs, refreshes the coin text through GameController.action and opens the matching
 * popup. Skipped or failed results grant nothing.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
public class UnityAdsScript : MonoBehaviour
{

    //ads id
    [SerializeField]
    string iosGameId;

    [SerializeField]
    string androidGameId;

    [SerializeField]
    bool enableTestMode;
    /// <summary>
    /// Holds the choice from the latest showRewardAd call, so a second call before the first video
    /// ends changes which reward is granted.
    /// </summary>
    int option;
    void Start()
    {
        string gameId = null;
#if UNITY_IOS
        gameId = iosGameId;
#else
        gameId = androidGameId;
#endif
        Advertisement.Initialize(gameId);
    }

    public void showRewardAd(int _option)
    {
        Debug.Log("show ads");
        option = _option;
        ShowOptions showOptions = new ShowOptions();
        showOptions.resultCallback = AdCallbackhandler;

        // If no video is ready, nothing is shown and no callback runs, though the option has
        // already been overwritten.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            Advertisement.Show("rewardedVideo", showOptions);
        }
    }

    void AdCallbackhandler(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Skipped:
                break;
            case ShowResult.Failed:
                break;
            case ShowResult.Finished:
                // For example, with option 0 a stored 25 coins becomes 35 and the label shows 35,
                // while option 2 would make it 75; any other option grants nothing.
                switch (option)
                {
                    case 0:
                        PlayerPrefs.SetInt("coins", 10 + PlayerPrefs.GetInt("coins", 0));
                        GameController.action.textCoins.GetComponent<Text>().text = "" + PlayerPrefs.GetInt("coins", 0);
                        PopUp.instance.OpenPopUp(0);
                        break;
                    case 1:
                        PlayerPrefs.SetInt(Valuables.KEYITEM[0], 1 + PlayerPrefs.GetInt(Valuables.KEYITEM[0]));
                        PlayerPrefs.SetInt(Valuables.KEYITEM[1], 1 + PlayerPrefs.GetInt(Valuables.KEYITEM[1]));
                        PlayerPrefs.SetInt(Valuables.KEYITEM[2], 1 + PlayerPrefs.GetInt(Valuables.KEYITEM[2]));
                        PlayerPrefs.SetInt(Valuables.KEYITEM[3], 1 + PlayerPrefs.GetInt(Valuables.KEYITEM[3]));
                        GameController.action.GetPlayerItem();
                        PopUp.instance.OpenPopUp(1);
                        
                        break;
                    case 2:
                        GameController.action.UnLockNextLevel();
                        PopUp.instance.OpenPopUp(2);
                        PlayerPrefs.SetInt("coins", 50 + PlayerPrefs.GetInt("coins", 0));
                        GameController.action.textCoins.GetComponent<Text>().text = "" + PlayerPrefs.GetInt("coins", 0);
                        break;
                }
                break;
        }
    }


   
}
