// Saved progress through a restart, the three wallets and their pop-ups, the reset and
// the times TimeManager reads back.
using System;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SaveAndWalletTests
    {
        /// <summary>The app closes (progress saved) and starts again from the file at that scene.</summary>
        internal static void Restart(GameFixture game, int scene = 0)
        {
            // This restart goes through the host's quit command, which saves progress. The times
            // test relies on that.
            game.Run("quit");
            EngineLoop.Reset();
            PlayerPrefs.Reload();
            GameData.loadedData = false;
            // The host's quit state is reset so it runs commands again after the restart.
            Host.Commands.ResetQuit();
            Host.Scenes.Register();
            // A scene other than 0 can be given, as the times test does with scene 4.
            game.Start(scene);
        }

        [Fact]
        public void ProgressComesBackAfterARestart()
        {
            using (GameFixture game = new GameFixture())
            {
                game.Start(0);
                game.Run("click MainMenu.onSettingsClick");
                game.Run("click Settings.onSoundClick");
                game.Run("click Settings.onMusicClick");
                game.Run("click Settings.onGermanClick");
                // Item 3 gets lock 2, 2 stars, skin 2 with that skin unlocked, and highscore 157.
                // SaveItemData writes them out before the restart.
                GameData.SetItemLockValue(3, 2);
                GameData.SetItemStars(3, 2);
                GameData.SetItemSkinIndex(3, 2);
                GameData.SetItemSkinUnlocked(3, 2, true);
                GameData.SetItemHighscore(3, 157);
                GameData.SaveItemData();
                // Sets level 1's lock to 2, which the restart reads back as lvlLocks [2, 2].
                UnityEngine.Object.FindObjectOfType<LevelLocks>().ChangeLevelLock(1, 2);
                // True updates the coin text at once instead of waiting for pickup particles.
                CoinCurrency.instance.AddCoins(120, true);
                GemCurrency.instance.AddGems(9);
                // The star wallet is set directly and then saved by its own call.
                GameData.starWallet = 4;
                GameData.SaveStarWallet();
                GameData.SetCoinBoost(2);

                Restart(game);

                ItemData item = GameData.items[3];
                Assert.Equal(new[] { 2, 2, 2, 157 }, new[] { item.lockValue, item.stars, item.skinIndex, item.highscore });
                Assert.Equal(new[] { true, false, true }, item.skinsUnlocked);
                Assert.Equal(new[] { 2, 2 }, GameData.lvlLocks);
                Assert.False(GameData.soundEnabled);
                Assert.False(GameData.musicEnabled);
                // The German button saves language number 3.
                Assert.Equal(3, GameData.langNum);
                Assert.Equal(2, GameData.coinBoost);
                string shown = game.Run("show");
                Assert.StartsWith("scene MainMenu\ncoins 120  gems 9  stars 4", shown);
                Assert.Contains("CoinText: 120\nGemText: 9\nPlayButton: Spielen", shown);
            }
        }

        [Fact]
        public void UnreadableSavedEntriesFallBack()
        {
            // Every entry starts as a readable empty item before some are replaced by broken ones.
            string[] items = new string[GameData.NUM_ITEMS];
            for (int i = 0; i < items.Length; i++)
                items[i] = "000:0";
            items[1] = "2x1:5";     // not a digit: the whole item resets
            items[2] = "241:5";     // 4 stars is out of range: resets
            items[3] = "231";       // shorter than 4 characters: resets
            items[4] = "2319";      // no ':': skin 19, highscore 0; skin 19 is past the end: skin 0
            items[5] = "232:8";
            items[6] = "13:5";      // no skin digits: resets
            // SkinUnlocks holds one string per item, with one character per skin. Item 0 gets four
            // skins, and item 5 gets two of its three.
            string skins = "1111,1,1,1,1,11,1,1,1,1,1,1,1,1,1,1,1,1,1,1";
            using (GameFixture game = new GameFixture("{\"ints\":{},\"strings\":{\"ItemData\":\"" + string.Join(",", items)
                + "\",\"SkinUnlocks\":\"" + skins + "\",\"LvlData\":\"2x\"}}"))
            {
                game.Start(0);

                // Items 2 and 3 reset to all zeros. Item 1 reads lock 1 after its reset, and the
                // rest of its values are zero.
                for (int i = 1; i <= 3; i++)
                    Assert.Equal(new[] { i == 1 ? 1 : 0, 0, 0, 0 }, Values(GameData.items[i]));
                // Item 4 keeps lock 2 and 3 stars from "2319", and its skin and highscore end at
                // 0.
                Assert.Equal(new[] { 2, 3, 0, 0 }, Values(GameData.items[4]));
                Assert.Equal(new[] { 2, 3, 2, 8 }, Values(GameData.items[5]));
                Assert.Equal(new[] { 0, 0, 0, 0 }, Values(GameData.items[6]));
                Assert.Equal(new[] { true, true, false }, GameData.items[5].skinsUnlocked);  // "11": skin 2 locked
                Assert.Equal(new[] { true, true, true, true }, GameData.items[0].skinsUnlocked);
                Assert.Equal(new[] { 2, 1 }, GameData.lvlLocks);   // "x" leaves level 1 at 0, raised to buyable
            }
        }

        /// <summary>
        /// Packs an item's lock, stars, skin and highscore in that order for array compares.
        /// </summary>
        private static int[] Values(ItemData item)
        {
            return new[] { item.lockValue, item.stars, item.skinIndex, item.highscore };
        }

        [Fact]
        public void ACoinPickupIsShownWhenItsParticlesReachTheIcon()
        {
            using (GameFixture game = new GameFixture("{\"ints\":{\"CoinWallet\":10}}"))
            {
                // Scene 5 holds ItemSpawning, whose collectable coin prefab supplies the pickup
                // particles used below.
                game.Start(5);
                CoinCurrency coins = CoinCurrency.instance;
                Vector3 iconScale = coins.coinIcon.localScale;
                GameObject particles = UnityEngine.Object.FindObjectOfType<ItemSpawning>().collectableCoin
                    .GetComponent<CoinCollect>().pickupParticles;

                // With false, the wallet and its saved value change at once. The text waits until
                // the particles reach the icon.
                coins.AddCoins(1, false);
                UnityEngine.Object.Instantiate(particles, Vector3.zero, Quaternion.identity);
                // At 0.5 s the wallet holds 11 but the text still shows 10. By 0.9 s it shows 11
                // with the icon bulging past 1.05 times its scale, and by 1.4 s the scale is back
                // to the start within 3 decimals.
                game.Run("wait 0.5");
                Assert.Equal(11, GameData.coinWallet);
                Assert.Equal(11, PlayerPrefs.GetInt("CoinWallet"));
                Assert.Equal("10", coins.coinText.text);

                game.Run("wait 0.4");
                Assert.Equal("11", coins.coinText.text);
                Assert.True(coins.coinIcon.localScale.x > iconScale.x * 1.05f);   // the bulge
                game.Run("wait 0.5");
                Assert.Equal(iconScale.x, coins.coinIcon.localScale.x, 3);

                // True shows the new total at once: 11 + 5 gives 16.
                coins.AddCoins(5, true);
                Assert.Equal("16", coins.coinText.text);
            }
        }

        [Fact]
        public void EachWalletSpendsOnlyWhatItHoldsAndShowsItsPopUpWhenShort()
        {
            using (GameFixture game = new GameFixture("{\"ints\":{\"CoinWallet\":30,\"GemWallet\":5,\"StarWallet\":3}}"))
            {
                game.Start(5);
                PopUps popUps = UnityEngine.Object.FindObjectOfType<PopUps>();
                GemCurrency gems = GemCurrency.instance;
                StarCurrency stars = UnityEngine.Object.FindObjectOfType<StarCurrency>();

                // Each take asks one more than the wallet holds: 31 of 30, 6 of 5, 4 of 3. Every
                // take is refused, opens its pop-up and leaves the wallet unchanged.
                Assert.False(CoinCurrency.instance.TakeCoins(31));
                Assert.False(gems.TakeGems(6));
                Assert.False(stars.TakeStars(4));
                Assert.True(popUps.CoinPopUp.activeSelf && popUps.GemPopUp.activeSelf && popUps.StarPopUp.activeSelf);
                Assert.Equal(new[] { 30, 5, 3 }, new[] { GameData.coinWallet, GameData.gemWallet, GameData.starWallet });

                // One tick click closes all three pop-ups.
                game.Run("click PopUps.OnTickClick");
                // Taking exactly the balance succeeds and leaves 0 in each wallet.
                Assert.True(CoinCurrency.instance.TakeCoins(30));
                Assert.True(gems.TakeGems(5));
                Assert.True(stars.TakeStars(3));
                Assert.False(popUps.CoinPopUp.activeSelf || popUps.GemPopUp.activeSelf || popUps.StarPopUp.activeSelf);
                Assert.Contains("CoinText: 0\nGemText: 0\nStarText: 0", game.Run("show"));
                // Reload reads PlayerPrefs back from storage, so the zeros show the takes were
                // saved and not only held in memory.
                PlayerPrefs.Reload();
                Assert.Equal(new[] { 0, 0, 0 },
                    new[] { PlayerPrefs.GetInt("CoinWallet"), PlayerPrefs.GetInt("GemWallet"), PlayerPrefs.GetInt("StarWallet") });
            }
        }

        [Fact]
        public void TheResetButtonBringsBackANewPlayer()
        {
            // Item 0 reads lock 2, 3 stars, skin 1 and highscore 57. The other 19 read lock 2, 1
            // star, skin 1 and highscore 9.
            string items = "231:57" + string.Concat(System.Linq.Enumerable.Repeat(",211:9", 19));
            using (GameFixture game = new GameFixture("{\"ints\":{\"CoinWallet\":42,\"GemWallet\":7,\"StarWallet\":3,\"Sound\":0,"
                + "\"LangNum\":1,\"CoinBoost\":2,\"Started\":1},\"strings\":{\"ItemData\":\"" + items + "\",\"LvlData\":\"22\"}}"))
            {
                game.Start(0);
                game.Run("click MainMenu.onSettingsClick");
                // The reset is reached through the settings screen, where the host reports it as
                // ResetButton's handler.
                Assert.StartsWith("clicked GameData.Reset (button ResetButton)", game.Run("click GameData.Reset"));
                Assert.StartsWith("scene MainMenu\ncoins 0  gems 0  stars 0\nCoinText: 0\nGemText: 0", game.Run("show"));

                // The wallets and the language go to 0 and the coin boost to 1, while sound and
                // music are both enabled again.
                Assert.Equal(new[] { 0, 0, 0, 0, 1 }, new[] { GameData.coinWallet, GameData.gemWallet, GameData.starWallet,
                    GameData.langNum, GameData.coinBoost });
                Assert.True(GameData.soundEnabled && GameData.musicEnabled);
                // Levels go back to [2, 1]. Item 0 keeps lock 2, item 1 becomes buyable with lock
                // 1, and later items are locked, with stars, skins and scores cleared.
                Assert.Equal(new[] { 2, 1 }, GameData.lvlLocks);
                Assert.Equal(new[] { 2, 0, 0, 0 }, Values(GameData.items[0]));
                Assert.Equal(new[] { 1, 0, 0, 0 }, Values(GameData.items[1]));
                Assert.Equal(new[] { 0, 0, 0, 0 }, Values(GameData.items[2]));

                // After a restart, item 5 is still locked and the coin wallet still 0, so the
                // reset was saved.
                Restart(game);
                Assert.Equal(0, GameData.items[5].lockValue);
                Assert.Equal(0, GameData.coinWallet);
            }
        }

        [Fact]
        public void PauseAndQuitSaveTheTimesTimeManagerReadsBack()
        {
            // The saved BoostEnd has month 13, which cannot be read as a date.
            using (GameFixture game = new GameFixture("{\"strings\":{\"BoostEnd\":\"2027/13/1/0/0/0\"}}"))
            {
                game.Start(0);
                // An unreadable saved time comes back as DateTime.MinValue.
                Assert.Equal(DateTime.MinValue, TimeManager.instance.boostEnd);   // an unreadable time
                TimeManager.instance.dailyLevelUnlockTime = new DateTime(2027, 3, 4, 5, 6, 7);
                TimeManager.instance.boostEnd = new DateTime(2027, 12, 31, 23, 59, 58);
                // Pausing writes both times as year/month/day/hour/minute/second without zero
                // padding, as the asserts show.
                game.Run("pause");
                Assert.Equal("2027/3/4/5/6/7", PlayerPrefs.GetString("DailyLevelUnlockTime"));
                Assert.Equal("2027/12/31/23/59/58", PlayerPrefs.GetString("BoostEnd"));

                // BoostEnd is changed after the pause, so reading the new value after the restart
                // shows the quit saved it again.
                game.Run("resume");
                TimeManager.instance.boostEnd = new DateTime(2028, 1, 2, 3, 4, 5);
                // The restart lands in scene 4, where TimeManager reads the saved times back.
                Restart(game, 4);
                Assert.Equal(new DateTime(2027, 3, 4, 5, 6, 7), TimeManager.instance.dailyLevelUnlockTime);
                Assert.Equal(new DateTime(2028, 1, 2, 3, 4, 5), TimeManager.instance.boostEnd);
            }
        }

        /// <summary>
        /// At 0.5, out-quad gives 1 - 0.5² = 0.75, in-quad 0.5² = 0.25, and in-out-cubic 4 × 0.5³ =
        /// 0.5. Out-back rises above 1 midway, and every curve meets 0 and 1 at the ends.
        /// </summary>
        [Theory]
        [InlineData(0f, 0f, 0f, 0f, 0f)]
        [InlineData(0.5f, 1.0877f, 0.75f, 0.5f, 0.25f)]
        [InlineData(1f, 1f, 1f, 1f, 1f)]
        public void EasingCurvesAreTheStandardOnes(float x, float outBack, float outQuad, float inOutCubic, float inQuad)
        {
            Assert.Equal(outBack, EasingFunctions.EaseOutBack(x), 3);
            Assert.Equal(outQuad, EasingFunctions.EaseOutQuad(x), 3);
            Assert.Equal(inOutCubic, EasingFunctions.EaseInOutCubic(x), 3);
            Assert.Equal(inQuad, EasingFunctions.EaseInQuad(x), 3);
        }
    }
}
