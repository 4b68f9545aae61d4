/*
 * Runs an item-select screen where the player picks an unlocked item to play with, buys the next
 * locked item with coins, and buys or equips skins for the item shown in the ScrollSnap carousel.
 * OnItemClick and SetSkin check lock state and resources, then either act at once or open the
 * confirm pop-up and store the pending purchase in the confirm fields. ConfirmPurchase reads those
 * fields, spends currency, updates and saves GameData, and plays the unlock effect, while
 * CancelPurchase only hides the pop-up. Update watches the carousel position to refresh the
 * display and the skin button, and hides the unlock effect on any new tap.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;

public class ItemSelect1 : MonoBehaviour
{
    /// <summary>
    /// Tells ConfirmPurchase which branch to run for the pending purchase held in confirmItemNum
    /// and confirmSkinNum.
    /// </summary>
    enum PurchaseType
    {
        Item,
        Skin
    };

    public Analytics analytics;
    public CoinCurrency coinCurrency;
    public GemCurrency gemCurrency;
    public Languages languages;
    public ItemLocks itemLocks;
    public GameObject popUpCoins;
    /// <summary>
    /// Fetched in Start only when langNum is not 4, so it stays null while the Korean layout is
    /// used.
    /// </summary>
    private TextMeshProUGUI popUpCoinsText;
    public GameObject popUpCoinsKorean;
    public GameObject popUpConfirmPurchase;
    public TextMeshProUGUI popUpConfirmPurchaseText;
    public GameObject popUpConfirmPurchaseKorean;
    public GameObject skinsSelect;
    public GameObject skinSelectButton;
    public GameObject mainBackButton;
    public UnlockEffect unlockEffect;
    /// <summary>
    /// Indexed by itemNum minus startIndex, so with ten entries and startIndex 10 the buyable item
    /// numbers are 10 to 19. For example, item 13 costs itemPrices[3], which is 650.
    /// </summary>
    public int[] itemPrices = { 500, 550, 600, 650, 700, 750, 800, 850, 900, 950 };
    public ScrollSnap scrollSnap;
    public PopUps popups;
    public int startIndex = 10;

    int prevTouchCount;
    /// <summary>
    /// Starts at -1, which no carousel index equals, so the first Update always refreshes the
    /// display and the skin button.
    /// </summary>
    private int prevDisplayItem = -1;
    /// <summary>
    /// These hold the pending purchase from the moment the confirm pop-up opens until
    /// ConfirmPurchase runs. The item number is a carousel-relative position, and ConfirmPurchase
    /// adds scrollSnap.itemStartIndex to it to reach GameData.items.
    /// </summary>
    private int confirmItemNum;
    private int confirmSkinNum;
    private PurchaseType confirmPurchaseType;

    void Start ()
    {
        GameData.SetRevived(false);

        int langNum = GameData.langNum;

        // Language number 4 swaps both pop-ups to their Korean objects. Every other value keeps
        // the standard text objects and fills them from the languages tables at index langNum.
        if (langNum != 4)
        {
            popUpCoins.SetActive(true);
            popUpCoinsKorean.SetActive(false);

            popUpCoinsText = popUpCoins.GetComponent<TextMeshProUGUI>();
            popUpCoinsText.text = languages.popUpTexts.coins[langNum];

            popUpConfirmPurchaseText.gameObject.SetActive(true);
            popUpConfirmPurchaseKorean.SetActive(false);
            popUpConfirmPurchaseText.text = languages.popUpTexts.confirm[langNum];
        }
        else if (langNum == 4)
        {
            popUpCoins.SetActive(false);
            popUpCoinsKorean.SetActive(true);

            popUpConfirmPurchaseText.gameObject.SetActive(false);
            popUpConfirmPurchaseKorean.SetActive(true);
            // Only the confirm pop-up gets its text here; the Korean coins pop-up keeps whatever
            // text it already has.
            popUpConfirmPurchaseKorean.GetComponent<TextMeshProUGUI>().text = languages.popUpTexts.confirm[langNum];
        }
    }

    void Update ()
    {
        // A new touch or a left mouse press hides the unlock effect, so any tap dismisses it.
        if (Input.touchCount > prevTouchCount || Input.GetMouseButtonDown(0)) // Using GetMouseButtonDown so this works in editor.
        {
            unlockEffect.Show(false, false);
        }
        prevTouchCount = Input.touchCount;

        int displayItem = scrollSnap.displayItem;
        // Refresh only when the carousel lands on a different item. The skin button is offered
        // only when the shown item, offset by itemStartIndex into GameData.items, has lock value
        // 2.
        if (prevDisplayItem != scrollSnap.displayItem)
        {
            scrollSnap.UpdateItemDisplay();
            skinSelectButton.SetActive(GameData.items[displayItem + scrollSnap.itemStartIndex].lockValue == 2);
        }
        prevDisplayItem = displayItem;
    }

    public void OnItemClick(int itemNum)
    {
        // The upper limit is GameData.NUM_ITEMS rather than GameData.items.Length.
        if (itemNum >= GameData.NUM_ITEMS || itemNum < 0)
        {
            Debug.LogError("Item " + itemNum + " Doesn't exist!");
            return;
        }

        int itemLockValue = GameData.items[itemNum].lockValue;

        // Item is unlocked.
        if (itemLockValue == 2)
        {
            GameData.selectedItem = itemNum;
            analytics.ItemsSelected("Picnic", itemNum);
            GameData.SetPrevScene();
            SceneManager.LoadScene("Game");
        }
        // Item is available but locked.
        else if (itemLockValue == 1 && coinCurrency.CanAfford(itemPrices[itemNum - startIndex]))
        {
            // The price lookup runs only when the lock value is 1, because && short-circuits.
            // confirmItemNum stores the price index, not the GameData index, so itemNum 13 with
            // startIndex 10 stores 3.
            popUpConfirmPurchase.SetActive(true);
            confirmItemNum = itemNum - startIndex;
            confirmPurchaseType = PurchaseType.Item;
        }

        // Runs on every path past the bounds check. This includes a locked item the player cannot
        // afford, which opens no pop-up.
        scrollSnap.UpdateItemDisplay();
    }

    public void SetSkin(int skinIndex)
    {
        // GameData and the skin data are indexed by the carousel position plus itemStartIndex,
        // while scrollSnap.item uses the position alone.
        int displayItem = scrollSnap.displayItem;
        int itemStartIndex = scrollSnap.itemStartIndex;
        ItemData item = GameData.items[displayItem + itemStartIndex];

        // Display item is locked.
        if (item.lockValue != 2)
        {
            return;
        }

        Skin skin = GameManager.instance.skinData.itemSkins[displayItem + itemStartIndex].skins[skinIndex];
        // Skin is unlocked.
        if (item.skinsUnlocked[skinIndex])
        {
            // An owned skin is applied to the shown item, stored as its current skin and saved at
            // once, with no pop-up.
            scrollSnap.item[displayItem].GetComponent<ItemDisplay>().SetSkin(skinIndex);
            GameData.SetItemSkinIndex(displayItem + itemStartIndex, skinIndex);
            GameData.SaveItemData();
            scrollSnap.UpdateSkinSelect();
        }
        // Skin is not unlocked.
        else
        {
            bool enoughResources = true;
            // Checks each requirement in turn and stops at the first one that is not met. Coins
            // and gems are only checked here and spent later in ConfirmPurchase. A Stars shortfall
            // also shows the not-enough-stars pop-up. An unrecognised requirement is logged and
            // does not block the purchase.
            foreach (RequirementAmount req in skin.purchaseRequirements)
            {
                
                switch (req.purchaseRequirement)
                {
                    case PurchaseRequirement.Coins:
                        if (!coinCurrency.CanAfford(req.amount))
                        {
                            enoughResources = false;
                        }
                        break;
                    case PurchaseRequirement.Gems:
                        if (!gemCurrency.CanAfford(req.amount))
                        {
                            enoughResources = false;
                        }
                        break;
                    case PurchaseRequirement.Stars:
                        if (GameData.items[displayItem + itemStartIndex].stars < req.amount)
                        {
                            popups.NotEnoughStars();
                            enoughResources = false;
                        }
                        break;
                    default:
                        Debug.Log("Purchase requirement not recognised");
                        break;
                }
                if (!enoughResources)
                {
                    break;
                }
            }
            if (enoughResources)
            {
                popUpConfirmPurchase.SetActive(true);
                // Stores the carousel position, the same form the item branch uses, so
                // ConfirmPurchase can add itemStartIndex in both cases.
                confirmItemNum = displayItem;
                confirmSkinNum = skinIndex;
                confirmPurchaseType = PurchaseType.Skin;
            }
        }
    }

    public void ConfirmPurchase()
    {
        // Looked up before branching because both branches need the skin names for the unlock
        // effect.
        ItemSkins itemSkins = GameManager.instance.skinData.itemSkins[confirmItemNum + scrollSnap.itemStartIndex];

        AudioManager.instance.PlaySoundEffect(AudioManager.instance.itemPurchase);

        if (confirmPurchaseType == PurchaseType.Item)
        {
            // Nothing else in this branch runs when TakeCoins returns false, but the pop-up is
            // still closed at the end.
            if (coinCurrency.TakeCoins(itemPrices[confirmItemNum]))
            {
                GameData.SetItemLockValue(confirmItemNum + scrollSnap.itemStartIndex, 2);
                // Buying an item makes the next entry available with lock value 1, unless that
                // entry is already unlocked or past the end of GameData.items. For example,
                // relative item 3 with itemStartIndex 10 unlocks entry 13 and opens entry 14.
                if (confirmItemNum + scrollSnap.itemStartIndex + 1 < GameData.items.Length && GameData.items[confirmItemNum + scrollSnap.itemStartIndex + 1].lockValue != 2)
                {
                    GameData.SetItemLockValue(confirmItemNum + scrollSnap.itemStartIndex + 1, 1);
                }
                GameData.SaveItemData();
                scrollSnap.UpdateItemDisplay();

                analytics.ItemsPurchased("Picnic", confirmItemNum);

                string sceneName = SceneController.GetSceneName();
                // The n/10 count of this scene follows the purchase at once, as in UnlockItemLocks.
                if (sceneName == "ItemSelect_0")
                {
                    itemLocks.itemTextDis0.UnlockAmountUpdate();
                }
                if (sceneName == "ItemSelect_1")
                {
                    itemLocks.itemTextDis1.UnlockAmountUpdate();
                }
                // In ItemSelect_0 positions 8 and 9, and in ItemSelect_1 positions 6 and 8, the
                // effect gets no skeleton asset, only the skin name. Other positions pass the
                // SkeletonGraphic data of the carousel item.
                if (sceneName == "ItemSelect_0" && confirmItemNum != 8 && confirmItemNum != 9)
                {
                    unlockEffect.SetItemSprite(scrollSnap.item[confirmItemNum].GetComponent<Spine.Unity.SkeletonGraphic>().skeletonDataAsset, itemSkins.skins[0].skinName);
                }
                else if (sceneName == "ItemSelect_1" && confirmItemNum != 6 && confirmItemNum != 8)
                {
                    unlockEffect.SetItemSprite(scrollSnap.item[confirmItemNum].GetComponent<Spine.Unity.SkeletonGraphic>().skeletonDataAsset, itemSkins.skins[0].skinName);
                }
                else
                {
                    unlockEffect.SetItemSprite(null, itemSkins.skins[0].skinName);
                }
                unlockEffect.Show(true, false);
                // Shown at once because the item now has lock value 2; Update only re-checks when
                // the carousel moves.
                skinSelectButton.SetActive(true);
                analytics.ItemsPurchased("Kitchen", confirmItemNum);
            }
        }
        else
        {
            Skin skin = itemSkins.skins[confirmSkinNum];

            AudioManager.instance.PlaySoundEffect(AudioManager.instance.itemPurchase);

            // Spends each coin and gem requirement of the chosen skin; any other kind falls to the
            // logged default.
            foreach (RequirementAmount p in skin.purchaseRequirements)
            {
                switch (p.purchaseRequirement)
                {
                    case PurchaseRequirement.Coins:
                        coinCurrency.TakeCoins(p.amount);
                        break;
                    case PurchaseRequirement.Gems:
                        gemCurrency.TakeGems(p.amount);
                        break;
                    default:
                        Debug.Log("Purchase requirement not recognised");
                        break;
                }
            }

            // The skin is marked owned and made current before the single save, so both are stored
            // together.
            GameData.SetItemSkinUnlocked(confirmItemNum + scrollSnap.itemStartIndex, confirmSkinNum, true);
            GameData.SetItemSkinIndex(confirmItemNum + scrollSnap.itemStartIndex, confirmSkinNum);
            GameData.SaveItemData();

            analytics.SkinsPurchased("Kitchen", confirmItemNum, confirmSkinNum);

            ItemDisplay display = scrollSnap.item[confirmItemNum].GetComponent<ItemDisplay>();
            display.SetSkin(confirmSkinNum);

            string sceneName = SceneController.GetSceneName();
            if (sceneName == "ItemSelect_0" && confirmItemNum != 8 && confirmItemNum != 9)
            {
                unlockEffect.SetItemSprite(scrollSnap.item[confirmItemNum].GetComponent<Spine.Unity.SkeletonGraphic>().skeletonDataAsset, skin.skinName);
            }
            else if (sceneName == "ItemSelect_1" && confirmItemNum != 6 && confirmItemNum != 8)
            {
                unlockEffect.SetItemSprite(scrollSnap.item[confirmItemNum].GetComponent<Spine.Unity.SkeletonGraphic>().skeletonDataAsset, skin.skinName);
            }
            else
            {
                unlockEffect.SetItemSprite(null, skin.skinName);
            }
            unlockEffect.Show(true, true);
            scrollSnap.UpdateSkinSelect();
        }
        // Reached by both branches and after a failed coin payment, so the pop-up closes in every
        // case.
        popUpConfirmPurchase.SetActive(false);
    }

    public void CancelPurchase()
    {
        // Leaves the confirm fields as they are; the next OnItemClick or SetSkin that opens the
        // pop-up overwrites them.
        popUpConfirmPurchase.SetActive(false);
    }

    public void onSkinSelectClick()
    {
        // The skin panel and the main back button are shown alternately, and onSkinSelectClose
        // restores the back button.
        skinsSelect.SetActive(true);
        mainBackButton.SetActive(false);
    }

    public void onSkinSelectClose()
    {
        mainBackButton.SetActive(true);
        skinsSelect.SetActive(false);
    }
}
