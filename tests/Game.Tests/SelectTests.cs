// Level select and the two item select screens: browsing, playing, buying items and skins, unlock-all.
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Drives the level select and both item select scenes through GameFixture, which loads a JSON
    /// PlayerPrefs snapshot, starts a scene by build index and runs scripted clicks, presses and
    /// waits. Each test builds its save with Prefs, then checks several things: scene names,
    /// on-screen texts found by object name, the static GameData state and what Saved reads back.
    /// MainMenu.onPlayClick leads from scene 0 to the level select at index 1. Index 2 shows the
    /// first set of ten items, and index 3 is ItemSelect_1. Swipe and the unlock-effect checks rely
    /// on "wait" advancing game time in seconds.
    /// </summary>
    public class SelectTests
    {
        // Saved wallets, item codes ("<lock><stars><skin>:<score>") from item 0, level locks.
        static string Prefs(int coins = 0, int gems = 0, int stars = 0, string items = "", string lvls = "21", string extra = "")
        {
            // Splitting an empty string yields one empty entry, so the default overrides nothing;
            // empty entries between commas also fall back, which lets ",,,,,,,,,,230:0" set only
            // item 10.
            string[] codes = items.Split(',');
            // Always emits exactly 20 codes for items 0 to 19; missing or empty positions become
            // "000:0", and codes past the twentieth are dropped.
            string all = string.Join(",", Enumerable.Range(0, 20).Select(i => i < codes.Length && codes[i] != "" ? codes[i] : "000:0"));
            // extra is spliced straight after StarWallet inside the ints object, so it must begin
            // with a comma, as in ",\"Tester\":1".
            return "{\"ints\":{\"CoinWallet\":" + coins + ",\"GemWallet\":" + gems + ",\"StarWallet\":" + stars + extra
                + "},\"strings\":{\"ItemData\":\"" + all + "\",\"LvlData\":\"" + lvls + "\"}}";
        }

        /// <summary>
        /// Searches inactive objects too, so hidden pop-ups can be checked; with duplicate names
        /// the last match wins, and a missing name throws from Last.
        /// </summary>
        static GameObject Obj(string name) => Object.FindObjectsOfType<Transform>(true).Last(t => t.gameObject.name == name).gameObject;
        static string Text(string name) => Obj(name).GetComponent<TextMeshProUGUI>().text;
        /// <summary>
        /// activeInHierarchy is false whenever a parent is inactive, unlike the activeSelf checks
        /// used for stars and slots.
        /// </summary>
        static bool On(string name) => Obj(name).activeInHierarchy;
        static string Scene() => SceneManager.GetActiveScene().name;
        /// <summary>
        /// A star counts as filled when its second child is active; the result has one entry each
        /// for Star0, Star1 and Star2.
        /// </summary>
        static bool[] Filled() => Enumerable.Range(0, 3).Select(i => Obj("Star" + i).transform.GetChild(1).gameObject.activeSelf).ToArray();
        /// <summary>
        /// Maps a z rotation to -180..180: 350 gives (890 % 360) - 180 = -10 and 10 gives 190 - 180
        /// = 10, so small turns either way read as small signed angles.
        /// </summary>
        static float Angle(Transform t) => (t.eulerAngles.z + 540f) % 360f - 180f;
        static Sprite Look(SkinSlot slot) => slot.GetComponent<Image>().sprite;

        // What a restart reads back from the PlayerPrefs file.
        static string Saved(string key)
        {
            PlayerPrefs.Reload();
            return PlayerPrefs.GetString(key);
        }

        static void Swipe(GameFixture game, int dx)
        {
            // Presses at a fixed point, drags horizontally by dx and releases; a negative dx moves
            // to later items, and the one-second wait lets the snap finish before positions are
            // checked.
            game.Run("press 540 900");
            game.Run("move " + (540 + dx) + " 900");
            game.Run("release");
            game.Run("wait 1");
        }

        [Fact]
        public void LevelSelectOpensKitchenBuysPicnicWithStarsAndGoesBack()
        {
            // 25 stars against the 20-star level cost leaves the 5 checked after the purchase.
            using (var game = new GameFixture(Prefs(stars: 25)))
            {
                game.Start(1);
                Assert.True(On("Level1Purchasable"));
                Assert.Equal("20", Text("Level1StarCost"));
                // The first click on a purchasable level buys it; the second click, once it is
                // unlocked, opens its item select.
                game.Run("click LevelSelect.OnLevel1Click");
                Assert.Equal("5", Text("StarText"));
                Assert.True(On("Level1Unlocked") && !On("Level1Purchasable"));
                // The saved level string changes from the default "21" to "22" as level 1 unlocks.
                Assert.Equal("22", Saved("LvlData"));

                game.Run("click LevelSelect.OnLevel1Click");
                Assert.Equal("ItemSelect_1", Scene());
                Assert.Equal("PicnicBackground(Clone)", GameManager.instance.currentBG.name);
                // Back from an item select returns to the level select, and back again from there
                // reaches the main menu.
                game.Run("click SceneController.OnBackClick");
                game.Run("click LevelSelect.OnLevel0Click");
                Assert.Equal("ItemSelect_0", Scene());
                game.Run("click SceneController.OnBackClick");
                game.Run("click SceneController.OnBackClick");
                Assert.Equal("MainMenu", Scene());
            }
        }

        [Theory]
        [InlineData(SystemLanguage.English, "", "Kitchen", "You don't have enough stars!")]
        [InlineData(SystemLanguage.French, "", "Cuisine", "Vous n'avez pas assez d'étoiles!")]
        [InlineData(SystemLanguage.Korean, "Korean", "부억", "별이 모자라요!")]
        public void TooFewStarsShowTheStarsPopUpInTheLanguageAndKeepPicnicBuyable(SystemLanguage language, string suffix, string kitchen, string message)
        {
            // 19 stars is one short of the 20-star cost, so the click must refuse the purchase.
            using (var game = new GameFixture(Prefs(stars: 19)))
            {
                Application.systemLanguage = language;
                game.Start(0);
                game.Run("click MainMenu.onPlayClick");
                // Korean texts live on separate objects named with a "Korean" suffix, while
                // English and French share one object whose text changes.
                Assert.Equal(kitchen, Text("Kitchen" + suffix));
                game.Run("click LevelSelect.OnLevel1Click");
                Assert.True(On("StarPopUpText" + suffix));
                Assert.Equal(message, Text("StarPopUpText" + suffix));
                // The refusal leaves the star wallet untouched and the level still buyable.
                Assert.Equal(19, GameData.starWallet);
                Assert.True(On("Level1Purchasable"));
            }
        }

        [Fact]
        public void BrowsingASetSwipesOneItemAndShowsItsTexts()
        {
            // Item 0 is unlocked with 2 stars, and item 1 has lock value 1, so it is not yet
            // unlocked and shows placeholder texts.
            using (var game = new GameFixture(Prefs(items: "220:0,100:0")))
            {
                game.Start(2);
                ScrollSnap scroll = ScrollSnap.instance;
                // The scroll holds 10 items, one set out of the 20 saved codes.
                Assert.Equal(10, scroll.item.Length);
                Assert.Equal("Toasty", Text("itemTitle"));
                // The middle digit of the code drives both the star amount and the filled stars: 2
                // fills the first two of three.
                Assert.Equal("2", Text("starAmount"));
                Assert.Equal("1/10", Text("unlockAmount"));
                Assert.Equal(new[] { true, true, false }, Filled());
                Assert.True(On("SkinsButton"));

                // A 90-pixel drag is under the swipe threshold and snaps back to item 0.
                Swipe(game, -90);   // under the threshold
                Assert.Equal(0, scroll.displayItem);
                Swipe(game, -300);
                Assert.Equal(1, scroll.displayItem);
                // Each item step moves the content 1080 to the left, so item 1 sits at -1080;
                // precision 0 compares whole units.
                Assert.Equal(-1080f, scroll.content.localPosition.x, 0);
                // An item that is not unlocked hides its name, subtitle and star count, and the
                // skins button is hidden.
                Assert.Equal(new[] { "???", "???", "" }, new[] { Text("itemTitle"), Text("itemSubtitle"), Text("starAmount") });
                Assert.False(On("SkinsButton"));
                Swipe(game, 300);
                Assert.Equal(0, scroll.displayItem);
                // Dragging right at item 0 does not wrap round to the last item.
                Swipe(game, 300);   // no item before the first
                Assert.Equal(0, scroll.displayItem);
            }
        }

        [Fact]
        public void AnUnlockedItemsClickPlaysItInTheSecondSet()
        {
            // Only item 10, the first of the second set, is unlocked with 3 stars; lvls "22" makes
            // the second level playable.
            using (var game = new GameFixture(Prefs(items: ",,,,,,,,,,230:0", lvls: "22")))
            {
                game.Start(3);
                Assert.Equal("Sandy", Text("itemTitle"));
                Assert.Equal(new[] { true, true, true }, Filled());
                // Clicking an unlocked item loads the Game scene and records both the item index
                // and the scene it came from.
                game.Run("click ItemSelect1.OnItemClick 10");
                Assert.Equal("Game", Scene());
                Assert.Equal(10, GameData.selectedItem);
                Assert.Equal(3, GameData.prevScene);
            }
        }

        [Theory]
        [InlineData(12)]
        [InlineData(20)]
        [InlineData(-1)]
        public void LockedOrMissingItemsDoNotPlay(int item)
        {
            // Item 12 is locked, 20 is past the last code and -1 is negative; 5000 coins rule out
            // a refusal for money, so the scene must stay and no confirm pop-up may open.
            using (var game = new GameFixture(Prefs(coins: 5000, lvls: "22")))
            {
                game.Start(3);
                game.Run("click ItemSelect1.OnItemClick " + item);
                Assert.Equal("ItemSelect_1", Scene());
                Assert.False(On("ConfirmPopUp"));
            }
        }

        [Fact]
        public void BuyingAnItemTakesCoinsUnlocksItSavesAndPlaysTheUnlockEffect()
        {
            // 600 coins less the purchase leaves the 50 checked below, so item 1 costs 550 here.
            using (var game = new GameFixture(Prefs(coins: 600)))
            {
                game.Start(2);
                Swipe(game, -300);
                game.Run("click ItemSelect1.OnItemClick 1");
                Assert.True(On("ConfirmPopUp"));
                game.Run("click ItemSelect1.ConfirmPurchase");
                Assert.False(On("ConfirmPopUp"));
                Assert.Equal("50", Text("CoinText"));
                Assert.Equal("2/10", Text("unlockAmount"));
                // Buying item 1 saves it as unlocked, and the following item gets lock value 1.
                Assert.StartsWith("200:0,200:0,100:0,000:0", Saved("ItemData"));
                Assert.Equal("Blendo", Text("itemTitle"));
                Assert.True(On("SkinsButton"));
                // A white tint on the item's skeleton shows it is now displayed as unlocked.
                Assert.Equal(Color.white, ScrollSnap.instance.item[1].GetComponent<ItemDisplay>().skellies[0].color);

                // The unlock effect lasts about 3.9 seconds: it grows from under half size,
                // shakes, spins, then hides along with its background.
                Transform shown = Obj("UnlockedItem").transform;
                Assert.True(On("UnlockedItem") && On("UnlockBackground"));
                Assert.Equal("Unlock", shown.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.GetCurrent(0).Animation.Name);
                Assert.True(shown.localScale.x < 0.5f);
                game.Run("wait 0.6");
                Assert.InRange(shown.localScale.x, 0.9f, 1.1f);   // grown
                game.Run("wait 0.6");
                // Angle turns the rotation into signed degrees, so a slight shake past zero reads
                // as positive rather than near 360.
                Assert.InRange(Angle(shown), 0.5f, 15f);          // shaking at 1.2 s
                game.Run("wait 0.9");
                Assert.InRange(Angle(shown), -180f, -30f);        // spinning at 2.1 s
                game.Run("wait 1.8");
                Assert.False(On("UnlockedItem") || On("UnlockBackground"));
            }
        }

        [Fact]
        public void CancelClosesTooFewCoinsOpenNothingAndAnUnlockedNextItemStaysUnlocked()
        {
            // Item 2 is already unlocked while item 1 has lock value 1; setting displayItem
            // directly avoids a swipe.
            using (var game = new GameFixture(Prefs(coins: 600, items: "200:0,100:0,200:0,100:0")))
            {
                game.Start(2);
                ScrollSnap.instance.displayItem = 1;
                game.Run("click ItemSelect1.OnItemClick 1");
                // Cancelling closes the pop-up without changing item 1's lock.
                game.Run("click ItemSelect1.CancelPurchase");
                Assert.False(On("ConfirmPopUp"));
                Assert.Equal(1, GameData.items[1].lockValue);

                game.Run("click ItemSelect1.OnItemClick 1");
                game.Run("click ItemSelect1.ConfirmPurchase");
                // After buying item 1, item 2 keeps lock value 2 rather than dropping to 1, and
                // item 3 stays at 1.
                Assert.Equal(new[] { 2, 2, 2, 1 }, GameData.items.Take(4).Select(i => i.lockValue));

                // Only 50 coins remain, too few for item 3, yet neither the confirm nor the coin
                // pop-up opens, and the wallet is unchanged.
                game.Run("click ItemSelect1.OnItemClick 3");
                Assert.False(On("ConfirmPopUp") || On("CoinPopUp"));
                Assert.Equal(50, GameData.coinWallet);
            }
        }

        [Fact]
        public void SkinPanelListsSkinsAndBuyingOrPickingOneEquipsAndSavesIt()
        {
            // Item 0 is unlocked with 3 stars and skin 0, the last digit of its code.
            using (var game = new GameFixture(Prefs(coins: 400, gems: 30, items: "230:0")))
            {
                game.Start(2);
                game.Run("click ItemSelect1.onSkinSelectClick");
                // Opening the skin panel hides the back button.
                Assert.True(On("SkinPanel") && !On("BackButton"));
                SkinSelect panel = Object.FindObjectOfType<SkinSelect>();
                SkinSlot[] slots = panel.skinSlots;
                // The equipped skin uses the selected sprite and shows no price; unbought skins
                // use the locked sprite with a price and a star requirement.
                Assert.Equal(new[] { panel.skinSlotSelected, panel.skinSlotLocked, panel.skinSlotLocked }, slots.Take(3).Select(Look));
                Assert.False(slots[0].priceDisplay.activeSelf);
                Assert.Equal(new[] { "30", "400" }, new[] { slots[1].price.text, slots[2].price.text });
                // Skin 1 is priced in gems and skin 2 in coins, each with the matching icon.
                Assert.Equal(new[] { panel.gemSprite, panel.coinSprite }, new[] { slots[1].priceIcon.sprite, slots[2].priceIcon.sprite });
                Assert.True(slots[1].stars.activeSelf && slots[2].stars.activeSelf);
                // The tester skin slot stays hidden unless the saved Tester flag is set.
                Assert.False(slots[3].gameObject.activeSelf);   // the tester skin

                // Picking an unowned skin opens a purchase that ConfirmPurchase completes,
                // spending all 30 gems and equipping Gold.
                game.Run("click ItemSelect1.SetSkin 1");
                game.Run("click ItemSelect1.ConfirmPurchase");
                Spine.Skeleton skeleton = ScrollSnap.instance.item[0].GetComponent<ItemDisplay>().skellies[0].Skeleton;
                Assert.Equal(0, GameData.gemWallet);
                Assert.Equal("Gold", skeleton.Skin.Name);
                Assert.Equal(panel.skinSlotSelected, Look(slots[1]));
                Assert.True(On("UnlockedItem"));
                // A skin unlock tints the effect background with the golden top colour.
                Assert.Equal(Obj("UnlockEffect").GetComponent<UnlockEffect>().topGoldenColour,
                    Obj("UnlockBackground").GetComponent<Image>().material.GetColor("_TopColour"));
                // Both the skin ownership string and the skin digit of item 0's code are saved.
                Assert.StartsWith("1100,", Saved("SkinUnlocks"));
                Assert.StartsWith("231:0,", Saved("ItemData"));

                // Skin 0 is owned, so picking it equips it at once without a pop-up and saves skin
                // digit 0 again.
                game.Run("click ItemSelect1.SetSkin 0");
                Assert.False(On("ConfirmPopUp"));
                Assert.Equal("Default", skeleton.Skin.Name);
                Assert.Equal(panel.skinSlotNormal, Look(slots[1]));
                Assert.StartsWith("230:0,", Saved("ItemData"));
            }
        }

        [Fact]
        public void ASkinNeedingStarsTheItemLacksIsRefusedAndTestersGetTheirSkin()
        {
            // Item 0 has only 2 stars, and extra adds a Tester flag to the saved ints.
            using (var game = new GameFixture(Prefs(coins: 400, gems: 30, items: "220:0", extra: ",\"Tester\":1")))
            {
                game.Start(2);
                game.Run("click ItemSelect1.onSkinSelectClick");
                game.Run("click ItemSelect1.SetSkin 1");   // Gold needs 3 stars
                // A star shortfall shows the star pop-up in place of a purchase prompt.
                Assert.True(On("StarPopUp") && !On("ConfirmPopUp"));
                game.Run("click ItemSelect1.SetSkin 2");   // Night needs 1
                Assert.True(On("ConfirmPopUp"));
                game.Run("click ItemSelect1.CancelPurchase");

                // With the Tester flag set, the fourth slot is shown, and buying it leaves both
                // wallets at 400 and 30.
                Assert.True(Object.FindObjectOfType<SkinSelect>().skinSlots[3].gameObject.activeSelf);
                game.Run("click ItemSelect1.SetSkin 3");
                game.Run("click ItemSelect1.ConfirmPurchase");
                Assert.Equal("Tester", ScrollSnap.instance.item[0].GetComponent<ItemDisplay>().skellies[0].Skeleton.Skin.Name);
                Assert.Equal(new[] { 400, 30 }, new[] { GameData.coinWallet, GameData.gemWallet });
            }
        }

        [Theory]
        [InlineData(2)]
        [InlineData(3)]
        public void UnlockItemLocksUnlocksAllAndRefreshesTheCount(int scene)
        {
            // Runs on both item selects; with default codes each starts at one of ten unlocked.
            using (var game = new GameFixture(Prefs(lvls: "22")))
            {
                game.Start(scene);
                Assert.Equal("1/10", Text("unlockAmount"));
                game.Run("click ItemLocks.UnlockItemLocks");
                Assert.Equal("10/10", Text("unlockAmount"));
                // Every one of the 20 saved codes, including the other set's, gets lock value 2.
                Assert.All(Saved("ItemData").Split(','), code => Assert.StartsWith("2", code));
            }
        }

        [Fact]
        public void UnlockLevelLocksAndDemoItemLocksSaveTheirLocks()
        {
            using (var game = new GameFixture(Prefs()))
            {
                // Starting from the default "21", unlocking all levels saves "22".
                game.Start(1);
                game.Run("click LevelLocks.UnlockLevelLocks");
                Assert.Equal("22", Saved("LvlData"));
                // Starting another scene in the same fixture keeps the data saved by the first.
                game.Start(2);
                game.Run("click ItemLocks.DemoItemLocks");
                // Compares only the lock digit of each of the 20 saved codes.
                Assert.Equal("22222222212100000000", string.Concat(Saved("ItemData").Split(',').Select(c => c[0])));
            }
        }
    }
}
