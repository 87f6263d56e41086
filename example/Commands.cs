// The player's commands: each feeds the input a player would give and runs the frames it takes,
// and `show` prints what the screen would show.
using System;
using System.Globalization;
using System.Reflection;
using System.Text;
using StandIn;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static class Commands
    {
        public static void Run(string line)
        {
            // The line is split on single spaces, so two spaces in a row leave an empty word. For
            // example, "tap  1 2" gives word[1] = "", and float.Parse then throws. A missing
            // argument throws IndexOutOfRangeException. Neither exception is caught here.
            string[] word = line.Trim().Split(' ');
            // Everything after the first word, trimmed but with its inner spaces kept. For
            // example, "arabic  a b" gives rest = "a b". Only the arabic command uses it.
            string rest = line.Trim().Substring(word[0].Length).Trim();
            switch (word[0])
            {
                case "wait":
                    Host.Run(Number(word[1]));
                    break;
                // touch takes raw screen coordinates, while tap takes a board column and row and
                // converts them through Cell.
                case "touch":
                    Touch(new Vector2(Number(word[1]), Number(word[2])));
                    break;
                case "tap":
                    Touch(Cell(Number(word[1]), Number(word[2])));
                    break;
                // Both cells are converted to screen points first, so the swap is one continuous
                // gesture from the first jewel to the second.
                case "swap":
                    Drag(Cell(Number(word[1]), Number(word[2])), Cell(Number(word[3]), Number(word[4])));
                    break;
                // HoldItem leaves the finger down over the target cell; the release and the frame
                // after it drop the item there.
                case "item":
                    HoldItem((int)Number(word[1]), Number(word[2]), Number(word[3]));
                    Host.Release();
                    Host.Frame();
                    break;
                // The guard only accepts escape. Any other key falls to the default branch and is
                // reported as unknown, and "key" with no second word throws while the guard is
                // evaluated.
                case "key" when word[1] == "escape":
                    Host.Key(KeyCode.Escape);
                    Host.Frame();
                    break;
                case "press":
                    Press(word[1], word.Length > 2 ? word[2] : null);
                    break;
                // When Supporter.sp is null, a fresh two-slot array holds two nulls, so the check
                // below fails and nothing is dragged.
                case "hint":
                    Jewel[] pair = Supporter.sp != null ? Supporter.sp.jewelAvailable : new Jewel[2];
                    if (pair[0] != null && pair[1] != null)
                    {
                        Drag(Cell(pair[0].JewelPosition.x, pair[0].JewelPosition.y), Cell(pair[1].JewelPosition.x, pair[1].JewelPosition.y));
                    }
                    break;
                case "arabic":
                    Arabic(rest);
                    break;
                case "show":
                    Show();
                    break;
                case "quit":
                    Application.Quit();
                    break;
                default:
                    Host.Out.WriteLine("unknown command: " + line);
                    break;
            }
        }

        /// <summary>
        /// Invariant culture makes "0.5" parse the same on every machine locale. Whole numbers also
        /// come through here and are cast to int where a count or index is needed.
        /// </summary>
        static float Number(string text)
        {
            return float.Parse(text, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The world point goes through the main camera, and the depth component is dropped when
        /// the result becomes a Vector2.
        /// </summary>
        static Vector2 Screen(Vector3 world)
        {
            return Camera.main.WorldToScreenPoint(world);
        }

        /// <summary>
        /// Cells are 0.59 world units apart from the board parent's position. For example, c = 2, r
        /// = 3 gives that position + (1.18, 1.77, 0). The same spacing is used for the jewel
        /// colliders and for EffectManager.Show.
        /// </summary>
        static Vector3 World(float c, float r)
        {
            return GribManager.manager.Parent[(int)Valuables.Parent.Bg].position + new Vector3(c * 0.59f, r * 0.59f, 0);
        }

        static Vector2 Cell(float c, float r)
        {
            return Screen(World(c, r));
        }

        /// <summary>
        /// The press and the release each get their own frame, so the game sees the finger go down
        /// in one frame and come up in a later one.
        /// </summary>
        static void Touch(Vector2 point)
        {
            Host.Press(point);
            Host.Frame();
            Host.Release();
            Host.Frame();
        }

        // The finger rests a frame on its first point before it slides, as on a touch screen.
        static void Hold(Vector2 from, Vector2 to)
        {
            Host.Press(from);
            Host.Frame();
            Host.Frame();
            Host.Move(to);
            Host.Frame();
        }

        /// <summary>
        /// Hold leaves the finger down at the end point, and only the release and its frame
        /// complete the swipe.
        /// </summary>
        static void Drag(Vector2 from, Vector2 to)
        {
            Hold(from, to);
            Host.Release();
            Host.Frame();
        }

        // Presses on item slot N and drags it, still held, so that the item's point (the hammer's
        // head, or just above the finger) is over cell (C, R).
        public static void HoldItem(int slot, float c, float r)
        {
            // Slot indexes follow Scenes, where slot i has type (Item)i; Show names them super
            // bird, hammer, bomb, spiral and rocket. An index outside 0–4 throws.
            GameItem item = GameController.action.ItemColliders[slot];
            // The offset moves the finger away from the cell. For a cell at world point P, the
            // hammer's finger goes to P + (0.56, -0.279) and any other item's finger goes to P +
            // (0, -0.32).
            Vector3 aim = item.Type == Valuables.Item.HAMMER ? new Vector3(0.56f, -0.279f, 0) : new Vector3(0, -0.32f, 0);
            Hold(Screen(item.transform.position), Screen(World(c, r) + aim));
        }

        // A UI button: a public method of the active component of that type, or of the active
        // game object of that name.
        static void Press(string target, string arg)
        {
            // The target splits at its last dot, so "GPButtonController.Pause" gives name
            // "GPButtonController" and method "Pause". A target with no dot makes Substring(0, -1)
            // throw ArgumentOutOfRangeException.
            string name = target.Substring(0, target.LastIndexOf('.'));
            string method = target.Substring(name.Length + 1);
            // The name is looked up only in the game's own assembly. When it names a game object
            // rather than a type, type stays null and only the name match below can find a
            // receiver.
            Type type = typeof(GameController).Assembly.GetType(name);
            object receiver = null;
            // The first active object in Host.Objects order wins. A matching component is
            // preferred to the object itself, and a disabled Behaviour is skipped, while
            // components that are not Behaviours count even when they have no enabled flag.
            foreach (GameObject go in Host.Objects)
            {
                if (!go.activeInHierarchy) continue;
                Component c = type != null ? go.GetComponent(type) : null;
                if (c != null && (!(c is Behaviour b) || b.enabled)) receiver = c;
                else if (go.name == name) receiver = go;
                if (receiver != null) break;
            }
            // For a game object the method is looked up on GameObject itself. GetMethod by name
            // alone throws AmbiguousMatchException if that public method is overloaded.
            MethodInfo m = receiver?.GetType().GetMethod(method);
            if (m == null)
            {
                Host.Out.WriteLine("nothing to press: " + target);
                return;
            }
            ParameterInfo[] p = m.GetParameters();
            object[] args = new object[p.Length];
            // Only the first parameter takes the command's argument, converted to its type; for
            // example, "3" becomes int 3 for CameraMovement.LevelClick. Every other parameter gets
            // its declared default value.
            for (int i = 0; i < p.Length; i++)
            {
                args[i] = i == 0 && arg != null ? Convert.ChangeType(arg, p[i].ParameterType, CultureInfo.InvariantCulture) : p[i].DefaultValue;
            }
            // Only exceptions thrown inside the pressed method are caught; they are kept in
            // Host.Errors and printed, and the frame below still runs.
            try
            {
                m.Invoke(receiver, args);
            }
            catch (TargetInvocationException ex)
            {
                Host.Errors.Add(ex.InnerException.ToString());
                Host.Out.WriteLine("Error: " + ex.InnerException);
            }
            Host.Frame();
        }

        /// <summary>
        /// Three temporary objects each pair a text component with one of the Arabic text
        /// components, and the text component is there from construction before the other is added.
        /// After one frame, each text component's contents are printed and the objects are
        /// destroyed.
        /// </summary>
        static void Arabic(string text)
        {
            GameObject mesh = new GameObject("Fix3dTextCS", typeof(TextMesh));
            mesh.AddComponent<Fix3dTextCS>().text = text;
            GameObject gui = new GameObject("FixGUITextCS", typeof(GUIText));
            gui.AddComponent<FixGUITextCS>().text = text;
            GameObject example = new GameObject("SetArabicTextExample", typeof(GUIText));
            example.AddComponent<SetArabicTextExample>().text = text;
            Host.Frame();
            Host.Out.WriteLine("Fix3dTextCS: " + mesh.GetComponent<TextMesh>().text);
            Host.Out.WriteLine("FixGUITextCS: " + gui.GetComponent<GUIText>().text);
            Host.Out.WriteLine("SetArabicTextExample: " + example.GetComponent<GUIText>().text);
            // Unity's Destroy takes effect at the end of the frame, so the objects vanish before
            // the next command's frames.
            UnityEngine.Object.Destroy(mesh);
            UnityEngine.Object.Destroy(gui);
            UnityEngine.Object.Destroy(example);
        }

        static void Show()
        {
            Host.Out.WriteLine("scene " + Host.Scene);
            GameController game = GameController.action;
            if (game != null)
            {
                // Lives are counted as the hearts still active, because EffectManager.DisableHeart
                // hides them as lives go.
                int hearts = Array.FindAll(EffectManager.manager.Hearts, h => h.activeSelf).Length;
                Host.Out.WriteLine("state " + game.gameState + ", doing " + game.Doing + ", score " + game.Score + ", birds " + game.Target + "/" + Valuables.GAMETARGET
                    + ", lives " + hearts + ", steps " + game.StepCount + ", coins " + PlayerPrefs.GetInt("coins", 0));
                Host.Out.WriteLine("items superbird " + game.ItemColliders[0].Amount + ", hammer " + game.ItemColliders[1].Amount + ", bomb " + game.ItemColliders[2].Amount
                    + ", spiral " + game.ItemColliders[3].Amount + ", rocket " + game.ItemColliders[4].Amount);
                Board();
                // The hint line only appears while the first hint marker is shown and both jewels
                // of the pair are set.
                Jewel[] pair = Supporter.sp.jewelAvailable;
                if (Supporter.sp.ObjRender[0].activeSelf && pair[0] != null && pair[1] != null)
                {
                    Host.Out.WriteLine("hint " + pair[0].JewelPosition.x + " " + pair[0].JewelPosition.y + " " + pair[1].JewelPosition.x + " " + pair[1].JewelPosition.y);
                }
                if (Help.help != null && Help.help.Panel.gameObject.activeSelf)
                {
                    Host.Out.WriteLine("tutorial " + Help.help.Panel.sprite.name);
                }
            }
            if (Home.home != null)
            {
                Host.Out.WriteLine("sound " + Home.home.AudioButton[0].sprite.name + (SoundController.Sound.audiosource.mute ? " (muted)" : "")
                    + ", music " + Home.home.AudioButton[1].sprite.name + (MusicController.Music.audiosource.mute ? " (muted)" : ""));
            }
            // Levels are numbered from 1 and MyData from 0, so each unlocked entry prints its own
            // Level value.
            if (Host.Scene == Valuables.SCENE_SELECTMAP)
            {
                StringBuilder open = new StringBuilder("unlocked levels");
                foreach (Player p in DataLoader.MyData)
                {
                    if (!p.Locked) open.Append(' ').Append(p.Level);
                }
                Host.Out.WriteLine(open);
            }
            StringBuilder panels = new StringBuilder("panels");
            foreach (GameObject panel in Scenes.Panels)
            {
                // The null check also skips panels whose objects were destroyed, since Unity
                // objects compare equal to null once destroyed.
                if (panel != null && panel.activeInHierarchy) panels.Append(' ').Append(panel.name);
            }
            Host.Out.WriteLine(panels);
            foreach (GameObject go in Host.Objects)
            {
                Text text = go.GetComponent<Text>();
                Image image = go.GetComponent<Image>();
                if (text != null && text.isActiveAndEnabled && text.text != "") Host.Out.WriteLine("text " + go.name + ": " + text.text);
                // Placeholder sprites are 1×1 textures, so the width test leaves them out and
                // lists only real images.
                if (image != null && image.isActiveAndEnabled && image.sprite != null && image.sprite.texture.width > 1)
                {
                    Host.Out.WriteLine("image " + go.name + ": " + image.sprite.texture.width + "x" + image.sprite.texture.height);
                }
            }
        }

        // Top row first: '.' no cell, '_' an empty cell, a colour digit with B/L/M for its power,
        // b or c for a bird or a crying bird, V the virus, * a frozen cell.
        static void Board()
        {
            GribManager grib = GribManager.manager;
            // Rows are printed from the highest y down, so row 0 is the last line printed.
            for (int y = grib.mapSizeY - 1; y >= 0; y--)
            {
                StringBuilder row = new StringBuilder();
                for (int x = 0; x < grib.mapSizeX; x++)
                {
                    // The Cells index uses a fixed row width of 8 whatever mapSizeX is. For
                    // example, x = 3, y = 2 is Cells[19], and the 72 cells made in Scenes cover 8
                    // columns by 9 rows.
                    Cell cell = grib.Cells[x + y * 8];
                    Jewel j = grib.Jewels[x, y];
                    string token = !cell.gameObject.activeSelf ? "." : j == null || j.isDestroy ? "_" : j.JewelType == (int)Valuables.JewelType.VIRUS ? "V" : j.JewelType.ToString();
                    // Power and bird letters are added only for a live jewel on an active cell, so
                    // "." and "_" never get them.
                    if (cell.gameObject.activeSelf && j != null && !j.isDestroy)
                    {
                        token += j.JewelPower == Valuables.JewelPower.BOOM ? "B" : j.JewelPower == Valuables.JewelPower.LIGHTING ? "L" : j.JewelPower == Valuables.JewelPower.MAGIC ? "M" : "";
                        token += j.birdType == (int)Valuables.Bird.Normal ? "b" : j.birdType == (int)Valuables.Bird.Cry ? "c" : "";
                    }
                    // Each token is padded to four characters, enough for a full token such as
                    // "3Bb*". TrimEnd then removes the padding after the last column.
                    row.Append((token + (cell.CellEffectType != 0 ? "*" : "")).PadRight(4));
                }
                Host.Out.WriteLine(row.ToString().TrimEnd());
            }
        }
    }
}
