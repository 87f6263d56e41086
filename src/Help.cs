/*
 * Runs the guided tutorial for levels 1 to 4: each step shows one panel sprite and highlights a
 * fixed set of grid cells. HelpStart picks the step from the level plus the step counter, lights
 * those cells and hands the last two positions to Supporter as the hinted swap. DisableHelp clears
 * the highlights, advances the step counter unless paused, and destroys the object once no further
 * step follows. On level 5 and above, HelpStart destroys the object at once.
 */
using UnityEngine;

public class Help : MonoBehaviour
{

    public static Help help;
    public SpriteRenderer Panel;
    public Sprite[] PanelSprites;

    /// <summary>
    /// Each array is one step as (x, y) grid cells. The last two entries are the pair to swap, and
    /// the earlier entries are only highlighted.
    /// </summary>
    Vector2[] Pos1 = { new Vector2(1, 3), new Vector2(3, 3), new Vector2(2, 3), new Vector2(2, 2) };
    Vector2[] Pos21 = { new Vector2(0, 1), new Vector2(2, 1), new Vector2(3, 1), new Vector2(1, 1), new Vector2(1, 0) };
    Vector2[] Pos41 = { new Vector2(3, 1), new Vector2(3, 2), new Vector2(2, 0), new Vector2(3, 0) }; 

    Vector2[] Pos2 = { new Vector2(1, 3), new Vector2(3, 3), new Vector2(4, 3), new Vector2(2, 2), new Vector2(2, 3) };
    Vector2[] Pos12 = { new Vector2(1, 3), new Vector2(2, 3), new Vector2(3, 3), new Vector2(3, 2) };

    Vector2[] Pos3 = { new Vector2(1, 3), new Vector2(2, 3), new Vector2(4, 3), new Vector2(5, 3),new Vector2(3, 3), new Vector2(3, 2) };
    Vector2[] Pos13 = { new Vector2(3, 3), new Vector2(4, 3), new Vector2(2, 3), new Vector2(2, 2) };

    Vector2[] Pos4 = { new Vector2(2, 4), new Vector2(2, 3), new Vector2(3, 2), new Vector2(4, 2), new Vector2(1, 2), new Vector2(2, 2)};
    Vector2[] Pos14 = { new Vector2(2, 2), new Vector2(3, 2)};

    /// <summary>
    /// Step counter that is added to the level. Level 1 advances by 20 per step and other levels by
    /// 10, so level 2 moves from sum 2 to sum 12.
    /// </summary>
    int step = 0;
    Vector2[] listPos;
    // Use this for initialization
    void Awake()
    {

        help = this;
    }

    public void HelpStart()
    {
        if (PLayerInfo.MapPlayer.Level < 5)
        {
            gameObject.GetComponent<SpriteRenderer>().enabled = true;
            Panel.gameObject.SetActive(true);
            transform.GetChild(0).gameObject.SetActive(true);
            // The panel sprite index is Level-1 (0 to 3) for a level's first step and Level+2
            // afterwards (4 to 6 for levels 2 to 4). Level 1 overrides this with 8 and 9 for its
            // later steps.
            int id;
            if (step == 0)
            {
                id = PLayerInfo.MapPlayer.Level - 1;
            }
            else
            {
                id = PLayerInfo.MapPlayer.Level + 2;
            }
            if (PLayerInfo.MapPlayer.Level == 1)
            {
                if (step == 20)
                {
                    id = 8;
                }
                else if (step == 40)
                {
                    id = 9;
                    Panel.transform.localPosition = new Vector3(0, 1.64f, 0);
                }
            }
            Panel.sprite = PanelSprites[id];
            listPos = GetPos(PLayerInfo.MapPlayer.Level);           
            EnableHelp(listPos);
            // The last entry goes to slot 0 and the second last to slot 1, so Supporter's markers
            // land on the tutorial's swap pair.
            Supporter.sp.jewelAvailable[0] = GribManager.manager.Jewels[(int)listPos[listPos.Length - 1].x, (int)listPos[listPos.Length - 1].y];
            Supporter.sp.jewelAvailable[1] = GribManager.manager.Jewels[(int)listPos[listPos.Length - 2].x, (int)listPos[listPos.Length - 2].y];
            Supporter.sp.ShowSPHelp();

        }
        else
        {
            Destroy(gameObject);
        }

    }


    public void DisableHelp(bool isPause = false)
    {
        transform.GetChild(0).gameObject.SetActive(false);
        // A paused close leaves the step counter unchanged, so the next HelpStart shows the same
        // step again.
        if (!isPause)
        {
            if (PLayerInfo.MapPlayer.Level == 1)
            {
                step += 20;
            }
            else
            {
                step += 10;
            }
        }
        
        for (int i = 0; i < listPos.Length; i++)
        {
            if (GribManager.manager.Jewels[(int)listPos[i].x, (int)listPos[i].y] != null)
            {
                GribManager.manager.Jewels[(int)listPos[i].x, (int)listPos[i].y].DisableHelp();
            }
            // The cell index x + y * 8 assumes rows of eight cells.
            GribManager.manager.Cells[(int)(listPos[i].x + listPos[i].y * 8)].DisableHelp();
        }
        gameObject.GetComponent<SpriteRenderer>().enabled = false;
        Panel.gameObject.SetActive(false);
        if (isDestroy(PLayerInfo.MapPlayer.Level))
        {
            Destroy(gameObject);
        }
    }

    private Vector2[] GetPos(int level)
    {
        switch (level + step)
        {
            case 1:
                return Pos1;
            case 21:
                return Pos21;
            case 41:
                return Pos41;

            case 2:
                return Pos2;
            case 12:
                return Pos12;

            case 3:
                return Pos3;
            case 13:
                return Pos13;

            case 4:
                return Pos4;
            case 14:
                return Pos14;
            default:
                return null;
        }

    }

    private void EnableHelp(Vector2[] listPos)
    {
        for (int i = 0; i < listPos.Length; i++)
        {
            if (i < listPos.Length - 2)
            {
                GribManager.manager.Jewels[(int)listPos[i].x, (int)listPos[i].y].EnableHelp(false);
            }
            else
            {
                GribManager.manager.Jewels[(int)listPos[i].x, (int)listPos[i].y].EnableHelp(true);
            }
            GribManager.manager.Cells[(int)(listPos[i].x + listPos[i].y * 8)].EnableHelp();
        }
    }


    /// <summary>
    /// This runs after the step counter has advanced, or after a paused close that left it. The
    /// object is kept while level + step is 1 to 4, 12 to 14, 21 or 41. Level 1 goes through 21 and
    /// 41, then reaches 61 and is destroyed; level 2 goes to 12, then 22.
    /// </summary>
    private bool isDestroy(int level)
    {
        if ((level + step < 5 && level + step > 0) ||
            (level + step > 11 && level + step < 15) || 
            level + step == 21 || level + step == 41)
        {
            return false;
        }
        return true;
    }
}
