/*
 * The play scene's effects: birds flying off the board (rescued to the target counter, or lost),
 * the hearts, the tornado countdown, the items' icons and animations, and short blasts shown at a
 * cell. Res.res.EffectPrefabs holds 0 boom, 1 lighting, 2 rocket fire, 3 fire, 4 bird and 5 the
 * magic effect.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class EffectManager : MonoBehaviour
{
    public static EffectManager manager;
    // 0 the super bird, 1 the hammer, 2 the rocket.
    public GameObject[] ItemAnimation;
    // 0 the charged super bird's glow.
    public GameObject[] Tesla;
    public List<MagicEffect> magicEffect = new List<MagicEffect>();
    public Transform MagicParent;
    public GameObject[] Hearts;
    public Text TargetText;
    public Text TornadoText;
    public SpriteRenderer ItemEffect;

    int tornadoCount;

    void Awake()
    {
        manager = this;
    }

    public void BirdFlying(Jewel jewel, bool lost)
    {
        jewel.BirdRender.gameObject.SetActive(false);
        GameObject bird = Instantiate(Res.res.EffectPrefabs[4]);
        bird.transform.position = jewel.transform.position;
        bird.SetActive(true);
        Vector3 target = lost ? jewel.transform.position + new Vector3(0, 6f, 0) : TargetText.transform.position;
        Common.common.moveEffectTo(bird, target, 8f, BirdArrived(bird, jewel, lost));
    }

    IEnumerator BirdArrived(GameObject bird, Jewel jewel, bool lost)
    {
        Destroy(bird);
        if (lost)
        {
            GameController.action.LifeDecrease();
            Destroy(jewel.gameObject);
            yield break;
        }
        GameController.action.Target++;
        TargetText.text = GameController.action.Target + "/" + Valuables.GAMETARGET;
        // Every third rescue charges the super bird.
        if (GameController.action.Target % 3 == 0)
        {
            GameController.action.ItemColliders[0].Amount = 1;
            Tesla[0].SetActive(true);
        }
        GameController.action.CheckWin();
    }

    // Hearts are numbered from 1 here, as GameController counts its lives down.
    public void DisableHeart(int n)
    {
        if (n > 0)
        {
            Hearts[n - 1].SetActive(false);
        }
    }

    // In the bonus round heart i goes and up to three ordinary jewels become power jewels.
    public void HeartBonus(int i)
    {
        Hearts[i].SetActive(false);
        List<Jewel> list = GribManager.manager.OrdinaryJewels();
        for (int k = 0; k < 3 && list.Count > 0; k++)
        {
            Jewel jewel = list[Random.Range(0, list.Count)];
            list.Remove(jewel);
            jewel.SetType(jewel.JewelType, Random.Range(0, 2) == 0 ? Valuables.JewelPower.BOOM : Valuables.JewelPower.LIGHTING);
        }
    }

    // Counts the steps to the next tornado, on levels that have one.
    public void SetTornadoText(bool reset)
    {
        if (GameController.action.Tornados.Count == 0)
        {
            return;
        }
        tornadoCount = reset ? 3 : tornadoCount - 1;
        TornadoText.gameObject.SetActive(true);
        TornadoText.text = tornadoCount.ToString();
        if (tornadoCount == 0)
        {
            StartCoroutine(IETornado());
        }
    }

    // Once the board has settled, input is held while the tornados turn.
    IEnumerator IETornado()
    {
        while (GameController.action.Doing != Valuables.Do.CLICK)
        {
            yield return null;
        }
        GameController.action.Doing = Valuables.Do.JEWELPROCESS;
        GameController.action.ExeAllTornado();
    }

    // The item's icon: returned untouched to the caller that drives it, else it flies back to its
    // slot when not used or vanishes when used.
    public SpriteRenderer ItemCancelEffect(Vector3 from, Valuables.Item item, bool isUsed, bool getOnly)
    {
        SpriteRenderer effect = Instantiate(ItemEffect, ItemEffect.transform.parent);
        effect.transform.position = from;
        if (getOnly)
        {
            return effect;
        }
        effect.sprite = item == Valuables.Item.SUPERBIRD ? Res.res.SuperBird : Res.res.ItemSprite[(int)item - 1];
        effect.gameObject.SetActive(true);
        if (isUsed)
        {
            StartCoroutine(IEDestroyItemEffect(effect.gameObject));
        }
        else
        {
            Common.common.moveEffectTo(effect.gameObject, GameController.action.ItemColliders[(int)item].transform.position, 8f, IEDestroyItemEffect(effect.gameObject));
        }
        return effect;
    }

    public IEnumerator IEDestroyItemEffect(GameObject obj)
    {
        obj.SetActive(false);
        Destroy(obj);
        yield break;
    }

    public void DisableSuperBird(bool isUsed)
    {
        GameController.action.Items[0].gameObject.SetActive(false);
        if (isUsed)
        {
            GameController.action.ItemColliders[0].Amount = 0;
            Tesla[0].SetActive(false);
        }
    }

    public void Boom(Vector2 cell)
    {
        Show(0, cell);
    }

    public void SetEffect(Vector2 cell)
    {
        Show(1, cell);
    }

    public void rocketfire(int x, int y)
    {
        Show(2, new Vector2(x, y));
    }

    // Fire runs along the row from the rocket's cell, toward dir.
    public void Fire1(int x, int y, int dir)
    {
        GameObject fire = Show(3, new Vector2(x, y));
        Common.common.moveTolocal(fire, new Vector3((dir < 0 ? 0 : GribManager.manager.mapSizeX - 1) * 0.59f, y * 0.59f, -3f), 0.4f, null);
    }

    GameObject Show(int effect, Vector2 cell)
    {
        GameObject obj = Instantiate(Res.res.EffectPrefabs[effect], GribManager.manager.Parent[(int)Valuables.Parent.Bg]);
        obj.transform.localPosition = new Vector3(cell.x * 0.59f, cell.y * 0.59f, -3f);
        obj.SetActive(true);
        Destroy(obj, 0.5f);
        return obj;
    }

    public void SpawnMagicEffect(int type, Jewel jewel, Vector2 target)
    {
        MagicParent.localPosition = new Vector3(target.x, target.y, 0f);
        MagicEffect effect;
        if (magicEffect.Count > 0)
        {
            effect = magicEffect[0];
            magicEffect.RemoveAt(0);
        }
        else
        {
            effect = Instantiate(Res.res.EffectPrefabs[5], MagicParent).GetComponent<MagicEffect>();
        }
        effect.transform.position = jewel.transform.position;
        effect.Render.sprite = Res.res.jewelSprites[type];
        effect.gameObject.SetActive(true);
    }
}
