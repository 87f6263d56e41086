// Birds and lives, tornados and the virus, winning, and the ads after finished games.
using System.Linq;
using UnityEngine;
using Xunit;
using static Tests.Game;

namespace Tests
{
    public class BirdTests
    {
        /// <summary>
        /// Adds the stored count of every key in Valuables.KEYITEM, so a rise of one shows that one
        /// item was granted.
        /// </summary>
        static int Items()
        {
            return Valuables.KEYITEM.Sum(key => PlayerPrefs.GetInt(key, 0));
        }

        [Fact]
        public void BirdsMoveDownAreRescuedOrCryAndEscapeUntilTheGameIsOver()
        {
            using Game game = new Game();
            game.Unlock(5);
            game.Play(5);
            Assert.True(J(1, 8).HasBird() && J(6, 7).HasBird());
            Assert.Contains("birds 1/10, lives 3, steps 1", game.Run("hint", "wait 1", "show"));
            // The bird from (6,7) now stands one row lower, at (6,6).
            Assert.True(J(6, 6).HasBird() && !J(6, 7).HasBird());
            game.Settle();
            game.Run("hint");
            game.Settle();
            game.Run("hint", "wait 0.2");
            Assert.Contains(Enumerable.Range(0, 8), x => J(x, 8).HasBird());
            game.Settle();

            // Every third rescue charges the super bird.
            GameController.action.Target = 2;
            Jewel bird = GribManager.manager.Jewels.Cast<Jewel>().First(j => j != null && j.HasBird());
            // The reward ad supplies the item 1 that is then used on that bird's cell, and the
            // show line must then list one super bird.
            game.Run("press UnityAdsScript.showRewardAd 1", "press PopUp.CloseButton", "item 1 " + bird.JewelPosition.x + " " + bird.JewelPosition.y, "wait 1.5");
            Assert.Contains("items superbird 1", game.Run("show"));
            Assert.True(EffectManager.manager.Tesla[0].activeSelf);
            game.Settle();

            J(3, 0).SetBird(Valuables.Bird.Normal);
            game.Run("hint", "wait 0.2");
            Assert.EndsWith("c", game.Board()[8].Split(' ')[3]);
            game.Settle();
            // Lives fall from 3 to 2, and Hearts[2], the third heart counting from 0, is hidden.
            Assert.Contains("lives 2", game.Run("hint", "wait 2", "show"));
            Assert.False(EffectManager.manager.Hearts[2].activeSelf);
            game.Settle();
            // With 2 lives left, the two escapes bring them to 0, so the game is lost, the
            // GameOverUI panel shows and the board's jewels play Disable.
            game.Escape(0);
            string shown = game.Escape(7);
            Assert.Contains("state LOSE", shown);
            Assert.Contains("lives 0", shown);
            Assert.Contains("panels GameOverUI", shown);
            Assert.Equal("Disable", J(4, 4).RenderAnimator.playing);
        }

        [Fact]
        public void TornadoTurnsAtEveryThirdStepAndTheHammeredVirusJumpsFreezesAndDies()
        {
            using Game game = new Game();
            game.Unlock(6);
            game.Play(5);
            // The tornado count shown after each step goes 2, then 1, then back to 3 on the third
            // step.
            foreach (string left in new[] { "2", "1", "3" })
            {
                game.Run("hint");
                game.Settle();
                Assert.Contains("text Tornado: " + left + "\n", game.Run("show"));
            }

            game.Restart();
            game.Play(6);
            // Three reward ads give the three item-1 uses below: one at (5,3) and two on the
            // virus.
            game.Run("press UnityAdsScript.showRewardAd 1", "press UnityAdsScript.showRewardAd 1", "press UnityAdsScript.showRewardAd 1", "press PopUp.CloseButton");
            Jewel virus = GameController.action.Virus;
            game.Run("item 1 5 3", "wait 0.4");
            Vector2 at = virus.JewelPosition;
            Assert.False(virus.isDestroy);
            // The first hammer leaves the virus alive but moved away from (5,3).
            Assert.NotEqual(new Vector2(5, 3), at);
            // A distance under 1.5 takes the cell itself and its eight neighbours, since a
            // diagonal is about 1.41 away and the next ring is 2 away.
            Cell[] frozen = GribManager.manager.Cells.Where(c => c.isActiveAndEnabled && Vector2.Distance(c.CellPosition, at) < 1.5f).ToArray();
            Assert.All(frozen, c => Assert.Equal(1, c.CellEffectType));
            game.Settle();
            Supporter.sp.GetSupport(false);
            // Index x + y * 8 reads the grid row by row, so (5,3) is cell 29; no suggested jewel
            // may sit on a frozen cell.
            Assert.All(Supporter.sp.jewelAvailable, j => Assert.Equal(0, GribManager.manager.Cells[(int)(j.JewelPosition.x + j.JewelPosition.y * 8)].CellEffectType));

            Cell next = frozen.First(c => c.CellPosition != at);
            game.Run("item 2 " + next.CellPosition.x + " " + next.CellPosition.y, "wait 0.2");
            // Item 2 on a frozen neighbour brings its effect back to 0.
            Assert.Equal(0, next.CellEffectType);
            game.Settle();
            // Each hammer takes one of its three lives: the second leaves it, the third kills it.
            at = virus.JewelPosition;
            game.Run("item 1 " + at.x + " " + at.y, "wait 0.4");
            Assert.False(virus.isDestroy);
            game.Settle();
            at = virus.JewelPosition;
            game.Run("item 1 " + at.x + " " + at.y, "wait 0.4");
            // A destroyed virus compares equal to null through Object's ==, so either check shows
            // that it died.
            Assert.True(virus == null || virus.isDestroy);
            game.Settle();
            Assert.DoesNotContain(game.Board(), row => row.Contains('V'));
        }

        [Fact]
        public void RescuingTheLastBirdPlaysTheBonusThenTheWinPanelAndOpensTheNextLevel()
        {
            using Game game = new Game();
            game.Unlock(5);
            game.Play(5);
            // AdCount is preset so that the game finished below shows the interstitial of the
            // first kind.
            PlayerPrefs.SetInt("AdCount", 5);
            Assert.Contains("panels WinTitle\n", game.RescueLastBird());
            int items = Items();
            // The 30-second wait lets the bonus and the win panel finish before the state and
            // board are read.
            string shown = game.Run("wait 30", "show");
            int score = GameController.action.Score;
            Assert.Contains("state WIN", shown);
            Assert.Contains("lives 0", shown);
            Assert.DoesNotContain(game.Board(), row => row.Split(' ').Any(t => t.Length > 1 && "BLM".Contains(t[1])));
            Assert.Contains("Ad stand-in: interstitial of the first kind", shown);
            Assert.Contains("panels WinUI WinStars Star1 RateUs\n", shown);
            Assert.Contains("text HighScore: " + score + "\ntext WinScore: " + score + "\n", shown);
            // The win grants exactly one more item.
            Assert.Equal(items + 1, Items());
            Assert.Contains("OpenURL market://details?id=", game.Run("press WinUI.rateUsLink"));
            Assert.Equal(1, PlayerPrefs.GetInt("rateus"));

            game.Restart();
            // After the restart, level 6 is listed as unlocked, and MyData[4] keeps the one star
            // and the score of the win.
            Assert.Contains("unlocked levels 1 2 3 4 5 6\n", game.Run("wait 4", "press Home.PlayClick", "show"));
            Assert.Equal(1, DataLoader.MyData[4].Stars);
            Assert.Equal(score, DataLoader.MyData[4].HighScore);
        }

        [Fact]
        public void EveryThirdAndFourthFinishedGameShowsItsInterstitial()
        {
            using Game game = new Game();
            game.Unlock(5);
            game.Play(5);
            // Starting from AdCount 2, the next three losses show the first kind, then the second
            // kind, then no interstitial.
            PlayerPrefs.SetInt("AdCount", 2);
            string shown = game.Lose();
            Assert.Contains("Ad stand-in: interstitial of the first kind", shown);
            Assert.DoesNotContain("second kind", shown);
            game.Run("press GPButtonController.Restart", "wait 1", "touch 240 800", "wait 2");
            shown = game.Lose();
            Assert.Contains("Ad stand-in: interstitial of the second kind", shown);
            Assert.DoesNotContain("first kind", shown);
            game.Run("press GPButtonController.Restart", "wait 1", "touch 240 800", "wait 2");
            Assert.DoesNotContain("Ad stand-in: interstitial", game.Lose());
        }
    }
}
