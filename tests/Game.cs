// Runs the example's scenes through the host, as the example does, and collects what it prints.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using Example;
using StandIn;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public sealed class Game : IDisposable
    {
        readonly StringWriter output = new StringWriter();
        readonly string data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

        // The cross-promotion server is unreachable unless a test starts one.
        public Game(string proxy = "http://127.0.0.1:9")
        {
            HttpClient.DefaultProxy = new WebProxy(proxy);
            Host.DataPath = data;
            Host.Seed = 1;
            Host.Out = output;
            Scenes.ClearPreferences = false;
            Scenes.Register();
            Restart();
        }

        public string DataPath { get { return data; } }

        public void Restart()
        {
            Host.Start();
        }

        public string Run(params string[] commands)
        {
            int start = output.GetStringBuilder().Length;
            foreach (string command in commands)
            {
                Commands.Run(command);
            }
            return output.ToString().Substring(start).Replace("\r", "");
        }

        public T Find<T>() where T : Component
        {
            return Host.Objects.Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
        }

        // Once the intro board stands, a tap outside its block, and the jewels fall in.
        public static readonly string[] Begin = { "wait 1", "touch 240 800", "wait 2" };

        // Home, the level map, the level, and the intro.
        public string Play(int level)
        {
            return Run("wait 4", "press Home.PlayClick", "press CameraMovement.LevelClick " + level) + Run(Begin);
        }

        // Levels 1 to n open, as won levels leave them.
        public void Unlock(int n)
        {
            PlayerPrefs.DeleteAll();
            Player[] players = new PlayerUtils().Load();
            for (int i = 0; i < n; i++) players[i].Locked = false;
            new PlayerUtils().Save(players);
            Restart();
        }

        // Runs frames until the board has settled and input has stayed back for ten frames.
        public void Settle()
        {
            for (int i = 0, still = 0; i < 1800 && still < 10; i++)
            {
                Host.Frame();
                still = GameController.action.Doing == Valuables.Do.CLICK ? still + 1 : 0;
            }
            Assert.Equal(Valuables.Do.CLICK, GameController.action.Doing);
        }

        // A bird crying on the bottom row escapes at the next step.
        public string Escape(int column)
        {
            J(column, 0).SetBird(Valuables.Bird.Cry);
            string shown = Run("hint", "wait 3", "show");
            if (GameController.action.gameState == Valuables.GameState.PLAYING) Settle();
            return shown;
        }

        // Three birds escape, one a step: the game is over once.
        public string Lose()
        {
            return Escape(5) + Escape(6) + Escape(7);
        }

        // The last bird rescued by a hammer from a rewarded video: the win begins.
        public string RescueLastBird()
        {
            GameController.action.Target = Valuables.GAMETARGET - 1;
            Jewel bird = GribManager.manager.Jewels.Cast<Jewel>().First(j => j != null && j.HasBird());
            return Run("press UnityAdsScript.showRewardAd 1", "press PopUp.CloseButton", "item 1 " + bird.JewelPosition.x + " " + bird.JewelPosition.y, "wait 1.5", "show");
        }

        public static Jewel J(int x, int y)
        {
            return GribManager.manager.Jewels[x, y];
        }

        // The board as `show` prints it, top row first, one token a cell.
        public string[] Board()
        {
            string[] lines = Run("show").Split('\n');
            int first = Array.FindIndex(lines, l => l.StartsWith("items")) + 1;
            int count = GribManager.manager.mapSizeY;
            return lines.Skip(first).Take(count).Select(l => string.Join(" ", l.Split(' ', StringSplitOptions.RemoveEmptyEntries))).ToArray();
        }

        public void Dispose()
        {
            string errors = string.Join("\n", Host.Errors);
            if (Directory.Exists(data)) Directory.Delete(data, true);
            Assert.True(errors == "", errors);
        }
    }
}
