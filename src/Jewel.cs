/*
 * One jewel of the board: its cell, colour type, power, and the bird it may carry (a child shows
 * it). Moving writes the jewel into its new cell at once; on landing it checks for lines, and the
 * last jewel of a drop gives input back. JewelDestroy scores, thaws the cell, rescues the bird and
 * fires the power. The virus (type VIRUS) has three lives and only the hammer hurts it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Jewel : MonoBehaviour
{
    public Vector2 JewelPosition;
    public int JewelType;
    public Valuables.JewelPower JewelPower;
    public bool isDestroy;
    public bool isMove;
    public int birdType;
    public SpriteRenderer Render;
    public Animator RenderAnimator;
    public SpriteRenderer BirdRender;

    const float MoveTime = 0.3f;
    int virusLife = 3;

    public void SetType(int type, Valuables.JewelPower power)
    {
        JewelType = type;
        JewelPower = power;
        if (type >= (int)Valuables.JewelType.VIRUS)
        {
            return;
        }
        switch (power)
        {
            case Valuables.JewelPower.BOOM:
                Render.sprite = Res.res.BoomPowerSprite[type];
                break;
            case Valuables.JewelPower.LIGHTING:
                Render.sprite = Res.res.LightPowerSprite[type];
                break;
            default:
                Render.sprite = Res.res.jewelSprites[type];
                break;
        }
    }

    public void SetBird(Valuables.Bird bird)
    {
        birdType = (int)bird;
        BirdRender.gameObject.SetActive(bird == Valuables.Bird.Normal || bird == Valuables.Bird.Cry);
        BirdRender.sprite = bird == Valuables.Bird.Cry ? Res.res.BirdCrySprites[0] : Res.res.BirdSprites[0];
    }

    public bool HasBird()
    {
        return birdType == (int)Valuables.Bird.Normal || birdType == (int)Valuables.Bird.Cry;
    }

    // A colour jewel with no power, standing still.
    public bool IsOrdinary()
    {
        return JewelType < (int)Valuables.JewelType.MAGIC && JewelPower == Valuables.JewelPower.NOPOWER && !isDestroy && !isMove;
    }

    // Drops, tornados and the virus's jump: the jewel takes its new cell now and lands later.
    public void MoveTo(int x, int y)
    {
        GribManager.manager.Jewels[x, y] = this;
        JewelPosition = new Vector2(x, y);
        isMove = true;
        GameController.action.lastJewel = this;
        Common.common.moveTolocal(gameObject, JewelPosition * 0.59f, MoveTime, Landed());
    }

    IEnumerator Landed()
    {
        isMove = false;
        if (!isDestroy)
        {
            GameController.action.RuleChecker(this);
        }
        // Any destruction on the way cleared lastJewel: the drop it starts gives input back.
        if (ReferenceEquals(GameController.action.lastJewel, this))
        {
            GameController.action.EnableClick(this);
        }
        yield break;
    }

    // The bounce of a swap that makes no line.
    public void Back(Vector2 otherCell)
    {
        Common.common.moveTolocal(gameObject, otherCell * 0.59f, 0.16f, BackHome());
    }

    IEnumerator BackHome()
    {
        Common.common.moveTolocal(gameObject, JewelPosition * 0.59f, 0.16f, null);
        yield break;
    }

    // byItem and the last flag are the callers' to pass: a destruction is the same either way.
    public void JewelDestroy(int score, bool byItem, bool flag)
    {
        if (Destroying(score))
        {
            Vanish();
        }
    }

    // Flies into regpos, where the new power jewel appears, then goes.
    public void JewelDestroy(Vector2 regpos, int score, bool flag)
    {
        if (Destroying(score))
        {
            Common.common.moveTolocal(gameObject, regpos * 0.59f, 0.2f, null);
            Vanish();
        }
    }

    bool Destroying(int score)
    {
        if (isDestroy)
        {
            return false;
        }
        isDestroy = true;
        GameController.action.lastJewel = null;
        GameController.action.Score += score;
        int x = (int)JewelPosition.x;
        int y = (int)JewelPosition.y;
        Cell cell = GribManager.manager.Cells[x + y * 8];
        if (cell.CellEffectType != 0)
        {
            cell.Thaw();
        }
        if (HasBird())
        {
            EffectManager.manager.BirdFlying(this, false);
        }
        if (JewelPower == Valuables.JewelPower.BOOM)
        {
            GameController.action.BoomPower(x, y);
        }
        else if (JewelPower == Valuables.JewelPower.LIGHTING)
        {
            GameController.action.LightingPower(x, y, false);
        }
        return true;
    }

    void Vanish()
    {
        RenderAnimator.Play("Destroy");
        Destroy(gameObject, 0.3f);
    }

    // Off the board without effects, when its bird escapes; the next drop fills the cell.
    public void remove()
    {
        isDestroy = true;
        GribManager.manager.Jewels[(int)JewelPosition.x, (int)JewelPosition.y] = null;
    }

    public void TornadoMoving(int axis)
    {
        int x = (int)JewelPosition.x;
        int y = (int)JewelPosition.y;
        switch ((Valuables.PieceLocation)axis)
        {
            case Valuables.PieceLocation.Left:
                x--;
                break;
            case Valuables.PieceLocation.Down:
                y--;
                break;
            case Valuables.PieceLocation.Up:
                y++;
                break;
            default:
                x++;
                break;
        }
        MoveTo(x, y);
    }

    // The tutorial brings its jewels in front of the dark panel; the swap pair also plays a hint.
    public void EnableHelp(bool isSwapPair)
    {
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -6.1f);
        RenderAnimator.Play(isSwapPair ? "Help" : "Idle");
    }

    public void DisableHelp()
    {
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0f);
        RenderAnimator.Play("Idle");
    }

    // Says whether the virus still lives; at its last life it is destroyed.
    public bool VirusLifeDecrease()
    {
        virusLife--;
        if (virusLife > 0)
        {
            return true;
        }
        JewelDestroy(10, true, false);
        return false;
    }

    // Swaps places with a random ordinary jewel and freezes the 3 x 3 where it lands.
    public void VirusJump()
    {
        List<Jewel> list = GribManager.manager.OrdinaryJewels();
        if (list.Count == 0)
        {
            return;
        }
        Jewel other = list[Random.Range(0, list.Count)];
        int x = (int)other.JewelPosition.x;
        int y = (int)other.JewelPosition.y;
        other.MoveTo((int)JewelPosition.x, (int)JewelPosition.y);
        MoveTo(x, y);
        GameController.action.FzBoomPower(x, y);
    }
}
