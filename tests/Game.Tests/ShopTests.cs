// The Shop scene: coin packs bought with gems, gem packs through the store, its texts.
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Exercises the shop scene through GameFixture: coin packs bought with gems, gem packs
    /// credited through a test store, and localized texts. Results are read from GameData, from the
    /// "show" dump of visible texts, and from a reloaded PlayerPrefs.
    /// StoreTestSettings.PayNextPurchase makes the next store purchase pay out; without it the gem
    /// wallet stays put.
    /// </summary>
    public class ShopTests
    {
        [Fact]
        public void CoinPacksCostGemsAndAddNothingWhenShort()
        {
            // 1200 gems cover the three coin packs at 60, 300 and 800 gems, which add 300, 1600
            // and 4600 coins.
            using (GameFixture game = new GameFixture("{\"ints\":{\"CoinWallet\":5,\"GemWallet\":1200}}"))
            {
                game.Start(4);
                game.Run("click Shop.onCoinOption0Click");
                Assert.Equal(new[] { 305, 1140 }, new[] { GameData.coinWallet, GameData.gemWallet });
                game.Run("click Shop.onCoinOption1Click");
                Assert.Equal(new[] { 1905, 840 }, new[] { GameData.coinWallet, GameData.gemWallet });
                game.Run("click Shop.onCoinOption2Click");
                Assert.Equal(new[] { 6505, 40 }, new[] { GameData.coinWallet, GameData.gemWallet });
                Assert.Contains("CoinText: 6505\nGemText: 40", game.Run("show"));

                // With 40 gems left, the 60-gem pack is refused: both wallets keep their values
                // and the gem pop-up appears.
                game.Run("click Shop.onCoinOption0Click");
                string shown = game.Run("show");
                Assert.Contains("coins 6505  gems 40", shown);
                Assert.Contains("GemPopUpText: You don't have enough gems!", shown);
                // Quitting then reloading shows the wallets were written out.
                game.Run("quit");
                PlayerPrefs.Reload();
                Assert.Equal(new[] { 6505, 40 }, new[] { PlayerPrefs.GetInt("CoinWallet"), PlayerPrefs.GetInt("GemWallet") });
            }
        }

        [Fact]
        public void GemPacksAreCreditedOnlyWhenTheStorePays()
        {
            using (GameFixture game = new GameFixture("{\"ints\":{\"GemWallet\":3}}"))
            {
                game.Start(4);
                // Without a paid store result, no gems are added.
                game.Run("click Shop.onGemOption0Click");
                Assert.Equal(3, GameData.gemWallet);

                StoreTestSettings.PayNextPurchase();
                game.Run("click Shop.onGemOption1Click");
                Assert.Equal(278, GameData.gemWallet);
                // PayNextPurchase covers one purchase only, so the repeat adds nothing.
                game.Run("click Shop.onGemOption1Click");
                Assert.Equal(278, GameData.gemWallet);

                StoreTestSettings.PayNextPurchase();
                game.Run("click Shop.onGemOption2Click");
                // The 600-gem pack takes 278 to 878, and the new value is saved without quitting.
                Assert.Contains("GemText: 878", game.Run("show"));
                PlayerPrefs.Reload();
                Assert.Equal(878, PlayerPrefs.GetInt("GemWallet"));
            }
        }

        [Theory]
        [InlineData(1, "ShopTitle: Magasin", "Gems: Gemmes")]
        [InlineData(4, "ShopTitleKO: 가게", "GemsKO: 보석")]
        public void TextsFollowTheLanguageAndBackGoesToTheMenu(int lang, string title, string gems)
        {
            // LangNum selects the language: 1 gives French and 4 gives Korean texts.
            using (GameFixture game = new GameFixture("{\"ints\":{\"LangNum\":" + lang + ",\"Started\":1}}"))
            {
                game.Start(0);
                game.Run("click MainMenu.onShopClick");
                string shown = game.Run("show");
                Assert.StartsWith("scene Shop", shown);
                Assert.Contains(title, shown);
                Assert.Contains(gems, shown);
                // Korean uses four separate KO text objects and shows no plain title line.
                Assert.Equal(lang == 4 ? 0 : 1, shown.Split('\n').Count(l => l.StartsWith("ShopTitle: ")));
                Assert.Equal(lang == 4 ? 4 : 0, shown.Split('\n').Count(l => l.Contains("KO: ")));
                // Opening the shop sends the shop_opened analytics event exactly once.
                Assert.Single(AnalyticsEvent.Sent, e => e.name == "shop_opened");

                game.Run("click SceneController.OnBackClick");
                Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
            }
        }
    }
}
