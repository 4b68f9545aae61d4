// The daily reward through the host's MainMenu scene, with the time server stand-in in-process.
using System;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Drives the main menu's daily reward against a local HTTP time server started for each test.
    /// WithServer takes a free port by binding a TcpListener to port 0, points
    /// Host.Config.TimeServerUrl at it and starts TimeServer.Server. StartAndWaitForTime then polls
    /// the "show" output until the countdown stops reading "Loading...", and the test body checks
    /// the screen text it returns. OpenChest seeds UnityEngine.Random between opening the chest
    /// panel and clicking a chest, so the reward draw on that click repeats from run to run. Most
    /// checks read the wallets in GameData, the PlayerPrefs values and the lines of the "show"
    /// output.
    /// </summary>
    public class DailyRewardTests
    {
        /// <summary>Starts the menu and runs frames until the server's answer (or its failure) has come.</summary>
        static string StartAndWaitForTime(GameFixture game)
        {
            game.Start(0);
            string shown = game.Run("show");
            // The countdown must start as "Loading..." before any answer, or the loop below would
            // have nothing to wait for.
            Assert.Contains("Countdown: Loading...", shown);
            // At most 20 rounds of 0.5 s, so 10 s of game time; the loop stops early once
            // "Loading..." is gone, and on timeout the text returned may still contain it.
            for (int i = 0; i < 20 && shown.Contains("Loading..."); i++)
            {
                game.Run("wait 0.5");
                shown = game.Run("show");
            }
            return shown;
        }

        /// <summary>The menu with the time server stand-in on a free port; body gets what the menu shows once it answered.</summary>
        static void WithServer(string prefs, Action<GameFixture, string> body)
        {
            using (GameFixture game = new GameFixture(prefs))
            {
                // Port 0 makes the OS choose a free port; the probe is stopped again so the
                // HttpListener can bind that same port.
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                // Overrides the address that GameFixture sets, where nothing answers; HttpListener
                // prefixes must end in "/".
                Host.Config.TimeServerUrl = "http://localhost:" + port + "/";
                HttpListener server = TimeServer.Server.Start(Host.Config.TimeServerUrl);
                // The finally block stops the server even when an assertion in the body throws, so
                // the port is freed before the next test.
                try { body(game, StartAndWaitForTime(game)); }
                finally { server.Stop(); }
            }
        }

        /// <summary>Opens the chests and picks one with the random draw seeded.</summary>
        static DailyReward OpenChest(GameFixture game, int chest, int seed)
        {
            Assert.StartsWith("clicked", game.Run("click MainMenu.onDailyRewardClick"));
            // Seeding here, after the panel opens and right before the chest click, ties the
            // reward draw to the seed.
            UnityEngine.Random.InitState(seed);
            Assert.StartsWith("clicked", game.Run("click DailyReward.onChest" + chest + "Click"));
            return UnityEngine.Object.FindObjectOfType<DailyReward>();
        }

        [Fact]
        public void NewPlayerGetsTheRewardOnceTheServerAnswers()
        {
            // Null prefs means no saved DailyRewardTime, so a first-time player sees the reward
            // offer at once.
            WithServer(null, (game, shown) =>
            {
                Assert.Contains("DailyRewardText: Daily Reward", shown);
                Assert.DoesNotContain("Countdown:", shown);
                Assert.True(GameManager.instance.serverConnected);
            });
        }

        [Theory]
        [InlineData(24 * 3600 + 5, null)]
        [InlineData(24 * 3600 - 50, "0h 0m")]
        [InlineData(3600 - 30, "23h 0m")]
        public void LastClaimDecidesBetweenRewardAndCountdown(int secondsAgo, string countdown)
        {
            // Traced through the cases: 86405 s ago is over a day, so the reward shows; 86350 s
            // ago leaves 50 s, shown as "0h 0m"; 3570 s ago leaves 82830 s, which is 23 h 0 m 30 s
            // and shows as "23h 0m", so leftover seconds are dropped.
            string claimed = DateTime.UtcNow.AddSeconds(-secondsAgo).ToString("o", CultureInfo.InvariantCulture);
            // The "strings" section of the prefs JSON is what PlayerPrefs.GetString returns for
            // DailyRewardTime.
            WithServer("{\"strings\":{\"DailyRewardTime\":\"" + claimed + "\"}}", (game, shown) =>
            {
                if (countdown == null)
                    Assert.Contains("DailyRewardText: Daily Reward", shown);
                else
                {
                    // Adding "\n" to both sides forces the expected text to run to the end of its
                    // line, so "0h 0m" cannot match a longer value on that line.
                    Assert.Contains("Countdown: " + countdown + "\n", shown + "\n");
                    Assert.DoesNotContain("DailyRewardText:", shown);
                }
            });
        }

        [Fact]
        public void WithoutAnAnswerTheCountdownSaysConnectionFailed()
        {
            // Without WithServer the URL stays at the one GameFixture sets, so the request fails
            // and the countdown reports it.
            using (GameFixture game = new GameFixture())
            {
                string shown = StartAndWaitForTime(game);
                Assert.Contains("Countdown: Connection failed", shown);
                Assert.DoesNotContain("DailyRewardText:", shown);
                Assert.False(GameManager.instance.serverConnected);
                Assert.StartsWith("refused", game.Run("click MainMenu.onDailyRewardClick"));
            }
        }

        [Fact]
        public void PickingAChestGrantsShowsTheAmountAndRestartsTheCountdown()
        {
            WithServer(null, (game, unused) =>
            {
                DailyReward reward = OpenChest(game, 1, 8);
                int amount = reward.GetRewardAmount();
                // The wallet starts at zero with no prefs, so after the grant it equals the
                // amount.
                Assert.Equal(amount, GameData.coinWallet);
                // Once one chest is opened, the other chests refuse clicks.
                Assert.StartsWith("refused", game.Run("click DailyReward.onChest0Click"));
                Assert.StartsWith("refused", game.Run("click DailyReward.onChest2Click"));
                Assert.False(reward.coinRewardDis.activeSelf);   // shown when the opening ends

                game.Run("wait 1.1");
                string shown = game.Run("show");
                Assert.Contains("CoinRewardAmount: " + amount, shown);
                Assert.Equal("Opened Idle", reward.chest1Animation.AnimationName);
                // A claim made just now leaves 24 h minus a few seconds, shown as "23h 59m".
                Assert.Contains("Countdown: 23h 59m", shown);
                Assert.DoesNotContain("DailyRewardText:", shown);
                // RoundtripKind keeps the stored time as UTC, so subtracting it from
                // DateTime.UtcNow gives the true elapsed time.
                DateTime claimed = DateTime.Parse(PlayerPrefs.GetString("DailyRewardTime"), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
                Assert.InRange((DateTime.UtcNow - claimed).TotalSeconds, -5, 5);

                game.Run("click DailyReward.onRewardsBackClick");
                Assert.False(reward.dailyChests.activeSelf);

                game.Run("click MainMenu.onSettingsClick");
                // Switching to Korean moves the countdown to its Korean text field; the 0.1 s wait
                // lets a frame refresh it.
                game.Run("click Settings.onKoreanClick");
                game.Run("wait 0.1");
                Assert.Contains("CountdownKorean: 23h 59m", game.Run("show"));
            });
        }

        [Theory]
        [InlineData(2, 0, 0, 5, 14)]    // draw 0.726: small coins
        [InlineData(0, 97, 1, 25, 99)]  // draw 0.401: large coins (40/40/20 by default)
        [InlineData(1, 43, 2, 1, 3)]    // draw 0.191: gems
        public void ChestRewardFollowsTheDrawAndShowsOverItsChest(int chest, int seed, int kind, int min, int max)
        {
            WithServer(null, (game, unused) =>
            {
                DailyReward reward = OpenChest(game, chest, seed);
                Assert.Equal(kind, reward.GetRewardTypeNum());
                int amount = reward.GetRewardAmount();
                Assert.InRange(amount, min, max);
                Assert.Equal(kind == 2 ? 0 : amount, GameData.coinWallet);
                Assert.Equal(kind == 2 ? amount : 0, GameData.gemWallet);

                game.Run("wait 1.1");
                GameObject display = kind == 2 ? reward.gemRewardDis : reward.coinRewardDis;
                Assert.True(display.activeSelf);
                // The display sits over the chosen chest: chest 0 at x = -160, chest 1 at 0 and
                // chest 2 at 160.
                Assert.Equal((chest - 1) * 160f, display.transform.localPosition.x);
            });
        }

        [Theory]
        [InlineData(ShowResult.Finished)]
        [InlineData(ShowResult.Skipped)]
        [InlineData(ShowResult.Failed)]
        public void DoubleAdGrantsTheAmountAgainOnlyOnceFinished(ShowResult result)
        {
            WithServer(null, (game, unused) =>
            {
                int amount = OpenChest(game, 1, 8).GetRewardAmount();
                game.Run("wait 1.1");
                // TestResult is the result the ad reports when it is shown.
                Advertisement.TestResult = result;
                Assert.StartsWith("clicked", game.Run("click DoubleDailyAdButton.ShowAd"));
                // Only Finished doubles the grant; for example, an amount of 20 gives 40 in the
                // wallet, while Skipped or Failed leave 20.
                int total = result == ShowResult.Finished ? 2 * amount : amount;
                Assert.Equal(total, GameData.coinWallet);
                Assert.Contains("CoinRewardAmount: " + total, game.Run("show"));

                // A finished ad leaves the button off; a skipped or failed one leaves it usable.
                Assert.StartsWith(result == ShowResult.Finished ? "refused" : "clicked", game.Run("click DoubleDailyAdButton.ShowAd"));
                // A second click never grants again, whether it is refused or shows an ad that is
                // not finished.
                Assert.Equal(total, GameData.coinWallet);
            });
        }
    }
}
