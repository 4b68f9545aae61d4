// Scene files of the menus: MainMenu (with the daily reward, settings and credits panels),
// LevelSelect and Shop.
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>Baked labels of the menu's four buttons, one set per language (EN, FR, NL, DE, KO).</summary>
        private static readonly string[][] MenuLabels =
        {
            new[] { "Play", "Shop", "Credits", "Settings" },
            new[] { "Jouer", "Magasin", "Générique", "Paramètres" },
            new[] { "Spelen", "Winkel", "Erkenning", "Instellingen" },
            new[] { "Spielen", "Geschäft", "Credits", "Einstellungen" },
            new[] { "플레이", "가게", "크레딧", "설정" },
        };

        /// <summary>
        /// Builds the main menu. The MainMenu component is made first, because every button handler
        /// and each panel below points at it. The menu then gets one button set per language, the
        /// daily reward countdown and button, three hidden panels, and the manager and music
        /// objects.
        /// </summary>
        private static void MainMenu()
        {
            // Coin and gem wallets, no star wallet.
            Common c = Shared(coins: true, gems: true, stars: false);
            GameObject canvas = c.canvas;

            GameObject menuObject = Build.Rect("MainMenu", canvas);
            MainMenu menu = Build.Add<MainMenu>(menuObject);

            // One set of buttons per language; MainMenu shows the one of the chosen language.
            string[] codes = { "EN", "FR", "NL", "DE", "KO" };
            // codes, the rows of MenuLabels and these sets share one index: l 1 builds "ButtonsFR"
            // with the labels of row 1.
            GameObject[] sets = new GameObject[codes.Length];
            for (int l = 0; l < codes.Length; l++)
            {
                sets[l] = Build.Rect("Buttons" + codes[l], menuObject);
                // Columns 0 to 3 of a label row are play, shop, credits and settings in that
                // order. Every set calls the same four MainMenu handlers, so the sets differ only
                // in their labels.
                Build.Button("PlayButton", sets[l], menu.onPlayClick, MenuLabels[l][0]);
                Build.Button("ShopButton", sets[l], menu.onShopClick, MenuLabels[l][1]);
                Build.Button("CreditsButton", sets[l], menu.onCreditsClick, MenuLabels[l][2]);
                Build.Button("SettingsButton", sets[l], menu.onSettingsClick, MenuLabels[l][3]);
            }
            // The index-to-field mapping is fixed, so reordering codes or MenuLabels would hand a
            // set to the wrong language field.
            menu.buttonsEN = sets[0];
            menu.buttonsFR = sets[1];
            menu.buttonsNL = sets[2];
            menu.buttonsDE = sets[3];
            menu.buttonsKO = sets[4];

            // Daily reward: the countdown while it waits, the button once it is there.
            GameObject waiting = Build.Rect("DailyRewardWaiting", menuObject);
            // The waiting object holds the two countdown texts, one plain and one Korean.
            menu.dailyRewardInact = waiting;
            menu.countdown = Build.Ui("Countdown", waiting);
            menu.countdownKorean = Build.Ui("CountdownKorean", waiting);
            // The reward button starts hidden (false) and has no label; its texts are children
            // added next.
            GameObject ready = Build.Button("DailyRewardButton", menuObject, menu.onDailyRewardClick, null, false).gameObject;
            menu.dailyRewardAct = ready;
            menu.dailyRewardText = Build.Ui("DailyRewardText", ready);
            // Only the Korean text gets a baked string here; the plain one is given none.
            menu.dailyRewardTextKorean = Build.Ui("DailyRewardTextKorean", ready, "매일 상");

            // DailyCheck is a separate root object; its time server address comes from Config, not
            // from the scene.
            DailyCheck dailyCheck = Build.Add<DailyCheck>(Build.Obj("DailyCheck"));
            dailyCheck.timeServerUrl = Config.TimeServerUrl;

            // Each builder stores its panel into menu; SettingsPanel also takes the GameManager
            // from Shared for its mixer and reset button.
            DailyRewardPanel(canvas, menu);
            SettingsPanel(canvas, menu, c.gameManager);
            CreditsPanel(canvas, menu);

            // Lock, star and purchase scripts each get their own root object; ItemLocks is also in
            // the item select scenes, and IAP is also in Shop.
            Build.Add<LevelLocks>(Build.Obj("LevelLocks"));
            Build.Add<ItemLocks>(Build.Obj("ItemLocks"));
            Build.Add<ItemStars>(Build.Obj("ItemStars"));
            Build.Add<IAP>(Build.Obj("IAP"));

            // The music object has its own AudioSource, apart from the two on AudioManager.
            GameObject music = Build.Obj("BackgroundMusic");
            Build.Add<AudioSource>(music);
            Build.Add<BackgroundMusic>(music);
        }

        /// <summary>The three chests and, once one is open, the rewards panel with the double-it ad.</summary>
        private static void DailyRewardPanel(GameObject canvas, MainMenu menu)
        {
            // DailyReward sits on its own root object and reaches the UI only through the fields
            // set below.
            DailyReward reward = Build.Add<DailyReward>(Build.Obj("DailyReward"));

            // One hidden panel is stored in both menu and reward, so both scripts refer to the
            // same object.
            GameObject chests = Build.Panel("RewardChests", canvas, false);
            menu.rewardChests = chests;
            reward.dailyChests = chests;

            // Chest skeleton with three animations and, unlike the item skeletons, no skin list.
            SkeletonDataAsset chestData = Build.Skeleton("Chest", new[] { "Idle", "Opening", "Opened Idle" });
            // Handlers are indexed like the chests: chest 2's button calls onChest2Click.
            UnityEngine.Events.UnityAction[] picks = { reward.onChest0Click, reward.onChest1Click, reward.onChest2Click };
            SkeletonAnimation[] animations = new SkeletonAnimation[3];
            Button[] buttons = new Button[3];
            for (int i = 0; i < 3; i++)
            {
                buttons[i] = Build.Button("Chest" + i + "Button", chests, picks[i]);
                // Chests are centred: i 0, 1 and 2 sit at x −320, 0 and 320.
                buttons[i].transform.localPosition = new Vector3((i - 1) * 320f, 0f, 0f);
                GameObject chest = Build.Obj("Chest" + i, buttons[i].gameObject);
                // Each chest is a SkeletonAnimation, not a SkeletonGraphic, on a child of its
                // button, and all three share one data asset.
                animations[i] = Build.Add<SkeletonAnimation>(chest);
                animations[i].skeletonDataAsset = chestData;
            }
            // The arrays serve only the loop; DailyReward takes three separate fields per kind.
            reward.chest0Animation = animations[0];
            reward.chest1Animation = animations[1];
            reward.chest2Animation = animations[2];
            reward.chest0Button = buttons[0];
            reward.chest1Button = buttons[1];
            reward.chest2Button = buttons[2];

            // The rewards panel is a hidden child of the chest panel, so it can appear only while
            // the chest panel is active.
            GameObject rewards = Build.Panel("DailyRewardsPanel", chests, false);
            reward.rewardsPanel = rewards;
            SkeletonGraphic blackboard = Build.Add<SkeletonGraphic>(Build.Rect("Blackboard", rewards));
            // One skin per language, in the same EN, FR, NL, DE, KO order as the menu's codes.
            blackboard.skeletonDataAsset = Build.Skeleton("Blackboard", new[] { "Idle" },
                new[] { "DoubleEN", "DoubleFR", "DoubleNL", "DoubleDE", "DoubleKO" });
            reward.blackboard = blackboard;
            // The coin and gem rewards both start hidden; each has an icon and an amount text.
            reward.coinRewardDis = Build.Rect("CoinReward", rewards, false);
            Build.Picture("CoinRewardIcon", reward.coinRewardDis);
            reward.coinAmountDis = Build.Ui("CoinRewardAmount", reward.coinRewardDis);
            reward.gemRewardDis = Build.Rect("GemReward", rewards, false);
            Build.Picture("GemRewardIcon", reward.gemRewardDis);
            reward.gemAmountDis = Build.Ui("GemRewardAmount", reward.gemRewardDis);

            // The ad button wires its own click (DoubleDailyAdButton.Start).
            Button adButton = Build.Button("DoubleRewardButton", rewards, null);
            // DoubleDailyAdButton is handed this DailyReward through its field.
            Build.Add<DoubleDailyAdButton>(adButton.gameObject).dailyReward = reward;
            Build.Button("RewardsBackButton", rewards, reward.onRewardsBackClick, "Back");
        }

        private static void SettingsPanel(GameObject canvas, MainMenu menu, GameManager gameManager)
        {
            // The Settings script lives on its own panel, and menu and settings store that same
            // panel.
            GameObject panel = Build.Panel("SettingsPanel", canvas, false);
            Settings settings = Build.Add<Settings>(panel);
            menu.settingUI = panel;
            settings.settingUI = panel;
            // Takes the mixer that Shared put on GameManager, so Settings and GameManager hold the
            // same AudioMixer.
            settings.masterMixer = gameManager.masterMixer;

            // Both buttons of each on/off pair call one handler, so which button was pressed is
            // not passed in; any choice rests on state inside Settings.
            settings.soundButtonOn = Build.Button("SoundOnButton", panel, settings.onSoundClick, "On").gameObject;
            settings.soundButtonOff = Build.Button("SoundOffButton", panel, settings.onSoundClick, "Off").gameObject;
            settings.musicButtonOn = Build.Button("MusicOnButton", panel, settings.onMusicClick, "On").gameObject;
            settings.musicButtonOff = Build.Button("MusicOffButton", panel, settings.onMusicClick, "Off").gameObject;
            // The plain and Korean restore buttons both call onRestoreClick; each holds its own
            // label object.
            settings.restorePurchasesButton = Build.Button("RestoreButton", panel, settings.onRestoreClick).gameObject;
            settings.restorePurchasesButtonKorean = Build.Button("RestoreButtonKorean", panel, settings.onRestoreClick).gameObject;
            settings.restore = Build.Ui("Restore", settings.restorePurchasesButton);
            settings.restoreKorean = Build.Ui("RestoreKorean", settings.restorePurchasesButtonKorean);

            // Each language button has its own handler and is labelled in its own language.
            settings.langButtonEnglish = Build.Button("EnglishButton", panel, settings.onEnglishClick, "English");
            settings.langButtonFrench = Build.Button("FrenchButton", panel, settings.onFrenchClick, "Français");
            settings.langButtonDutch = Build.Button("DutchButton", panel, settings.onDutchClick, "Nederlands");
            settings.langButtonGerman = Build.Button("GermanButton", panel, settings.onGermanClick, "Deutsch");
            settings.langButtonKorean = Build.Button("KoreanButton", panel, settings.onKoreanClick, "한국어");

            // The headings the script writes (Korean ones start hidden; the script switches them).
            settings.settings = Build.Ui("SettingsTitle", panel);
            settings.sound = Build.Ui("Sound", panel);
            settings.music = Build.Ui("Music", panel);
            settings.lang = Build.Ui("Language", panel);
            settings.version = Build.Ui("Version", panel);
            // The Korean headings start hidden (false) and get no text from the builder.
            settings.settingsKorean = Build.Ui("SettingsTitleKorean", panel, null, false);
            settings.soundKorean = Build.Ui("SoundKorean", panel, null, false);
            settings.musicKorean = Build.Ui("MusicKorean", panel, null, false);
            settings.langKorean = Build.Ui("LanguageKorean", panel, null, false);
            settings.versionKorean = Build.Ui("VersionKorean", panel, null, false);

            Build.Button("SettingsBackButton", panel, settings.onBackClick, "Back");

            // Built with no handler; the listener is added through GameManager's field right
            // after, so a click runs GameData.Reset.
            Button resetButton = Build.Button("ResetButton", panel, null, "Reset");
            gameManager.resetButton = resetButton;
            gameManager.resetButton.onClick.AddListener(GameData.Reset);
        }

        private static void CreditsPanel(GameObject canvas, MainMenu menu)
        {
            // Credits lives on its hidden panel, which is stored in both menu and credits.
            GameObject panel = Build.Panel("CreditsPanel", canvas, false);
            Credits credits = Build.Add<Credits>(panel);
            menu.creditsUI = panel;
            credits.creditsUI = panel;
            Build.Button("CreditsBackButton", panel, credits.OnBackClick, "Back");
            // Link buttons have no label and one handler each.
            Build.Button("StudioFacebookButton", panel, credits.onTorteToFacebookClick);
            Build.Button("StudioTwitterButton", panel, credits.onTorteToTwitterClick);
            Build.Button("ChrisTwitterButton", panel, credits.onChrisTwitterClick);
            Build.Button("JoshTwitterButton", panel, credits.onJoshTwitterClick);
            Build.Button("ReidTwitterButton", panel, credits.onReidTwitterClick);
            Build.Button("SarahTwitterButton", panel, credits.onSarahTwitterClick);
        }

        private static void LevelSelect()
        {
            // Only the star wallet here; Shared still builds the coin and gem pop-ups.
            Common c = Shared(coins: false, gems: false, stars: true);
            GameObject canvas = c.canvas;
            UnityEngine.UI.Button back;
            SceneControl(c, out back);
            // LevelLocks gets its own root object, as in MainMenu.
            Build.Add<LevelLocks>(Build.Obj("LevelLocks"));

            GameObject selectObject = Build.Rect("LevelSelect", canvas);
            LevelSelect select = Build.Add<LevelSelect>(selectObject);
            // LevelDisplay is a separate root object, tied to the picnic button only through the
            // lock pictures set below.
            LevelDisplay display = Build.Add<LevelDisplay>(Build.Obj("LevelDisplay"));

            // The nested holder must be created before its fields are set, or the assignments
            // below throw a NullReferenceException.
            select.levelButtons = new LevelSelect.LevelButtons();
            // Kitchen is level 0 and picnic is level 1, each with its own click handler.
            Button kitchen = Build.Button("KitchenButton", selectObject, select.OnLevel0Click);
            Button picnic = Build.Button("PicnicButton", selectObject, select.OnLevel1Click);
            select.levelButtons.Level0 = kitchen;
            select.levelButtons.Level1 = picnic;
            // The Korean texts are baked in the scene file (LevelSelect never writes them).
            select.kitchen = Build.Ui("Kitchen", kitchen.gameObject);
            select.kitchenKorean = Build.Ui("KitchenKorean", kitchen.gameObject, "부억");
            select.picnic = Build.Ui("Picnic", picnic.gameObject);
            select.picnicKorean = Build.Ui("PicnicKorean", picnic.gameObject, "피크닉");
            select.comingSoon = Build.Ui("ComingSoon", selectObject);
            select.comingSoonKorean = Build.Ui("ComingSoonKorean", selectObject, "곧 나옵니다");
            // Hands LevelSelect the plain and Korean star pop-up texts made by Shared.
            select.popUpStars = c.starPopUpText;
            select.popUpStarsKorean = c.starPopUpTextKorean;

            // Level 1's lock: LevelDisplay shows one of the three; the star cost sits on the buyable one.
            display.level1LockDis = new LevelDisplay.Level1LockDis();
            // All three pictures are hidden children of the picnic button.
            display.level1LockDis.locked = Build.Picture("Level1Locked", picnic.gameObject, false).gameObject;
            display.level1LockDis.purchasable = Build.Picture("Level1Purchasable", picnic.gameObject, false).gameObject;
            display.level1LockDis.unlocked = Build.Picture("Level1Unlocked", picnic.gameObject, false).gameObject;
            display.levelStarDis = new LevelDisplay.LevelStarDis();
            // The star cost is a child of the purchasable picture, so it shows only while that
            // picture is active.
            display.levelStarDis.level1 = Build.Ui("Level1StarCost", display.level1LockDis.purchasable);
        }

        private static void Shop()
        {
            // Coin and gem wallets, no star wallet.
            Common c = Shared(coins: true, gems: true, stars: false);
            GameObject canvas = c.canvas;
            UnityEngine.UI.Button back;
            SceneControl(c, out back);
            // IAP gets its own root object here, as in MainMenu.
            Build.Add<IAP>(Build.Obj("IAP"));

            GameObject shopObject = Build.Rect("Shop", canvas);
            Shop shop = Build.Add<Shop>(shopObject);
            // The Korean objects carry their baked text; Shop only shows or hides them.
            shop.shop = Build.Ui("ShopTitle", shopObject);
            shop.shopKO = Build.Ui("ShopTitleKO", shopObject, "가게");
            shop.lowCoins = Build.Ui("LowCoins", shopObject);
            shop.lowCoinsKO = Build.Ui("LowCoinsKO", shopObject, "돈이 부족합니까? 제가 해결해 주지요!");
            shop.bestVal = Build.Ui("BestValue", shopObject);
            shop.bestValKO = Build.Ui("BestValueKO", shopObject, "좋은 가치!");
            shop.gems = Build.Ui("Gems", shopObject);
            shop.gemsKO = Build.Ui("GemsKO", shopObject, "보석");

            // Both nested holders are created before their option fields are set.
            shop.coinPurchaseButtons = new Shop.CoinPurchaseButtons();
            // Options 0 to 2 of each currency call their matching handlers, and none has a label.
            shop.coinPurchaseButtons.option0 = Build.Button("CoinOption0", shopObject, shop.onCoinOption0Click);
            shop.coinPurchaseButtons.option1 = Build.Button("CoinOption1", shopObject, shop.onCoinOption1Click);
            shop.coinPurchaseButtons.option2 = Build.Button("CoinOption2", shopObject, shop.onCoinOption2Click);
            shop.gemPurchaseButtons = new Shop.GemPurchaseButtons();
            shop.gemPurchaseButtons.option0 = Build.Button("GemOption0", shopObject, shop.onGemOption0Click);
            shop.gemPurchaseButtons.option1 = Build.Button("GemOption1", shopObject, shop.onGemOption1Click);
            shop.gemPurchaseButtons.option2 = Build.Button("GemOption2", shopObject, shop.onGemOption2Click);
        }
    }
}
