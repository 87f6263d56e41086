/*
 * Shared movement: moveTolocal moves an object's local position to a target over a time, and
 * moveEffectTo moves its world position at a speed; each then starts the next step, if any.
 */
using UnityEngine;
using System.Collections;

public class Common : MonoBehaviour
{
    public static Common common;

    void Awake()
    {
        common = this;
    }

    public void moveTolocal(GameObject obj, Vector3 localTarget, float time, IEnumerator next)
    {
        StartCoroutine(IEMoveToLocal(obj, localTarget, time, next));
    }

    IEnumerator IEMoveToLocal(GameObject obj, Vector3 target, float time, IEnumerator next)
    {
        Vector3 start = obj.transform.localPosition;
        float passed = 0f;
        while (passed < time)
        {
            yield return null;
            passed += Time.deltaTime;
            // An object destroyed on the way stops moving; the next step still runs.
            if (obj != null)
            {
                obj.transform.localPosition = Vector3.Lerp(start, target, passed / time);
            }
        }
        if (next != null)
        {
            StartCoroutine(next);
        }
    }

    public void moveEffectTo(GameObject obj, Vector3 target, float speed, IEnumerator next)
    {
        StartCoroutine(IEMoveEffectTo(obj, target, speed, next));
    }

    IEnumerator IEMoveEffectTo(GameObject obj, Vector3 target, float speed, IEnumerator next)
    {
        while (obj != null && obj.transform.position != target)
        {
            yield return null;
            if (obj != null)
            {
                obj.transform.position = Vector3.MoveTowards(obj.transform.position, target, speed * Time.deltaTime);
            }
        }
        if (next != null)
        {
            StartCoroutine(next);
        }
    }
}
