/*
 * Runs one level of a match-three board. Start loads the level, then an intro sequence plays, and
 * after that Update reads mouse input either to swap adjacent jewels or to aim a selected item. A
 * swap is judged by Process, which scans the shared GribManager.manager.Jewels grid outward in
 * four directions for same-type runs. Matches flow through ListProcess and DestroyList, which
 * destroy jewels, spawn power jewels for bigger matches and schedule one debounced Dropall refill.
 * The Doing field gates input: it is JEWELPROCESS while jewels resolve and returns to CLICK
 * through EnableClick. Item aiming fills cacheCell, which BoomPower and MagicPower then use in
 * place of their default area.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

using System;

/// <summary>
/// Other components reach the running instance through the static action field, which Awake sets.
/// If more than one instance wakes, the last one to wake is the one stored.
/// </summary>
public class GameController : MonoBehaviour
{
    public static GameController action;
    public Valuables.GameState gameState;
    public Valuables.Do Doing;
    public static int Level;
    /// <summary>
    /// CheckWin compares Target with Valuables.GAMETARGET. This class never changes Target, so it
    /// must be raised from outside.
    /// </summary>
    public int Target;
    public int Score;
    /// <summary>
    /// Awake resets this field to 0. WinTime declares its own local bool named turn, which hides
    /// this field inside that coroutine.
    /// </summary>
    public int turn;

    /// <summary>
    /// Pointer is the jewel pressed at the start of a drag. NextPointer is the jewel currently
    /// under the finger. PrePointer is the last object highlighted while aiming an item, so
    /// CellEffectUpdate can tell when the target changes.
    /// </summary>
    private GameObject Pointer;
    private GameObject NextPointer;
    private GameObject PrePointer;
    private bool isNext;

    private Jewel mJewel;
    private Jewel mJewel1;
    private Jewel j;

    private Vector2 pointerPos;
    private Collider2D col2d;

    private List<Jewel> listTmp;
    private List<Jewel> tmpList1;
    private List<Jewel> tmpList2;
    private List<Jewel> list1;

    /// <summary>
    /// HammerExe uses this jewel for virus hits, not the jewel found at the tapped cell.
    /// </summary>
    public Jewel Virus;
    /// <summary>
    /// Rule increments this once for each swap that produces a match, then passes it to
    /// GribManager.manager.AddBird through birdMoving.
    /// </summary>
    public int StepCount;
    /// <summary>
    /// This is true while a Dropall countdown is running. WaitToDrop checks it so that only one
    /// countdown is active; later calls extend the countdown instead of starting another.
    /// </summary>
    bool iswait = false;

    int Energy;
    public int jewelcount;
    /// <summary>
    /// Indexed by the integer value of Valuables.Item. GetPlayerItem and DecreaseItem pair
    /// ItemColliders[k] with Valuables.KEYITEM[k - 1].
    /// </summary>
    public GameItem[] ItemColliders;
    /// <summary>
    /// Index order follows CollectItem: 0 SUPERBIRD, 1 HAMMER, 2 BOOM, 3 SPIRAL, 4 ROCKET.
    /// DeactiveItem uses the same slots.
    /// </summary>
    public ItemUpdate[] Items;
    /// <summary>
    /// UIItem[4] is the marker placed over the pressed jewel in TouchProcess. SetPlayerItem also
    /// treats UIItem[type - 1] as an item slot whose first child shows the count.
    /// </summary>
    public GameObject[] UIItem;
    public ItemUpdate CurrentItem;

    public Jewel lastJewel;

    public List<Tornado> Tornados;

    public GraphicRaycaster Raycaster;

    public GameObject BlackPanel;
    public GameObject buyPanelBomb;
    public GameObject buyPanelRocket;
    public GameObject buyPanelHammer;
    public GameObject buyPanelSpiral;
    public GameObject buyPanelCoins;
    public GameObject coinDisplay;

    /// <summary>
    /// This is false while an item buy panel is open. Update then ignores board and item input, and
    /// Escape closes the panels and sets it back to true.
    /// </summary>
    public bool isClickableBottomBar;

    public GameObject textCoins;

    private int currentLevel;

    /// <summary>
    /// Intro state. 0 shows the tap prompt and 1 waits for a tap. 2 hides the panel and moves the
    /// board. 3 destroys the intro object and builds the jewels.
    /// </summary>
    int PrepareStep;


    public bool checkNomore;
    private GameObject PointerItem;

    private Jewel jewelItemPointer;
    private Vector2 CurPos;

    /// <summary>
    /// LifeDecrease() activates the entry at the lowered lifefake index. WinTime activates entry 3.
    /// </summary>
    public GameObject[] LifeFakeObj;

    private List<Jewel> tornadocontent;
    public GameObject BotUI;
    public GameObject BotCollider;
    public GameObject ScreenObj;
    private static Dictionary<string, int> bv;
    /// <summary>
    /// Seconds left before Dropall drops and refills the board. Dropall counts it down, and
    /// WaitToDrop may reset it while the countdown runs.
    /// </summary>
    private float dropwait = 0.5f;
    /// <summary>
    /// Life is the real life count, checked for game over and spent as bonus in WinTime. lifefake
    /// only drives the heart display, and LifeDecrease() lowers it on its own path.
    /// </summary>
    private int Life = 3;
    public bool clickenable = true;
    private int lifefake = 3;



    /// <summary>
    /// Setting Time.timeScale to 1 makes the WaitForSeconds delays and Time.deltaTime countdowns in
    /// this class run at normal speed, whatever value was left before the scene loaded.
    /// </summary>
    void Awake()
    {
        action = this;
        turn = 0;
        Score = 0;
        Time.timeScale = 1f;
    }

    /// <summary>
    /// Item counts are read before MapReader builds the level. PrepareStep is still 0 at this
    /// point, so the first intro callback lands in case 0.
    /// </summary>
    void Start()
    {
        textCoins.GetComponent<Text>().text = "" + PlayerPrefs.GetInt("coins", 0);
        isClickableBottomBar = true;
        Res.res.BG.sprite = Res.res.BGSprite[PLayerInfo.MapPlayer.Background];
        MusicController.Music.BG_play();

        gameState = Valuables.GameState.PREPARE;
        GetPlayerItem();
        GribManager.manager.MapReader(PLayerInfo.MapPlayer.Level);
        currentLevel = PLayerInfo.MapPlayer.Level;
        CheckStartGame();
    }
    //kiem tra bat dau game chua
    void CheckStartGame()
    {
        StartGame();
    }

    //bat dau game
    public void StartGame()
    {
        // The argument IEPrepareStep(PrepareStep) is evaluated now. The coroutine handed to
        // moveTolocal therefore carries the step value from the moment of this call, not from when
        // the move finishes.
        Common.common.moveTolocal(GribManager.manager.Parent[(int)Valuables.Parent.IB].gameObject, Vector3.zero, 0.5f, IEPrepareStep(PrepareStep));
    }
    /// <summary>
    /// Each case is started as the callback of a moveTolocal call, so the steps run one after
    /// another as the intro animations progress. Case 1 has no branch here; Update or RemovePrepare
    /// leaves it by setting 2.
    /// </summary>
    IEnumerator IEPrepareStep(int step)
    {
        switch (step)
        {
            case 0:
                GribManager.manager.Parent[(int)Valuables.Parent.IB].GetChild((int)Valuables.IBChild.Tap).gameObject.SetActive(true);
                PrepareStep = 1;
                break;
            case 2:
                BlackPanel.SetActive(false);
                // The x target is -(mapSizeX - 1) * 0.59 / 2. For mapSizeX 8 that is -(7 * 0.59) /
                // 2 = -2.065. PrepareStep is assigned after this call, so the coroutine passed
                // here is built with the value it had before that assignment.
                Common.common.moveTolocal(GribManager.manager.Parent[(int)Valuables.Parent.Bg].gameObject, new Vector3(-(GribManager.manager.mapSizeX - 1) * 0.59f / 2, GribManager.manager.Parent[(int)Valuables.Parent.Bg].localPosition.y), 0.5f,
                                                     IEPrepareStep(PrepareStep));
                PrepareStep = 3;
                break;
            case 3:
                yield return new WaitForSeconds(0.2f);
                // The intro parent is destroyed before JewelGribCreate. After this, Parent[IB] can
                // no longer be used.
                Destroy(GribManager.manager.Parent[(int)Valuables.Parent.IB].gameObject);
                GribManager.manager.JewelGribCreate();

                break;

        }
    }

    /// <summary>
    /// The three input branches exclude each other. Board dragging needs Doing == CLICK and the
    /// PLAYING state. The intro tap needs PREPARE with PrepareStep 1. Item aiming runs for
    /// ITEMUSING. BackPress runs every frame, even when the bottom bar is locked.
    /// </summary>
    void Update()
    {
        if (isClickableBottomBar)
        {
            if (Doing == Valuables.Do.CLICK && gameState == Valuables.GameState.PLAYING)
                TouchProcess();
            else if (Input.GetMouseButtonDown(0) && gameState == Valuables.GameState.PREPARE && PrepareStep == 1)
            {
                GameObject Obj = TouchChecker(Input.mousePosition);
                // A tap anywhere except on an object tagged "block" ends the intro. A tap on empty
                // space, where Obj is null, also counts.
                if (Obj == null || (Obj != null && !Obj.CompareTag("block")))
                {
                    PrepareStep = 2;
                    Common.common.moveTolocal(GribManager.manager.Parent[(int)Valuables.Parent.IB].gameObject, new Vector3(543, 0f), 0.5f, IEPrepareStep(PrepareStep));
                    GribManager.manager.Parent[(int)Valuables.Parent.IB].GetChild((int)Valuables.IBChild.Tap).gameObject.SetActive(false);
                }

            }
            else if (gameState == Valuables.GameState.ITEMUSING)
            {
                UsingItemTouch();
            }
        }

        BackPress();
    }
    /// <summary>
    /// Callable form of the intro tap. The guard means a second call, or a call outside the intro,
    /// does nothing. Its move target differs from Update's in the y value.
    /// </summary>
    public void RemovePrepare()
    {
        if(PrepareStep == 1 && gameState == Valuables.GameState.PREPARE)
        {
            PrepareStep = 2;
            Common.common.moveTolocal(GribManager.manager.Parent[(int)Valuables.Parent.IB].gameObject, new Vector3(543, 41f), 0.5f, IEPrepareStep(PrepareStep));
            GribManager.manager.Parent[(int)Valuables.Parent.IB].GetChild((int)Valuables.IBChild.Tap).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// When the bottom bar is clickable, Escape acts by game state: pause, resume, or go home.
    /// ITEMUSING and any state not listed ignore it. When the bar is locked, Escape closes the four
    /// item buy panels but not buyPanelCoins.
    /// </summary>
    void BackPress()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (isClickableBottomBar)
            {
                switch (gameState)
                {
                    case Valuables.GameState.PLAYING:
                        GPButtonController.buttoncontroller.Pause();
                        break;
                    case Valuables.GameState.PAUSE:
                        GPButtonController.buttoncontroller.Resume();
                        break;
                    case Valuables.GameState.PAUSETOPURCHASE:
                        GPButtonController.buttoncontroller.Resume();
                        break;
                    case Valuables.GameState.LOSE:
                        GPButtonController.buttoncontroller.Home();
                        break;
                    case Valuables.GameState.ITEMUSING:
                        break;
                }
            }
            else
            {
                buyPanelBomb.SetActive(false);
                buyPanelHammer.SetActive(false);
                buyPanelRocket.SetActive(false);
                buyPanelSpiral.SetActive(false);
                isClickableBottomBar = true;
            }
        }
    }

    //kiem tra va cham voi Jewel
    void TouchProcess()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (Pointer == null)
            {
                Supporter.sp.reset(false);
                // JewelTouchChecker can also collect an item as a side effect when the press lands
                // on an "Item" collider during PLAYING. In that case it returns null and no drag
                // starts.
                Pointer = JewelTouchChecker(Input.mousePosition);
                if (Pointer != null)
                {
                    SoundController.Sound.ClickOnJewel();
                    // The marker follows the pressed jewel. It is hidden once the drag reaches a
                    // different jewel, whether or not that jewel is adjacent.
                    UIItem[4].transform.position = Pointer.transform.position;
                    UIItem[4].SetActive(true);
                }
            }
        }
        else if (Input.GetMouseButton(0) && Pointer != null)
        {
            NextPointer = JewelTouchChecker(Input.mousePosition);
            if (NextPointer != null && Pointer.GetInstanceID() != NextPointer.GetInstanceID())
            {
                UIItem[4].SetActive(false);
                mJewel = Pointer.GetComponent<Jewel>();
                mJewel1 = NextPointer.GetComponent<Jewel>();
                if (Vector2.Distance(mJewel.JewelPosition, mJewel1.JewelPosition) <= 1)
                {
                    RuleChecker(mJewel, mJewel1);
                    // Both pointers are cleared after a swap attempt, so the next swap needs a
                    // fresh press even if the button is still held.
                    Pointer = null;
                    NextPointer = null;
                }
                else
                {
                    Pointer = NextPointer;
                    NextPointer = null;
                }
            }
        }
    }

    /// <summary>
    /// The hit test is shifted so the point checked is not exactly under the finger. The hammer
    /// uses hammerCheckpoint and every other item uses (0, 0.32). Highlighting updates each frame,
    /// and the item resolves only when the button is released.
    /// </summary>
    void UsingItemTouch()
    {
        if (CurrentItem.Type == Valuables.Item.HAMMER)
        {
            PointerItem = JewelTouchChecker(Input.mousePosition, hammerCheckpoint);
        }
        else
        {
            PointerItem = JewelTouchChecker(Input.mousePosition, new Vector2(0f, 0.32f));
        }
        CellEffectUpdate(PointerItem);

        if (Input.GetMouseButtonUp(0))
        {
            bool isused = false;
            if (PointerItem != null)
            {
                // A hit on a cell is turned into the jewel stored at that grid position. Any other
                // hit is read as a jewel directly.
                if (PointerItem.tag.CompareTo("Cell") == 0)
                {
                    Vector2 cellPos = PointerItem.GetComponent<Cell>().CellPosition;
                    jewelItemPointer = GribManager.manager.Jewels[(int)cellPos.x, (int)cellPos.y];

                }
                else
                {
                    jewelItemPointer = PointerItem.GetComponent<Jewel>();
                }
                // The item is used only if the jewel is not already being destroyed. Whether or
                // not it is used, the state returns to PLAYING and DeactiveItem receives the
                // result.
                if (jewelItemPointer.isDestroy == false)
                {
                    Supporter.sp.reset(false);
                    UsingItem(CurrentItem.Type, (int)jewelItemPointer.JewelPosition.x, (int)jewelItemPointer.JewelPosition.y);
                    isused = true;
                }
            }
            gameState = Valuables.GameState.PLAYING;
            DeactiveItem(CurrentItem, isused);
            // CellCancelEffect runs after UsingItem. BoomPower and MagicPower have therefore
            // already read the aimed cells from cacheCell before it is emptied.
            CellCancelEffect();
            Pointer = NextPointer = null;
        }
    }

    /// <summary>
    /// The highlight is rebuilt only when the pointed object changes, and the old highlight is
    /// cleared first. cacheCell thus always holds just the current target's cells. Moving off the
    /// board clears the highlight and forgets PrePointer.
    /// </summary>
    void CellEffectUpdate(GameObject obj)
    {
        if (PrePointer != obj && obj != null)
        {
            CellCancelEffect();
            if (obj.tag.CompareTo("Jewel") == 0)
            {
                CurPos = obj.GetComponent<Jewel>().JewelPosition;
            }
            else if (obj.tag.CompareTo("Cell") == 0)
            {
                CurPos = obj.GetComponent<Cell>().CellPosition;
            }
            switch (CurrentItem.Type)
            {
                case Valuables.Item.SUPERBIRD:
                    CellEffectSuperBird(CurPos);
                    break;
                case Valuables.Item.HAMMER:
                    CellEffectHammer(CurPos);
                    break;
                case Valuables.Item.BOOM:
                    CellEffectBoom(CurPos);
                    break;
                case Valuables.Item.SPIRAL:
                    CellEffectSpiral(CurPos);

                    break;
                case Valuables.Item.ROCKET:
                    CellEffectRocket(CurPos);
                    break;
            }
            PrePointer = obj;
        }
        else if (PrePointer != obj && obj == null)
        {
            CellCancelEffect();
            PrePointer = null;
        }
    }

    /// <summary>
    /// Cells highlighted for the current item target. BoomPower and MagicPower check it: when it is
    /// non-empty they act on exactly these cells. When it is empty they use their normal area,
    /// which is the case for power jewels fired during play.
    /// </summary>
    List<Cell> cacheCell = new List<Cell>();



    /// <summary>
    /// Cells are stored flat as x + y * 8. For example, (3,2) maps to index 3 + 16 = 19.
    /// </summary>
    void CellEffectHammer(Vector2 pos)
    {
        GribManager.manager.Cells[(int)(pos.x + pos.y * 8)].RunAnimation();
        cacheCell.Add(GribManager.manager.Cells[(int)(pos.x + pos.y * 8)]);
    }

    /// <summary>
    /// Highlights every live jewel on the board that shares the target's type. MagicPowerCache
    /// later destroys exactly this set.
    /// </summary>
    void CellEffectSpiral(Vector2 pos)
    {
        int Type = GribManager.manager.Jewels[(int)pos.x, (int)pos.y].JewelType;
        for (int i = 0; i < GribManager.manager.mapSizeX; i++)
        {
            for (int j = 0; j < GribManager.manager.mapSizeY; j++)
            {
                if (GribManager.manager.Jewels[i, j] != null && !GribManager.manager.Jewels[i, j].isDestroy && GribManager.manager.Jewels[i, j].JewelType == Type)
                {
                    GribManager.manager.Cells[i + j * 8].RunAnimation();
                    cacheCell.Add(GribManager.manager.Cells[i + j * 8]);
                }

            }
        }
    }

    /// <summary>
    /// A 3x3 block clipped to the board, keeping only active cells. At corner (0,0) the loops visit
    /// i and j from -1 to 1 but keep only the 4 cells inside.
    /// </summary>
    void CellEffectBoom(Vector2 pos)
    {
        int x = (int)pos.x;
        int y = (int)pos.y;
        for (int i = x - 1; i <= x + 1; i++)
        {
            for (int j = y - 1; j <= y + 1; j++)
            {
                if (i >= 0 && j >= 0 && j < GribManager.manager.mapSizeY && i < GribManager.manager.mapSizeX)
                {
                    if (GribManager.manager.Cells[i + j * 8].isActiveAndEnabled)
                    {
                        GribManager.manager.Cells[i + j * 8].RunAnimation();
                        cacheCell.Add(GribManager.manager.Cells[i + j * 8]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// The cache is filled at once, so releasing the button during the animation still uses the
    /// full target set. The named coroutine is stopped before it is restarted, which keeps a single
    /// sweep running per target.
    /// </summary>
    void CellEffectRocket(Vector2 pos)
    {
        GetCellEffectRocket(pos);
        StopCoroutine("IECellEffectRocket");
        StartCoroutine("IECellEffectRocket", pos);
    }

    /// <summary>
    /// First the column at pos.x, from row 0 upward, skipping VIRUS jewels. Then the top row,
    /// fanning out from pos.x. For x = 3 on an 8-wide board the top-row order is 3, 3, 2, 4, 1, 5,
    /// 0, 6, 7, because at j = 0 both checks point at the same cell. IERocket destroys in the same
    /// order.
    /// </summary>
    void GetCellEffectRocket(Vector2 pos)
    {
        for (int i = 0; i < GribManager.manager.mapSizeY; i++)
        {
            if (GribManager.manager.Jewels[(int)pos.x, i] != null && !GribManager.manager.Jewels[(int)pos.x, i].isDestroy && GribManager.manager.Jewels[(int)pos.x, i].JewelType != (int)Valuables.JewelType.VIRUS)
            {
                cacheCell.Add(GribManager.manager.Cells[(int)(pos.x + i * 8)]);
            }
        }
        for (int j = 0; j < GribManager.manager.mapSizeX; j++)
        {
            if ((int)pos.x - j >= 0)
            {
                if (GribManager.manager.Jewels[(int)pos.x - j, GribManager.manager.mapSizeY - 1] != null && !GribManager.manager.Jewels[(int)pos.x - j, GribManager.manager.mapSizeY - 1].isDestroy)
                {
                    cacheCell.Add(GribManager.manager.Cells[(int)(pos.x - j + (GribManager.manager.mapSizeY - 1) * 8)]);
                }
            }
            if ((int)pos.x + j < GribManager.manager.mapSizeX)
            {
                if (GribManager.manager.Jewels[(int)pos.x + j, GribManager.manager.mapSizeY - 1] != null && !GribManager.manager.Jewels[(int)pos.x + j, GribManager.manager.mapSizeY - 1].isDestroy)
                {
                    cacheCell.Add(GribManager.manager.Cells[(int)(pos.x + j + (GribManager.manager.mapSizeY - 1) * 8)]);
                }
            }
        }
    }

    /// <summary>
    /// Animates the first mapSizeY cache entries one every 0.08 s. These are the column cells when
    /// all of them were added. It then animates the top-row entries two at a time every 0.16 s. The
    /// index guards skip entries that are out of range.
    /// </summary>
    IEnumerator IECellEffectRocket(Vector2 pos)
    {
        for (int i = 0; i < GribManager.manager.mapSizeY; i++)
        {
            if (i < cacheCell.Count)
            {
                cacheCell[i].RunAnimation();
                yield return new WaitForSeconds(0.08f);
            }
        }
        for (int j = 0; j < cacheCell.Count / 2; j++)
        {
            if (GribManager.manager.mapSizeY - 1 + j * 2 < cacheCell.Count)
            {
                cacheCell[GribManager.manager.mapSizeY - 1 + j * 2].RunAnimation();
            }
            if (GribManager.manager.mapSizeY + j * 2 < cacheCell.Count)
            {
                cacheCell[GribManager.manager.mapSizeY + j * 2].RunAnimation();
            }
            yield return new WaitForSeconds(0.16f);
        }
    }

    /// <summary>
    /// Highlights the whole row pos.y where LightingPowerCondition holds. IE_SuperBirdExe destroys
    /// the same cells.
    /// </summary>
    void CellEffectSuperBird(Vector2 pos)
    {
        for (int i = 0; i < GribManager.manager.mapSizeX; i++)
        {
            if (LightingPowerCondition(i, (int)pos.y))
            {
                cacheCell.Add(GribManager.manager.Cells[(int)(i + pos.y * 8)]);
                GribManager.manager.Cells[(int)(i + pos.y * 8)].RunAnimation();
            }
        }
    }

    /// <summary>
    /// Must run before a new highlight and after an item is used. A cache left non-empty would
    /// change which cells BoomPower and MagicPower hit.
    /// </summary>
    void CellCancelEffect()
    {
        for (int i = 0; i < cacheCell.Count; i++)
        {
            cacheCell[i].StopAnimation();
        }
        cacheCell.Clear();
    }

    //xu ly quy tac jewel
    public void RuleChecker(Jewel jewel1, Jewel jewel2)
    {
        if (Help.help != null)
        {
            Help.help.DisableHelp(false);
        }
        if (jewel1.JewelPower != Valuables.JewelPower.MAGIC && jewel2.JewelPower != Valuables.JewelPower.MAGIC)
        {
            Rule(jewel1, jewel2);
        }
        else
        {
            if (jewel1.JewelType < (int)Valuables.JewelType.VIRUS && jewel2.JewelType < (int)Valuables.JewelType.VIRUS)
            {
                if (jewel1.JewelPower == Valuables.JewelPower.MAGIC && jewel2.JewelPower == Valuables.JewelPower.MAGIC)
                {
                    // The grid has not been swapped, so each Back receives the other jewel's
                    // still-current position.
                    jewel1.Back(jewel2.JewelPosition);
                    jewel2.Back(jewel1.JewelPosition);
                }
                else
                {
                    StartCoroutine(WaitToExMagicPower(jewel1, jewel2));
                }
            }
            else
            {
                jewel1.Back(jewel2.JewelPosition);
                jewel2.Back(jewel1.JewelPosition);
            }
        }
    }
    /// <summary>
    /// Blocks input, then slides the two jewels toward each other's spots over 0.16 s without
    /// changing Jewels or JewelPosition. After 0.3 s it runs MagicPowerExe, which moves jewel2 back
    /// to its own unchanged grid spot.
    /// </summary>
    IEnumerator WaitToExMagicPower(Jewel jewel1, Jewel jewel2)
    {
        Doing = Valuables.Do.JEWELPROCESS;
        Common.common.moveTolocal(jewel1.gameObject, jewel2.JewelPosition * 0.59f, 0.16f, null);
        Common.common.moveTolocal(jewel2.gameObject, jewel1.JewelPosition * 0.59f, 0.16f, null);
        yield return new WaitForSeconds(0.3f);
        MagicPowerExe(jewel1, jewel2);
    }

    public bool RuleChecker(Jewel jewel1)
    {
        return Rule(jewel1);
    }

    /// <summary>
    /// Passing (-1,-1) as without turns off the exclusion in Process. The list always contains the
    /// jewel itself, so a run of 2 neighbours plus the jewel reaches the threshold of 3.
    /// </summary>
    bool Rule(Jewel jewel)
    {
        bool isMagic = false;
        List<Jewel> list = Process((int)jewel.JewelPosition.x, (int)jewel.JewelPosition.y, new Vector2(-1, -1), jewel.JewelType, ref isMagic);
        list.Add(jewel);

        if (list.Count >= 3)
        {
            ListProcess(list, false, isMagic);
            return true;
        }
        return false;

    }

    /// <summary>
    /// Each jewel is tested at the other's cell before any swap. Example: red jewel1 at (2,3), blue
    /// jewel2 at (3,3), reds at (4,3) and (5,3). Process from (3,3) for red, excluding (2,3),
    /// collects (4,3) and (5,3). Adding jewel1 gives 3, which is a match.
    /// </summary>
    void Rule(Jewel jewel1, Jewel jewel2)
    {
        bool isMagic = false;
        bool isMagic2 = false;
        tmpList1 = Process((int)jewel2.JewelPosition.x, (int)jewel2.JewelPosition.y, jewel1.JewelPosition, jewel1.JewelType, ref isMagic);
        tmpList2 = Process((int)jewel1.JewelPosition.x, (int)jewel1.JewelPosition.y, jewel2.JewelPosition, jewel2.JewelType, ref isMagic2);
        tmpList1.Add(jewel1);
        tmpList2.Add(jewel2);

        if (tmpList1.Count >= 3 || tmpList2.Count >= 3)
        {
            // The grid swap must come before ListProcess. DestroyList takes the last list entry's
            // JewelPosition, the moved jewel, as the spawn spot, so that position must already be
            // the new cell.
            Swap2Jewel(jewel1, jewel2);
            if (tmpList1.Count >= 3)
            {
                ListProcess(tmpList1, false, isMagic);
            }
            if (tmpList2.Count >= 3)
            {
                ListProcess(tmpList2, false, isMagic2);
            }
            Common.common.moveTolocal(jewel1.gameObject, jewel1.JewelPosition * 0.59f, 0.16f, null);
            // Only the second move carries the birdMoving callback, so BirdMove and AddBird run
            // once per successful swap.
            Common.common.moveTolocal(jewel2.gameObject, jewel2.JewelPosition * 0.59f, 0.16f, birdMoving());

            StepCount++;
            EffectManager.manager.SetTornadoText(false);
        }
        else
        {
            jewel1.Back(jewel2.JewelPosition);
            jewel2.Back(jewel1.JewelPosition);
        }
    }
    /// <summary>
    /// Both GribManager calls run at the coroutine's first step, which happens whenever moveTolocal
    /// runs this enumerator.
    /// </summary>
    IEnumerator birdMoving()
    {
        GribManager.manager.BirdMove();
        GribManager.manager.AddBird(StepCount);
        yield return null;

    }
    //doi cho 2 jewel
    public void Swap2Jewel(Jewel jewel1, Jewel jewel2)
    {
        GribManager.manager.Jewels[(int)jewel1.JewelPosition.x, (int)jewel1.JewelPosition.y] = jewel2;
        GribManager.manager.Jewels[(int)jewel2.JewelPosition.x, (int)jewel2.JewelPosition.y] = jewel1;


        Vector2 tmpVal = jewel1.JewelPosition;
        jewel1.JewelPosition = jewel2.JewelPosition;
        jewel2.JewelPosition = tmpVal;
    }


    //xu ly ds lo
    void ListProcess(List<Jewel> list, bool b, bool isMagic)
    {
        List<Jewel> list2 = list;
        Vector2 regPos = Vector2.zero;
        if (list2.Count >= 3)
        {

            regPos = list2[list2.Count - 1].JewelPosition;
            if (b)
            {
                for (int i = 0; i < list2.Count - 2; i++)
                {
                    List<Jewel> list1 = Process((int)list2[i].JewelPosition.x, (int)list2[i].JewelPosition.y,
                       new Vector2(-1, -1), list2[i].JewelType, ref isMagic);
                    list1.Add(list2[i]);
                    if (list1.Count > list2.Count)
                    {

                        list2 = list1;
                        regPos = list2[list2.Count - 1].JewelPosition;
                    }
                }
            }
            DestroyList(list2, regPos, isMagic);
        }
    }

    /// <summary>
    /// Matches of 4 or more collapse toward regpos through DestroyReg, and smaller ones are
    /// destroyed in place. The second argument to JewelDestroy grows 10, 20, 30 along the list. The
    /// power jewel's type is read from the last entry after the destroy calls. The drop follows
    /// after 0.5 + 0.1 s.
    /// </summary>
    void DestroyList(List<Jewel> list, Vector2 regpos, bool isMagic)
    {
        SoundController.Sound.JewelCrash();
        Doing = Valuables.Do.JEWELPROCESS;
        Supporter.sp.reset(true);
        if (list.Count >= 4)
        {
            DestroyReg(list, regpos);
        }
        else
        {
            DestroyNormal(list);
        }

        JewelPowerSpawn(list.Count, regpos, list[list.Count - 1].JewelType, isMagic);
        WaitToDrop(0.1f);
    }

    /// <summary>
    /// Debounces refills. If no drop is pending, a Dropall is started. Otherwise the remaining wait
    /// is reset to 0.5 + bonus, so the latest caller sets the delay. Example: a drop started with
    /// 0.6 s and then, 0.3 s later, WaitToDrop(0.5) gives 1.0 s more, 1.3 s in total.
    /// </summary>
    void WaitToDrop(float bonus = 0f)
    {
        if (!iswait)
        {
            StopCoroutine("Dropall");
            StartCoroutine(Dropall(bonus));
        }
        else
        {
            dropwait = 0.5f + bonus;
        }

    }

    void DestroyNormal(List<Jewel> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null && !list[i].isDestroy)
            {
                list[i].JewelDestroy((i + 1) * 10, false, false);
            }
        }
    }
    void DestroyReg(List<Jewel> list, Vector2 regpos)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null && !list[i].isDestroy)
            {
                list[i].JewelDestroy(regpos, (i + 1) * 10, false);
            }
        }
    }

    /// <summary>
    /// Counts down with scaled Time.deltaTime, so the wait follows Time.timeScale. Jewels drop
    /// before new ones spawn. iswait is cleared only after both calls.
    /// </summary>
    private IEnumerator Dropall(float bonus = 0f)
    {
        iswait = true;
        dropwait = 0.5f + bonus;
        while (dropwait > 0)
        {
            yield return null;
            dropwait -= Time.deltaTime;
        }
        GribManager.manager.DropAllJewel();
        GribManager.manager.SpawnNewJewel();
        iswait = false;
    }

    /// <summary>
    /// A match of 4 spawns a BOOM jewel of the matched type. A 5 without a cross spawns LIGHTING. A
    /// 6 or more, or any cross, spawns a MAGIC jewel. A cross of 2 horizontal, 2 vertical and the
    /// centre totals 5 with isMagic true, so it becomes MAGIC. A match of 3 spawns nothing. The new
    /// jewel stays hidden for 0.45 s.
    /// </summary>
    void JewelPowerSpawn(int count, Vector2 jewelPosition, int type, bool isMagic)
    {
        Jewel jewel = null;
        if (count == 4)
        {
            SoundController.Sound.Fusion();
            jewel = GribManager.manager.JewelsIns((int)jewelPosition.x, (int)jewelPosition.y, type, Valuables.JewelPower.BOOM);
        }
        else if (count == 5 && !isMagic)
        {
            SoundController.Sound.Fusion();
            jewel = GribManager.manager.JewelsIns((int)jewelPosition.x, (int)jewelPosition.y, type, Valuables.JewelPower.LIGHTING);
        }
        else if (count >= 6 || isMagic)
        {
            SoundController.Sound.Fusion();
            jewel = GribManager.manager.JewelsIns((int)jewelPosition.x, (int)jewelPosition.y, (int)Valuables.JewelType.MAGIC, Valuables.JewelPower.MAGIC);
        }

        if (jewel != null)
        {
            jewel.Render.enabled = false;
            StartCoroutine(ShowJewelPower(jewel));
        }
    }

    IEnumerator ShowJewelPower(Jewel j)
    {
        yield return new WaitForSeconds(0.45f);
        j.Render.enabled = true;
    }

    /// <summary>
    /// Steps outward ring by ring, i = 1, 2, and so on, in four directions at once. Each direction
    /// stops at its first off-board, empty, moving, other-type or excluded cell. Horizontal hits go
    /// to list1 and vertical hits to list2. The loop ends when all four directions have stopped.
    /// The returned list never contains the starting cell.
    /// </summary>
    public List<Jewel> Process(int posx, int posy, Vector2 without, int type, ref bool isMagic)
    {
        List<Jewel> list1 = new List<Jewel>();
        List<Jewel> list2 = new List<Jewel>();
        int x = posx;
        int y = posy;

        bool checkLeft = false;
        bool checkRight = false;
        bool checkUp = false;
        bool checkDown = false;

        int i = 0;
        while (!checkLeft || !checkRight || !checkUp || !checkDown)
        {
            ++i;


            // The bounds test comes first so the array index is never read off the board. A
            // without.x of -1 means no cell is excluded.
            if (!checkLeft && x - i >= 0 && GribManager.manager.Jewels[x - i, y] != null && !GribManager.manager.Jewels[x - i, y].isMove && GribManager.manager.Jewels[x - i, y].JewelType == type)
            {
                if (without.x == -1 || new Vector2(x - i, y) != without)
                {
                    list1.Add(GribManager.manager.Jewels[x - i, y]);
                }
                else
                {
                    checkLeft = true;
                }
            }
            else
            {
                checkLeft = true;
            }

            if (!checkRight && x + i < GribManager.manager.mapSizeX && GribManager.manager.Jewels[x + i, y] != null && !GribManager.manager.Jewels[x + i, y].isMove && GribManager.manager.Jewels[x + i, y].JewelType == type)
            {
                if (without.x == -1 || new Vector2(x + i, y) != without)
                {
                    list1.Add(GribManager.manager.Jewels[x + i, y]);
                }
                else
                {
                    checkRight = true;
                }
            }
            else
            {
                checkRight = true;
            }

            if (!checkUp && y + i < GribManager.manager.mapSizeY && GribManager.manager.Jewels[x, y + i] != null && !GribManager.manager.Jewels[x, y + i].isMove && GribManager.manager.Jewels[x, y + i].JewelType == type)
            {
                if (without.x == -1 || new Vector2(x, y + i) != without)
                {
                    list2.Add(GribManager.manager.Jewels[x, y + i]);
                }
                else
                {
                    checkUp = true;
                }
            }
            else
            {
                checkUp = true;
            }

            if (!checkDown && y - i >= 0 && GribManager.manager.Jewels[x, y - i] != null && !GribManager.manager.Jewels[x, y - i].isMove && GribManager.manager.Jewels[x, y - i].JewelType == type)
            {
                if (without.x == -1 || new Vector2(x, y - i) != without)
                {
                    list2.Add(GribManager.manager.Jewels[x, y - i]);
                }
                else
                {
                    checkDown = true;
                }
            }
            else
            {
                checkDown = true;
            }
        }

        // An axis counts only with at least 2 neighbours, which is 3 in a row once the origin is
        // added. Shorter runs are dropped.
        if (list1.Count < 2)
        {
            list1.Clear();
        }
        if (list2.Count < 2)
        {
            list2.Clear();
        }
        // isMagic is set only for exactly 2 + 2 across both axes and is never reset here. Example:
        // origin (4,4) with matches at (2,4), (3,4), (4,5) and (4,6) sets it and returns 4 jewels.
        if (list1.Count > 0 && list2.Count > 0 && list1.Count + list2.Count == 4)
        {
            isMagic = true;
        }

        foreach (Jewel jew in list2)
        {
            list1.Add(jew);
        }
        return list1;
    }


    //Touch checker
    GameObject JewelTouchChecker(Vector3 mousePosition, Vector2 bonus = new Vector2())
    {
        pointerPos = Camera.main.ScreenToWorldPoint(mousePosition);

        col2d = Physics2D.OverlapPoint(pointerPos + bonus);

        if (col2d != null)
        {

            if (col2d.tag.CompareTo("Jewel") == 0)
            {
                return col2d.gameObject;
            }
            else if (col2d.tag.CompareTo("Item") == 0 && gameState == Valuables.GameState.PLAYING)
            {
                CollectItem(col2d.gameObject);
            }
            else if (gameState == Valuables.GameState.ITEMUSING && col2d.tag.CompareTo("Effect") == 0)
            {
                return col2d.transform.parent.gameObject;
            }

        }

        return null;
    }

    /// <summary>
    /// Plain hit test with no offset and no tag filter, used only for the intro tap.
    /// </summary>
    GameObject TouchChecker(Vector3 mousePosition)
    {
        Vector2 touchPos = Camera.main.ScreenToWorldPoint(mousePosition);
        Collider2D col2d = Physics2D.OverlapPoint(touchPos);
        GameObject Obj = null;
        if (col2d != null)
        {
            Obj = col2d.gameObject;
        }
        return Obj;
    }


    //BOOMMM power
    public void BoomPower(int x, int y)
    {
        SoundController.Sound.Boom();
        EffectManager.manager.Boom(new Vector2(x, y));

        if (cacheCell.Count == 0)
        {
            BoomWithoutCache(x, y);
        }
        else
        {
            BoomWithCache();
        }
    }

    /// <summary>
    /// Skips VIRUS and higher types. count advances only on jewels actually destroyed, so the
    /// arguments run 10, 20 and so on. At (0,0) only 4 cells are on the board.
    /// </summary>
    void BoomWithoutCache(int x, int y)
    {
        int count = 1;
        for (int i = x - 1; i <= x + 1; i++)
        {
            for (int j = y - 1; j <= y + 1; j++)
            {
                if (i >= 0 && j >= 0 && j < GribManager.manager.mapSizeY && i < GribManager.manager.mapSizeX)
                {
                    if (GribManager.manager.Jewels[i, j] != null && !GribManager.manager.Jewels[i, j].isDestroy && GribManager.manager.Jewels[i, j].JewelType < (int)Valuables.JewelType.VIRUS)
                    {

                        GribManager.manager.Jewels[i, j].JewelDestroy(count * 10, false, false);
                        count++;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Uses the highlighted cells in cache order. The same VIRUS filter applies, but the second
    /// argument to JewelDestroy is true, unlike the false passed by BoomWithoutCache.
    /// </summary>
    void BoomWithCache()
    {
        int count = 1;
        for (int i = 0; i < cacheCell.Count; i++)
        {
            if (GribManager.manager.Jewels[(int)cacheCell[i].CellPosition.x, (int)cacheCell[i].CellPosition.y] != null && !GribManager.manager.Jewels[(int)cacheCell[i].CellPosition.x, (int)cacheCell[i].CellPosition.y].isDestroy && GribManager.manager.Jewels[(int)cacheCell[i].CellPosition.x, (int)cacheCell[i].CellPosition.y].JewelType < (int)Valuables.JewelType.VIRUS)
            {

                GribManager.manager.Jewels[(int)cacheCell[i].CellPosition.x, (int)cacheCell[i].CellPosition.y].JewelDestroy(count * 10, true, false);
                count++;
            }
        }

    }

    //MAGICPOWER
    void MagicPowerExe(Jewel jewel1, Jewel jewel2)
    {
        Common.common.moveTolocal(jewel2.gameObject, jewel2.JewelPosition * 0.59f, 0.16f, birdMoving());
        if (jewel1.JewelPower == Valuables.JewelPower.MAGIC)
        {
            MagicPower(jewel2.JewelType, jewel1.transform.localPosition);
            jewel1.JewelDestroy(10, false, false);
        }
        else if (jewel2.JewelPower == Valuables.JewelPower.MAGIC)
        {
            MagicPower(jewel1.JewelType, jewel2.transform.localPosition);

            jewel2.JewelDestroy(10, false, false);
        }
    }

    /// <summary>
    /// The drop is scheduled with a 0.5 s bonus, a 1.0 s wait in total, which leaves room for the
    /// magic effects spawned for each jewel.
    /// </summary>
    public void MagicPower(int type, Vector2 target)
    {
        SoundController.Sound.Play((int)Valuables.SoundEffect.MAGIC);
        if (cacheCell.Count > 0)
        {
            MagicPowerCache(type, target);
        }
        else
        {
            MagicPowerWithoutCache(type, target);
        }
        WaitToDrop(0.5f);
    }

    /// <summary>
    /// count is never advanced here, so every matching jewel receives count * 10 = 10.
    /// </summary>
    void MagicPowerWithoutCache(int type, Vector2 target)
    {
        int count = 1;
        for (int i = 0; i < GribManager.manager.mapSizeX; i++)
        {
            for (int j = 0; j < GribManager.manager.mapSizeY; j++)
            {
                if (GribManager.manager.Jewels[i, j] != null && !GribManager.manager.Jewels[i, j].isDestroy && GribManager.manager.Jewels[i, j].JewelType == type)
                {
                    EffectManager.manager.SpawnMagicEffect(type, GribManager.manager.Jewels[i, j], target);
                    GribManager.manager.Jewels[i, j].JewelDestroy(count * 10, false, false);

                }
            }
        }
    }

    /// <summary>
    /// Acts on every cached cell that holds a jewel, with no isDestroy or type test. The second
    /// argument follows the cache index: 10, 20, and so on.
    /// </summary>
    void MagicPowerCache(int type, Vector2 target)
    {
        for (int i = 0; i < cacheCell.Count; i++)
        {
            if (GribManager.manager.Jewels[(int)cacheCell[i].CellPosition.x, (int)cacheCell[i].CellPosition.y] != null)
            {
                EffectManager.manager.SpawnMagicEffect(type, GribManager.manager.Jewels[(int)cacheCell[i].CellPosition.x, (int)cacheCell[i].CellPosition.y], target);
                GribManager.manager.Jewels[(int)cacheCell[i].CellPosition.x, (int)cacheCell[i].CellPosition.y].JewelDestroy((i + 1) * 10, true, false);
            }
        }
    }


    ////LIGHTINGPOWER
    public void LightingPower(int x, int y, bool drop)
    {
        EffectManager.manager.SetEffect(new Vector2(x, y));
        SoundController.Sound.Play((int)Valuables.SoundEffect.LIGHTING);
        int count = 1;
        for (int i = 0; i < 8; i++)
        {
            if (x - i >= 0 && LightingPowerCondition(x - i, y))
            {
                GribManager.manager.Jewels[x - i, y].JewelDestroy(count * 10, false, false);
                count++;
            }
            if (x + i < GribManager.manager.mapSizeX && LightingPowerCondition(x + i, y))
            {
                GribManager.manager.Jewels[x + i, y].JewelDestroy(count * 10, false, false);
                count++;
            }
            if (y - i >= 0 && LightingPowerCondition(x, y - i))
            {
                GribManager.manager.Jewels[x, y - i].JewelDestroy(count * 10, false, false);
                count++;
            }
            if (y + i < GribManager.manager.mapSizeY && LightingPowerCondition(x, y + i))
            {
                GribManager.manager.Jewels[x, y + i].JewelDestroy(count * 10, false, false);
                count++;
            }
        }
        if (drop)
            WaitToDrop();
    }

    /// <summary>
    /// Indexes Jewels directly, so callers must bounds-check x and y first. True for a live jewel
    /// whose type is below VIRUS.
    /// </summary>
    bool LightingPowerCondition(int x, int y)
    {
        if (GribManager.manager.Jewels[x, y] != null && !GribManager.manager.Jewels[x, y].isDestroy && GribManager.manager.Jewels[x, y].JewelType < (int)Valuables.JewelType.VIRUS)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Lowers the real life count. At 0 the state becomes DELAY, which stops board input and
    /// CheckWin. The jewel is turned into an EndLife bird, removed, hidden and sent flying.
    /// </summary>
    public void LifeDecrease(Jewel jewel)
    {
        Life--;
        if (Life <= 0)
        {
            gameState = Valuables.GameState.DELAY;
        }
        jewel.birdType = (int)Valuables.Bird.EndLife;
        jewel.remove();
        jewel.Render.gameObject.SetActive(false);
        EffectManager.manager.BirdFlying(jewel, true);
    }

    /// <summary>
    /// Updates the hearts and then checks Life. With lifefake starting at 3, successive calls show
    /// hearts 2, 1 and 0. Game over starts only when Life is already at 0 or below.
    /// </summary>
    public void LifeDecrease()
    {
        EffectManager.manager.DisableHeart(lifefake);
        lifefake--;
        if (lifefake >= 0)
        {
            LifeFakeObj[lifefake].SetActive(true);
            LifeFakeObj[lifefake].GetComponent<Animation>().Play("heart-1");
            SoundController.Sound.Play((int)Valuables.SoundEffect.LOSELIFE);
        }

        if (Life <= 0)
        {

            StartCoroutine(IEGameOver());
        }
    }

    IEnumerator IEGameOver()
    {
        yield return new WaitForSeconds(0.2f);

        // AdCount defaults to 1, so the first game over stores 2. A count divisible by 3 calls
        // ShowFullAds(false) and one divisible by 4 calls ShowFullAds(true). At 12 both run.
        // ShowWinPanel shares the same key.
        PlayerPrefs.SetInt("AdCount", PlayerPrefs.GetInt("AdCount", 1) + 1);
        if (PlayerPrefs.GetInt("AdCount", 1) % 3 == 0)
        {
            Ads.ads.ShowFullAds(false);
        }

        if (PlayerPrefs.GetInt("AdCount", 1) % 4 == 0)
        {
            Ads.ads.ShowFullAds(true);
        }

        gameState = Valuables.GameState.LOSE;
        ShowGameOver();
    }

    public void ShowGameOver()
    {
        StartCoroutine(IEShowGameOver());
    }

    /// <summary>
    /// Plays "Disable" on every jewel, waits 1 s, then shows the game-over UI.
    /// </summary>
    IEnumerator IEShowGameOver()
    {
        for (int i = 0; i < GribManager.manager.mapSizeX; i++)
        {
            for (int j = 0; j < GribManager.manager.mapSizeY; j++)
            {
                if (GribManager.manager.Jewels[i, j] != null)
                {
                    GribManager.manager.Jewels[i, j].RenderAnimator.Play("Disable");
                }
            }
        }
        yield return new WaitForSeconds(1f);
        GPButtonController.buttoncontroller.GameOverUI.SetActive(true);
    }

    /// <summary>
    /// With uses left, the matching slot is shown and made CurrentItem; the switch to ITEMUSING is
    /// not done here. With none left, the bar is locked and the buy panel for that item opens.
    /// Escape or a completed purchase unlocks the bar again.
    /// </summary>
    void CollectItem(GameObject Obj)
    {
        GameItem gameItem = Obj.GetComponent<GameItem>();

        if (gameItem.Amount > 0) //normal
        {
            switch (gameItem.Type)
            {
                case Valuables.Item.SUPERBIRD:
                    Items[0].gameObject.SetActive(true);
                    CurrentItem = Items[0];
                    break;
                case Valuables.Item.HAMMER:
                    Items[1].gameObject.SetActive(true);
                    CurrentItem = Items[1];
                    break;
                case Valuables.Item.BOOM:
                    Items[2].gameObject.SetActive(true);
                    CurrentItem = Items[2];
                    break;
                case Valuables.Item.SPIRAL:
                    Items[3].gameObject.SetActive(true);
                    CurrentItem = Items[3];
                    break;
                case Valuables.Item.ROCKET:
                    Items[4].gameObject.SetActive(true);
                    CurrentItem = Items[4];
                    break;
            }
        }
        else if (gameItem.Amount <= 0)
        {

            isClickableBottomBar = false;
            switch (gameItem.Type)
            {
                case Valuables.Item.SUPERBIRD:
                    break;
                case Valuables.Item.HAMMER:
                    buyPanelHammer.SetActive(true);

                    break;
                case Valuables.Item.BOOM:
                    buyPanelBomb.SetActive(true);
                    break;
                case Valuables.Item.SPIRAL:
                    buyPanelSpiral.SetActive(true);
                    break;
                case Valuables.Item.ROCKET:
                    buyPanelRocket.SetActive(true);
                    break;
            }
        }
    }

    public void setAllItemsClickable(bool isClickable)
    {
        isClickableBottomBar = true;
    }

    void showBuyPanelWindow(GameItem gameItem)
    {

    }

    //cua hangg

    public void buyProduct(string product)
    {
        int curCoin = PlayerPrefs.GetInt("coins", 50);
        string itemkey = "";
        int quantity = 0;
        int neededAmount = 0;
        switch (product)
        {
            #region item
            // Packages cost 25, 45 and 85 coins for 5, 10 and 20 uses.
            case "HAMMER25":
                neededAmount = 25;
                itemkey = Valuables.KEYITEM[0];
                quantity = 5;
                break;
            case "HAMMER70":
                neededAmount = 45;
                itemkey = Valuables.KEYITEM[0];
                quantity = 10;
                break;
            case "HAMMER120":
                neededAmount = 85;
                itemkey = Valuables.KEYITEM[0];
                quantity = 20;
                break;
            case "BOMB25":
                neededAmount = 25;
                itemkey = Valuables.KEYITEM[1];
                quantity = 5;
                break;
            case "BOMB70":
                neededAmount = 45;
                itemkey = Valuables.KEYITEM[1];
                quantity = 10;
                break;
            case "BOMB120":
                neededAmount = 85;
                itemkey = Valuables.KEYITEM[1];
                quantity = 20;
                break;
            case "SPIRAL25":
                neededAmount = 25;
                itemkey = Valuables.KEYITEM[2];
                quantity = 5;
                break;
            case "SPIRAL70":
                neededAmount = 45;
                itemkey = Valuables.KEYITEM[2];
                quantity = 10;
                break;
            case "SPIRAL120":
                neededAmount = 85;
                itemkey = Valuables.KEYITEM[2];
                quantity = 20;
                break;
            case "ROCKET25":
                neededAmount = 25;
                itemkey = Valuables.KEYITEM[3];
                quantity = 5;
                break;
            case "ROCKET70":
                neededAmount = 45;
                itemkey = Valuables.KEYITEM[3];
                quantity = 10;
                break;
            case "ROCKET120":
                neededAmount = 85;
                itemkey = Valuables.KEYITEM[3];
                quantity = 20;
                break;
                #endregion
        }

        if (neededAmount >= 0)
        {
            if (curCoin >= neededAmount)
            {
                //set coin
                PlayerPrefs.SetInt("coins", curCoin - neededAmount);

                //set item
                PlayerPrefs.SetInt(itemkey, PlayerPrefs.GetInt(itemkey, 0) + quantity);
                PlayerPrefs.Save();

                //close
                GetPlayerItem();
                buyPanelBomb.SetActive(false);
                buyPanelHammer.SetActive(false);
                buyPanelRocket.SetActive(false);
                buyPanelSpiral.SetActive(false);
                isClickableBottomBar = true;
                textCoins.GetComponent<Text>().text = "" + PlayerPrefs.GetInt("coins", 0);
            }
            else
            {
                buyPanelCoins.SetActive(true);
            }
        }
    }

    //COIN
    public void ActivateBuyPanel()
    {
        if (gameState == Valuables.GameState.PLAYING)
        {
            buyPanelCoins.SetActive(true);
        }
    }
    /// <summary>
    /// Maps a coin count to a store product; 1000 maps to the combo product, and any other value
    /// does nothing. This only starts the purchase, and no coins are added in this class.
    /// </summary>
    public void buyCoins(int numberOfCoinsRequested)
    {

        switch (numberOfCoinsRequested)
        {
            case 15:
                IAPManager.instance.BuyConsumable(Valuables.kProductIdCoins15);
                break;
            case 60:
                IAPManager.instance.BuyConsumable(Valuables.kProductIdCoins60);
                break;
            case 145:
                IAPManager.instance.BuyConsumable(Valuables.kProductIdCoins145);
                break;
            case 260:
                IAPManager.instance.BuyConsumable(Valuables.kProductIdCoins260);
                break;
            case 550:
                IAPManager.instance.BuyConsumable(Valuables.kProductIdCoins550);

                break;
            case 1000:
                IAPManager.instance.BuyConsumable(Valuables.kProductIdCoinsCombo);
                break;
        }
    }

    public void BuyRemoveAds()
    {
        IAPManager.instance.BuyConsumable(Valuables.kProductIDRemoveAds);
    }

    public void Restore()
    {
        IAPManager.instance.RestorePurchases();
    }

    /// <summary>
    /// Blocks input first. HAMMER and ROCKET only start animations; their item use and refill
    /// happen later in HammerExe and IERocket. SPIRAL works on types below MAGIC. On anything else
    /// it reopens input without spending the item.
    /// </summary>
    void UsingItem(Valuables.Item itemtype, int x, int y)
    {
        Supporter.sp.reset(true);
        Doing = Valuables.Do.JEWELPROCESS;
        switch (itemtype)
        {
            case Valuables.Item.SUPERBIRD:
                EffectManager.manager.ItemAnimation[0].GetComponent<SuperBird>().Targety = y;
                EffectManager.manager.ItemAnimation[0].SetActive(true);
                SuperBirdExe(y);
                break;
            case Valuables.Item.HAMMER:
                HammerActive(x, y);
                break;
            case Valuables.Item.BOOM:
                BoomExe(x, y);
                break;
            case Valuables.Item.SPIRAL:
                if (GribManager.manager.Jewels[x, y].JewelType < (int)Valuables.JewelType.MAGIC)
                {
                    MagicPower(GribManager.manager.Jewels[x, y].JewelType, GribManager.manager.Jewels[x, y].transform.localPosition);
                    DecreaseItem(Valuables.Item.SPIRAL);
                }
                else
                {
                    Doing = Valuables.Do.CLICK;
                }
                break;
            case Valuables.Item.ROCKET:
                RocketExe(x);
                break;
        }
    }

    void SuperBirdExe(int y)
    {
        StartCoroutine(IE_SuperBirdExe(y));
    }

    /// <summary>
    /// Sweeps the row left to right, one column every 0.15 s, including empty cells. An 8-wide row
    /// takes 1.2 s. count stays 1, so each jewel receives 10.
    /// </summary>
    IEnumerator IE_SuperBirdExe(int y)
    {
        int count = 1;
        SoundController.Sound.Play((int)Valuables.SoundEffect.BIRD);
        for (int i = 0; i < GribManager.manager.mapSizeX; i++)
        {
            if (LightingPowerCondition(i, y))
            {
                GribManager.manager.Jewels[i, y].JewelDestroy(count * 10, true, false);
            }
            yield return new WaitForSeconds(0.15f);
        }
        WaitToDrop();
    }
    /// <summary>
    /// Plays the cancel effect from the item's slot and hides the slot. SUPERBIRD uses
    /// DisableSuperBird instead. Every case returns the state to PLAYING.
    /// </summary>
    void DeactiveItem(ItemUpdate item, bool isUsed)
    {
        switch (item.Type)
        {
            case Valuables.Item.SUPERBIRD:
                EffectManager.manager.ItemCancelEffect(Items[0].transform.localPosition, Valuables.Item.SUPERBIRD, isUsed, false);
                EffectManager.manager.DisableSuperBird(isUsed);
                gameState = Valuables.GameState.PLAYING;
                break;
            case Valuables.Item.HAMMER:
                EffectManager.manager.ItemCancelEffect(Items[1].transform.localPosition, Valuables.Item.HAMMER, isUsed, false);
                Items[1].gameObject.SetActive(false);
                gameState = Valuables.GameState.PLAYING;
                break;
            case Valuables.Item.BOOM:
                EffectManager.manager.ItemCancelEffect(Items[2].transform.localPosition, Valuables.Item.BOOM, isUsed, false);
                Items[2].gameObject.SetActive(false);
                gameState = Valuables.GameState.PLAYING;
                break;
            case Valuables.Item.SPIRAL:
                EffectManager.manager.ItemCancelEffect(Items[3].transform.localPosition, Valuables.Item.SPIRAL, isUsed, false);
                Items[3].gameObject.SetActive(false);
                gameState = Valuables.GameState.PLAYING;
                break;
            case Valuables.Item.ROCKET:
                EffectManager.manager.ItemCancelEffect(Items[4].transform.localPosition, Valuables.Item.ROCKET, isUsed, false);
                Items[4].gameObject.SetActive(false);
                gameState = Valuables.GameState.PLAYING;
                break;
        }
    }

    /// <summary>
    /// Not called in this class. A normal jewel is destroyed, and input reopens at once unless the
    /// jewel carries a bird. A VIRUS hit lowers Virus's life and either reopens input or makes it
    /// jump. The item is spent and a refill scheduled even when the cell is empty.
    /// </summary>
    public void HammerExe(int x, int y)
    {

        if (GribManager.manager.Jewels[x, y] != null && !GribManager.manager.Jewels[x, y].isDestroy)
        {
            if (GribManager.manager.Jewels[x, y].JewelType != (int)Valuables.JewelType.VIRUS)
            {
                if (GribManager.manager.Jewels[x, y].birdType == (int)Valuables.Bird.Empty)
                {
                    Doing = Valuables.Do.CLICK;
                }
                GribManager.manager.Jewels[x, y].JewelDestroy(10, true, false);
            }
            else
            {
                if (!Virus.VirusLifeDecrease())
                {
                    Doing = Valuables.Do.CLICK;
                }
                else
                {
                    Virus.VirusJump();
                }
            }
        }
        DecreaseItem(Valuables.Item.HAMMER);
        WaitToDrop();
    }

    /// <summary>
    /// Places the hammer animation at the jewel's world position plus a fixed offset and shows it.
    /// This method does not call HammerExe.
    /// </summary>
    void HammerActive(int x, int y)
    {
        SoundController.Sound.Hammer();
        Hammer hammer = EffectManager.manager.ItemAnimation[1].GetComponent<Hammer>();
        hammer.x = x;
        hammer.y = y;
        hammer.transform.position = GribManager.manager.Jewels[x, y].transform.position + new Vector3(0.227f, 0.82f, -3f);
        hammer.gameObject.SetActive(true);
    }

    /// <summary>
    /// BoomPower reads the aimed cells from cacheCell, which is still full at this point, then the
    /// item is spent and a refill scheduled.
    /// </summary>
    public void BoomExe(int x, int y)
    {
        BoomPower(x, y);
        DecreaseItem(Valuables.Item.BOOM);
        WaitToDrop();
    }

    /// <summary>
    /// Puts the rocket under column x at local (x * 0.59, -1, -3). A copy of the item icon flies
    /// from the rocket slot at speed 6, and StartRocket is its arrival callback.
    /// </summary>
    public void RocketExe(int x)
    {
        Rocket rocket = EffectManager.manager.ItemAnimation[2].GetComponent<Rocket>();
        rocket.x = x;
        rocket.transform.localPosition = new Vector3(x * 0.59f, -1f, -3f);

        SpriteRenderer itemcancel = EffectManager.manager.ItemCancelEffect(Items[4].transform.localPosition, Valuables.Item.ROCKET, false, true);
        itemcancel.sprite = Res.res.ItemSprite[3];
        itemcancel.gameObject.SetActive(true);
        itemcancel.GetComponent<Animation>().Play();
        Common.common.moveEffectTo(itemcancel.gameObject, rocket.transform.position, 6f, StartRocket(itemcancel.gameObject, x, rocket.gameObject));
        //chinh van toc
    }

    /// <summary>
    /// Runs as the callback of moveEffectTo. It starts removing the flying icon, shows the rocket
    /// and starts the sweep. yield break ends it at the first step.
    /// </summary>
    IEnumerator StartRocket(GameObject obj, int x, GameObject rocket)
    {
        StartCoroutine(EffectManager.manager.IEDestroyItemEffect(obj));
        rocket.SetActive(true);
        StartCoroutine(IERocket(x));
        yield break;

    }


    /// <summary>
    /// The column pass goes bottom to top at 0.1 s per row and skips VIRUS. After rocketfire, the
    /// top row fans out from x at 0.08 s per step and checks only null and isDestroy. count carries
    /// over between passes. On 8x8 this is about 0.8 s plus 0.64 s.
    /// </summary>
    IEnumerator IERocket(int x)
    {
        SoundController.Sound.Play((int)Valuables.SoundEffect.ROCKET);
        int count = 1;
        for (int i = 0; i < GribManager.manager.mapSizeY; i++)
        {
            if (GribManager.manager.Jewels[x, i] != null
                && !GribManager.manager.Jewels[x, i].isDestroy
                && GribManager.manager.Jewels[x, i].JewelType != (int)Valuables.JewelType.VIRUS)
            {
                GribManager.manager.Jewels[x, i].JewelDestroy(count * 10, true, false);
                count++;
            }
            yield return new WaitForSeconds(0.1f);
        }

        EffectManager.manager.rocketfire(x, GribManager.manager.mapSizeY - 1);
        for (int i = 0; i < GribManager.manager.mapSizeX; i++)
        {
            if (x - i >= 0 && GribManager.manager.Jewels[x - i, GribManager.manager.mapSizeY - 1] != null
                && !GribManager.manager.Jewels[x - i, GribManager.manager.mapSizeY - 1].isDestroy)
            {
                GribManager.manager.Jewels[x - i, GribManager.manager.mapSizeY - 1].JewelDestroy(count * 10, true, false);
                count++;
            }
            if (x + i < GribManager.manager.mapSizeX
                && GribManager.manager.Jewels[x + i, GribManager.manager.mapSizeY - 1] != null
                && !GribManager.manager.Jewels[x + i, GribManager.manager.mapSizeY - 1].isDestroy)
            {
                GribManager.manager.Jewels[x + i, GribManager.manager.mapSizeY - 1].JewelDestroy(count * 10, true, false);
                count++;
            }
            yield return new WaitForSeconds(0.08f);
        }
        DecreaseItem(Valuables.Item.ROCKET);
        WaitToDrop();
    }

    /// <summary>
    /// Loads the four purchasable items, pairing ItemColliders[k] with KEYITEM[k - 1], the same
    /// pairing DecreaseItem uses. ItemColliders[0] is not loaded here.
    /// </summary>
    public void GetPlayerItem()
    {
        ItemColliders[1].Amount = PlayerPrefs.GetInt(Valuables.KEYITEM[0], 0);
        SetPlayerItem(ItemColliders[1]);
        ItemColliders[2].Amount = PlayerPrefs.GetInt(Valuables.KEYITEM[1], 0);
        SetPlayerItem(ItemColliders[2]);
        ItemColliders[4].Amount = PlayerPrefs.GetInt(Valuables.KEYITEM[3], 0);
        SetPlayerItem(ItemColliders[4]);
        ItemColliders[3].Amount = PlayerPrefs.GetInt(Valuables.KEYITEM[2], 0);
        SetPlayerItem(ItemColliders[3]);
    }

    /// <summary>
    /// The count shown is Amount as it stands, including 0 or a negative value.
    /// </summary>
    void SetPlayerItem(GameItem gameitem)
    {
        int i = (int)gameitem.Type;
        UIItem[i - 1].transform.GetChild(0).GetComponent<Text>().text = gameitem.Amount.ToString();
        if (gameitem.Amount <= 0)
        {
            UIItem[i - 1].transform.GetChild(0).gameObject.SetActive(true);
        }
        else
        {
            UIItem[i - 1].transform.GetChild(0).gameObject.SetActive(true);
            UIItem[i - 1].transform.GetChild(0).GetComponent<Text>().text = gameitem.Amount.ToString();
        }
    }

    /// <summary>
    /// Reads the stored count rather than Amount, lowers it by one, then writes it to both the
    /// collider and PlayerPrefs before refreshing the UI.
    /// </summary>
    void DecreaseItem(Valuables.Item itemtype)
    {
        int i = (int)itemtype;
        int amount = PlayerPrefs.GetInt(Valuables.KEYITEM[i - 1], 0);
        amount--;
        ItemColliders[i].Amount = amount;
        PlayerPrefs.SetInt(Valuables.KEYITEM[i - 1], amount);
        SetPlayerItem(ItemColliders[i]);
    }


    /// <summary>
    /// Only a JEWELPROCESS to CLICK change runs the support check. If Supporter reports no more
    /// moves, the board reloads and the method returns before help restarts. Help restarted while
    /// paused is disabled again at once.
    /// </summary>
    public void EnableClick(Jewel Obj)
    {
        if (Doing == Valuables.Do.JEWELPROCESS) //chu y doan nay
        {
            Doing = Valuables.Do.CLICK;
            lastJewel = null;
            Supporter.sp.GetSupport(false);
            if (!Supporter.sp.ismoremove)
            {
                GribManager.manager.ReLoad();
                return;
            }
        }
        if (Help.help != null)
        {
            Help.help.HelpStart();
            if (gameState == Valuables.GameState.PAUSE)
            {
                Help.help.DisableHelp(true);
                Supporter.sp.DisableSP();
            }
        }
    }

    ////TORNADO
    void TornadoExe(Tornado tornado)
    {
        if (tornado.Size == 4)
        {
            TornadoExesize4(tornado.x, tornado.y);
        }
        else
        {
            TornadoExesize8(tornado.x, tornado.y);
        }
    }

    /// <summary>
    /// The block spans (x, y-1), (x+1, y-1), (x+1, y) and the centre (x, y). Indices are not
    /// bounds-checked, so x + 1 and y - 1 must lie on the board.
    /// </summary>
    void TornadoExesize4(int x, int y)
    {
        Jewel center = GribManager.manager.Jewels[x, y];
        GribManager.manager.Jewels[x, y] = null;
        TornadoPiece(x, y - 1, (int)Valuables.PieceLocation.Up);
        TornadoPiece(x + 1, y - 1, (int)Valuables.PieceLocation.Left);
        TornadoPiece(x + 1, y, (int)Valuables.PieceLocation.Down);

        if (center != null)
            center.TornadoMoving((int)Valuables.PieceLocation.Center);
    }
    /// <summary>
    /// The ring covers the 3x3 area from (x, y-2) to (x+2, y) except its middle (x+1, y-1). All of
    /// x..x+2 and y-2..y must be on the board.
    /// </summary>
    void TornadoExesize8(int x, int y)
    {
        Jewel center = GribManager.manager.Jewels[x, y];
        GribManager.manager.Jewels[x, y] = null;

        TornadoPiece(x, y - 1, (int)Valuables.PieceLocation.Up);
        TornadoPiece(x, y - 2, (int)Valuables.PieceLocation.Up);
        TornadoPiece(x + 1, y - 2, (int)Valuables.PieceLocation.Left);
        TornadoPiece(x + 2, y - 2, (int)Valuables.PieceLocation.Left);
        TornadoPiece(x + 2, y - 1, (int)Valuables.PieceLocation.Down);
        TornadoPiece(x + 2, y, (int)Valuables.PieceLocation.Down);
        TornadoPiece(x + 1, y, (int)Valuables.PieceLocation.Right);

        if (center != null)
            center.TornadoMoving((int)Valuables.PieceLocation.Center);
    }

    void TornadoPiece(int x, int y, int axis)
    {
        if (GribManager.manager.Jewels[x, y] != null && !GribManager.manager.Jewels[x, y].isDestroy)
        {
            GribManager.manager.Jewels[x, y].TornadoMoving(axis);
        }
    }

    /// <summary>
    /// Runs each tornado in list order, then turns the tornado text on. Rule turns it off after
    /// each successful swap.
    /// </summary>
    public void ExeAllTornado()
    {
        for (int i = 0; i < Tornados.Count; i++)
        {
            TornadoExe(Tornados[i]);

        }
        EffectManager.manager.SetTornadoText(true);
    }


    ////FREEZEPOWER
    public void FzBoomPower(int x, int y)
    {
        for (int i = x - 1; i <= x + 1; i++)
        {
            for (int j = y - 1; j <= y + 1; j++)
            {
                if (i >= 0 && j >= 0 && i < GribManager.manager.mapSizeX && j < GribManager.manager.mapSizeY)
                {
                    if (GribManager.manager.Cells[i + j * 8].isActiveAndEnabled)
                    {
                        GribManager.manager.Cells[i + j * 8].FreezeCell();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Setting WIN first stops board input and further CheckWin calls before the bonus sequence
    /// starts.
    /// </summary>
    public void Win()
    {
        gameState = Valuables.GameState.WIN;
        StartCoroutine(WinTime());
    }

    /// <summary>
    /// Waits while jewels are resolving, then shows the title once. Power jewels are fired until
    /// none are left. Lives are then spent one a second through HeartBonus, then powers are fired
    /// again until none remain. Example with Life 2: check, bonus(1), bonus(0), check, finish.
    /// </summary>
    IEnumerator WinTime()
    {
        bool isMorePower = true;
        bool isTitle = false;
        bool turn = false;
        while (isMorePower)
        {
            if (Doing != Valuables.Do.CLICK)
            {
                yield return new WaitForSeconds(0.2f);
            }
            else
            {
                if (!isTitle)
                {
                    SoundController.Sound.BonusTimeStart();
                    isTitle = true;

                    GPButtonController.buttoncontroller.WinTitle.SetActive(true);
                    EffectManager.manager.Tesla[0].SetActive(false);
                    yield return new WaitForSeconds(2.5f);
                    GPButtonController.buttoncontroller.WinTitle.SetActive(false);
                    LifeFakeObj[3].SetActive(true);
                    yield return new WaitForSeconds(1.5f);
                }
                yield return new WaitForSeconds(0.5f);

                if (!turn)
                {
                    turn = true;
                    isMorePower = destroyjewelpower();


                    // Some power fired, so input is locked and the loop waits for the board to
                    // settle before checking again.
                    if (isMorePower)
                    {
                        Doing = Valuables.Do.JEWELPROCESS;
                        turn = false;
                        continue;
                    }

                    if (Life <= 0)
                    {
                        break;
                    }
                }
                EffectManager.manager.HeartBonus(Life - 1);
                Life--;
                yield return new WaitForSeconds(1f);
                isMorePower = true;

                // The local turn stays true between hearts, so no power check happens until Life
                // reaches 0 and it is reset.
                if (Life <= 0)
                {
                    turn = false;
                }

                yield return new WaitForSeconds(0.2f);

            }
        }
        yield return null;

        // Waits until the last cascade settles before refreshing the coin text and showing the win
        // panel.
        while (Doing != Valuables.Do.CLICK)
        {
            yield return new WaitForSeconds(0.2f);
        }
        textCoins.GetComponent<Text>().text = "" + PlayerPrefs.GetInt("coins", 0);
        ShowWinPanel();

    }

    /// <summary>
    /// Walks the flat Cells array from index 0 up to mapSizeX + (mapSizeY - 1) * 8 - 1, which is 63
    /// on 8x8. Each power jewel on an active cell is fired. Returns true if any fired.
    /// </summary>
    bool destroyjewelpower()
    {
        bool isMorePower = false;
        for (int i = 0; i < GribManager.manager.mapSizeX + (GribManager.manager.mapSizeY - 1) * 8; i++)
        {
            if (GribManager.manager.Cells[i].isActiveAndEnabled)
            {
                int x = (int)GribManager.manager.Cells[i].CellPosition.x;
                int y = (int)GribManager.manager.Cells[i].CellPosition.y;

                if (GribManager.manager.Jewels[x, y] != null && !GribManager.manager.Jewels[x, y].isDestroy && GribManager.manager.Jewels[x, y].JewelPower != Valuables.JewelPower.NOPOWER)
                {
                    if (DestroyPower(GribManager.manager.Jewels[x, y]))
                    {
                        isMorePower = true;
                    }

                }
            }

        }

        return isMorePower;
    }

    public void ShowWinPanel()
    {
        PlayerPrefs.SetInt("AdCount", PlayerPrefs.GetInt("AdCount", 1) + 1);
        if (PlayerPrefs.GetInt("AdCount", 1) % 3 == 0)
        {
            Ads.ads.ShowFullAds(false);
        }

        if (PlayerPrefs.GetInt("AdCount", 1) % 4 == 0)
        {
            Ads.ads.ShowFullAds(true);
        }
        GPButtonController.buttoncontroller.WinUI.SetActive(true);
    }

    /// <summary>
    /// BOOM blasts its 3x3 area. LIGHTING destroys the jewel itself. MAGIC picks a random type from
    /// 0 to 5, since Range excludes 6, and aims at the jewel's grid position times 0.59. MagicPower
    /// schedules its own refill. Any other power returns false.
    /// </summary>
    bool DestroyPower(Jewel jewel)
    {
        switch (jewel.JewelPower)
        {
            case Valuables.JewelPower.BOOM:
                BoomPower((int)jewel.JewelPosition.x, (int)jewel.JewelPosition.y);
                WaitToDrop();
                return true;
            case Valuables.JewelPower.LIGHTING:
                jewel.JewelDestroy(10, false, false);
                WaitToDrop();
                return true;
            case Valuables.JewelPower.MAGIC:
                int randomtype = UnityEngine.Random.Range(0, 6);
                MagicPower(randomtype, jewel.JewelPosition * 0.59f);
                jewel.JewelDestroy(10, false, false);
                return true;
        }
        return false;
    }

    /// <summary>
    /// Only a PLAYING board can win, which stops repeat calls once Win sets WIN.
    /// </summary>
    public void CheckWin()
    {
        if (gameState == Valuables.GameState.PLAYING && Target >= Valuables.GAMETARGET)
        {
            Win();
        }
    }

    /// <summary>
    /// Unlocks the first locked entry among the first 200 and saves, whatever the current level is.
    /// If none is locked, nothing happens.
    /// </summary>
    public void UnLockNextLevel()
    {
        for (int i = 0; i < 200; i++)
        {
            if (DataLoader.MyData[i].Locked == true)
            {
                DataLoader.MyData[i].Locked = false;
                new PlayerUtils().Save(DataLoader.MyData);
                return;
            }
        }
    }

    /// <summary>
    /// DateTime.ToString uses the current culture's format, so the stored string depends on the
    /// device locale. OnDestroy writes the same key.
    /// </summary>
    void OnApplicationQuit()
    {
        PlayerPrefs.SetString("VremeQuit", System.DateTime.Now.ToString());
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Added to the touch point in UsingItemTouch when aiming the hammer.
    /// </summary>
    Vector2 hammerCheckpoint = new Vector2(-0.56f, 0.279f);

    void OnDestroy()
    {
        PlayerPrefs.SetString("VremeQuit", System.DateTime.Now.ToString());
        PlayerPrefs.Save();
    }
}
