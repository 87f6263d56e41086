// The level map, the intro, swaps, power jewels, hints, the tutorial and WriteMaptoFile, played
// from the start as a player would.
using System;
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;
using static Tests.Game;

namespace Tests
{
    public class BoardTests
    {
        static readonly string[] LevelOne = { "5 4 0 4 3b 0", "2 1 2 1 3 1", "4 5 3 5 0 0", "1 2 5 1 4 4", "0 2 0 0 3 4", "2 1 5 5 1 3" };

        // No three of a colour in a row or a column.
        static bool HasLine(string[] board)
        {
            string[][] cell = board.Select(r => r.Split(' ').Select(t => t.Substring(0, 1)).ToArray()).ToArray();
            for (int y = 0; y < cell.Length; y++)
            {
                for (int x = 0; x < cell[y].Length; x++)
                {
                    string c = cell[y][x];
                    if ("0123456".Contains(c) && ((x + 2 < cell[y].Length && cell[y][x + 1] == c && cell[y][x + 2] == c) || (y + 2 < cell.Length && cell[y + 1][x] == c && cell[y + 2][x] == c))) return true;
                }
            }
            return false;
        }

        [Fact]
        public void LevelMapPlaysTheChosenLevelThroughPreloadAndIgnoresALockedOne()
        {
            using Game game = new Game();
            Assert.Contains("scene SelectMap\nunlocked levels 1\n", game.Run("wait 4", "press Home.PlayClick", "show"));
            Assert.Contains("scene SelectMap", game.Run("press CameraMovement.LevelClick 2", "wait 0.1", "show"));
            game.Run("press CameraMovement.LevelClick 1");
            Assert.Equal(Valuables.SCENE_PRELOAD, Host.Scene);
            Assert.Contains("scene Play", game.Run("wait 0.05", "show"));
            Assert.Equal(1, PLayerInfo.MapPlayer.Level);
            Assert.Equal(0, PlayerPrefs.GetInt("LASTINDEX", -1));
            game.Unlock(3);
            Assert.Contains("unlocked levels 1 2 3\n", game.Run("wait 4", "press Home.PlayClick", "show"));
        }

        [Fact]
        public void IntroWaitsForATapOutsideItsBlockThenTheLevelsJewelsFallIn()
        {
            using Game game = new Game();
            string shown = game.Run("wait 4", "press Home.PlayClick", "press CameraMovement.LevelClick 1", "wait 1", "show");
            Assert.Contains("state PREPARE", shown);
            Assert.Contains("panels Tap BlackPanel HowToPlay\n", shown);
            Assert.Equal(0f, GribManager.manager.Parent[1].localPosition.x);
            Assert.Contains("panels Tap BlackPanel", game.Run("touch 240 640", "wait 1", "show"));
            shown = game.Run("touch 240 800", "wait 2", "show");
            Assert.Contains("state PLAYING, doing CLICK", shown);
            Assert.DoesNotContain("BlackPanel", shown);
            Assert.Equal(-5 * 0.59f / 2, GribManager.manager.Parent[0].localPosition.x, 3);
            Assert.Equal(LevelOne, game.Board());

            game.Unlock(7);
            game.Run("wait 4", "press Home.PlayClick", "press CameraMovement.LevelClick 7", "wait 1", "press GameController.RemovePrepare", "wait 2");
            string[] board = game.Board();
            Assert.Equal(9, board.Length);
            Assert.All(board, row => Assert.Equal(8, row.Split(' ').Length));
            Assert.False(HasLine(board));
            Assert.Equal(Valuables.Do.CLICK, GameController.action.Doing);
        }

        [Fact]
        public void MatchingSwapScoresDropsAndCascadesWhileOneThatMatchesNothingBouncesBack()
        {
            using Game game = new Game();
            game.Play(1);
            Assert.Contains("score 0, birds 0/10, lives 3, steps 0", game.Run("swap 4 0 5 0", "wait 0.5", "show"));
            Assert.Equal(LevelOne, game.Board());
            // After the line in row 3 goes, (1,4) and (2,4) fall beside the 4 at (0,3).
            J(1, 4).SetType(4, Valuables.JewelPower.NOPOWER);
            J(2, 4).SetType(4, Valuables.JewelPower.NOPOWER);
            // A drag between cells that are not neighbours must not lose the next swap.
            Assert.Contains("score 60, birds 0/10, lives 3, steps 1", game.Run("swap 0 0 3 0", "swap 2 2 2 3", "show"));
            Assert.Equal("4 _ _ _ 0 0", game.Board()[2]);
            game.Settle();
            Assert.True(GameController.action.Score >= 120);
            Assert.DoesNotContain(game.Board(), row => row.Contains('_'));
        }

        [Fact]
        public void FourFiveAndLShapedLinesLeavePowersThatFire()
        {
            using Game game = new Game();
            game.Unlock(4);
            game.Play(2);
            game.Run("hint", "wait 0.1");
            Assert.Equal("3B", game.Board()[2].Split(' ')[2]);
            // The tutorial's next swap lines the BOOM up: its 3 x 3 goes.
            game.Settle();
            game.Run("hint", "wait 0.2");
            string[] board = game.Board();
            Assert.All(new[] { 1, 2, 3 }, y => Assert.Equal("_ _ _", string.Join(" ", board[y].Split(' ').Skip(1).Take(3))));

            game.Restart();
            game.Play(3);
            game.Run("hint", "wait 0.1");
            Assert.Equal("5L", game.Board()[2].Split(' ')[3]);
            game.Settle();
            game.Run("press UnityAdsScript.showRewardAd 1", "press PopUp.CloseButton", "item 1 3 3", "wait 0.35");
            board = game.Board();
            Assert.Equal(". _ _ _ _ _ _ .", board[2]);
            Assert.All(board, row => Assert.Equal("_", row.Split(' ')[3]));

            game.Restart();
            game.Play(4);
            game.Run("hint", "wait 0.1");
            Assert.Equal(". 1 6M _ _ 5 .", game.Board()[4]);
            game.Settle();
            int colour = J(3, 2).JewelType;
            game.Run("hint", "wait 0.35");
            Assert.DoesNotContain(game.Board(), row => row.Split(' ').Any(t => t.StartsWith(colour.ToString()) || t == "6M"));
            game.Settle();
            J(0, 0).SetType(6, Valuables.JewelPower.MAGIC);
            J(1, 0).SetType(6, Valuables.JewelPower.MAGIC);
            int score = GameController.action.Score;
            game.Run("swap 0 0 1 0", "wait 0.5");
            Assert.StartsWith("6M 6M", game.Board()[6]);
            Assert.Equal(score, GameController.action.Score);
        }

        [Fact]
        public void HintShowsAPairThatMatchesAfterIdleAndABoardWithNoMoveReloads()
        {
            using Game game = new Game();
            game.Unlock(5);
            game.Play(5);
            Assert.DoesNotContain("hint", game.Run("show"));
            string hint = game.Run("wait 8", "show").Split('\n').Single(l => l.StartsWith("hint "));
            int[] p = hint.Substring(5).Split(' ').Select(int.Parse).ToArray();
            Assert.Equal(1, Math.Abs(p[0] - p[2]) + Math.Abs(p[1] - p[3]));
            Assert.Contains("steps 1", game.Run("hint", "show"));
            Assert.True(GameController.action.Score > 0);

            game.Settle();
            for (int x = 0; x < 8; x++)
            {
                for (int y = 0; y < 9; y++) J(x, y).SetType((x + 2 * y) % 6, Valuables.JewelPower.NOPOWER);
            }
            Supporter.sp.GetSupport(false);
            Assert.False(Supporter.sp.ismoremove);
            GameController.action.Doing = Valuables.Do.JEWELPROCESS;
            GameController.action.EnableClick(null);
            Assert.True(Supporter.sp.ismoremove);
            Assert.False(HasLine(game.Board()));
            Assert.Equal(Valuables.Do.CLICK, GameController.action.Doing);
        }

        [Fact]
        public void TutorialLightsItsCellsAndPointsAtItsSwapOnLevelsOneToFourOnly()
        {
            using Game game = new Game();
            game.Unlock(5);
            string shown = game.Play(1) + game.Run("show");
            Assert.Contains("hint 2 2 2 3\ntutorial tutorial0\npanels Tutorial HowToPlay\n", shown);
            Assert.Equal(-6.1f, J(1, 3).transform.localPosition.z, 3);
            Assert.Equal(-6f, GribManager.manager.Cells[1 + 3 * 8].transform.localPosition.z, 3);
            Assert.Equal(0f, J(0, 0).transform.localPosition.z, 3);
            Assert.DoesNotContain("HowToPlay", game.Run("press HowToPlay.ClickHowToPlay", "show"));
            // A pause closes the first step and the resume shows it again.
            Assert.Contains("tutorial tutorial0\n", game.Run("press GPButtonController.Pause", "wait 0.5", "press GPButtonController.Resume", "wait 0.5", "show"));
            game.Run("hint");
            game.Settle();
            Assert.Contains("tutorial tutorial8\n", game.Run("show"));
            Assert.Equal(0.1f, GribManager.manager.Cells[1 + 3 * 8].transform.localPosition.z, 3);

            game.Restart();
            game.Play(2);
            shown = game.Run("show");
            Assert.Contains("tutorial tutorial1\n", shown);
            Assert.DoesNotContain("HowToPlay", shown);

            game.Restart();
            game.Play(5);
            Assert.DoesNotContain("tutorial", game.Run("show"));
            Assert.True(Help.help == null);
        }

        [Fact]
        public void WriteMaptoFileWritesTheBoardInSnakeOrder()
        {
            using Game game = new Game();
            game.Play(1);
            string file = "C:\\Users\\Admin\\Desktop\\staticmap.txt";
            game.Run("press GPButtonController.WriteMaptoFile");
            Assert.Equal(string.Join(", ", StaticMap.mStatic[0]) + ", ", File.ReadAllText(file));
            File.Delete(file);
        }
    }
}
