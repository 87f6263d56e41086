/*
 * Manages one pop-up holder with three panels. Start records the first instance in the static
 * field and closes everything. OpenPopUp activates the holder plus the coins panel for 0, the
 * boosters panel for 1 or the level-unlocked panel for 2; any other number shows the holder alone.
 * CloseButton hides all of them.
 */
using UnityEngine;

public class PopUp : MonoBehaviour
{
    public static PopUp instance;
    public GameObject coins;
    public GameObject boosters;
    public GameObject levelUnlocked;

    void Start()
    {
        if(instance== null)
        {
            instance = this;
        }
        CloseButton();
    }

    public void OpenPopUp(int _number)
    {
        this.gameObject.SetActive(true);
        switch (_number)
        {
            case 0:
                coins.SetActive(true);
                break;
            case 1:
                boosters.SetActive(true);
                break;
            case 2:
                levelUnlocked.SetActive(true);
                break;
        }
    }

    public void CloseButton()
    {
        coins.SetActive(false);
        boosters.SetActive(false);
        levelUnlocked.SetActive(false);
        this.gameObject.SetActive(false);
    }
}
