/*
 * Shared enums and constants: game states, what the board is doing, items, jewel powers and
 * types, board parents, birds, tornado piece sides, sound effects, prefs keys, scene names and
 * store product ids.
 */
public class Valuables
{
    public enum GameState { PREPARE, PLAYING, PAUSE, PAUSETOPURCHASE, ITEMUSING, DELAY, WIN, LOSE }

    public enum Do { NULL, CLICK, JEWELPROCESS }

    // Numbered 0 to 4; KEYITEM holds the keys of HAMMER to ROCKET at Item - 1.
    public enum Item { SUPERBIRD, HAMMER, BOOM, SPIRAL, ROCKET }

    public enum JewelPower { NOPOWER, BOOM, LIGHTING, MAGIC }

    // 0 to 5 are the colours, 6 the MAGIC jewel's type; 9 and above are never blasted.
    public enum JewelType { MAGIC = 6, VIRUS = 9 }

    // Indices of GribManager.Parent: the board and the intro board.
    public enum Parent { Bg, IB }

    public enum IBChild { Tap }

    public enum Bird { Empty, Normal, Cry, EndLife }

    // The side a tornado piece moves toward; the centre moves right.
    public enum PieceLocation { Center, Left, Down, Right, Up }

    public enum SoundEffect { MAGIC, LIGHTING, LOSELIFE, BIRD, ROCKET }

    public static string[] KEYITEM = { "HAMMER", "BOMB", "SPIRAL", "ROCKET" };

    public const int GAMETARGET = 10;

    public const string SCENE_SELECTMAP = "SelectMap";
    public const string SCENE_PRELOAD = "Preload";
    public const string SCENE_PLAY = "Play";

    public const string kProductIdCoins15 = "coins15";
    public const string kProductIdCoins60 = "coins60";
    public const string kProductIdCoins145 = "coins145";
    public const string kProductIdCoins260 = "coins260";
    public const string kProductIdCoins550 = "coins550";
    public const string kProductIdCoinsCombo = "coinscombo";
    public const string kProductIDRemoveAds = "removeads";
    public const string kProductIDLevelClear = "levelclear";
}
