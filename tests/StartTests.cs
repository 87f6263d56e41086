// The splash and loading screens, the home screen, the sign-in buttons and the Arabic text
// components.
using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void SplashAnimatesWhileLevelOneLoadsThenTheBarFillsIntoHome()
        {
            using Game game = new Game();
            Assert.Contains("text LoadingLabel: Loading\n", game.Run("wait 0.1", "show"));
            Assert.Contains("text LoadingLabel: Loading.\n", game.Run("wait 0.3", "show"));
            Assert.Contains("text LoadingLabel: Loading..\n", game.Run("wait 0.3", "show"));
            Assert.Contains("scene Loading", game.Run("wait 0.4", "show"));
            // Each frame adds 1/120: 60 frames fill half the bar, and a full bar opens home.
            float fill = game.Find<LoadWaiting>().loadbar.fillAmount;
            game.Run("wait 1");
            Assert.Equal(fill + 0.5f, game.Find<LoadWaiting>().loadbar.fillAmount, 3);
            Assert.Contains("scene HomeScene", game.Run("wait 0.95", "show"));
        }

        [Fact]
        public void ClearPreferencesWipesThePrefsWhileLoading()
        {
            using Game game = new Game();
            game.Run("wait 4", "press Home.SoundClick", "quit");
            Example.Scenes.ClearPreferences = true;
            game.Restart();
            Assert.Contains("sound sound on, music music on\n", game.Run("wait 4", "show"));
        }

        [Fact]
        public void SoundAndMusicTogglesLastAcrossARestartAndEscapeClosesSettingsThenQuits()
        {
            using Game game = new Game();
            game.Run("wait 4", "press Home.SoundClick", "press Home.MusicClick");
            Assert.Contains("sound sound off (muted), music music off (muted)\n", game.Run("show"));
            Assert.Contains("panels Setting", game.Run("press Home.SettingClick", "show"));
            Assert.DoesNotContain("Setting", game.Run("key escape", "wait 1.1", "show"));
            game.Run("key escape");
            Assert.True(StandIn.Host.Quit);
            game.Restart();
            Assert.Contains("sound sound off (muted), music music off (muted)\n", game.Run("wait 4", "show"));
            game.Run("wait 4", "press Home.SoundClick");
            Assert.Contains("sound sound on, music music off (muted)\n", game.Run("show"));
        }

        [Fact]
        public void FacebookLoginSwapsTheButtonsToLogoutAndBack()
        {
            using Game game = new Game();
            Assert.Contains("panels LoginFB InHouseBanner\n", game.Run("wait 4", "show"));
            string shown = game.Run("press Home.LoginFb", "show");
            Assert.Contains("Sign-in stand-in: logged in with public_profile, email, user_friends", shown);
            Assert.Contains("panels LogoutFB InHouseBanner\n", shown);
            Assert.Contains("panels LoginFB InHouseBanner\n", game.Run("press Home.LogoutFb", "show"));
        }

        [Fact]
        public void ArabicComponentsShapeReverseAndKeepLatinAndDigitRunsReadable()
        {
            using Game game = new Game();
            string shown = game.Run("arabic مُحَمَّد لا Hello 123");
            // Visual order: the Latin and digit run first, then lam-alef, then the word reversed.
            Assert.Contains("Fix3dTextCS: Hello ١٢٣ \uFEFB \uFEAA\uFEE4\u064E\u0651\uFEA4\u064E\uFEE3\u064F\n", shown);
            Assert.Contains("FixGUITextCS: Hello ١٢٣ \uFEFB \uFEAA\uFEE4\u064E\u0651\uFEA4\u064E\uFEE3\u064F\n", shown);
            Assert.Contains("Will appear correctly as:\nHello 123 \uFEFB \uFEAA\uFEE4\uFEA4\uFEE3\n", shown);
            Assert.Contains("Fix3dTextCS: plain text 42\n", game.Run("arabic plain text 42"));
        }
    }
}
