//System Imports
using System.Collections.Generic;

//Unity Imports
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.Audio;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Singleton handle. Awake lets the newest GameManager win by destroying the previous one's
    /// GameObject, and other scripts reach coinCurrency and startWalletVal through it.
    /// </summary>
    public static GameManager instance;

    public AudioMixer masterMixer;

    public List<GameObject> objects;
    public List<GameObject> bgs;
    public int[] dailyScoreReqs;

    public GameObject currentObject;
    public List<GameObject> multiObject;
    public GameObject currentBG;
    private Scene currentScene;
    public Analytics analytics;
    public CoinCurrency coinCurrency;//references CoinCurrency script
    public Juice juice;//scirpt that creates particles uponc collecting coins
    public Bumpers bumpers;//adds new bumper to test items
    public bool mainObjGone;

    [Tooltip("UPDATE AS NEW ITEMS ARE ADDED")]
    public float itemsNum;
    public GameObject score;
    TextMeshProUGUI scoreText;
    public SkinData skinData;
    public int newScore;
    public int startWalletVal;
    public Button resetButton;
    public int streakNum;
    public int maxStreak = 7;
    public List<int> previousRunScores;
    public int prevAvg;
    public bool inTutorial;
    public bool serverConnected;

    //Trail attached to current item
    public Color goldTrailStartColour;
    public Color goldTrailEndColour;
    public ParticleSystem sparkleTrailPrefab;

    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(instance.gameObject);
        }
        instance = this;
        // Must come before the mixer setup, since on the session's first load it fills
        // GameData.musicEnabled and soundEnabled.
        CheckDataLoaded();

        currentScene = SceneManager.GetActiveScene();

        //Set volume according to respectick PlayerPrefs
        float musicVal = (GameData.musicEnabled) ? 0 : -80;
        // 0 dB leaves the group at its mixed level and -80 dB is the mixer's silence floor.
        // "musicVol" and "sfxVol" must be exposed parameters on masterMixer.
        masterMixer.SetFloat("musicVol", musicVal);

        float soundVal = (GameData.soundEnabled) ? 0 : -80;
        masterMixer.SetFloat("sfxVol", soundVal);
        if (currentScene.name != "Game")
        {
            // Any scene other than Game clears the DailyLevelRunning flag.
            PlayerPrefs.SetInt("DailyLevelRunning", 0);
        }
    }

    private void Start()
    {

        float musicVal = (GameData.musicEnabled) ? 0 : -80;
        masterMixer.SetFloat("musicVol", musicVal);

        float soundVal = (GameData.soundEnabled) ? 0 : -80;
        masterMixer.SetFloat("sfxVol", soundVal);

        // GetInt returns 0 for a missing key, so this runs only until "Initial" is first saved.
        // Setting Prev!Game here lets the menu branch below start the menu track on that first
        // launch.
        if (PlayerPrefs.GetInt("Initial") == 0)
        {
            PlayerPrefs.SetInt("Initial", 1);
            PlayerPrefs.SetInt("Prev!Game", 1);
        }

        // Prev!Game records whether the last scene was Game. The Game scene always starts
        // music[0], while a menu scene restarts music[1] only when arriving from Game, so moving
        // between menus keeps the track playing.
        if (currentScene.name == "Game")
        {
            AudioManager.instance.PlayMusic(AudioManager.instance.music[0]);
            PlayerPrefs.SetInt("Prev!Game", 1);
        }
        else
        {
            //if coming back from pause menu, don't reload music
            if(PlayerPrefs.GetInt("Prev!Game") == 1)
            {
                AudioManager.instance.PlayMusic(AudioManager.instance.music[1]);
            }
            PlayerPrefs.SetInt("Prev!Game", 0);
        }

        //if coming from notification or start of this session
        if (AudioManager.instance.newOpen
            && PlayerPrefs.GetInt("Prev!Game") != 1
            && currentScene.name != "Game")
        {
            // By this point Prev!Game is 0 in every non-Game scene, so this fires on a fresh open
            // outside Game. Clearing newOpen just below limits it to once per session.
            AudioManager.instance.PlayMusic(AudioManager.instance.music[1]);
        }
        AudioManager.instance.newOpen = false;

        if (currentScene.name == "Game")
        {
            // Snapshot of the wallet at the start of the run, later used to work out the coins
            // earned during it.
            startWalletVal = GameData.coinWallet;
            scoreText = score.GetComponent<TextMeshProUGUI>();
            // A revived run resumes from the score SavePrevScore stored. The flag is cleared so
            // the following run starts from zero.
            if (GameData.revived)
            {
                newScore = PlayerPrefs.GetInt("PreviousScore");
                GameData.revived = false;
            }
            else
            {
                newScore = 0;
            }

            scoreText.SetText(newScore.ToString("F0"));
            // SpawnItem must run first because GamesPlayed reads currentObject's name.
            SpawnItem();
            analytics.GamesPlayed(currentObject.name);
            currentBG = Instantiate(bgs[PlayerPrefs.GetInt("SelectedBG")]);

            // Keeps the saved "Time" value from going negative.
            if (PlayerPrefs.GetInt("Time") < 0)
            {
                PlayerPrefs.SetInt("Time", 0);
            }

            // The saved runs are read first, so the average is not taken over the scene's zeros.
            for (int i = 0; i < previousRunScores.Count; i++)
                previousRunScores[i] = PlayerPrefs.GetInt("prevScore" + i);
            UpdateAvg();
        }

        if (currentScene.name == "ItemSelect_0" || currentScene.name == "ItemSelect_1")
        {
            currentBG = Instantiate(bgs[PlayerPrefs.GetInt("SelectedBG")]);
        }
    }

    /// <summary>
    /// Every Awake calls this, but the static loadedData flag makes the loads happen only once per
    /// process.
    /// </summary>
    public void CheckDataLoaded()
    {
        //Load all Saved data at very start of application
        if (!GameData.loadedData)
        {
            Debug.Log("Loading Data!");
            GameData.LoadItemData();
            GameData.LoadCurrencyWallets();
            GameData.LoadSoundAndMusicEnabled();
            GameData.LoadLangNum();
            GameData.LoadLvlData();
            GameData.LoadCoinBoost();
            GameData.loadedData = true;
        }
    }
    
    /// <summary>
    /// Mirrors the saved scores and average every frame, so these fields show what PlayerPrefs
    /// holds, including writes made elsewhere.
    /// </summary>
    private void Update()
    {

        for (int i = 0; i < previousRunScores.Count; i++)
        {
            previousRunScores[i] = PlayerPrefs.GetInt("prevScore" + i);
        }

        prevAvg = PlayerPrefs.GetInt("prevAvg");
    }

    /// <summary>
    /// Instantiates the selected item prefab and tracks its direct children in multiObject, except
    /// one named "Trail". Deeper descendants are not tracked, and the list is not cleared here.
    /// </summary>
    private void SpawnItem()
    {
        currentObject = Instantiate(objects[GameData.selectedItem]);
        if (currentObject.transform.childCount > 0)
        {
            for (int i = 0; i < currentObject.transform.childCount; i++)
            {
                if (currentObject.transform.GetChild(i).gameObject.name != "Trail")
                {
                    multiObject.Add(currentObject.transform.GetChild(i).gameObject);
                }
            }
        }
    }

    /// <summary>
    /// Clears multiObject before respawning so destroyed children do not pile up in the list next
    /// to the new ones.
    /// </summary>
    public void RespawnItem()
    {
        for (int i = 0; i < multiObject.Count; i++)
        {
            Destroy(multiObject[i]);
        }
        multiObject.Clear();

        if (currentObject)
            Destroy(currentObject);

        SpawnItem();
    }

    public void IncrementScore()
    {
        newScore++;
        // Each point adds GameData.coinBoost coins.
        coinCurrency.AddCoins(GameData.coinBoost , true);
        scoreText.SetText(newScore.ToString("F0"));
    }

    public void ResetScore()
    {
        newScore = 0;
        scoreText.SetText(newScore.ToString("F0"));
    }

    public void SavePrevScore()
    {
        PlayerPrefs.SetInt("PreviousScore", newScore);
    }

    /// <summary>
    /// Walking from the last index down copies each slot before its source is overwritten. For
    /// example, [5,3,8] with newScore 7 becomes [7,5,3], dropping 8, and every slot is saved under
    /// its "prevScore" key.
    /// </summary>
    public void DynamicScore()
    {
        //Add new score to front of dynamic array
        for (int i = previousRunScores.Count -1; i >= 0; i--)
        {
            if (i != 0)
            {
                Debug.Log("Done");
                previousRunScores[i] = previousRunScores[i - 1];
                PlayerPrefs.SetInt("prevScore" + i, previousRunScores[i]);
            }
            else
            {
                Debug.Log("Double Done");
                previousRunScores[i] = newScore;                
                PlayerPrefs.SetInt("prevScore" + i, newScore);
            }
        }
        UpdateAvg();
    }

    /// <summary>
    /// Sums the scores into the "prevAvg" key, then integer-divides by the count, which truncates.
    /// For example, [7,5,4] sums to 16 and saves 5.
    /// </summary>
    private void UpdateAvg()
    {
        //for each score entry, sum up total score
        PlayerPrefs.SetInt("prevAvg", 0);
        for (int i = 0; i < previousRunScores.Count; i++)
        {
            PlayerPrefs.SetInt("prevAvg", PlayerPrefs.GetInt("prevAvg") + previousRunScores[i]);

        }
        //divide by number of entries to make average
        PlayerPrefs.SetInt("prevAvg", PlayerPrefs.GetInt("prevAvg") / previousRunScores.Count);

    }

    /// <summary>
    /// num is the length of the leading run of levels whose lock is 2, and the loop stops at the
    /// first other value. Random.Range with ints excludes the maximum, so locks of [2,2,0,...] give
    /// num 2 and pick background 0 or 1.
    /// </summary>
    public void RandomBackground()
    {
        int num = 0;

        for (int i = 0; i < bgs.Count; i++)
        {
            if(GameData.lvlLocks[i] == 2)
            {
                num = i + 1;
            }
            else
                break;
        }

        // Chooses random level to start, up to amount of levels unlocked
        Instantiate(bgs[Random.Range(0, num)], new Vector3(0, 0, 0), transform.rotation);
    }

    //Save time when paused so time offline can be added to offline progress
    private void OnApplicationPause(bool pause)
    {

        // Both times are saved as year, month, day, hour, minute and second joined by slashes
        // without zero padding. For example, a time of 9:05:03 ends in "/9/5/3".
        if (pause)
        {
            //Serialize DateTime for time offline
            string s = TimeManager.instance.dailyLevelUnlockTime.Year.ToString() + "/" +
            TimeManager.instance.dailyLevelUnlockTime.Month.ToString() + "/" +
            TimeManager.instance.dailyLevelUnlockTime.Day.ToString() + "/" +
            TimeManager.instance.dailyLevelUnlockTime.Hour.ToString() + "/" +
            TimeManager.instance.dailyLevelUnlockTime.Minute.ToString() + "/" +
            TimeManager.instance.dailyLevelUnlockTime.Second.ToString();

            string s2 = TimeManager.instance.boostEnd.Year.ToString() + "/" +
            TimeManager.instance.boostEnd.Month.ToString() + "/" +
            TimeManager.instance.boostEnd.Day.ToString() + "/" +
            TimeManager.instance.boostEnd.Hour.ToString() + "/" +
            TimeManager.instance.boostEnd.Minute.ToString() + "/" +
            TimeManager.instance.boostEnd.Second.ToString();

            // Set on pause; OnApplicationFocus rewrites it to match the current scene when focus
            // returns.
            PlayerPrefs.SetInt("Prev!Game", 1);
            PlayerPrefs.SetString("DailyLevelUnlockTime", s);
            PlayerPrefs.SetString("BoostEnd", s2);
        }
    }

    //Stupid bug android has
    private void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            if(currentScene.name == "Game")
            {
                PlayerPrefs.SetInt("Prev!Game", 1);
            }
            else
            {
                PlayerPrefs.SetInt("Prev!Game", 0);
            }
        }
    }

    private void OnApplicationQuit()
    {
        // Repeats the pause-time save, so a quit that comes without a pause still stores both
        // times.
        string s = TimeManager.instance.dailyLevelUnlockTime.Year.ToString() + "/" +
            TimeManager.instance.dailyLevelUnlockTime.Month.ToString() + "/" +
            TimeManager.instance.dailyLevelUnlockTime.Day.ToString() + "/" +
            TimeManager.instance.dailyLevelUnlockTime.Hour.ToString() + "/" +
            TimeManager.instance.dailyLevelUnlockTime.Minute.ToString() + "/" +
            TimeManager.instance.dailyLevelUnlockTime.Second.ToString();

        string s2 = TimeManager.instance.boostEnd.Year.ToString() + "/" +
            TimeManager.instance.boostEnd.Month.ToString() + "/" +
            TimeManager.instance.boostEnd.Day.ToString() + "/" +
            TimeManager.instance.boostEnd.Hour.ToString() + "/" +
            TimeManager.instance.boostEnd.Minute.ToString() + "/" +
            TimeManager.instance.boostEnd.Second.ToString();

        PlayerPrefs.SetInt("Prev!Game", 1);
        PlayerPrefs.SetString("DailyLevelUnlockTime", s);
        PlayerPrefs.SetString("BoostEnd", s2);
    }
}
