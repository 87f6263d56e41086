/*
 * Stores fixed integer layouts with values 0 to 5 for four levels in mStatic, and declares a
 * serializable Tornado that holds a size and an x, y position.
 */
using UnityEngine;

[System.Serializable]
public class Tornado
{
    public int Size;
    public int x;
    public int y;
}

public class StaticMap
{

    
    static int[] lv1 = { 2, 1, 5, 5, 1, 3, 4, 3, 0, 0, 2, 0, 1, 2, 5, 1,
    4, 4, 0, 0, 5, 3, 5, 4, 2, 1, 2, 1, 3, 1, 0, 3, 4, 0, 4, 5,  };
    static int[] lv2 = { 2, 3, 4, 4, 4, 5, 0, 2, 4, 4, 5, 0, 3, 3, 2, 4, 2, 3, 3, 0,
    3, 0, 2, 3, 5, 5, 2, 4, 0, 4, 2, 1  };
    static int[] lv3 = { 4, 2, 4, 4, 0, 4, 2, 3, 0, 1, 0, 4, 3, 5, 5, 3, 2, 1, 2, 5,
    5, 4, 5, 5, 2, 4, 4, 3, 1, 5, 1, 2, 0, 5, 1, 4, 5, 5,};
    static int[] lv4 = { 5, 4, 0, 5, 0, 0, 2, 2, 4, 5, 3, 3, 4, 2, 2, 1, 2, 2, 5, 4,
    5, 2, 2, 1, 0, 4, 5, 2, 3, 0, 1, 4, 3, 0, 5, 1, 0, 1, 2,};




    /// <summary>
    /// Index 0 holds lv1. The layouts differ in length, with 36, 32, 38 and 39 entries, so a reader
    /// must not assume a fixed size.
    /// </summary>
    public static int[][] mStatic = {lv1, lv2, lv3, lv4,  };
    
}
