/*
 * On enable, places the bird at local x -1 on row Targety (scaled by 0.59). It then hands
 * Common.moveTolocal a 1.2 s move to x 5.12 with disable(), which parks the bird at (-1, -1) and
 * deactivates it.
 */
using UnityEngine;
using System.Collections.Generic;

public class SuperBird : MonoBehaviour
{
    public float Targety;

    // Use this for initialization
    void OnEnable()
    {
        gameObject.transform.localPosition = new Vector3(-1, Targety * 0.59f, -3);
        Common.common.moveTolocal(gameObject, new Vector3(5.12f, Targety * 0.59f, transform.localPosition.z), 1.2f, disable());
    }

    System.Collections.IEnumerator disable()
    {
        this.gameObject.transform.localPosition = new Vector3(-1, -1, -3);
        this.gameObject.SetActive(false);
        yield break;
    }

}
