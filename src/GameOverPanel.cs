using UnityEngine;
using TMPro;

namespace Facebook.Unity.Example
{
    /// <summary>
    /// Game-over texts: the item's high score, kept when beaten, and the coins earned this run, or
    /// the doubled amount once the coin boost ad has paid out.
    /// </summary>
    public class GameOverPanel : MonoBehaviour
    {
        public Languages languages;

        public GameObject gameOverText;
        public GameObject highscoreText;
        public GameObject coinsText;

        public bool isDoubled;
        public int doubleAmount;

        void Update()
        {
            UpdateCoins();
        }

        public void UpdateScoreDisplay()
        {
            int langNum = GameData.langNum;
            int itemNum = GameData.selectedItem;
            int score = GameManager.instance.newScore;

            if (score > GameData.items[itemNum].highscore)
            {
                GameData.SetItemHighscore(itemNum, score);
                GameData.SaveItemData();
            }

            gameOverText.GetComponent<TextMeshProUGUI>().text = languages.gameOverTexts.gameover[langNum];
            highscoreText.GetComponent<TextMeshProUGUI>().text = languages.gameOverTexts.highscore[langNum] + GameData.items[itemNum].highscore;
            UpdateCoins();
        }

        private void UpdateCoins()
        {
            int runCoins = GameData.coinWallet - GameManager.instance.startWalletVal;
            coinsText.GetComponent<TextMeshProUGUI>().text = (isDoubled ? doubleAmount : runCoins).ToString();
        }
    }
}
