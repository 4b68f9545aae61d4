// Game over: the end sequence, the results kept (recent runs, average, stars, high score), the
// coin boost ad, the revive and the way back, through the host's Game scene.
using System.Linq;
using Facebook.Unity.Example;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Plays the Game scene to its end and checks what follows: the white flash, a timed rewards
    /// phase, and a game-over panel whose score counts up. NewGame seeds Random with 9, turns the
    /// tutorial off, starts at a chosen build index and picks an item. PlayAndDrop presses under
    /// the item, waits, releases, then runs frames until the Juice white flash becomes visible,
    /// which marks the item leaving the play area. The tests then check the saved state (recent
    /// scores, their average, stars, high score, wallets), language-specific text, the coin boost
    /// ad, revive and the back button. Find returns the first object of a type, inactive objects
    /// included, so panels can be checked while hidden.
    /// </summary>
    public class GameOverTests
    {
        static T Find<T>() where T : Object
        {
            return Object.FindObjectsOfType<T>(true).First();
        }

        static string Show(GameFixture game)
        {
            // The extra "\n" lets an expected value end with "\n" even when its line is the last
            // one shown.
            return game.Run("show") + "\n";
        }

        /// <summary>A game of the item with no tutorial, come from the given item select scene.</summary>
        static GameFixture NewGame(int item = 0, int from = 2, string prefs = null)
        {
            GameFixture game = new GameFixture(prefs);
            Random.InitState(9);
            GameData.showTutorial = false;
            // Build index 2 by default; the back-button test passes 3 and later expects to return
            // to "ItemSelect_1".
            game.Start(from);
            game.Run("click ItemSelect1.OnItemClick " + item);
            return game;
        }

        /// <summary>
        /// Holds the finger under the item so it bounces, lets go, and runs until the screen
        /// flashes as the item leaves the play area.
        /// </summary>
        static void PlayAndDrop(GameFixture game, float seconds)
        {
            // Screen point (540, 700) is where the finger is held so that the item bounces on it.
            game.Run("press 540 700");
            game.Run("wait " + seconds);
            game.Run("release");
            // Caps the wait at 600 frames; the loop ends as soon as the flash alpha rises above
            // zero.
            for (int i = 0; i < 600 && Find<Juice>().whiteFlash.color.a == 0; i++)
                EngineLoop.Frame();
        }

        [Fact]
        public void EndFlashesThenRewardsForFiveSecondsThenCountsTheScoreUp()
        {
            using (GameFixture game = NewGame())
            {
                PlayAndDrop(game, 6);
                int score = GameManager.instance.newScore;
                Assert.True(score > 0);
                Assert.True(Find<Juice>().whiteFlash.color.a > 0);
                // At the moment of the flash, coins still spawn and the rewards panel is hidden.
                Assert.True(Find<ItemSpawning>().coinSpawnAllowed);
                Assert.False(Find<RewardsPanel>().gameObject.activeSelf);

                // By 0.55 s after the flash, spawning has stopped and every coin and bumper pickup
                // has been removed.
                game.Run("wait 0.55");
                Assert.False(Find<ItemSpawning>().coinSpawnAllowed);
                Assert.Empty(Object.FindObjectsOfType<CoinCollect>());
                Assert.Empty(Object.FindObjectsOfType<BumpersCollect>());
                Assert.Contains("SkipButton: Skip", Show(game));

                // By 4.95 s after the flash the rewards panel is up, and about 0.6 s later it
                // gives way to the game-over panel.
                game.Run("wait 4.4");
                Assert.True(Find<RewardsPanel>().gameObject.activeSelf);
                game.Run("wait 0.62");
                Assert.False(Find<RewardsPanel>().gameObject.activeSelf);
                Assert.True(Find<GameOverPanel>().gameObject.activeSelf);
                string counting = Show(game);
                // Right after the switch the final score is still counting up; it shows the full
                // value by 1.5 s later.
                Assert.DoesNotContain("FinalScore: " + score + "\n", counting);
                Assert.Contains("FinalScore: ", counting);
                game.Run("wait 1.5");
                Assert.Contains("FinalScore: " + score + "\n", Show(game));
            }
        }

        [Fact]
        public void SkipShowsTheGameOverPanelAtOnce()
        {
            using (GameFixture game = NewGame())
            {
                PlayAndDrop(game, 3);
                game.Run("wait 0.6");
                // Skipping straight from the rewards phase shows the game-over panel without
                // waiting out its timer.
                game.Run("click RewardsPanel.SkipTimer");
                Assert.True(Find<GameOverPanel>().gameObject.activeSelf);
                Assert.False(Find<RewardsPanel>().gameObject.activeSelf);
            }
        }

        [Fact]
        public void ResultsJoinTheRecentRunsAverageStarsAndHighScoreInTheChosenLanguage()
        {
            string items = "2100:4" + string.Concat(Enumerable.Repeat(",0000:0", 19));
            // LangNum 1 selects the French texts checked below; prevScore0..4 are the recent runs,
            // newest first.
            string prefs = "{\"ints\":{\"LangNum\":1,\"CoinWallet\":50,\"StarWallet\":5,\"prevScore0\":8,\"prevScore1\":3,"
                + "\"prevScore2\":4,\"prevScore3\":1,\"prevScore4\":9},\"strings\":{\"ItemData\":\"" + items + "\"}}";
            using (GameFixture game = NewGame(prefs: prefs))
            {
                PlayAndDrop(game, 10);
                game.Run("wait 0.6");
                int score = GameManager.instance.newScore;
                Assert.InRange(score, 6, 9);   // two stars

                // The new score goes in at slot 0 and the older scores move down one slot; the
                // oldest (9) is dropped.
                Assert.Equal(new[] { score, 8, 3, 4, 1 }, Enumerable.Range(0, 5).Select(i => PlayerPrefs.GetInt("prevScore" + i)));
                // Integer average of the five kept scores: for a score of 7, (7+8+3+4+1)/5 = 23/5
                // = 4.
                Assert.Equal((score + 16) / 5, PlayerPrefs.GetInt("prevAvg"));
                Assert.Equal(2, GameData.items[0].stars);
                Assert.Equal(6, GameData.starWallet);   // only the one star more than before
                Assert.Equal(score, GameData.items[0].highscore);

                game.Run("click RewardsPanel.SkipTimer");
                string shown = Show(game);
                Assert.Contains("GameOverText: Jeu terminé\n", shown);
                Assert.Contains("HighscoreText: Score élevé: " + score + "\n", shown);
                // RunCoins is the wallet minus the 50 it started with, which is the coins earned
                // this run.
                Assert.Contains("RunCoins: " + (GameData.coinWallet - 50) + "\n", shown);

                // Kept after a restart; a lower score leaves the high score and the stars alone.
                EngineLoop.Quit();
                // Reset, Reload and clearing loadedData make the next start read everything back
                // from the prefs file, as on a new launch.
                EngineLoop.Reset();
                PlayerPrefs.Reload();
                GameData.loadedData = false;
                Host.Scenes.Register();
                game.Start(2);
                Assert.Equal(score, GameData.items[0].highscore);
                Assert.Equal(2, GameData.items[0].stars);
                Assert.Equal(6, GameData.starWallet);
                game.Run("click ItemSelect1.OnItemClick 0");
                // The average read here still counts the first run's score; the next run is only
                // being started.
                Assert.Equal((score + 16) / 5, PlayerPrefs.GetInt("prevAvg"));   // the average holds through the next run
                PlayAndDrop(game, 1);
                game.Run("wait 0.6");
                // A score of 1 or 2 is lower than the first, so the high score and the stars must
                // stay as they were.
                Assert.InRange(GameManager.instance.newScore, 1, 2);
                Assert.Equal(score, GameData.items[0].highscore);
                Assert.Equal(2, GameData.items[0].stars);
                game.Run("click RewardsPanel.SkipTimer");
                Assert.Contains("HighscoreText: Score élevé: " + score + "\n", Show(game));
            }
        }

        [Theory]
        [InlineData(0, 0, 2, 0, 0)]     // below the first threshold
        [InlineData(0, 0, 3, 1, 1)]
        [InlineData(0, 0, 6, 2, 2)]
        [InlineData(0, 0, 10, 3, 3)]
        [InlineData(0, 1, 12, 3, 2)]    // only the difference is added
        [InlineData(0, 2, 7, 2, 0)]     // the same stars again add nothing
        [InlineData(0, 3, 4, 3, 0)]     // a lower result never takes stars away
        [InlineData(15, 0, 9, 2, 2)]    // the second level's items
        public void StarsFollowTheThresholdsAndAddOnlyTheDifference(int item, int had, int score, int stars, int added)
        {
            // Build index 5 is the Game scene; every case starts with 4 stars in the wallet.
            using (GameFixture game = new GameFixture("{\"ints\":{\"StarWallet\":4}}"))
            {
                GameData.selectedItem = item;
                game.Start(5);
                // Sets the stars the item already had, so StarCalculator adds only the difference;
                // for example, had 1 and score 12 gives 3 stars and adds 2, so the wallet goes
                // from 4 to 6.
                GameData.SetItemStars(item, had);
                Find<ItemStars>().StarCalculator(item, score);

                Assert.Equal(stars, GameData.items[item].stars);
                Assert.Equal(4 + added, GameData.starWallet);
                Assert.Equal(4 + added, PlayerPrefs.GetInt("StarWallet"));
                Assert.Contains("StarText: " + (4 + added) + "\n", Show(game));
            }
        }

        [Fact]
        public void CoinBoostAdDoublesTheRunsCoinsOnlyWhenWatchedToTheEnd()
        {
            using (GameFixture game = NewGame(prefs: "{\"ints\":{\"CoinWallet\":100}}"))
            {
                PlayAndDrop(game, 6);
                game.Run("wait 0.6");
                // The wallet started at 100, so what lies above that was earned during this run.
                int earned = GameData.coinWallet - 100;
                Assert.True(earned > 0);

                Advertisement.TestResult = ShowResult.Skipped;
                game.Run("click CoinBoostAdButton.ShowAd");
                Advertisement.TestResult = ShowResult.Failed;
                game.Run("click CoinBoostAdButton.ShowAd");
                // A skipped ad, then a failed ad, leave the wallet and isDoubled unchanged.
                Assert.Equal(100 + earned, GameData.coinWallet);
                Assert.False(Find<GameOverPanel>().isDoubled);

                Advertisement.TestResult = ShowResult.Finished;
                game.Run("click CoinBoostAdButton.ShowAd");
                // A finished ad adds the run's coins a second time, in memory and in PlayerPrefs.
                Assert.Equal(100 + 2 * earned, GameData.coinWallet);
                Assert.Equal(100 + 2 * earned, PlayerPrefs.GetInt("CoinWallet"));
                game.Run("click RewardsPanel.SkipTimer");
                game.Run("wait 0.1");
                Assert.Contains("RunCoins: " + 2 * earned + "\n", Show(game));
            }
        }

        [Fact]
        public void ReviveKeepsTheScoreAndWorksOncePerRun()
        {
            using (GameFixture game = NewGame())
            {
                PlayAndDrop(game, 6);
                game.Run("wait 0.6");
                int score = GameManager.instance.newScore;

                // Reviving stays in the Game scene, hides the rewards panel and keeps the score.
                Assert.StartsWith("clicked", game.Run("click RewardsPanel.OnReviveClick"));
                Assert.Equal("Game", SceneManager.GetActiveScene().name);
                Assert.False(Find<RewardsPanel>().gameObject.activeSelf);
                Assert.Equal(score, GameManager.instance.newScore);
                Assert.Contains("Score: " + score + "\n", Show(game));

                PlayAndDrop(game, 3);
                game.Run("wait 0.6");
                // The score after the revived run grows from the kept score.
                Assert.True(GameManager.instance.newScore > score);
                // A second revive in the same run is not allowed.
                Assert.Contains("not interactable", game.Run("click RewardsPanel.OnReviveClick"));

                // A new run chosen in item select may revive again.
                game.Run("click RewardsPanel.SkipTimer");
                game.Run("click SceneController.OnBackClick");
                game.Run("click ItemSelect1.OnItemClick 0");
                // Picking an item again from item select starts a new run at score 0, and that run
                // may revive once more.
                Assert.Equal(0, GameManager.instance.newScore);
                PlayAndDrop(game, 3);
                game.Run("wait 0.6");
                Assert.StartsWith("clicked", game.Run("click RewardsPanel.OnReviveClick"));
            }
        }

        [Fact]
        public void BackFromTheGameOverPanelReturnsToTheItemSelectTheGameCameFrom()
        {
            using (GameFixture game = NewGame(10, 3))
            {
                PlayAndDrop(game, 6);
                game.Run("wait 0.6");
                game.Run("click RewardsPanel.SkipTimer");
                int stars = GameData.items[10].stars;
                // Stars above zero show the run was counted for item 10, so the item select screen
                // has a value to display.
                Assert.True(stars > 0);

                Assert.StartsWith("clicked", game.Run("click SceneController.OnBackClick"));
                Assert.Equal("ItemSelect_1", SceneManager.GetActiveScene().name);
                Assert.Contains("starAmount: " + stars + "\n", Show(game));
            }
        }
    }
}
