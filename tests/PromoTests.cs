// The cross-promotion list, the games chosen, the images saved and shown, the clicks.
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class PromoTests
    {
        [Fact]
        public void BannerAndIconsShowTheChosenGamesOncePromotedAndNothingWithoutAServerOrAds()
        {
            string root = Directory.GetCurrentDirectory();
            while (!File.Exists(Path.Combine(root, "stubs", "promo_server.py"))) root = Path.GetDirectoryName(root);
            ProcessStartInfo start = new ProcessStartInfo("python3", "stubs/promo_server.py 0") { WorkingDirectory = root, RedirectStandardOutput = true };
            using Process server = Process.Start(start);
            try
            {
                using Game game = new Game("http://127.0.0.1:" + server.StandardOutput.ReadLine());
                string shown = game.Run("wait 4", "show");
                Assert.Equal(new[] { "21", "22" }, DecideGame.instance.finalGames.Select(g => g.game_id));
                Assert.Contains("panels LoginFB InHouseBanner\nimage Banner: 366x651\nimage Icon0: 120x120\nimage Icon1: 96x96\n", shown);
                Assert.True(File.Exists(Path.Combine(game.DataPath, "InHouse", "PotraitImage.png")));
                Assert.Contains("OpenURL market://details?id=example.game21", game.Run("press InHouseIcon_UnityUI.OnClick"));
                shown = game.Run("press FullBanner_UnityUI.OnClick", "show");
                Assert.Contains("OpenURL market://details?id=example.game21", shown);
                Assert.DoesNotContain("Banner", shown);

                // The next session the list turns by one, and the close button just closes.
                game.Run("quit");
                game.Restart();
                Assert.Contains("image Banner: 360x640\nimage Icon0: 96x96\n", game.Run("wait 4", "show"));
                shown = game.Run("press FullBanner_UnityUI.CloseButton", "show");
                Assert.DoesNotContain("Banner", shown);
                Assert.DoesNotContain("OpenURL", shown);

                PlayerPrefs.SetInt("RemoveAds", 1);
                game.Run("quit");
                game.Restart();
                Assert.DoesNotContain("image", game.Run("wait 4", "show"));
                Assert.False(Directory.Exists(Path.Combine(game.DataPath, "InHouse")));
            }
            finally
            {
                server.Kill();
            }

            using Game offline = new Game();
            string offlineShown = offline.Run("wait 4", "show");
            Assert.Contains("Error .. Connection refused", offlineShown);
            Assert.Contains("scene HomeScene", offlineShown);
            Assert.DoesNotContain("image", offlineShown);
        }
    }
}
