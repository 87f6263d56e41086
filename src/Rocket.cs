/*
 * Flies a rocket up column x. On enable it starts at local y -1 and lerps over 0.8 s to the top
 * row. It then plays a sound, calls Fire1 at the top cell with directions -1 and 1, and
 * deactivates.
 */
using UnityEngine;
using System.Collections;

public class Rocket : MonoBehaviour
{

    public int x;

    void OnEnable()
    {
        // Grid coordinates are scaled by 0.59 in local space, so column 3 starts at x 1.77.
        transform.localPosition = new Vector3(x*0.59f, -1, -3);
        StartCoroutine(RocketMoving(new Vector3(x* 0.59f, (GribManager.manager.mapSizeY - 1) *0.59f - 0.1f, -3), 0.8f));
    }

    IEnumerator RocketMoving(Vector3 _endLocalposition, float _time)
    {
        Vector3 _startLocalposition = transform.localPosition;
        float percentageComplete = 0.0f;
        float timePassed = 0.0f;
        while (Vector2.Distance(_startLocalposition, _endLocalposition) > 0.05f && timePassed < _time)
        {
            timePassed += Time.deltaTime;
            percentageComplete = timePassed / _time;
            transform.localPosition = Vector3.Lerp(_startLocalposition, _endLocalposition, percentageComplete);
            yield return null;
        }
        // Snaps to the end position, because the loop can stop on time just short of it.
        transform.localPosition = _endLocalposition;
        SoundController.Sound.Play((int)SoundEffectType.RocketFire);
        EffectManager.manager.Fire1(x, GribManager.manager.mapSizeY - 1, -1);
        EffectManager.manager.Fire1(x, GribManager.manager.mapSizeY - 1, 1);
        gameObject.SetActive(false);
    }
}
