/*
 * Makes the chosen level the one being played and opens the play scene.
 */
using UnityEngine;

public class Preload : MonoBehaviour
{
    public static Player map;

    void Start()
    {
        PLayerInfo.MapPlayer = map;
        Application.LoadLevel(Valuables.SCENE_PLAY);
    }
}
