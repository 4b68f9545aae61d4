/*
 * Drives the level select screen: it localises its labels, refreshes level 1's lock display and
 * handles taps on the level buttons. A tap on an unlocked level (lock value 2 in
 * GameData.lvlLocks) saves the level under the "SelectedBG" preference and loads that level's item
 * select scene. A tap on purchasable level 1 spends stars through StarCurrency and marks the level
 * unlocked through LevelLocks.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

public class LevelSelect : MonoBehaviour
{
    [System.Serializable]
    public class LevelStarCost
    {
        public int Level0StarCost;
        /// <summary>
        /// 20 is only the default: as a serialized field, the value set in the inspector wins, and
        /// LevelDisplay shows whatever value is stored here.
        /// </summary>
        public int Level1StarCost = 20;
    }
    public LevelStarCost levelStarCost;

    [System.Serializable]
    public class LevelButtons
    {
        public Button DailyGameButton;
        public Button Level0;
        public Button Level1;
    }
    public LevelButtons levelButtons;

    [System.Serializable]
    public class StreakDisplay
    {
        public GameObject streak0;
        public GameObject streak1;
        public GameObject streak2;
        public GameObject streak3;
        public GameObject streak4;
        public GameObject streak5;
        public GameObject streak6;
        public GameObject streak7;
    }
    public StreakDisplay streakDisplay;

    public Analytics analytics;
    public GameManager gameManager;
    public Languages languages;
    public StarCurrency starCurrency;
    public LevelLocks levelLocks;
    public LevelDisplay levelDisplay;
    public int randomNumber;

    public GameObject popUpStars;
    private TextMeshProUGUI popUpStarsText;
    public GameObject popUpStarsKorean;
    public GameObject comingSoon;
    private TextMeshProUGUI comingSoonText;
    public GameObject comingSoonKorean;
    public GameObject kitchen;
    private TextMeshProUGUI kitchenText;
    public GameObject kitchenKorean;
    public GameObject picnic;
    private TextMeshProUGUI picnicText;
    public GameObject picnicKorean;

    // Start is called before the first frame update
    void Start()
    {
        // Each visit to this screen starts with item 0 selected.
        GameData.selectedItem = 0;
        TextUpdate();
        GameManager.instance.RandomBackground();
        levelDisplay.UpdateLVL1Dis();
    }

    private void TextUpdate()
    {

        int langNum = GameData.langNum;
        
        // Korean (4) switches to separate objects and writes no text. Every other language writes
        // the Languages entry for its index into the regular objects, fetching their components
        // again on each call.
        if(langNum != 4)
        {
            popUpStars.SetActive(true);
            popUpStarsKorean.SetActive(false);
            comingSoon.SetActive(true);
            comingSoonKorean.SetActive(false);
            kitchen.SetActive(true);
            kitchenKorean.SetActive(false);
            picnic.SetActive(true);
            picnicKorean.SetActive(false);

            popUpStarsText = popUpStars.GetComponent<TextMeshProUGUI>();
            comingSoonText = comingSoon.GetComponent<TextMeshProUGUI>();
            kitchenText = kitchen.GetComponent<TextMeshProUGUI>();
            picnicText = picnic.GetComponent<TextMeshProUGUI>();

            popUpStarsText.text = languages.popUpTexts.stars[langNum];
            comingSoonText.text = languages.levelSelectTexts.comingsoon[langNum];
            kitchenText.text = languages.levelSelectTexts.kitchen[langNum];
            picnicText.text = languages.levelSelectTexts.picnic[langNum];
        }
        else if(langNum == 4)
        {
            popUpStars.SetActive(false);
            popUpStarsKorean.SetActive(true);
            comingSoon.SetActive(false);
            comingSoonKorean.SetActive(true);
            kitchen.SetActive(false);
            kitchenKorean.SetActive(true);
            picnic.SetActive(false);
            picnicKorean.SetActive(true);
        }
    }

    public void OnLevel0Click()
    {
        int lvl = 0;
        int lock_value = GameData.lvlLocks[lvl];

        // Level 0 has no purchase path: any lock value other than 2 only logs.
        if (lock_value == 2)
        {
            PlayerPrefs.SetInt("SelectedBG", lvl);
            analytics.LevelsSelected("Kitchen");
            GameData.SetPrevScene();
            SceneManager.LoadScene("ItemSelect_0");
        }
        else
        {
            Debug.Log("Error: Level 0 is not unlocked");
        }
        // The click sound plays whether or not the level opened.
        AudioManager.instance.PlaySoundRandomPitch(AudioManager.instance.buttonClick);
    }

    public void OnLevel1Click()
    {
        int lvl = 1;
        // Level 1 also accepts lock value 1, meaning purchasable. Value 0 matches neither branch
        // and only plays the click.
        int lock_value = GameData.lvlLocks[lvl];

        if (lock_value == 2)
        {
            PlayerPrefs.SetInt("SelectedBG", lvl);
            analytics.LevelsSelected("Picnic");
            GameData.SetPrevScene();
            SceneManager.LoadScene("ItemSelect_1");
        }
        else if (lock_value == 1)
        {
            // Unlocks the level only when TakeStars returns true. The level stays purchasable
            // otherwise, so the player can try again.
            if (starCurrency.TakeStars(levelStarCost.Level1StarCost) == true)
            {
                // The lock is changed before the display refresh, so UpdateLVL1Dis reads the new
                // value 2 and shows the unlocked object.
                levelLocks.ChangeLevelLock(lvl, 2);
                analytics.LevelsUnlocked("Picnic");
                levelDisplay.UpdateLVL1Dis();
            }
        }
        AudioManager.instance.PlaySoundRandomPitch(AudioManager.instance.buttonClick);
    }

    /// <summary>
    /// Finds the highest item index whose lockValue is 2 and picks a number from 0 up to that index
    /// inclusive. Example: unlocked items at 0, 1 and 4 give unlockedItems 4 and Next(5), so a
    /// result from 0 to 4. With none unlocked it stays 0, and Next(1) returns 0.
    /// </summary>
    private void RandomItemSelection()
    {
        int unlockedItems = 0;

        for (int i = 0; i < gameManager.itemsNum; i++)
        {
            if (GameData.items[i].lockValue == 2)
            {
                unlockedItems = i;
            }
        }

        System.Random rndmNum = new System.Random();
        randomNumber = rndmNum.Next(unlockedItems + 1);
        GameData.selectedItem = randomNumber;
    }
}
