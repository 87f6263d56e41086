/*
 * The level map. LevelClick is the level buttons' handler: a locked level does nothing, any other
 * is remembered and played through the preload scene.
 */
using UnityEngine;

public class CameraMovement : MonoBehaviour
{
    public static int StarPointMoveIndex;

    public void LevelClick(int level)
    {
        Player p = DataLoader.MyData[level - 1];
        if (p.Locked)
        {
            return;
        }
        Preload.map = p;
        PlayerPrefs.SetInt("LASTINDEX", level - 1);
        Application.LoadLevel(Valuables.SCENE_PRELOAD);
    }
}
