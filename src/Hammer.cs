/*
 * Passes the stored grid cell to GameController.action.HammerExe, and HammerEnding deactivates the
 * object.
 */
using UnityEngine;

public class Hammer : MonoBehaviour {

    public int x;
    public int y;

    public void HammerActive()
    {
        GameController.action.HammerExe(x, y);
    }

    public void HammerEnding()
    {
        gameObject.SetActive(false);
    }
}
