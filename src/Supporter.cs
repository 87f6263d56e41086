/*
 * Finds and displays a playable swap as a hint. A coroutine counts cd down while the game is
 * PLAYING. When cd expires, it scans for the first jewel whose neighbour swap makes a line of
 * three, caches the pair in jewelAvailable and shows two markers over it; the suggestion sound
 * plays at the next expiry. ismoremove records whether any move exists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Supporter : MonoBehaviour
{

    public static Supporter sp;
    public bool ismoremove;
    public Jewel[] jewelAvailable;
    public GameObject[] ObjRender;
    /// <summary>
    /// Seconds left before the next hint, counted down only while PLAYING. reset(bool) restores it
    /// to 5, and reset(float) sets it to 5 plus a bonus.
    /// </summary>
    public float cd = 5;
    /// <summary>
    /// Stops the sound and Show from repeating every frame after the cached hint has been shown;
    /// reset(bool) clears it.
    /// </summary>
    bool isReset = false;
    Jewel obj;
    Jewel obj1;
    float depth;
    Jewel jewelTmp;
    List<Jewel> jewelList;
    void Awake()
    {
        sp = this;
        jewelAvailable = new Jewel[2];
    }



    /// <summary>
    /// After a 5 s delay, this loop runs once per frame. If cd has expired and no pair is cached,
    /// it scans with the markers shown and restarts a 5 s countdown. If a pair is cached, it plays
    /// the sound and shows the hint once.
    /// </summary>
    IEnumerator Start()
    {
        yield return new WaitForSeconds(5);
        while (true)
        {
            if (GameController.action.gameState == Valuables.GameState.PLAYING && cd > 0)
            {
                cd -= Time.deltaTime;
            }
            else
            {
                if (GameController.action.gameState == Valuables.GameState.PLAYING)
                {
                    if (jewelAvailable[0] == null)
                    {
                        
                        GetSupport(true);
                        cd = 5;

                    }
                    else
                    {
                        if (!isReset)
                        {

                            SoundController.Sound.Suggestion();
                            Show();
                            isReset = true;
                        }
                    }
                }
            }

            yield return null;
        }
    }


    /// <summary>
    /// Every 0.5 s it refreshes the pair and plays it through RuleChecker while the state is
    /// PLAYING and Doing is NULL. It also restarts after LOSE and clears PREPARE.
    /// </summary>
    IEnumerator AutoPlay()
    {
        while (true)
        {
            if (GameController.action.gameState == Valuables.GameState.PLAYING && GameController.action.Doing == Valuables.Do.NULL)
            {
                GetSupport(false);
                GameController.action.RuleChecker(jewelAvailable[0], jewelAvailable[1]);

            }
            else if (GameController.action.gameState == Valuables.GameState.LOSE || GameController.action.gameState == Valuables.GameState.LOSE)
            {
                GPButtonController.buttoncontroller.Restart();
            }
            else if (GameController.action.gameState == Valuables.GameState.PREPARE)
            {
                GameController.action.RemovePrepare();
            }
            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// Scans x from 0 upward, and within each column y from 0 upward, and stops at the first hit.
    /// On WIN or LOSE no scan runs, the cached pair is kept and ismoremove is set true. If nothing
    /// is found, both slots stay null and ismoremove is false.
    /// </summary>
    public void GetSupport(bool show)
    {
        if (GameController.action.gameState != Valuables.GameState.LOSE && GameController.action.gameState != Valuables.GameState.WIN)
        {
            jewelAvailable[0] = null; jewelAvailable[1] = null;
            for (int x = 0; x < GribManager.manager.mapSizeX; x++)
            {
                for (int y = 0; y < GribManager.manager.mapSizeY; y++)
                {
                    obj = jewelPosCheck(x, y);

                    if (obj != null)
                    {
                        obj1 = MoveChecker(obj);
                        if (obj1 != null)
                        {
                            jewelAvailable[0] = obj;
                            jewelAvailable[1] = obj1;
                            ismoremove = true;
                            if (show)
                            {
                                Show();
                            }
                            return;
                        }

                    }
                }
            }
            ismoremove = false;
        }
        else
        {
            ismoremove = true;
        }
    }


    /// <summary>
    /// Markers sit at z -1 normally and at z -6.2 while Help is alive. In Unity a destroyed Help
    /// compares equal to null, so the depth returns to -1 once the tutorial ends.
    /// </summary>
    private void Show()
    {
        if (Help.help == null)
        {
            depth = -1;
        }
        else
        {
            depth = -6.2f;
        }
        ObjRender[0].transform.localPosition = new Vector3(jewelAvailable[0].transform.localPosition.x, jewelAvailable[0].transform.localPosition.y, depth);
        ObjRender[1].transform.localPosition = new Vector3(jewelAvailable[1].transform.localPosition.x, jewelAvailable[1].transform.localPosition.y, depth);
        ObjRender[0].SetActive(true);
        ObjRender[1].SetActive(true);
    }
    public void ShowSPHelp()
    {
        Show();
    }

    /// <summary>
    /// Tries the neighbours in the order x+1, x-1, y+1, y-1 and returns the first one that
    /// completes a line. Only jewel moving onto the neighbour is tested; the reverse swap is
    /// covered when that neighbour is itself scanned.
    /// </summary>
    private Jewel MoveChecker(Jewel jewel)
    {
        int x = (int)jewel.JewelPosition.x;
        int y = (int)jewel.JewelPosition.y;
        if (PosCheck(x + 1, y))
        {
            if ((jewelTmp = jewelPosCheck(x + 1, y)) != null)
            {
                if (JewelMoveChecker(jewel, jewelTmp))
                {
                    return jewelTmp;
                }
            }
        }
        if (PosCheck(x - 1, y))
        {
            if ((jewelTmp = jewelPosCheck(x - 1, y)) != null)
            {
                if (JewelMoveChecker(jewel, jewelTmp))
                {
                    return jewelTmp;
                }

            }
        }
        if (PosCheck(x, y + 1))
        {
            if ((jewelTmp = jewelPosCheck(x, y + 1)) != null)
            {
                if (JewelMoveChecker(jewel, jewelTmp))
                {
                    return jewelTmp;
                }

            }
        }
        if (PosCheck(x, y - 1))
        {
            if ((jewelTmp = jewelPosCheck(x, y - 1)) != null)
            {
                if (JewelMoveChecker(jewel, jewelTmp))
                {
                    return jewelTmp;
                }

            }
        }
        return null;
    }

    private bool PosCheck(int x, int y)
    {
        if (x >= 0 && x < GribManager.manager.mapSizeX && y >= 0 && y < GribManager.manager.mapSizeY)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// A cell qualifies only if it holds a jewel not marked isDestroy and its cell effect type is
    /// 0.
    /// </summary>
    private Jewel jewelPosCheck(int x, int y)
    {
        if (GribManager.manager.Jewels[x, y] != null && !GribManager.manager.Jewels[x, y].isDestroy && GribManager.manager.Cells[x + y * 8].CellEffectType == 0)
        {
            return GribManager.manager.Jewels[x, y];
        }
        return null;
    }

    /// <summary>
    /// Passes jewel2's cell together with jewel1's position and type to Process. The returned list
    /// plus jewel1 must reach three, so two returned jewels give a count of 3, which is a valid
    /// move.
    /// </summary>
    private bool JewelMoveChecker(Jewel jewel1, Jewel jewel2)
    {
        bool equal = false;
        jewelList = GameController.action.Process((int)jewel2.JewelPosition.x, (int)jewel2.JewelPosition.y, jewel1.JewelPosition, jewel1.JewelType, ref equal);
        jewelList.Add(jewel1);
        if (jewelList.Count >= 3)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Passing true drops the cached pair, so the next expiry rescans. Either way the countdown,
    /// markers and isReset start over.
    /// </summary>
    public void reset(bool isnull)
    {
        if (isnull)
        {
            jewelAvailable[0] = null;
            jewelAvailable[1] = null;
        }
        cd = 5;
        DisableSP();
        isReset = false;
    }
    /// <summary>
    /// Only lengthens the current countdown; the markers and isReset are left as they are.
    /// </summary>
    public void reset(float bonus)
    {
        cd = 5 + bonus;
    }


    public void DisableSP()
    {
        ObjRender[0].SetActive(false);
        ObjRender[1].SetActive(false);
        ObjRender[0].transform.localPosition = new Vector3(ObjRender[0].transform.localPosition.x, ObjRender[0].transform.localPosition.y, -1);
        ObjRender[1].transform.localPosition = new Vector3(ObjRender[1].transform.localPosition.x, ObjRender[1].transform.localPosition.y, -1);
    }
}
