// Scene files of the two item select screens (ItemSelect_0: items 0-9, ItemSelect_1: items 10-19):
// the scroll list, the item texts and stars, the skin panel, the unlock effect and the confirm pop-up.
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds one item select scene for the items from startIndex onward; Register calls it
        /// with 0 and with 10. The shared objects come first, then the scroll list, the ItemSelect1
        /// script with its confirm pop-up, the skin panel, the item texts, the stars and the unlock
        /// effect.
        /// </summary>
        private static void ItemSelect(int startIndex)
        {
            // Coin and gem wallets but no star wallet; Shared still builds the star pop-up and its
            // texts.
            Common c = Shared(coins: true, gems: true, stars: false);
            GameObject canvas = c.canvas;
            UnityEngine.UI.Button back;
            // Adds the SceneController and hands back the back button, which ItemSelect1 keeps
            // below as mainBackButton.
            SceneControl(c, out back);
            Build.Add<ItemLocks>(Build.Obj("ItemLocks"));

            // The scroll list: ten item pictures side by side in a content rect.
            GameObject scrollObject = Build.Rect("ScrollSnap", canvas);
            ScrollSnap scroll = Build.Add<ScrollSnap>(scrollObject);
            GameObject content = Build.Rect("Content", scrollObject);
            scroll.content = content.GetComponent<RectTransform>();
            scroll.itemStartIndex = startIndex;
            // One slot per item of the level. startIndex plus this count must stay within the 20
            // entries of ItemNames, or the lookups below throw an IndexOutOfRangeException.
            scroll.item = new GameObject[GameData.ITEMS_PER_LEVEL];
            for (int i = 0; i < scroll.item.Length; i++)
            {
                // The object is named after the global item: with startIndex 10 and i 0 it is
                // ItemNames[10], "Sandwich".
                GameObject item = Build.Rect(ItemNames[startIndex + i], content);
                // Items lie in a row along x, i spacings from the content origin: the fourth item
                // (i 3) sits at 3 × itemSpacing.
                item.transform.localPosition = new Vector3(i * scroll.itemSpacing, 0f, 0f);
                // The returned ItemDisplay is not kept here; it stays on the item object as a
                // component.
                ItemPicture(item, startIndex + i);
                scroll.item[i] = item;
            }

            GameObject selectObject = Build.Rect("ItemSelect", canvas);
            // ItemSelect1 must exist before the confirm, cancel, skins and close buttons below,
            // since their handlers are bound to this instance.
            ItemSelect1 select = Build.Add<ItemSelect1>(selectObject);
            select.startIndex = startIndex;
            // Hands ItemSelect1 the plain and Korean coin pop-up texts that Shared made.
            select.popUpCoins = c.coinPopUpText;
            select.popUpCoinsKorean = c.coinPopUpTextKorean;
            select.mainBackButton = back.gameObject;

            // The confirm panel starts hidden, as does its Korean text; ItemSelect1 receives the
            // panel and both texts.
            GameObject confirm = Build.Panel("ConfirmPopUp", canvas, false);
            select.popUpConfirmPurchase = confirm;
            select.popUpConfirmPurchaseText = Build.Text("ConfirmText", confirm);
            select.popUpConfirmPurchaseKorean = Build.Ui("ConfirmTextKorean", confirm, null, false);
            Build.Button("ConfirmButton", confirm, select.ConfirmPurchase, "OK");
            Build.Button("CancelButton", confirm, select.CancelPurchase, "Cancel");

            // Only the skins button's GameObject is stored, not the Button component.
            select.skinSelectButton = Build.Button("SkinsButton", selectObject, select.onSkinSelectClick, "Skins").gameObject;
            // The skin panel starts hidden; its close button and slots are built inside it.
            GameObject skinPanel = Build.Panel("SkinPanel", canvas, false);
            select.skinsSelect = skinPanel;
            Build.Button("SkinPanelCloseButton", skinPanel, select.onSkinSelectClose, "Close");
            // startIndex is passed on so the preview prefabs are the same items as the scroll
            // list.
            SkinPanel(skinPanel, startIndex);

            // Any startIndex other than 0 gets ItemTextDis1, so ItemSelect_1 (startIndex 10) uses
            // ItemTextDis1.
            GameObject texts = Build.Rect(startIndex == 0 ? "ItemTextDis0" : "ItemTextDis1", canvas);
            if (startIndex == 0)
                Build.Add<ItemTextDis0>(texts);
            else
                Build.Add<ItemTextDis1>(texts);
            Stars(canvas);

            UnlockEffectObject(canvas);
        }

        /// <summary>
        /// An item's picture: one skeleton, or for a multi-piece item one per piece (its children).
        /// </summary>
        private static ItemDisplay ItemPicture(GameObject item, int itemIndex)
        {
            // One skeleton asset named after the item, with the Idle and Unlock animations and the
            // four skins of SkinNames, is shared by every skeleton made below.
            SkeletonDataAsset data = Build.Skeleton(ItemNames[itemIndex], new[] { "Idle", "Unlock" }, SkinNames);
            ItemDisplay display = Build.Add<ItemDisplay>(item);
            display.itemIndex = itemIndex;
            string[] pieces;
            // Index 8, for example, has the pieces Salt and Pepper: each gets a child rect with
            // its own SkeletonGraphic, and skellies holds two entries in that order.
            if (ItemPieces.TryGetValue(itemIndex, out pieces))
            {
                display.skellies = new SkeletonGraphic[pieces.Length];
                for (int p = 0; p < pieces.Length; p++)
                {
                    display.skellies[p] = Build.Add<SkeletonGraphic>(Build.Rect(pieces[p], item));
                    display.skellies[p].skeletonDataAsset = data;
                }
            }
            else
            {
                // Other items carry the skeleton on the item object itself, so skellies then has
                // exactly one entry.
                SkeletonGraphic skeleton = Build.Add<SkeletonGraphic>(item);
                skeleton.skeletonDataAsset = data;
                display.skellies = new[] { skeleton };
            }
            return display;
        }

        /// <summary>The skin slots (one per skin of item 0, the item with most) and the preview prefabs.</summary>
        private static void SkinPanel(GameObject skinPanel, int startIndex)
        {
            // SkinSelect sits on its own root object, not under the skin panel, and reaches the
            // panel's slots through skinSlots.
            SkinSelect skinSelect = Build.Add<SkinSelect>(Build.Obj("SkinSelect"));
            skinSelect.skinSlotNormal = Build.Sprite("SkinSlotNormal");
            skinSelect.skinSlotSelected = Build.Sprite("SkinSlotSelected");
            skinSelect.skinSlotLocked = Build.Sprite("SkinSlotLocked");
            skinSelect.coinSprite = Build.Sprite("Coin");
            skinSelect.gemSprite = Build.Sprite("Gem");

            // The slot count follows SkinNames, so adding a skin name adds a slot.
            skinSelect.skinSlots = new SkinSlot[SkinNames.Length];
            for (int i = 0; i < skinSelect.skinSlots.Length; i++)
            {
                GameObject slotObject = Build.Panel("SkinSlot" + i, skinPanel);
                // Slots are centred on x: with four skins, i 0 to 3 gives −360, −120, 120 and 360.
                slotObject.transform.localPosition = new Vector3((i - 1.5f) * 240f, 0f, 0f);
                SkinSlot slot = Build.Add<SkinSlot>(slotObject);
                // The price icon, text and stars are children of PriceDisplay, so hiding
                // PriceDisplay hides all three.
                slot.priceDisplay = Build.Rect("PriceDisplay", slotObject);
                slot.priceIcon = Build.Picture("PriceIcon", slot.priceDisplay);
                slot.priceIcon.GetComponent<RectTransform>().sizeDelta = new Vector2(40f, 40f);
                slot.price = Build.Text("Price", slot.priceDisplay);
                slot.stars = Build.Picture("PriceStars", slot.priceDisplay).gameObject;
                skinSelect.skinSlots[i] = slot;
            }

            // One preview prefab per item of the level, indexed from 0 like the scroll list's
            // items.
            skinSelect.itemPrefabs = new ItemDisplay[GameData.ITEMS_PER_LEVEL];
            for (int i = 0; i < skinSelect.itemPrefabs.Length; i++)
            {
                // Named "<item>Display", for example "ToasterDisplay" for item 0 of ItemSelect_0.
                GameObject prefab = Build.Prefab(ItemNames[startIndex + i] + "Display");
                // The prefab is given a RectTransform here, before ItemPicture adds
                // SkeletonGraphic UI components to it.
                prefab.AddComponent<RectTransform>();
                // Reusing ItemPicture gives each preview the same piece layout and skeleton data
                // as its list item.
                skinSelect.itemPrefabs[i] = ItemPicture(prefab, startIndex + i);
            }
        }

        /// <summary>The reveal of a bought item or skin: rays (this object's image), a background, and the item.</summary>
        private static void UnlockEffectObject(GameObject canvas)
        {
            GameObject go = Build.Rect("UnlockEffect", canvas);
            // This Image is the rays; the background and the item are children.
            Build.Add<Image>(go);
            UnlockEffect effect = Build.Add<UnlockEffect>(go);
            // Both the background and UnlockedItem start hidden.
            effect.background = Build.Panel("UnlockBackground", go, false);
            GameObject shown = Build.Rect("UnlockedItem", go, false);
            // The single skeleton for one-piece items sits on UnlockedItem itself, while the piece
            // groups are hidden children beside it.
            SkeletonGraphic single = Build.Add<SkeletonGraphic>(shown);
            single.skeletonDataAsset = Build.Skeleton("UnlockedItem", new[] { "Idle", "Unlock" }, SkinNames);
            // Two groups of two pieces each: group 1, piece 0 is named Piece0 under Pieces1 and
            // uses the skeleton "Piece10".
            for (int group = 0; group < 2; group++)
            {
                GameObject pieces = Build.Rect("Pieces" + group, shown, false);
                for (int p = 0; p < 2; p++)
                {
                    SkeletonGraphic piece = Build.Add<SkeletonGraphic>(Build.Rect("Piece" + p, pieces));
                    piece.skeletonDataAsset = Build.Skeleton("Piece" + group + p, new[] { "Idle", "Unlock" }, SkinNames);
                }
            }
            // The effect receives only UnlockedItem's RectTransform, not its skeletons.
            effect.unlockedItemDisplay = shown.GetComponent<RectTransform>();
            // Scale 1 for each item of the level.
            effect.scales = new float[GameData.ITEMS_PER_LEVEL];
            for (int i = 0; i < effect.scales.Length; i++)
                effect.scales[i] = 1f;
            // Eases from 0 to 1 over times 0 to 1, slow at both ends.
            effect.spinCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
            // Two top and bottom colour pairs, given as RGBA from 0 to 1, all at full alpha.
            effect.topUnlockColour = new Color(1f, 1f, 0.6f, 1f);
            effect.bottomUnlockColour = new Color(1f, 0.6f, 0.2f, 1f);
            effect.topGoldenColour = new Color(1f, 0.9f, 0.3f, 1f);
            effect.bottomGoldenColour = new Color(0.9f, 0.6f, 0f, 1f);
        }
    }
}
