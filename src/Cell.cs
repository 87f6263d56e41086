/*
 * One slot of the board. CellEffectType is 0 for a plain cell and 1 for a frozen one; a frozen
 * cell thaws when the jewel on it is destroyed. Effect is the item preview highlight, and the
 * tutorial brings a cell in front of its dark panel.
 */
using UnityEngine;

public class Cell : MonoBehaviour
{
    public Vector2 CellPosition;
    public int CellEffectType;
    public SpriteRenderer Render;
    public GameObject Effect;

    public void RunAnimation()
    {
        Effect.SetActive(true);
    }

    public void StopAnimation()
    {
        Effect.SetActive(false);
    }

    public void FreezeCell()
    {
        CellEffectType = 1;
        Render.sprite = Res.res.FzBoomSprites[0];
    }

    public void Thaw()
    {
        CellEffectType = 0;
        Render.sprite = Res.res.CellSprites[0];
    }

    public void EnableHelp()
    {
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -6f);
    }

    public void DisableHelp()
    {
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0.1f);
    }
}
