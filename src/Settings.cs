/*
 * Drives the settings panel: it mirrors the saved music and sound flags in paired on/off button
 * objects, applies volume changes through exposed AudioMixer parameters and reports each toggle to
 * analytics. Language buttons store a language number in GameData, lock the chosen button and push
 * a text refresh to this panel, the main menu, credits and the daily reward board. Labels come
 * from arrays in Languages indexed by that number, and number 4 switches to a separate set of
 * Korean label objects instead of rewriting the default ones.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;
using TMPro;

public class Settings : MonoBehaviour
{
  #region Fields

	public Analytics analytics;
	public SceneController sceneController;
	public Languages languages;
	public GameManager gameManager;
	public MainMenu mainMenu;
	public Credits credits;
	public DailyReward dailyReward;
	public IAP iAP;

	public AudioMixer masterMixer;
	
	/// <summary>
	/// Root of the panel; onBackClick hides it rather than loading a scene.
	/// </summary>
	public GameObject settingUI;

	/// <summary>
	/// Each toggle is drawn as two objects, and the code keeps exactly one of each pair active.
	/// </summary>
	public GameObject soundButtonOn;
	public GameObject soundButtonOff;

	public GameObject musicButtonOn;
	public GameObject musicButtonOff;

	public GameObject restorePurchasesButton;
	public GameObject restorePurchasesButtonKorean;
	
	public Button langButtonEnglish;
	public Button langButtonFrench;
	public Button langButtonDutch;
	public Button langButtonGerman;
	public Button langButtonKorean;

	/// <summary>
	/// Default-language label objects; the private TextMeshProUGUI fields beside them are filled by
	/// GetComponent on every UpdateText call, not at startup.
	/// </summary>
	public GameObject settings;
	private TextMeshProUGUI settingsText;
	public GameObject sound;
	private TextMeshProUGUI soundText;
	public GameObject music;
	private TextMeshProUGUI musicText;
	public GameObject lang;
	private TextMeshProUGUI langText;

	public GameObject musicStatus;
	public GameObject soundStatus;

	public GameObject version;
	private TextMeshProUGUI versionText;
	
	public GameObject restore;
	private TextMeshProUGUI restoreText;

	// Korean based variables
	public GameObject settingsKorean;
	private TextMeshProUGUI settingsTextKorean;
	public GameObject soundKorean;
	private TextMeshProUGUI soundTextKorean;
	public GameObject musicKorean;
	private TextMeshProUGUI musicTextKorean;
	public GameObject langKorean;
	private TextMeshProUGUI langTextKorean;

	public GameObject musicStatusKorean;
	public GameObject soundStatusKorean;

	public GameObject versionKorean;
	private TextMeshProUGUI versionTextKorean;
	
	public GameObject restoreKorean;
	private TextMeshProUGUI restoreTextKorean;

	#endregion

	#region Methods

	void Start()
	{
		// Both restore buttons start hidden, and nothing in this class shows them again.
		restorePurchasesButton.SetActive(false);
		restorePurchasesButtonKorean.SetActive(false);

		// Sets the toggle visuals from the saved flag so the panel opens matching the current
		// state.
		if(GameData.musicEnabled)
		{
			musicButtonOn.SetActive(true);
			musicButtonOff.SetActive(false);
		}
		else if(!GameData.musicEnabled)
		{
			musicButtonOn.SetActive(false);
			musicButtonOff.SetActive(true);
		}

		if(GameData.soundEnabled)
		{
			soundButtonOn.SetActive(true);
			soundButtonOff.SetActive(false);
		}
		else if(!GameData.soundEnabled)
		{
			soundButtonOn.SetActive(false);
			soundButtonOff.SetActive(true);
		}

		// Disables the button of the current language so it cannot be picked again; values outside
		// 0 to 4 only log a message and leave every button interactable.
		switch(GameData.langNum)
		{
			case 0:
				langButtonEnglish.interactable = false;
				break;

			case 1:
				langButtonFrench.interactable = false;
				break;

			case 2:
				langButtonDutch.interactable = false;
				break;

			case 3:
				langButtonGerman.interactable = false;
				break;

			case 4:
				langButtonKorean.interactable = false;
				break;

			default:
				Debug.Log("ERROR: LangNum out of range (Settings.cs)");
				break;
		}

		// Runs last so the labels match the language read from GameData.
		UpdateText();
	}

	/// <summary>
	/// Flips the music flag, sets musicPlaying to match and drives the mixer's exposed musicVol
	/// parameter: -80 dB, the mixer's floor, mutes it and 0 dB plays at unity gain. Analytics
	/// receives the flag after the flip, so it reports the new state.
	/// </summary>
	public void onMusicClick()
	{
		if(GameData.musicEnabled)
		{
			GameData.SetMusicEnabled(false);
			GameData.musicPlaying = false;
			masterMixer.SetFloat("musicVol", -80);

			musicButtonOn.SetActive(false);
			musicButtonOff.SetActive(true);
		}
		else if(!GameData.musicEnabled)
		{
			GameData.SetMusicEnabled(true);
			GameData.musicPlaying = true;
			masterMixer.SetFloat("musicVol", 0);

			musicButtonOn.SetActive(true);
			musicButtonOff.SetActive(false);
		}

		analytics.MusicToggle(GameData.musicEnabled);
	}

	/// <summary>
	/// Same pattern as onMusicClick on the sfxVol parameter, but with no playing flag.
	/// </summary>
	public void onSoundClick()
	{
		if(GameData.soundEnabled)
		{
			GameData.SetSoundEnabled(false);

			masterMixer.SetFloat("sfxVol", -80);
			
			soundButtonOn.SetActive(false);
			soundButtonOff.SetActive(true);
		}
		else if(!GameData.soundEnabled)
		{
			GameData.SetSoundEnabled(true);

			masterMixer.SetFloat("sfxVol", 0);

			soundButtonOn.SetActive(true);
			soundButtonOff.SetActive(false);
		}

		analytics.SoundToggle(GameData.soundEnabled);
	}

	public void onBackClick()
	{
	   settingUI.SetActive(false);
	   AudioManager.instance.PlaySoundRandomPitch(AudioManager.instance.buttonClick);
	}

	/// <summary>
	/// Hands restoring to the IAP component; no result is handled here.
	/// </summary>
	public void onRestoreClick()
	{
		iAP.RestorePurchases();
	}

	/// <summary>
	/// Each language handler keeps the same order: store the number, make only its own button
	/// non-interactable, then refresh every localized view; UpdateText reads GameData.langNum, so
	/// the store has to come first.
	/// </summary>
	public void onEnglishClick()
	{
		GameData.SetLangNum(0);

		langButtonEnglish.interactable = false;
		langButtonFrench.interactable = true;
		langButtonDutch.interactable = true;
		langButtonGerman.interactable = true;
		langButtonKorean.interactable = true;

		UpdateText();
		mainMenu.UpdateText();
		credits.UpdateText();
		dailyReward.UpdateBlackboard();

		AudioManager.instance.PlaySoundRandomPitch(AudioManager.instance.buttonClick);
		Debug.Log("English set!");
	}
	
	public void onFrenchClick()
	{
		GameData.SetLangNum(1);
		
		langButtonEnglish.interactable = true;
		langButtonFrench.interactable = false;
		langButtonDutch.interactable = true;
		langButtonGerman.interactable = true;
		langButtonKorean.interactable = true;

		UpdateText();
		mainMenu.UpdateText();
		credits.UpdateText();
		dailyReward.UpdateBlackboard();
		
		AudioManager.instance.PlaySoundRandomPitch(AudioManager.instance.buttonClick);
		Debug.Log("French set!");
	}
	
	public void onDutchClick()
	{
		GameData.SetLangNum(2);
		
		langButtonEnglish.interactable = true;
		langButtonFrench.interactable = true;
		langButtonDutch.interactable = false;
		langButtonGerman.interactable = true;
		langButtonKorean.interactable = true;

		UpdateText();
		mainMenu.UpdateText();
		credits.UpdateText();
		dailyReward.UpdateBlackboard();

		AudioManager.instance.PlaySoundRandomPitch(AudioManager.instance.buttonClick);
		Debug.Log("Dutch set!");
	}
	
	public void onGermanClick()
	{
		GameData.SetLangNum(3);
		
		langButtonEnglish.interactable = true;
		langButtonFrench.interactable = true;
		langButtonDutch.interactable = true;
		langButtonGerman.interactable = false;
		langButtonKorean.interactable = true;

		UpdateText();
		mainMenu.UpdateText();
		credits.UpdateText();
		dailyReward.UpdateBlackboard();

		AudioManager.instance.PlaySoundRandomPitch(AudioManager.instance.buttonClick);
		Debug.Log("German set!");
	}

	public void onKoreanClick()
	{
		GameData.SetLangNum(4);
		
		langButtonEnglish.interactable = true;
		langButtonFrench.interactable = true;
		langButtonDutch.interactable = true;
		langButtonGerman.interactable = true;
		langButtonKorean.interactable = false;

		UpdateText();
		mainMenu.UpdateText();
		credits.UpdateText();
		dailyReward.UpdateBlackboard();

		AudioManager.instance.PlaySoundRandomPitch(AudioManager.instance.buttonClick);
		Debug.Log("Korean set!");
	}

	/// <summary>
	/// Chooses which label set is visible and fills it from Languages.settingsTexts at index
	/// langNum, e.g. langNum 2 writes settings[2], language[2] and so on. Any value other than 4,
	/// out-of-range ones included, takes the default branch and indexes the arrays with it.
	/// </summary>
	void UpdateText()
	{
		int langNum = GameData.langNum;
		
		if(langNum != 4)
		{
			settings.SetActive(true);
			sound.SetActive(true);
			music.SetActive(true);
			lang.SetActive(true);
			version.SetActive(true);
			restore.SetActive(true);
			// Status objects are only shown or hidden; this method never gives them text.
			musicStatus.SetActive(true);
			soundStatus.SetActive(true);

			settingsKorean.SetActive(false);
			soundKorean.SetActive(false);
			musicKorean.SetActive(false);
			langKorean.SetActive(false);
			musicStatusKorean.SetActive(false);
			soundStatusKorean.SetActive(false);
			versionKorean.SetActive(false);
			restoreKorean.SetActive(false);

			settingsText = settings.GetComponent<TextMeshProUGUI>();
			settingsText.text = languages.settingsTexts.settings[langNum];

			langText = lang.GetComponent<TextMeshProUGUI>();
			langText.text = languages.settingsTexts.language[langNum];

			soundText = sound.GetComponent<TextMeshProUGUI>();
			soundText.text = languages.settingsTexts.sound[langNum];

			musicText = music.GetComponent<TextMeshProUGUI>();
			musicText.text = languages.settingsTexts.music[langNum];

			versionText = version.GetComponent<TextMeshProUGUI>();
			// Joins the localized word and Application.version with one space.
			versionText.text = languages.settingsTexts.version[langNum] + " " + Application.version;

			restoreText = restore.GetComponent<TextMeshProUGUI>();
			restoreText.text = languages.settingsTexts.restore[langNum];

		}
		else if(langNum == 4)
		{
			// Korean uses its own objects, so the default ones are hidden rather than overwritten;
			// their texts still come from index 4 of the same arrays.
			settings.SetActive(false);
			sound.SetActive(false);
			music.SetActive(false);
			lang.SetActive(false);
			version.SetActive(false);
			restore.SetActive(false);
			musicStatus.SetActive(false);
			soundStatus.SetActive(false);

			settingsKorean.SetActive(true);
			soundKorean.SetActive(true);
			musicKorean.SetActive(true);
			langKorean.SetActive(true);
			musicStatusKorean.SetActive(true);
			soundStatusKorean.SetActive(true);
			versionKorean.SetActive(true);
			restoreKorean.SetActive(true);

			settingsTextKorean = settingsKorean.GetComponent<TextMeshProUGUI>();
			settingsTextKorean.text = languages.settingsTexts.settings[langNum];

			langTextKorean = langKorean.GetComponent<TextMeshProUGUI>();
			langTextKorean.text = languages.settingsTexts.language[langNum];

			soundTextKorean = soundKorean.GetComponent<TextMeshProUGUI>();
			soundTextKorean.text = languages.settingsTexts.sound[langNum];

			musicTextKorean = musicKorean.GetComponent<TextMeshProUGUI>();
			musicTextKorean.text = languages.settingsTexts.music[langNum];

			versionTextKorean = versionKorean.GetComponent<TextMeshProUGUI>();
			versionTextKorean.text = languages.settingsTexts.version[langNum] + " " + Application.version;

			restoreTextKorean = restoreKorean.GetComponent<TextMeshProUGUI>();
			restoreTextKorean.text = languages.settingsTexts.restore[langNum];

		}
	}

	#endregion
}
