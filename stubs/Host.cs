// The engine stand-in's host API, for example/ and tests/ alone: it plays the part of the Unity
// player - registers the scenes in build order, starts, runs frames and feeds the input.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace StandIn
{
    public static class Host
    {
        public static string DataPath = Path.Combine(Path.GetTempPath(), "game-data");
        public static int ScreenWidth = 480;
        public static int ScreenHeight = 854;
        public static int Seed = Environment.TickCount;
        public static TextWriter Out = Console.Out;
        public static readonly List<string> Errors = new List<string>();

        public static bool Quit { get; internal set; }
        public static string Scene { get { return Engine.sceneName; } }
        public static IEnumerable<GameObject> Objects { get { return Engine.objects.ToArray(); } }

        internal static void Print(string line)
        {
            Out.WriteLine(line);
        }

        public static void Register(string scene, Action build)
        {
            Engine.scenes.RemoveAll(s => s.Key == scene);
            Engine.scenes.Add(new KeyValuePair<string, Action>(scene, build));
        }

        // Reads the prefs, seeds Random and builds scene 0.
        public static void Start()
        {
            Engine.Reset();
            Errors.Clear();
            Quit = false;
            Input.EndFrame();
            Input.held = false;
            PlayerPrefs.Load();
            UnityEngine.Random.InitState(Seed);
            Engine.Load(0);
        }

        public static void Frame()
        {
            if (!Quit) Engine.Frame();
        }

        public static void Run(float seconds)
        {
            // This runs round(seconds × 60) frames back to back, so 0.5 gives 30, with no pacing
            // by wall-clock time as in the Unity player.
            for (int i = 0; i < Math.Round(seconds * 60) && !Quit; i++) Engine.Frame();
        }

        public static void Press(Vector2 screen)
        {
            Input.mousePosition = screen;
            Input.down = true;
            Input.held = true;
        }

        public static void Move(Vector2 screen)
        {
            Input.mousePosition = screen;
        }

        public static void Release()
        {
            Input.held = false;
            Input.up = true;
        }

        public static void Key(KeyCode key)
        {
            Input.keys.Add(key);
        }
    }
}
