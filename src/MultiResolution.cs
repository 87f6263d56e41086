/*
 * Widens the object's x scale to the screen against a 480x854 base. setScale multiplies
 * localScale.x by Screen.width / (480/854 * Screen.height), so a 1080x2160 screen gives about
 * 0.89, and repeated calls compound.
 */
using UnityEngine;


public class MultiResolution : MonoBehaviour
{
    static float BASE_WIDTH = 480f;
    static float BASE_HEIGHT = 854f;

    private Transform m_transform;
    private float baseRatio;
    private float percentScale;

    // Use this for initialization
    void Start()
    {
        m_transform = transform;
    }

    void setScale()
    {
        baseRatio = BASE_WIDTH / BASE_HEIGHT * Screen.height;
        percentScale = Screen.width / baseRatio;
        m_transform.localScale = new Vector3(m_transform.localScale.x * percentScale, m_transform.localScale.y, 1);
    }
}
