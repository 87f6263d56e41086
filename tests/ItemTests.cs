// The items dragged from the bar, buying them with coins, and the in-app purchases the billing
// stand-in refuses.
using System.Linq;
using Example;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Game;

namespace Tests
{
    public class ItemTests
    {
        static int[] Previewed()
        {
            return Enumerable.Range(0, 72).Where(i => GribManager.manager.Cells[i].Effect.activeSelf).ToArray();
        }

        static bool Gone(int i)
        {
            return J(i % 8, i / 8) == null || J(i % 8, i / 8).isDestroy;
        }

        static void Release()
        {
            Host.Release();
            Host.Frame();
        }

        [Fact]
        public void EachItemPreviewsItsCellsDoesItsWorkAndUsesOne()
        {
            using Game game = new Game();
            game.Unlock(7);
            foreach (string key in Valuables.KEYITEM) PlayerPrefs.SetInt(key, 1);
            game.Play(7);
            Assert.Contains("items superbird 0, hammer 1, bomb 1, spiral 1, rocket 1", game.Run("show"));

            // The hammer's clip calls HammerActive, which strikes, then HammerEnding.
            Commands.HoldItem(1, 2, 2);
            Assert.Equal(new[] { 2 + 2 * 8 }, Previewed());
            Release();
            Assert.Empty(Previewed());
            Assert.True(EffectManager.manager.ItemAnimation[1].activeSelf);
            Assert.False(Gone(2 + 2 * 8));
            game.Run("wait 0.35");
            Assert.True(Gone(2 + 2 * 8));
            game.Run("wait 0.2");
            Assert.False(EffectManager.manager.ItemAnimation[1].activeSelf);
            Assert.Equal(0, PlayerPrefs.GetInt("HAMMER"));
            Assert.Equal("0", GameController.action.UIItem[0].transform.GetChild(0).GetComponent<Text>().text);
            game.Settle();

            Commands.HoldItem(2, 4, 4);
            int[] cells = Previewed();
            Assert.Equal(9, cells.Length);
            Release();
            Assert.All(cells, i => Assert.True(Gone(i)));
            game.Settle();

            int colour = J(3, 3).JewelType;
            Commands.HoldItem(3, 3, 3);
            Assert.Equal(GribManager.manager.Jewels.Cast<Jewel>().Count(j => j != null && !j.isDestroy && j.JewelType == colour), Previewed().Length);
            Release();
            Assert.DoesNotContain(GribManager.manager.Jewels.Cast<Jewel>(), j => j != null && !j.isDestroy && j.JewelType == colour);
            game.Settle();

            game.Run("item 4 5 2");
            for (int i = 0; i < 600 && GameController.action.ItemColliders[4].Amount > 0; i++) Host.Frame();
            Assert.All(Enumerable.Range(0, 9), y => Assert.True(Gone(5 + y * 8)));
            Assert.All(Enumerable.Range(0, 8), x => Assert.True(Gone(x + 8 * 8)));
            game.Settle();

            GameController.action.ItemColliders[0].Amount = 1;
            Commands.HoldItem(0, 0, 4);
            Assert.Equal(Enumerable.Range(32, 8), Previewed());
            Release();
            game.Run("wait 1.3");
            Assert.All(Enumerable.Range(32, 8), i => Assert.True(Gone(i)));
            Assert.Contains("items superbird 0, hammer 0, bomb 0, spiral 0, rocket 0", game.Run("show"));
            game.Settle();

            // Off the board the item goes back unused; an empty one opens its buy panel.
            PlayerPrefs.SetInt("HAMMER", 1);
            GameController.action.GetPlayerItem();
            Assert.Contains("state PLAYING, doing CLICK", game.Run("item 1 -5 4", "wait 1", "show"));
            Assert.Equal(1, PlayerPrefs.GetInt("HAMMER"));
            Assert.Contains("panels BuyBomb\n", game.Run("item 2 3 3", "show"));
            Assert.False(GameController.action.isClickableBottomBar);
        }

        [Fact]
        public void PacksAreBoughtWithCoinsAndTooFewCoinsOpenTheCoinPanel()
        {
            using Game game = new Game();
            game.Play(1);
            game.Run("item 1 2 2");
            Assert.Contains("panels BuyHammer", game.Run("show"));
            string shown = game.Run("press GameController.buyProduct HAMMER25", "show");
            Assert.Contains("hammer 5, bomb 0", shown);
            Assert.Contains("coins 25", shown);
            Assert.Contains("text Coins: 25\n", shown);
            Assert.DoesNotContain("BuyHammer", shown);
            Assert.True(GameController.action.isClickableBottomBar);
            shown = game.Run("press GameController.buyProduct BOMB70", "show");
            Assert.Contains("panels BuyCoins", shown);
            Assert.Contains("hammer 5, bomb 0", shown);
            Assert.Contains("coins 25", shown);
        }

        [Fact]
        public void InAppPurchasesAreRefusedAndGrantNothing()
        {
            using Game game = new Game();
            game.Play(1);
            string shown = game.Run("press GameController.buyCoins 550", "press GameController.BuyRemoveAds", "press GameController.Restore",
                "press GPButtonController.FinishLevelBuyButton", "show");
            Assert.Contains("Billing stand-in: purchase of coins550 refused (unpaid)", shown);
            Assert.Contains("Billing stand-in: purchase of removeads refused (unpaid)", shown);
            Assert.Contains("Billing stand-in: restore refused (nothing paid)", shown);
            Assert.Contains("Billing stand-in: purchase of levelclear refused (unpaid)", shown);
            Assert.Contains("coins 0", shown);
            Assert.Contains("unlocked levels 1\n", game.Run("press GPButtonController.Pause", "wait 1", "press GPButtonController.Home", "wait 1", "show"));
            Assert.Equal(0, PlayerPrefs.GetInt("RemoveAds", 0));
            Assert.All(Valuables.KEYITEM, key => Assert.Equal(0, PlayerPrefs.GetInt(key, 0)));
        }
    }
}
