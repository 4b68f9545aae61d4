// The main menu starts from the host's scene builder with the saved data loaded.
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Saved PlayerPrefs are given to the fixture as JSON. Starting scene 0 must load them into
    /// GameData and onto the main menu's texts.
    /// </summary>
    public class MainMenuTests
    {
        [Fact]
        public void StartsWithTheSavedDataLoaded()
        {
            // Twenty item entries are built. The first reads lock 2, 3 stars, skin 1 and highscore
            // 57, as the asserts below trace. The other 19 are all zero.
            string items = "231:57" + string.Concat(System.Linq.Enumerable.Repeat(",000:0", 19));
            using (GameFixture game = new GameFixture(
                "{\"ints\":{\"CoinWallet\":42,\"GemWallet\":7},\"strings\":{\"ItemData\":\"" + items + "\"}}"))
            {
                game.Start(0);

                Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
                Assert.Equal(42, GameData.coinWallet);
                Assert.Equal(7, GameData.gemWallet);
                Assert.Equal(2, GameData.items[0].lockValue);
                Assert.Equal(3, GameData.items[0].stars);
                Assert.Equal(1, GameData.items[0].skinIndex);
                Assert.Equal(57, GameData.items[0].highscore);
                Assert.Equal(1, GameData.items[1].lockValue);   // the next item becomes buyable

                string shown = game.Run("show");
                // Stars shows 0 because the saved JSON has no StarWallet entry.
                Assert.StartsWith("scene MainMenu\ncoins 42  gems 7  stars 0", shown);
                Assert.Contains("CoinText: 42", shown);
                Assert.Contains("PlayButton: Play", shown);
                // No wait runs after the start, so either countdown text is accepted.
                Assert.Matches("Countdown: (Loading\\.\\.\\.|Connection failed)", shown);
            }
        }
    }
}
