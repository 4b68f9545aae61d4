/*
 * Runs the main menu: it picks the UI language on first launch, shows the labels and button set
 * for that language, and routes button taps to other scenes or panels. UpdateText caches the text
 * components that UpdateDailyGameCountdown and ConnectionFailed write to, so it must run before
 * them; Start calls it first. TurnOnDailyReward and TurnOffDailyReward switch the two daily reward
 * objects, and UpdateDailyGameCountdown fills in the countdown text.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using TMPro;

public class MainMenu : MonoBehaviour
{
    public LevelLocks levelLocks;
    public ItemLocks itemLocks;
    public ItemStars itemStars;
    public Languages languages;
    public DailyCheck dailyCheck;

    public GameObject settingUI;
    public GameObject creditsUI;

    public GameObject dailyRewardInact;
    public GameObject dailyRewardAct;
    public GameObject countdown;
    private TextMeshProUGUI countdownText;
    public GameObject countdownKorean;
    private TextMeshProUGUI countdownKoreanText;
    public GameObject dailyRewardText;
    private TextMeshProUGUI dailyRewardTextText;
    public GameObject dailyRewardTextKorean;
    public GameObject rewardChests;

    public GameObject buttonsEN;
    public GameObject buttonsFR;
    public GameObject buttonsNL;
    public GameObject buttonsDE;
    public GameObject buttonsKO;

    private void Awake()
    {
        // The "Started" key marks the first launch: only then is the language taken from the
        // device, and later launches keep the existing language number. Awake runs before Start,
        // so the language is set before UpdateText reads it.
        if (!PlayerPrefs.HasKey("Started"))
        {
            SetInitialLanguage();
            PlayerPrefs.SetInt("Started", 1);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        UpdateText();

        GameManager.instance.RandomBackground();

        if (!PlayerPrefs.HasKey("Tester"))
        {
            // Tells testers from others by the first character of the app version: "0.9.1" stores
            // 1 and "1.2" stores 0. The HasKey check means this is decided once per install.
            if (Application.version[0] == '0') // Tester
            {
                PlayerPrefs.SetInt("Tester", 1);
            }
            else if (Application.version[0] != '0') // Non-Tester
            {
                PlayerPrefs.SetInt("Tester", 0);
            }
        }
    }

    /// <summary>
    /// Gives "Streak" the value 0 only when the key is absent, leaving an existing streak
    /// untouched.
    /// </summary>
    private void CheckPlayerPrefs()
    {
        if(!PlayerPrefs.HasKey("Streak"))
        {
            PlayerPrefs.SetInt("Streak", 0);
        }
    }
    
    /// <summary>
    /// Maps the device language to the index used by every Languages array, setting
    /// GameData.langNum directly and also through SetLangNum. Any language other than these five
    /// falls back to 0.
    /// </summary>
    private void SetInitialLanguage()
    {
        SystemLanguage systemLanguage = Application.systemLanguage;

        if(systemLanguage == SystemLanguage.English)
        {
            GameData.langNum = 0;
            GameData.SetLangNum(0);
        }
        else if (systemLanguage == SystemLanguage.French)
        {
            GameData.langNum = 1;
            GameData.SetLangNum(1);
        }
        else if (systemLanguage == SystemLanguage.Dutch)
        {
            GameData.langNum = 2;
            GameData.SetLangNum(2);
        }
        else if (systemLanguage == SystemLanguage.German)
        {
            GameData.langNum = 3;
            GameData.SetLangNum(3);
        }
        else if (systemLanguage == SystemLanguage.Korean)
        {
            GameData.langNum = 4;
            GameData.SetLangNum(4);
        }
        else
        {
            Debug.Log("Defaulted to English");
            GameData.langNum = 0; // English 
            GameData.SetLangNum(0);
        }
    }

    public void onPlayClick()
    {
        GameData.SetPrevScene();
        SceneManager.LoadScene("LevelSelect");
        // SceneManager.LoadScene does not finish until the next frame, so setting showTutorial
        // after the call still takes effect before the level select scene starts.
        GameData.showTutorial = true;
        AudioManager.instance.PlaySoundRandomPitch(AudioManager.instance.buttonClick);
    }

    public void onCreditsClick()
    {
        creditsUI.SetActive(true);
        AudioManager.instance.PlaySoundRandomPitch(AudioManager.instance.buttonClick);
    }

    public void onSettingsClick()
    {
        settingUI.SetActive(true);
        AudioManager.instance.PlaySoundRandomPitch(AudioManager.instance.buttonClick);
    }

    public void onShopClick()
    {
        GameData.SetPrevScene();
        SceneManager.LoadScene("Shop");
        AudioManager.instance.PlaySoundRandomPitch(AudioManager.instance.buttonClick);
    }

    /// <summary>
    /// Only shows the reward chests panel; it does not change which reward button object is active.
    /// </summary>
    public void onDailyRewardClick()
    {
        rewardChests.SetActive(true);
    }

    /// <summary>
    /// TurnOnDailyReward and TurnOffDailyReward each leave exactly one of the two reward objects
    /// active.
    /// </summary>
    public void TurnOnDailyReward()
    {
        dailyRewardAct.SetActive(true);
        dailyRewardInact.SetActive(false);
    }

    public void TurnOffDailyReward()
    {
        dailyRewardInact.SetActive(true);
        dailyRewardAct.SetActive(false);
    }

    public void UpdateDailyGameCountdown(int hours, int minutes)
    {
        // Writes the countdown object UpdateText shows for the language (Korean has its own).
        // With 3 and 5 this gives "3h 5m", with no zero padding.
        TextMeshProUGUI shownCountdownText = GameData.langNum != 4 ? countdownText : countdownKoreanText;
        shownCountdownText.text = hours + "h " + minutes + "m";
    }

    public void UpdateText()
    {
        int langNum = GameData.langNum;
        // The components are fetched here rather than in Awake, so this method is what makes the
        // countdown fields usable.
        countdownText = countdown.GetComponent<TextMeshProUGUI>();
        countdownKoreanText = countdownKorean.GetComponent<TextMeshProUGUI>();
        dailyRewardTextText = dailyRewardText.GetComponent<TextMeshProUGUI>();

        // For Korean the regular label objects are hidden and the Korean objects shown. The Korean
        // daily reward label gets no text from Languages, while the Korean countdown still shows
        // loading at index 4.
        if (langNum != 4)
        {
            dailyRewardTextKorean.SetActive(false);
            dailyRewardText.SetActive(true);
            countdownKorean.SetActive(false);
            countdown.SetActive(true);

            countdownText.text = languages.menuTexts.loading[langNum];
            dailyRewardTextText.text = languages.menuTexts.dailyreward[langNum];
        } 
        else if (langNum == 4)
        {
            dailyRewardTextKorean.SetActive(true);
            dailyRewardText.SetActive(false);
            countdownKorean.SetActive(true);
            countdown.SetActive(false);

            countdownKoreanText.text = languages.menuTexts.loading[langNum];
        }

        // Each language has its own pre-built button set, and exactly one is active for 0 to 4.
        // Any other number logs an error and leaves the sets as they were.
        switch(langNum)
        {
            case 0:
                buttonsEN.SetActive(true);
                buttonsFR.SetActive(false);
                buttonsNL.SetActive(false);
                buttonsDE.SetActive(false);
                buttonsKO.SetActive(false);
                break;
            case 1:
                buttonsEN.SetActive(false);
                buttonsFR.SetActive(true);
                buttonsNL.SetActive(false);
                buttonsDE.SetActive(false);
                buttonsKO.SetActive(false);
                break;
            case 2:
                buttonsEN.SetActive(false);
                buttonsFR.SetActive(false);
                buttonsNL.SetActive(true);
                buttonsDE.SetActive(false);
                buttonsKO.SetActive(false);
                break;
            case 3:
                buttonsEN.SetActive(false);
                buttonsFR.SetActive(false);
                buttonsNL.SetActive(false);
                buttonsDE.SetActive(true);
                buttonsKO.SetActive(false);
                break;
            case 4:
                buttonsEN.SetActive(false);
                buttonsFR.SetActive(false);
                buttonsNL.SetActive(false);
                buttonsDE.SetActive(false);
                buttonsKO.SetActive(true);
                break;
            default:
                Debug.Log("ERROR: LangNum out of range (MainMenu.cs)");
                break;
        }
    }

    /// <summary>
    /// Replaces the countdown with the failed message in the language's own countdown object,
    /// showing that object and hiding the other.
    /// </summary>
    public void ConnectionFailed()
    {
        int langNum = GameData.langNum;

        if(langNum != 4)
        {
            countdownKorean.SetActive(false);
            countdown.SetActive(true);

            countdownText.text = languages.menuTexts.failed[langNum];
        } 
        else if (langNum == 4)
        {
            countdown.SetActive(false);
            countdownKorean.SetActive(true);

            countdownKoreanText.text = languages.menuTexts.failed[langNum];
        }
    }
}
