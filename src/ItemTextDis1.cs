/*
 * Shows the name, description and star count of whichever item in the second block of ten
 * (GameData.items[10] to [19]) the scroll view is on, and an unlocked count for that block. Start
 * caches the TextMeshProUGUI components and fills the unlocked count once. Update then rewrites
 * the item texts every frame from scrollSnap.displayItem, GameData.langNum and the item's
 * lockValue. When langNum is 4, a separate pair of Korean title and subtitle objects is shown
 * instead of the default pair. Locked items show "???" placeholders and no star count.
 */
using UnityEngine;
using TMPro;

public class ItemTextDis1 : MonoBehaviour
{
    public GameManager gameManager;
    public Languages languages;
    public ItemLocks itemLocks;
    public ItemStars itemStars;
    /// <summary>
    /// Its displayItem (0 to 9) picks which item is described; item index is displayItem + 10.
    /// </summary>
    public ScrollSnap scrollSnap;
    /// <summary>
    /// Label for the unlocked count; its text component is cached in Start.
    /// </summary>
    public GameObject unlockAmount;
    private TextMeshProUGUI unlockAmountText;
    public GameObject itemTitle;
    private TextMeshProUGUI itemTitleText;
    /// <summary>
    /// Shown only when langNum is 4, while itemTitle is hidden; the subtitle pair below works the
    /// same way.
    /// </summary>
    public GameObject itemTitleKorean;
    private TextMeshProUGUI itemTitleTextKorean;
    public GameObject itemSubtitle;
    private TextMeshProUGUI itemSubtitleText;
    public GameObject itemSubtitleKorean;
    private TextMeshProUGUI itemSubtitleTextKorean;
    /// <summary>
    /// One star label serves both language branches, so it is never hidden.
    /// </summary>
    public GameObject starAmount;
    private TextMeshProUGUI starAmountText;

    // Start is called before the first frame update
    void Start()
    {
        // These lookups must finish before UnlockAmountUpdate and the first Update use the cached
        // fields; a GameObject without a TextMeshProUGUI leaves its field null and later text
        // writes throw.
        unlockAmountText = unlockAmount.GetComponent<TextMeshProUGUI>();
        itemTitleText = itemTitle.GetComponent<TextMeshProUGUI>();
        itemSubtitleText = itemSubtitle.GetComponent<TextMeshProUGUI>();
        starAmountText = starAmount.GetComponent<TextMeshProUGUI>();
        itemTitleTextKorean = itemTitleKorean.GetComponent<TextMeshProUGUI>();
        itemSubtitleTextKorean = itemSubtitleKorean.GetComponent<TextMeshProUGUI>();

        // The count is not refreshed in Update, so the label only changes when UnlockAmountUpdate
        // is called again.
        UnlockAmountUpdate();
    }

    // Update is called once per frame
    void Update()
    {
        ItemTextUpdate();
    }

    /// <summary>
    /// Counts items in the second block whose lockValue is 2, the same value ItemTextUpdate treats
    /// as unlocked. For example, three such items give "3/10"; the "/10" is fixed text, not derived
    /// from ITEMS_PER_LEVEL.
    /// </summary>
    public void UnlockAmountUpdate(){
        int amount = 0;
        for(int i=0; i<GameData.ITEMS_PER_LEVEL; i++){
            // Adding ITEMS_PER_LEVEL skips the first block, so i = 0 reads items[ITEMS_PER_LEVEL].
            if(GameData.items[i+GameData.ITEMS_PER_LEVEL].lockValue == 2){
                amount += 1;
            }
        }
        unlockAmountText.text = amount + "/10";
    }

    /// <summary>
    /// Runs every frame with nothing cached, so a language change or scroll shows up on the next
    /// frame.
    /// </summary>
    private void ItemTextUpdate(){
        int langNum = GameData.langNum;
        // Both branches index the language arrays with langNum, so every array needs an entry at
        // that index.
        if(langNum != 4){
            // Visibility is reset each frame, so switching away from language 4 restores the
            // default objects.
            itemTitle.SetActive(true);
            itemTitleKorean.SetActive(false);
            itemSubtitle.SetActive(true);
            itemSubtitleKorean.SetActive(false);
            // Values of displayItem outside 0 to 9 match no case, and the texts keep whatever they
            // last showed.
            switch(scrollSnap.displayItem){
                // Item 10 has no lock check and always shows its real name and stars.
                case 0:
                    itemTitleText.text = languages.itemSelect1TitleTexts.sandwich[langNum];
                    itemSubtitleText.text = languages.itemSelect1LinesTexts.sandwich[langNum];
                    starAmountText.text = GameData.items[10].stars.ToString();
                    break;
                case 1:
                    // Only lockValue 2 reveals the item; for example displayItem 1 with
                    // items[11].lockValue 0 falls to the placeholder branch.
                    if(GameData.items[11].lockValue == 2){
                        itemTitleText.text = languages.itemSelect1TitleTexts.wine[langNum];
                        itemSubtitleText.text = languages.itemSelect1LinesTexts.wine[langNum];
                        starAmountText.text = GameData.items[11].stars.ToString();
                    }else{
                        // The placeholders hide the name and description, and clearing the star
                        // text hides the count too.
                        itemTitleText.text = "???";
                        itemSubtitleText.text = "???";
                        starAmountText.text = "";
                    }
                    break;
                case 2:
                    if(GameData.items[12].lockValue == 2){
                        itemTitleText.text = languages.itemSelect1TitleTexts.ball[langNum];
                        itemSubtitleText.text = languages.itemSelect1LinesTexts.ball[langNum];
                        starAmountText.text = GameData.items[12].stars.ToString();
                    }else{
                        itemTitleText.text = "???";
                        itemSubtitleText.text = "???";
                        starAmountText.text = "";
                    }
                    break;
                case 3:
                    if(GameData.items[13].lockValue == 2){
                        itemTitleText.text = languages.itemSelect1TitleTexts.basket[langNum];
                        itemSubtitleText.text = languages.itemSelect1LinesTexts.basket[langNum];
                        starAmountText.text = GameData.items[13].stars.ToString();
                    }else{
                        itemTitleText.text = "???";
                        itemSubtitleText.text = "???";
                        starAmountText.text = "";
                    }
                    break;
                case 4:
                    if(GameData.items[14].lockValue == 2){
                        itemTitleText.text = languages.itemSelect1TitleTexts.jug[langNum];
                        itemSubtitleText.text = languages.itemSelect1LinesTexts.jug[langNum];
                        starAmountText.text = GameData.items[14].stars.ToString();
                    }else{
                        itemTitleText.text = "???";
                        itemSubtitleText.text = "???";
                        starAmountText.text = "";
                    }
                    break;
                case 5:
                    if(GameData.items[15].lockValue == 2){
                        itemTitleText.text = languages.itemSelect1TitleTexts.watermelon[langNum];
                        itemSubtitleText.text = languages.itemSelect1LinesTexts.watermelon[langNum];
                        starAmountText.text = GameData.items[15].stars.ToString();
                    }else{
                        itemTitleText.text = "???";
                        itemSubtitleText.text = "???";
                        starAmountText.text = "";
                    }
                    break;
                case 6:
                    if(GameData.items[16].lockValue == 2){
                        itemTitleText.text = languages.itemSelect1TitleTexts.cookies[langNum];
                        itemSubtitleText.text = languages.itemSelect1LinesTexts.cookies[langNum];
                        starAmountText.text = GameData.items[16].stars.ToString();
                    }else{
                        itemTitleText.text = "???";
                        itemSubtitleText.text = "???";
                        starAmountText.text = "";
                    }
                    break;
                case 7:
                    if(GameData.items[17].lockValue == 2){
                        itemTitleText.text = languages.itemSelect1TitleTexts.pie[langNum];
                        itemSubtitleText.text = languages.itemSelect1LinesTexts.pie[langNum];
                        starAmountText.text = GameData.items[17].stars.ToString();
                    }else{
                        itemTitleText.text = "???";
                        itemSubtitleText.text = "???";
                        starAmountText.text = "";
                    }
                    break;
                case 8:
                    if(GameData.items[18].lockValue == 2){
                        itemTitleText.text = languages.itemSelect1TitleTexts.salad[langNum];
                        itemSubtitleText.text = languages.itemSelect1LinesTexts.salad[langNum];
                        starAmountText.text = GameData.items[18].stars.ToString();
                    }else{
                        itemTitleText.text = "???";
                        itemSubtitleText.text = "???";
                        starAmountText.text = "";
                    }
                    break;
                case 9:
                    if(GameData.items[19].lockValue == 2){
                        itemTitleText.text = languages.itemSelect1TitleTexts.bananas[langNum];
                        itemSubtitleText.text = languages.itemSelect1LinesTexts.bananas[langNum];
                        starAmountText.text = GameData.items[19].stars.ToString();
                    }else{
                        itemTitleText.text = "???";
                        itemSubtitleText.text = "???";
                        starAmountText.text = "";
                    }
                    break;
                
            }
        }
        else if(langNum == 4){
            itemTitle.SetActive(false);
            itemTitleKorean.SetActive(true);
            itemSubtitle.SetActive(false);
            itemSubtitleKorean.SetActive(true);
            // Same item mapping and lock rules as the first switch, but writing to the Korean text
            // components; the star label is shared.
            switch(scrollSnap.displayItem){
                // As in the default branch, item 10 is shown without a lock check.
                case 0:
                    itemTitleTextKorean.text = languages.itemSelect1TitleTexts.sandwich[langNum];
                    itemSubtitleTextKorean.text = languages.itemSelect1LinesTexts.sandwich[langNum];
                    starAmountText.text = GameData.items[10].stars.ToString();
                    break;
                case 1:
                    // Same lockValue 2 rule as the default branch.
                    if(GameData.items[11].lockValue == 2){
                        itemTitleTextKorean.text = languages.itemSelect1TitleTexts.wine[langNum];
                        itemSubtitleTextKorean.text = languages.itemSelect1LinesTexts.wine[langNum];
                        starAmountText.text = GameData.items[11].stars.ToString();
                    }else{
                        itemTitleTextKorean.text = "???";
                        itemSubtitleTextKorean.text = "???";
                        starAmountText.text = "";
                    }
                    break;
                case 2:
                    if(GameData.items[12].lockValue == 2){
                        itemTitleTextKorean.text = languages.itemSelect1TitleTexts.ball[langNum];
                        itemSubtitleTextKorean.text = languages.itemSelect1LinesTexts.ball[langNum];
                        starAmountText.text = GameData.items[12].stars.ToString();
                    }else{
                        itemTitleTextKorean.text = "???";
                        itemSubtitleTextKorean.text = "???";
                        starAmountText.text = "";
                    }
                    break;
                case 3:
                    if(GameData.items[13].lockValue == 2){
                        itemTitleTextKorean.text = languages.itemSelect1TitleTexts.basket[langNum];
                        itemSubtitleTextKorean.text = languages.itemSelect1LinesTexts.basket[langNum];
                        starAmountText.text = GameData.items[13].stars.ToString();
                    }else{
                        itemTitleTextKorean.text = "???";
                        itemSubtitleTextKorean.text = "???";
                        starAmountText.text = "";
                    }
                    break;
                case 4:
                    if(GameData.items[14].lockValue == 2){
                        itemTitleTextKorean.text = languages.itemSelect1TitleTexts.jug[langNum];
                        itemSubtitleTextKorean.text = languages.itemSelect1LinesTexts.jug[langNum];
                        starAmountText.text = GameData.items[14].stars.ToString();
                    }else{
                        itemTitleTextKorean.text = "???";
                        itemSubtitleTextKorean.text = "???";
                        starAmountText.text = "";
                    }
                    break;
                case 5:
                    if(GameData.items[15].lockValue == 2){
                        itemTitleTextKorean.text = languages.itemSelect1TitleTexts.watermelon[langNum];
                        itemSubtitleTextKorean.text = languages.itemSelect1LinesTexts.watermelon[langNum];
                        starAmountText.text = GameData.items[15].stars.ToString();
                    }else{
                        itemTitleTextKorean.text = "???";
                        itemSubtitleTextKorean.text = "???";
                        starAmountText.text = "";
                    }
                    break;
                case 6:
                    if(GameData.items[16].lockValue == 2){
                        itemTitleTextKorean.text = languages.itemSelect1TitleTexts.cookies[langNum];
                        itemSubtitleTextKorean.text = languages.itemSelect1LinesTexts.cookies[langNum];
                        starAmountText.text = GameData.items[16].stars.ToString();
                    }else{
                        itemTitleTextKorean.text = "???";
                        itemSubtitleTextKorean.text = "???";
                        starAmountText.text = "";
                    }
                    break;
                case 7:
                    if(GameData.items[17].lockValue == 2){
                        itemTitleTextKorean.text = languages.itemSelect1TitleTexts.pie[langNum];
                        itemSubtitleTextKorean.text = languages.itemSelect1LinesTexts.pie[langNum];
                        starAmountText.text = GameData.items[17].stars.ToString();
                    }else{
                        itemTitleTextKorean.text = "???";
                        itemSubtitleTextKorean.text = "???";
                        starAmountText.text = "";
                    }
                    break;
                case 8:
                    if(GameData.items[18].lockValue == 2){
                        itemTitleTextKorean.text = languages.itemSelect1TitleTexts.salad[langNum];
                        itemSubtitleTextKorean.text = languages.itemSelect1LinesTexts.salad[langNum];
                        starAmountText.text = GameData.items[18].stars.ToString();
                    }else{
                        itemTitleTextKorean.text = "???";
                        itemSubtitleTextKorean.text = "???";
                        starAmountText.text = "";
                    }
                    break;
                case 9:
                    if(GameData.items[19].lockValue == 2){
                        itemTitleTextKorean.text = languages.itemSelect1TitleTexts.bananas[langNum];
                        itemSubtitleTextKorean.text = languages.itemSelect1LinesTexts.bananas[langNum];
                        starAmountText.text = GameData.items[19].stars.ToString();
                    }else{
                        itemTitleTextKorean.text = "???";
                        itemSubtitleTextKorean.text = "???";
                        starAmountText.text = "";
                    }
                    break;
                
            }
        }
        
    }
}
