/*
 * Holds the game's persistent state in static fields and moves it to and from PlayerPrefs. This
 * covers per-item lock, stars, skin and highscore data, skin unlocks, level locks, wallets, coin
 * boost, language and audio settings. Item data is stored as one comma-separated string of "lock,
 * stars, skin:highscore" entries, and skin unlocks as a parallel comma-separated string of 0/1
 * runs. LoadItemData needs GameManager.instance.skinData to be available, because it fills skin
 * unlocks and then forces the starting unlocks. The setters change memory only, and the Save
 * methods persist those changes.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

/// <summary>
/// Default construction leaves every number at 0 and skinsUnlocked null. LoadSkinUnlockData fills
/// skinsUnlocked afterwards.
/// </summary>
public class ItemData
{
    public ItemData()
    {

    }

    public ItemData(int lockValue, int skinIndex, int stars, int highscore)
    {
        this.lockValue = lockValue;
        this.skinIndex = skinIndex;
        this.stars = stars;
        this.highscore = highscore;
    }

    public int lockValue;
    public int stars;
    public int highscore;
    public int skinIndex;
    public bool[] skinsUnlocked;
}

public static class GameData
{
    //Settings
    public static bool soundEnabled = true;
    public static bool musicEnabled = true;
    public static bool showTutorial = true;

    //IAP
    public static int coinBoost = 1;

    //Item, level and wallet data
    public const int NUM_ITEMS = 20;
    public const int NUM_LVLS = 2;
    public const int ITEMS_PER_LEVEL = 10;
    public const int MAX_STARS = 3;
    public static ItemData[] items;
    public static int[] lvlLocks;
    public static bool loadedData;
    public static int selectedItem;
    public static int prevScene;
    public static int coinWallet;
    public static int starWallet;
    public static int gemWallet;

    public static bool musicPlaying;

    //Reset
    public static void Reset()
    {
        // This deletes every PlayerPrefs key, including wallets, settings and coin boost, not only
        // item data.
        PlayerPrefs.DeleteAll();
        loadedData = false;
        GameManager.instance.CheckDataLoaded();
    }

    //Data initialization
    private static void InitItems()
    {
        // Steps over the first item of each level, which are indices 0 and 10. Each gets lockValue
        // 2, and the next item is raised to 1 only if it is still 0.
        for (int i = 0; i < NUM_ITEMS; i += ITEMS_PER_LEVEL)
        {
            items[i].lockValue = 2;
            if (i + 1 < items.Length && items[i + 1].lockValue == 0)
            {
                items[i + 1].lockValue = 1;
            }
        }
    }

    //Loading the item data
    public static void LoadItemData()
    {
        items = new ItemData[NUM_ITEMS];
        if (PlayerPrefs.HasKey("ItemData"))
        {
            // Each entry looks like "2312:450": lock 2, stars 3, skin 12, highscore 450.
            string[] itemData = PlayerPrefs.GetString("ItemData", string.Empty).Split(new char[] { ',' });
            for (int i = 0; i < NUM_ITEMS; i++)
            {
                // Missing entries and entries shorter than four characters become a default
                // ItemData with all zeros.
                if (i < itemData.Length && itemData[i].Length >= 4)
                {
                    try
                    {
                        int lockValue = int.Parse(itemData[i][0].ToString());
                        int stars = int.Parse(itemData[i][1].ToString());
                        string skinString = string.Empty;
                        int k = 2;
                        // The skin index is every digit after the stars up to ':'. If there is no
                        // ':', the rest of the entry is the skin, and the highscore falls to 0.
                        while (k < itemData[i].Length && itemData[i][k] != ':')
                        {
                            skinString += itemData[i][k];
                            k++;
                        }
                        int skinIndex = int.Parse(skinString);
                        int highscore = k + 1 < itemData[i].Length ? int.Parse(itemData[i].Substring(k + 1)) : 0;
                        // Throwing here sends out-of-range values to the same fallback as parse
                        // errors, so the whole item resets.
                        if (lockValue < 0 || lockValue > 2 || stars < 0 || stars > MAX_STARS || highscore < 0)
                            throw new System.Exception("Bad item data");

                        items[i] = new ItemData(lockValue, skinIndex, stars, highscore);
                    }
                    catch
                    {
                        Debug.Log("Failed to convert item " + i + " into data");
                        items[i] = new ItemData();
                    }
                }
                else
                {
                    items[i] = new ItemData();
                }
            }
        }
        else
        {
            for (int i = 0; i < NUM_ITEMS; i++)
            {
                items[i] = new ItemData();
            }
        }
        // Skin unlocks must be loaded first, because they can reset skinIndex. InitItems then
        // overrides the parsed lock values of each level's starting items.
        LoadSkinUnlockData();
        InitItems();
    }

    //Saving the item data
    public static void SaveItemData()
    {
        string itemData = string.Empty;

        for (int i = 0; i < NUM_ITEMS; i++)
        {
            // A null or short items array is padded with "0000", which loads back as an all-zero
            // item.
            if (items != null && i < items.Length)
            {
                string itemString = items[i].lockValue.ToString();
                itemString += items[i].stars.ToString();
                itemString += items[i].skinIndex.ToString();
                itemString += ':';
                itemString += items[i].highscore.ToString();
                itemData += itemString;
            }
            else
                itemData += "0000";
            if (i < NUM_ITEMS - 1)
                itemData += ",";
        }
        PlayerPrefs.SetString("ItemData", itemData);
        SaveSkinUnlockData();
        PlayerPrefs.Save();
    }

    //Load the skin unlock data
    private static void LoadSkinUnlockData()
    {
        // One ItemSkins entry is expected per item, and its skins length sets the size of that
        // item's unlock array.
        ItemSkins[] itemSkinsArray = GameManager.instance.skinData.itemSkins;
        if (PlayerPrefs.HasKey("SkinUnlocks"))
        {
            string[] skinData = PlayerPrefs.GetString("SkinUnlocks", string.Empty).Split(new char[] { ',' });

            for (int i = 0; i < NUM_ITEMS; i++)
            {
                // The array has at least one slot, and skin 0 is always unlocked, whatever is
                // stored.
                items[i].skinsUnlocked = new bool[Mathf.Max(1, itemSkinsArray[i].skins.Length)];
                items[i].skinsUnlocked[0] = true;
                // A saved skin index past the available skins falls back to 0.
                if (items[i].skinIndex >= items[i].skinsUnlocked.Length)
                    items[i].skinIndex = 0;
                for (int j = 1; j < items[i].skinsUnlocked.Length; j++)
                {
                    bool unlocked = false;
                    // Character j of item i's run gives skin j; missing characters mean locked.
                    // For three skins, "1" gives true, false, false.
                    if (j < skinData[i].Length)
                    {
                        unlocked = skinData[i][j] == '1';
                    }
                    items[i].skinsUnlocked[j] = unlocked;
                }
            }
        }
        else
        {
            for (int i = 0; i < NUM_ITEMS; i++)
            {
                items[i].skinsUnlocked = new bool[Mathf.Max(1, itemSkinsArray[i].skins.Length)];
                items[i].skinsUnlocked[0] = true;
            }
        }
    }

    //Save the skin unlock data
    private static void SaveSkinUnlockData()
    {
        string skinString = string.Empty;
        for (int i = 0; i < NUM_ITEMS; i++)
        {
            // Writes one character per skin, including the always-true slot 0, which the loader
            // ignores.
            for (int j = 0; j < items[i].skinsUnlocked.Length; j++)
            {
                skinString += items[i].skinsUnlocked[j] ? '1' : '0';
            }
            if (i < NUM_ITEMS - 1)
                skinString += ",";
        }
        PlayerPrefs.SetString("SkinUnlocks", skinString);
    }

    //Level data initialization
    private static void InitLvls()
    {
        // Level 0 is forced to 2, and level 1 is raised to 1 only if it is still 0, the same
        // pattern as InitItems.
        if (lvlLocks.Length > 0)
            lvlLocks[0] = 2;
        if (lvlLocks.Length > 1 && lvlLocks[1] == 0)
            lvlLocks[1] = 1;
    }

    //Load the level data
    public static void LoadLvlData()
    {
        lvlLocks = new int[NUM_LVLS];
        if (PlayerPrefs.HasKey("LvlData"))
        {
            string lvlData = PlayerPrefs.GetString("LvlData", string.Empty);
            // One digit is read per level. Extra characters are ignored, and a non-digit leaves
            // that level at 0.
            for (int i = 0; i < lvlData.Length; i++)
            {
                if (i < lvlLocks.Length)
                {
                    try
                    {
                        lvlLocks[i] = int.Parse(lvlData[i].ToString());
                    }
                    catch
                    {
                        Debug.Log("Failed to loaded lvl lock value");
                    }
                }
            }
        }
        InitLvls();
    }

    //Save the level data
    public static void SaveLvlData()
    {
        string lvlData = string.Empty;
        // Writes exactly NUM_LVLS characters, one per level, using "0" for any slot missing from
        // lvlLocks.
        for (int i = 0; i < NUM_LVLS; i++)
        {
            if (i < lvlLocks.Length)
                lvlData += lvlLocks[i].ToString();
            else
                lvlData += "0";
        }
        PlayerPrefs.SetString("LvlData", lvlData);
        PlayerPrefs.Save();
    }

    //Wallet loading and saving
    public static void LoadCurrencyWallets()
    {
        coinWallet = PlayerPrefs.GetInt("CoinWallet", 0);
        starWallet = PlayerPrefs.GetInt("StarWallet", 0);
        gemWallet = PlayerPrefs.GetInt("GemWallet", 0);
    }
    /// <summary>
    /// The wallet setters write the key without calling PlayerPrefs.Save, unlike SaveItemData and
    /// SetCoinBoost.
    /// </summary>
    public static void SaveCoinWallet()
    {
        PlayerPrefs.SetInt("CoinWallet", coinWallet);
    }
    public static void SaveStarWallet()
    {
        PlayerPrefs.SetInt("StarWallet", starWallet);
    }
    public static void SaveGemWallet()
    {
        PlayerPrefs.SetInt("GemWallet", gemWallet);
    }


    //Loading the coin boost value
    public static void LoadCoinBoost()
    {
        coinBoost = PlayerPrefs.GetInt("CoinBoost", 1);
    }

    //Load and save the language
    public static int langNum;
    public static bool intialLangSet;
    public static void LoadLangNum()
    {
        langNum = PlayerPrefs.GetInt("LangNum", 0);
    }
    public static void InitialLangSet() { intialLangSet = true; }
    public static void SetLangNum(int value)
    {
        langNum = value;
        PlayerPrefs.SetInt("LangNum", langNum);
    }

    //Set the revive bool
    public static bool revived;
    public static bool isRevived;
    public static void SetRevived(bool value)
    {
        revived = value;
        isRevived = value;
    }

    //Setting and saving the coin boost value
    public static void SetCoinBoost(int value)
    {
        // Values below 1 are ignored, which keeps the stored boost at 1 or more, matching the load
        // default of 1.
        if (value < 1) return;
        coinBoost = value;
        PlayerPrefs.SetInt("CoinBoost", coinBoost);
        PlayerPrefs.Save();
    }

    //Setting and loading the sound and music value
    public static void SetSoundEnabled(bool value)
    {
        // PlayerPrefs is written only when the value actually changes. A missing key loads as
        // enabled.
        if (value != soundEnabled)
        {
            soundEnabled = value;
            PlayerPrefs.SetInt("Sound", value ? 1 : 0);
        }
    }
    public static void SetMusicEnabled(bool value)
    {
        if (value != musicEnabled)
        {
            musicEnabled = value;
            PlayerPrefs.SetInt("Music", value ? 1 : 0);
        }
    }
    public static void LoadSoundAndMusicEnabled()
    {
        soundEnabled = PlayerPrefs.GetInt("Sound", 1) == 1;
        musicEnabled = PlayerPrefs.GetInt("Music", 1) == 1;
    }

    //Setter functions for the item array data
    public static void SetItemLockValue(int itemIndex, int lockValue)
    {
        // Out-of-range indices are ignored silently. These setters change memory only until
        // SaveItemData is called.
        if (itemIndex < 0 || itemIndex >= NUM_ITEMS)
            return;
        items[itemIndex].lockValue = lockValue;
    }
    public static void SetItemStars(int itemIndex, int stars)
    {
        if (itemIndex < 0 || itemIndex >= NUM_ITEMS)
            return;
        items[itemIndex].stars = stars;
    }
    public static void SetItemHighscore(int itemIndex, int highscore)
    {
        if (itemIndex < 0 || itemIndex >= NUM_ITEMS)
            return;
        items[itemIndex].highscore = highscore;
    }
    public static void SetItemSkinIndex(int itemIndex, int skinIndex)
    {
        if (itemIndex < 0 || itemIndex >= NUM_ITEMS)
            return;
        items[itemIndex].skinIndex = skinIndex;
    }
    public static void SetItemSkinUnlocked(int itemIndex, int skinIndex, bool unlocked)
    {
        if (itemIndex < 0 || itemIndex >= NUM_ITEMS)
            return;
        items[itemIndex].skinsUnlocked[skinIndex] = unlocked;
    }

    //Set the previous scene number for loading
    public static void SetPrevScene()
    {
        // Records the build index of the active scene.
        prevScene = SceneManager.GetActiveScene().buildIndex;
    }
}
