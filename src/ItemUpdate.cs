/*
 * Makes an item cursor follow the pointer in world space at z -5.1. Enabling it sets ITEMUSING and
 * plays a sound. Non-hammer items sit 0.32 units above the pointer, and disabling the cursor
 * shifts it 10 units on x and y.
 */
using UnityEngine;

public class ItemUpdate : MonoBehaviour
{

    public Valuables.Item Type;
    private Vector3 mousepos;
    private Vector3 newpos;
    void OnEnable()
    {
        GameController.action.gameState = Valuables.GameState.ITEMUSING;
        SoundController.Sound.Play((int)SoundEffectType.Usinge);
    }
    void Update()
    {
        mousepos= Camera.main.ScreenToWorldPoint(Input.mousePosition);
        if (Type == Valuables.Item.HAMMER)
        {
            newpos = new Vector3(mousepos.x, mousepos.y, -5.1f);
        }
        else
        {
            newpos = new Vector3(mousepos.x, mousepos.y + 0.32f, -5.1f);
        }
        transform.position = newpos;
    }

    void OnDisable()
    {
        transform.position += new Vector3(10.0f, 10.0f, 0);
    }
}
