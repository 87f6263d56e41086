/*
 * On enable, hands Common.moveTolocal a 0.8 s target of local (0, 0, -3) along with Disable().
 * When stepped, Disable returns the effect to EffectManager's magicEffect list, parks it at (10,
 * 10) and deactivates it.
 */
using UnityEngine;
using System.Collections;

public class MagicEffect : MonoBehaviour
{

    public SpriteRenderer Render;
    Vector3 newpos;
    // Use this for initialization
    void OnEnable()
    {
        newpos = new Vector3(0, 0, -3f);
        Common.common.moveTolocal(gameObject, newpos, 0.8f, Disable());
    }


    IEnumerator Disable()
    {
        EffectManager.manager.magicEffect.Add(this);
        this.gameObject.transform.localPosition = new Vector3(10, 10, -3f);
        this.gameObject.SetActive(false);
        yield break;
    }
}
