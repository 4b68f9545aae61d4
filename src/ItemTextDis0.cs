/*
 * Fills the text of an item-select screen for a set of ten items: the title, subtitle and star
 * count of the item shown in the ScrollSnap carousel, plus an unlocked count shown as n/10. Start
 * caches the TextMeshProUGUI components and sets the count once. UnlockAmountUpdate is public so
 * the count can be refreshed after a purchase. ItemTextUpdate runs every frame from Update; it
 * chooses standard or Korean text objects by GameData.langNum and hides the names of items that
 * are not unlocked behind question marks.
 */
using UnityEngine;
using TMPro;

public class ItemTextDis0 : MonoBehaviour
{
    public GameManager gameManager;
    public Languages languages;
    public ItemLocks itemLocks;
    public ItemStars itemStars;
    public ScrollSnap scrollSnap;
    /// <summary>
    /// Holds the n/10 unlocked count. Its text component is cached in Start.
    /// </summary>
    public GameObject unlockAmount;
    private TextMeshProUGUI unlockAmountText;
    public GameObject itemTitle;
    private TextMeshProUGUI itemTitleText;
    /// <summary>
    /// Korean title and subtitle have their own objects, and ItemTextUpdate shows one set while
    /// hiding the other.
    /// </summary>
    public GameObject itemTitleKorean;
    private TextMeshProUGUI itemTitleTextKorean;
    public GameObject itemSubtitle;
    private TextMeshProUGUI itemSubtitleText;
    public GameObject itemSubtitleKorean;
    private TextMeshProUGUI itemSubtitleTextKorean;
    /// <summary>
    /// The star count has a single object that every language writes to.
    /// </summary>
    public GameObject starAmount;
    private TextMeshProUGUI starAmountText;

    void Start ()
    {
        // Components are cached before UnlockAmountUpdate runs, because that method writes to
        // unlockAmountText, which is null until assigned here.
        unlockAmountText = unlockAmount.GetComponent<TextMeshProUGUI>();
        itemTitleText = itemTitle.GetComponent<TextMeshProUGUI>();
        itemSubtitleText = itemSubtitle.GetComponent<TextMeshProUGUI>();
        starAmountText = starAmount.GetComponent<TextMeshProUGUI>();

        itemTitleTextKorean = itemTitleKorean.GetComponent<TextMeshProUGUI>();
        itemSubtitleTextKorean = itemSubtitleKorean.GetComponent<TextMeshProUGUI>();

        UnlockAmountUpdate();
    }

    /// <summary>
    /// Rebuilds the texts every frame, so language changes, lock changes and carousel moves appear
    /// without any event.
    /// </summary>
    void Update ()
    {
        ItemTextUpdate();
    }

    /// <summary>
    /// Recounts from GameData on each call, so it reflects purchases made since Start. It needs
    /// unlockAmountText, so it must not run before Start.
    /// </summary>
    public void UnlockAmountUpdate()
    {
        int individualAmount = 0;
        // One set, independent of GameData.items.Length.
        int itemAmount = GameData.ITEMS_PER_LEVEL;
        // Counts entries 0 to ITEMS_PER_LEVEL - 1 whose lock value is 2. Available-but-locked
        // entries with value 1 are not counted.
        for (int i = 0; i < itemAmount; i++)
        {
            if (GameData.items[i].lockValue == 2)
            {
                individualAmount++;
            }
        }
        // The denominator is fixed text, so three unlocked entries show 3/10.
        unlockAmountText.text = individualAmount + "/10";
    }

    private void ItemTextUpdate()
    {
        // langNum indexes every languages array below, and the value 4 selects the Korean objects.
        int langNum = GameData.langNum;
        // Shared by cases 1 to 9, each of which reads its own entry before the check.
        int lockValue;

        // Both title and subtitle pairs are toggled on every call, so a language switch at runtime
        // swaps the objects on the next frame.
        if (langNum != 4)
        {
            itemTitle.SetActive(true);
            itemTitleKorean.SetActive(false);
            itemSubtitle.SetActive(true);
            itemSubtitleKorean.SetActive(false);

            // scrollSnap.displayItem is used directly as an index 0 to 9 into GameData.items, with
            // no itemStartIndex offset added.
            switch (scrollSnap.displayItem)
            {
                // Item 0 shows its name, line and stars with no lock check.
                case 0:
                    itemTitleText.text = languages.itemSelect1TitleTexts.toaster[langNum];
                    itemSubtitleText.text = languages.itemSelect1LinesTexts.toaster[langNum];
                    // Stars are converted with ToString, so an item with zero stars shows 0 rather
                    // than a blank.
                    starAmountText.text = GameData.items[0].stars.ToString();
                    break;
                case 1:
                    // Cases 1 to 9 share one pattern. Entry n of GameData.items decides the lock
                    // and gives the star count. With lock value 2 the localized name and line are
                    // shown; otherwise both texts read ??? and the star count is cleared.
                    lockValue = GameData.items[1].lockValue;
                    if (lockValue == 2)
                    {
                        itemTitleText.text = languages.itemSelect1TitleTexts.blender[langNum];
                        itemSubtitleText.text = languages.itemSelect1LinesTexts.blender[langNum];
                        starAmountText.text = GameData.items[1].stars.ToString();
                    }
                    else
                    {
                        // Lock value 1 (available) and any other value other than 2 hide the name
                        // alike.
                        itemTitleText.text = "???";
                        itemSubtitleText.text = "???";
                        // The star count is cleared rather than set to 0, so hidden items show no
                        // count at all.
                        starAmountText.text = string.Empty;
                    }
                    break;
                case 2:
                    // Entry 2 is read fresh on every frame, so a purchase shows the real name on
                    // the next frame.
                    lockValue = GameData.items[2].lockValue;
                    if (lockValue == 2)
                    {
                        itemTitleText.text = languages.itemSelect1TitleTexts.fridge[langNum];
                        itemSubtitleText.text = languages.itemSelect1LinesTexts.fridge[langNum];
                        starAmountText.text = GameData.items[2].stars.ToString();
                    }
                    else
                    {
                        itemTitleText.text = "???";
                        itemSubtitleText.text = "???";
                        starAmountText.text = string.Empty;
                    }
                    break;
                case 3:
                    lockValue = GameData.items[3].lockValue;
                    if (lockValue == 2)
                    {
                        itemTitleText.text = languages.itemSelect1TitleTexts.steamer[langNum];
                        itemSubtitleText.text = languages.itemSelect1LinesTexts.steamer[langNum];
                        starAmountText.text = GameData.items[3].stars.ToString();
                    }
                    else
                    {
                        itemTitleText.text = "???";
                        itemSubtitleText.text = "???";
                        starAmountText.text = string.Empty;
                    }
                    break;
                case 4:
                    // Each case reads its own lock value into the shared local before branching.
                    lockValue = GameData.items[4].lockValue;
                    if (lockValue == 2)
                    {
                        itemTitleText.text = languages.itemSelect1TitleTexts.spatula[langNum];
                        itemSubtitleText.text = languages.itemSelect1LinesTexts.spatula[langNum];
                        starAmountText.text = GameData.items[4].stars.ToString();
                    }
                    else
                    {
                        itemTitleText.text = "???";
                        itemSubtitleText.text = "???";
                        starAmountText.text = string.Empty;
                    }
                    break;
                case 5:
                    lockValue = GameData.items[5].lockValue;
                    if (lockValue == 2)
                    {
                        itemTitleText.text = languages.itemSelect1TitleTexts.kettle[langNum];
                        itemSubtitleText.text = languages.itemSelect1LinesTexts.kettle[langNum];
                        starAmountText.text = GameData.items[5].stars.ToString();
                    }
                    else
                    {
                        itemTitleText.text = "???";
                        itemSubtitleText.text = "???";
                        starAmountText.text = string.Empty;
                    }
                    break;
                case 6:
                    // Entry 6 follows the same lock rule; only the table field differs.
                    lockValue = GameData.items[6].lockValue;
                    if (lockValue == 2)
                    {
                        itemTitleText.text = languages.itemSelect1TitleTexts.frypan[langNum];
                        itemSubtitleText.text = languages.itemSelect1LinesTexts.frypan[langNum];
                        starAmountText.text = GameData.items[6].stars.ToString();
                    }
                    else
                    {
                        itemTitleText.text = "???";
                        itemSubtitleText.text = "???";
                        starAmountText.text = string.Empty;
                    }
                    break;
                case 7:
                    lockValue = GameData.items[7].lockValue;
                    if (lockValue == 2)
                    {
                        itemTitleText.text = languages.itemSelect1TitleTexts.teacup[langNum];
                        itemSubtitleText.text = languages.itemSelect1LinesTexts.teacup[langNum];
                        starAmountText.text = GameData.items[7].stars.ToString();
                    }
                    else
                    {
                        itemTitleText.text = "???";
                        itemSubtitleText.text = "???";
                        starAmountText.text = string.Empty;
                    }
                    break;
                case 8:
                    // Entry 8 shows its name only at lock value 2, as every case from 1 up does.
                    lockValue = GameData.items[8].lockValue;
                    if (lockValue == 2)
                    {
                        itemTitleText.text = languages.itemSelect1TitleTexts.saltandpepper[langNum];
                        itemSubtitleText.text = languages.itemSelect1LinesTexts.saltandpepper[langNum];
                        starAmountText.text = GameData.items[8].stars.ToString();
                    }
                    else
                    {
                        itemTitleText.text = "???";
                        itemSubtitleText.text = "???";
                        starAmountText.text = string.Empty;
                    }
                    break;
                case 9:
                    // Entry 9 is the last entry this switch handles, matching the fixed /10 in
                    // UnlockAmountUpdate.
                    lockValue = GameData.items[9].lockValue;
                    if (lockValue == 2)
                    {
                        itemTitleText.text = languages.itemSelect1TitleTexts.plates[langNum];
                        itemSubtitleText.text = languages.itemSelect1LinesTexts.plates[langNum];
                        starAmountText.text = GameData.items[9].stars.ToString();
                    }
                    else
                    {
                        itemTitleText.text = "???";
                        itemSubtitleText.text = "???";
                        starAmountText.text = string.Empty;
                    }
                    break;
                // A carousel index outside 0 to 9 matches no case and leaves every text as it was
                // on the previous frame.
                default:
                    break;
            }
        }
        else if (langNum == 4)
        {
            // Korean mode hides the standard title and subtitle and shows the Korean objects. The
            // star count object stays the same in both modes.
            itemTitle.SetActive(false);
            itemTitleKorean.SetActive(true);
            itemSubtitle.SetActive(false);
            itemSubtitleKorean.SetActive(true);

            // Same cases as the standard branch, but writing to the Korean components and reading
            // the same tables at index 4.
            switch (scrollSnap.displayItem)
            {
                // Item 0 again skips the lock check and always shows its name.
                case 0:
                    itemTitleTextKorean.text = languages.itemSelect1TitleTexts.toaster[langNum];
                    itemSubtitleTextKorean.text = languages.itemSelect1LinesTexts.toaster[langNum];
                    starAmountText.text = GameData.items[0].stars.ToString();
                    break;
                case 1:
                    // As in the standard branch, entry n gives both the lock value and the star
                    // count.
                    lockValue = GameData.items[1].lockValue;
                    if (lockValue == 2)
                    {
                        itemTitleTextKorean.text = languages.itemSelect1TitleTexts.blender[langNum];
                        itemSubtitleTextKorean.text = languages.itemSelect1LinesTexts.blender[langNum];
                        starAmountText.text = GameData.items[1].stars.ToString();
                    }
                    else
                    {
                        // Locked items are hidden behind ??? in Korean mode as well, with the star
                        // count cleared.
                        itemTitleTextKorean.text = "???";
                        itemSubtitleTextKorean.text = "???";
                        starAmountText.text = string.Empty;
                    }
                    break;
                case 2:
                    lockValue = GameData.items[2].lockValue;
                    if (lockValue == 2)
                    {
                        itemTitleTextKorean.text = languages.itemSelect1TitleTexts.fridge[langNum];
                        itemSubtitleTextKorean.text = languages.itemSelect1LinesTexts.fridge[langNum];
                        starAmountText.text = GameData.items[2].stars.ToString();
                    }
                    else
                    {
                        itemTitleTextKorean.text = "???";
                        itemSubtitleTextKorean.text = "???";
                        starAmountText.text = string.Empty;
                    }
                    break;
                case 3:
                    lockValue = GameData.items[3].lockValue;
                    if (lockValue == 2)
                    {
                        itemTitleTextKorean.text = languages.itemSelect1TitleTexts.steamer[langNum];
                        itemSubtitleTextKorean.text = languages.itemSelect1LinesTexts.steamer[langNum];
                        starAmountText.text = GameData.items[3].stars.ToString();
                    }
                    else
                    {
                        itemTitleTextKorean.text = "???";
                        itemSubtitleTextKorean.text = "???";
                        starAmountText.text = string.Empty;
                    }
                    break;
                case 4:
                    // Entry 4 reads the spatula fields of the same tables used by the standard
                    // branch.
                    lockValue = GameData.items[4].lockValue;
                    if (lockValue == 2)
                    {
                        itemTitleTextKorean.text = languages.itemSelect1TitleTexts.spatula[langNum];
                        itemSubtitleTextKorean.text = languages.itemSelect1LinesTexts.spatula[langNum];
                        starAmountText.text = GameData.items[4].stars.ToString();
                    }
                    else
                    {
                        itemTitleTextKorean.text = "???";
                        itemSubtitleTextKorean.text = "???";
                        starAmountText.text = string.Empty;
                    }
                    break;
                case 5:
                    lockValue = GameData.items[5].lockValue;
                    if (lockValue == 2)
                    {
                        itemTitleTextKorean.text = languages.itemSelect1TitleTexts.kettle[langNum];
                        itemSubtitleTextKorean.text = languages.itemSelect1LinesTexts.kettle[langNum];
                        starAmountText.text = GameData.items[5].stars.ToString();
                    }
                    else
                    {
                        itemTitleTextKorean.text = "???";
                        itemSubtitleTextKorean.text = "???";
                        starAmountText.text = string.Empty;
                    }
                    break;
                case 6:
                    // Entry 6 shows its name only once its lock value reaches 2.
                    lockValue = GameData.items[6].lockValue;
                    if (lockValue == 2)
                    {
                        itemTitleTextKorean.text = languages.itemSelect1TitleTexts.frypan[langNum];
                        itemSubtitleTextKorean.text = languages.itemSelect1LinesTexts.frypan[langNum];
                        starAmountText.text = GameData.items[6].stars.ToString();
                    }
                    else
                    {
                        itemTitleTextKorean.text = "???";
                        itemSubtitleTextKorean.text = "???";
                        starAmountText.text = string.Empty;
                    }
                    break;
                case 7:
                    lockValue = GameData.items[7].lockValue;
                    if (lockValue == 2)
                    {
                        itemTitleTextKorean.text = languages.itemSelect1TitleTexts.teacup[langNum];
                        itemSubtitleTextKorean.text = languages.itemSelect1LinesTexts.teacup[langNum];
                        starAmountText.text = GameData.items[7].stars.ToString();
                    }
                    else
                    {
                        itemTitleTextKorean.text = "???";
                        itemSubtitleTextKorean.text = "???";
                        starAmountText.text = string.Empty;
                    }
                    break;
                case 8:
                    // Entry 8 follows the same rule, hiding its name until unlocked.
                    lockValue = GameData.items[8].lockValue;
                    if (lockValue == 2)
                    {
                        itemTitleTextKorean.text = languages.itemSelect1TitleTexts.saltandpepper[langNum];
                        itemSubtitleTextKorean.text = languages.itemSelect1LinesTexts.saltandpepper[langNum];
                        starAmountText.text = GameData.items[8].stars.ToString();
                    }
                    else
                    {
                        itemTitleTextKorean.text = "???";
                        itemSubtitleTextKorean.text = "???";
                        starAmountText.text = string.Empty;
                    }
                    break;
                case 9:
                    // Entry 9 closes the Korean cases, matching the standard branch case for case.
                    lockValue = GameData.items[9].lockValue;
                    if (lockValue == 2)
                    {
                        itemTitleTextKorean.text = languages.itemSelect1TitleTexts.plates[langNum];
                        itemSubtitleTextKorean.text = languages.itemSelect1LinesTexts.plates[langNum];
                        starAmountText.text = GameData.items[9].stars.ToString();
                    }
                    else
                    {
                        itemTitleTextKorean.text = "???";
                        itemSubtitleTextKorean.text = "???";
                        starAmountText.text = string.Empty;
                    }
                    break;
                // Unmatched indices leave the Korean texts and the star count unchanged.
                default:
                    break;
            }
        }
    }
}
