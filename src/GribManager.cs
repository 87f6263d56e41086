/*
 * Builds and refills the board. MapReader reads the level's map (Resources/Maps/<level>.txt, top
 * row first: '.' no cell, 'o' a jewel, 'b' a jewel with a bird, 'v' the virus, 't'/'T' a tornado
 * of size 4/8). Jewels[x, y] has y = 0 at the bottom, and Cells holds a cell for each of the
 * 8 x 9 slots at index x + y * 8, inactive where the map has none. Levels 1 to 4 take their
 * colours from StaticMap in snake order; the others are random, with no line of three and at
 * least one move.
 */
using UnityEngine;
using System.Collections.Generic;

public class GribManager : MonoBehaviour
{
    public static GribManager manager;
    public int mapSizeX;
    public int mapSizeY;
    public Jewel[,] Jewels = new Jewel[8, 9];
    public Cell[] Cells;
    public Transform[] Parent;

    char[,] map;
    int moved;

    void Awake()
    {
        manager = this;
    }

    public void MapReader(int level)
    {
        TextAsset asset = Resources.Load<TextAsset>("Maps/" + level) ?? Resources.Load<TextAsset>("Maps/default");
        List<string> rows = new List<string>();
        foreach (string row in asset.text.Split('\n'))
        {
            if (row.Trim() != "")
            {
                rows.Add(row.Trim());
            }
        }
        mapSizeY = rows.Count;
        mapSizeX = 0;
        rows.ForEach(row => mapSizeX = row.Length > mapSizeX ? row.Length : mapSizeX);
        map = new char[mapSizeX, mapSizeY];
        for (int i = 0; i < Cells.Length; i++)
        {
            int x = i % 8;
            int y = i / 8;
            bool onBoard = x < mapSizeX && y < mapSizeY && x < rows[mapSizeY - 1 - y].Length && rows[mapSizeY - 1 - y][x] != '.';
            if (onBoard)
            {
                map[x, y] = rows[mapSizeY - 1 - y][x];
            }
            Cells[i].CellPosition = new Vector2(x, y);
            Cells[i].transform.localPosition = new Vector3(x * 0.59f, y * 0.59f, 0.1f);
            Cells[i].gameObject.SetActive(onBoard);
            if (onBoard && (map[x, y] == 't' || map[x, y] == 'T'))
            {
                GameController.action.Tornados.Add(new Tornado { Size = map[x, y] == 't' ? 4 : 8, x = x, y = y });
            }
        }
        EffectManager.manager.SetTornadoText(true);
    }

    bool HasCell(int x, int y)
    {
        return Cells[x + y * 8].gameObject.activeSelf;
    }

    public void JewelGribCreate()
    {
        int level = PLayerInfo.MapPlayer.Level;
        int[] colours = level <= StaticMap.mStatic.Length ? StaticMap.mStatic[level - 1] : null;
        int n = 0;
        // Snake order, as WriteMaptoFile writes the board: even rows left to right, odd rows back.
        for (int y = 0; y < mapSizeY; y++)
        {
            for (int i = 0; i < mapSizeX; i++)
            {
                int x = y % 2 == 0 ? i : mapSizeX - 1 - i;
                if (!HasCell(x, y))
                {
                    continue;
                }
                if (map[x, y] == 'v')
                {
                    GameController.action.Virus = Create(Res.res.VirusPrefab, x, y, (int)Valuables.JewelType.VIRUS, Valuables.JewelPower.NOPOWER);
                    n++;
                    continue;
                }
                Jewel jewel = JewelsIns(x, y, colours != null ? colours[n++] : 0, Valuables.JewelPower.NOPOWER);
                if (map[x, y] == 'b')
                {
                    jewel.SetBird(Valuables.Bird.Normal);
                }
            }
        }
        if (colours == null)
        {
            Recolour();
        }
        GameController.action.gameState = Valuables.GameState.PLAYING;
        GameController.action.Doing = Valuables.Do.JEWELPROCESS;
        // The jewels fall in from above the board.
        for (int x = 0; x < mapSizeX; x++)
        {
            for (int y = 0; y < mapSizeY; y++)
            {
                if (Jewels[x, y] != null)
                {
                    Jewels[x, y].transform.localPosition = new Vector3(x, y + mapSizeY, 0) * 0.59f;
                    Jewels[x, y].MoveTo(x, y);
                }
            }
        }
    }

    public Jewel JewelsIns(int x, int y, int type, Valuables.JewelPower power)
    {
        return Create(Res.res.JewelPrefab, x, y, type, power);
    }

    Jewel Create(GameObject prefab, int x, int y, int type, Valuables.JewelPower power)
    {
        Jewel jewel = Instantiate(prefab, Parent[(int)Valuables.Parent.Bg]).GetComponent<Jewel>();
        jewel.transform.localPosition = new Vector3(x, y, 0) * 0.59f;
        jewel.JewelPosition = new Vector2(x, y);
        jewel.SetType(type, power);
        jewel.SetBird(Valuables.Bird.Empty);
        jewel.gameObject.SetActive(true);
        Jewels[x, y] = jewel;
        return jewel;
    }

    // A random colour that makes no line with the two jewels left of or below the cell.
    int Colour(int x, int y)
    {
        int type;
        do
        {
            type = Random.Range(0, 6);
        }
        while ((x > 1 && Same(x - 1, y, type) && Same(x - 2, y, type)) || (y > 1 && Same(x, y - 1, type) && Same(x, y - 2, type)));
        return type;
    }

    bool Same(int x, int y, int type)
    {
        return Jewels[x, y] != null && !Jewels[x, y].isDestroy && Jewels[x, y].JewelType == type;
    }

    public List<Jewel> OrdinaryJewels()
    {
        List<Jewel> list = new List<Jewel>();
        for (int x = 0; x < mapSizeX; x++)
        {
            for (int y = 0; y < mapSizeY; y++)
            {
                if (Jewels[x, y] != null && Jewels[x, y].IsOrdinary())
                {
                    list.Add(Jewels[x, y]);
                }
            }
        }
        return list;
    }

    // New colours for the ordinary jewels until no line of three stands and a move exists.
    void Recolour()
    {
        List<Jewel> list = OrdinaryJewels();
        for (int tries = 0; tries < 100 && (tries == 0 || HasLine() || !HasMove()); tries++)
        {
            list.ForEach(j => j.JewelType = -1);
            list.ForEach(j => j.SetType(Colour((int)j.JewelPosition.x, (int)j.JewelPosition.y), Valuables.JewelPower.NOPOWER));
        }
    }

    bool HasLine()
    {
        for (int x = 0; x < mapSizeX; x++)
        {
            for (int y = 0; y < mapSizeY; y++)
            {
                bool isMagic = false;
                if (Jewels[x, y] != null && !Jewels[x, y].isDestroy && GameController.action.Process(x, y, new Vector2(-1, -1), Jewels[x, y].JewelType, ref isMagic).Count >= 2)
                {
                    return true;
                }
            }
        }
        return false;
    }

    bool HasMove()
    {
        Supporter.sp.GetSupport(false);
        return Supporter.sp.ismoremove;
    }

    // No move is left: new colours, then input comes back.
    public void ReLoad()
    {
        GameController.action.Doing = Valuables.Do.JEWELPROCESS;
        Recolour();
        GameController.action.EnableClick(null);
    }

    // Each column's surviving jewels fall onto its lowest free cells; holes are skipped.
    public void DropAllJewel()
    {
        moved = 0;
        for (int x = 0; x < mapSizeX; x++)
        {
            List<Jewel> survivors = new List<Jewel>();
            for (int y = 0; y < mapSizeY; y++)
            {
                if (Jewels[x, y] != null && !Jewels[x, y].isDestroy)
                {
                    survivors.Add(Jewels[x, y]);
                }
                Jewels[x, y] = null;
            }
            int next = 0;
            for (int y = 0; y < mapSizeY && next < survivors.Count; y++)
            {
                if (!HasCell(x, y))
                {
                    continue;
                }
                Jewel jewel = survivors[next++];
                if ((int)jewel.JewelPosition.y == y)
                {
                    Jewels[x, y] = jewel;
                    continue;
                }
                jewel.MoveTo(x, y);
                moved++;
            }
        }
    }

    // New random jewels fall into the cells still empty; a drop that moved nothing gives input back.
    public void SpawnNewJewel()
    {
        for (int x = 0; x < mapSizeX; x++)
        {
            int above = 0;
            for (int y = 0; y < mapSizeY; y++)
            {
                if (!HasCell(x, y) || Jewels[x, y] != null)
                {
                    continue;
                }
                Jewel jewel = JewelsIns(x, y, Random.Range(0, 6), Valuables.JewelPower.NOPOWER);
                jewel.transform.localPosition = new Vector3(x, mapSizeY + above++, 0) * 0.59f;
                jewel.MoveTo(x, y);
                moved++;
            }
        }
        if (moved == 0)
        {
            GameController.action.EnableClick(null);
        }
    }

    // Every third step a bird lands on the top row, while fewer than three are on the board and
    // they and the rescued ones stay under the target.
    public void AddBird(int stepCount)
    {
        int birds = 0;
        foreach (Jewel jewel in Jewels)
        {
            if (jewel != null && !jewel.isDestroy && jewel.HasBird())
            {
                birds++;
            }
        }
        if (stepCount % 3 != 0 || birds >= 3 || GameController.action.Target + birds >= Valuables.GAMETARGET)
        {
            return;
        }
        List<Jewel> top = OrdinaryJewels().FindAll(j => (int)j.JewelPosition.y == mapSizeY - 1 && !j.HasBird());
        if (top.Count > 0)
        {
            top[Random.Range(0, top.Count)].SetBird(Valuables.Bird.Normal);
        }
    }

    // Every bird moves down onto the ordinary jewel below it; one that cannot, cries, and a
    // crying bird that still cannot move escapes.
    public void BirdMove()
    {
        for (int y = 0; y < mapSizeY; y++)
        {
            for (int x = 0; x < mapSizeX; x++)
            {
                Jewel jewel = Jewels[x, y];
                if (jewel == null || jewel.isDestroy || !jewel.HasBird())
                {
                    continue;
                }
                Jewel below = y > 0 ? Jewels[x, y - 1] : null;
                if (below != null && below.IsOrdinary() && !below.HasBird())
                {
                    below.SetBird(Valuables.Bird.Normal);
                    jewel.SetBird(Valuables.Bird.Empty);
                }
                else if (jewel.birdType == (int)Valuables.Bird.Normal)
                {
                    jewel.SetBird(Valuables.Bird.Cry);
                }
                else
                {
                    GameController.action.LifeDecrease(jewel);
                }
            }
        }
    }
}
