/*
 * Loads the levels' progress when the level map opens; level i + 1 is MyData[i].
 */
using UnityEngine;

public class DataLoader : MonoBehaviour
{
    public static Player[] MyData;

    void Awake()
    {
        MyData = new PlayerUtils().Load();
    }
}
