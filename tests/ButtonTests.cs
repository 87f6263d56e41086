// The play screen's buttons and the back key, and the rewarded video.
using Xunit;

namespace Tests
{
    public class ButtonTests
    {
        [Fact]
        public void PauseResumeRestartHomeNextLevelAndTheBackKey()
        {
            using Game game = new Game();
            game.Unlock(5);
            game.Play(5);
            Assert.Contains("state DELAY", game.Run("press GPButtonController.Pause", "show"));
            Assert.Equal("ShowPopup", GPButtonController.buttoncontroller.PauseUI.transform.GetChild(0).GetComponent<UnityEngine.Animation>().playing);
            Assert.Contains("panels PauseUI\n", game.Run("wait 0.5", "show"));
            Assert.Equal(Valuables.GameState.PAUSE, GameController.action.gameState);
            string shown = game.Run("press GPButtonController.Resume", "wait 0.5", "show");
            Assert.Contains("state PLAYING", shown);
            Assert.Contains("panels\n", shown);
            Assert.Contains("state PAUSE", game.Run("key escape", "wait 0.5", "show"));
            Assert.Contains("state PLAYING", game.Run("key escape", "wait 0.5", "show"));
            Assert.Contains("panels BuyHammer\n", game.Run("item 1 2 2", "show"));
            shown = game.Run("key escape", "show");
            Assert.Contains("panels\n", shown);
            Assert.Contains("state PLAYING", shown);

            game.Run("hint");
            game.Settle();
            shown = game.Run("press GPButtonController.Pause", "wait 0.5", "press GPButtonController.Restart", "wait 0.5", "show");
            Assert.Contains("scene Play\nstate PREPARE, doing NULL, score 0, birds 0/10, lives 3, steps 0", shown);
            game.Run(Game.Begin);
            shown = game.Run("press GPButtonController.Pause", "wait 0.5", "press GPButtonController.Home", "wait 0.5", "show");
            Assert.Contains("scene SelectMap", shown);

            game.Run("press CameraMovement.LevelClick 5");
            game.Run(Game.Begin);
            game.Lose();
            Assert.Contains("scene Play\nstate PREPARE", game.Run("press GPButtonController.Restart", "wait 0.5", "show"));
            game.Run(Game.Begin);
            game.Lose();
            Assert.Contains("scene SelectMap", game.Run("key escape", "wait 0.5", "show"));

            game.Run("press CameraMovement.LevelClick 5");
            game.Run(Game.Begin);
            game.RescueLastBird();
            game.Run("wait 30");
            Assert.Contains("scene Play\nstate PREPARE", game.Run("press GPButtonController.Restart", "wait 0.5", "show"));
            game.Run(Game.Begin);
            game.RescueLastBird();
            // Only the preload scene hands the next level to play.
            Assert.Contains("scene Play\nstate PREPARE", game.Run("wait 30", "press GPButtonController.NextLevel", "wait 0.6", "show"));
            Assert.Equal(6, PLayerInfo.MapPlayer.Level);
            Assert.Equal(5, UnityEngine.PlayerPrefs.GetInt("LASTINDEX"));
        }

        [Fact]
        public void RewardedVideoGivesCoinsItemsOrTheNextLevelWithItsPopUp()
        {
            using Game game = new Game();
            game.Play(1);
            // The Android player starts the ad service with its own configured id.
            Assert.Equal(Example.Scenes.AndroidAdsGameId, UnityEngine.Advertisements.Advertisement.gameId);
            string shown = game.Run("press UnityAdsScript.showRewardAd 0", "show");
            Assert.Contains("coins 10", shown);
            Assert.Contains("text Coins: 10\n", shown);
            Assert.Contains("PopUp PopUpCoins\n", shown);
            Assert.DoesNotContain("PopUp", game.Run("press PopUp.CloseButton", "show"));
            shown = game.Run("press UnityAdsScript.showRewardAd 1", "show");
            Assert.Contains("items superbird 0, hammer 1, bomb 1, spiral 1, rocket 1", shown);
            Assert.Contains("PopUp PopUpBoosters\n", shown);
            shown = game.Run("press PopUp.CloseButton", "press UnityAdsScript.showRewardAd 2", "show");
            Assert.Contains("coins 60", shown);
            Assert.Contains("PopUp PopUpLevelUnlocked\n", shown);
            game.Restart();
            Assert.Contains("unlocked levels 1 2\n", game.Run("wait 4", "press Home.PlayClick", "show"));
        }
    }
}
