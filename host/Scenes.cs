// The scene files: one builder per scene, in build order, making the objects, components, inspector
// values, prefabs and placeholder art each scene's scripts read. This file has the registration and
// the pieces every scene shares; the scenes themselves are in MenuScenes, ItemSelectScene, GameScene.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>Registers the six builders in build order.</summary>
        public static void Register()
        {
            EngineLoop.AddScene("MainMenu", () => Build.Scene(MainMenu));
            EngineLoop.AddScene("LevelSelect", () => Build.Scene(LevelSelect));
            EngineLoop.AddScene("ItemSelect_0", () => Build.Scene(() => ItemSelect(0)));
            EngineLoop.AddScene("ItemSelect_1", () => Build.Scene(() => ItemSelect(10)));
            EngineLoop.AddScene("Shop", () => Build.Scene(Shop));
            EngineLoop.AddScene("Game", () => Build.Scene(Game));
        }

        /// <summary>The item keys, by global index (as in Languages' title texts).</summary>
        internal static readonly string[] ItemNames =
        {
            "Toaster", "Blender", "Fridge", "Steamer", "Spatula", "Kettle", "Frypan", "Teacup", "SaltAndPepper", "Plates",
            "Sandwich", "Wine", "Ball", "Basket", "Jug", "Watermelon", "Cookies", "Pie", "Salad", "Bananas",
        };

        /// <summary>Items made of several pieces (an "ItemHolder"), with their pieces' names.</summary>
        internal static readonly Dictionary<int, string[]> ItemPieces = new Dictionary<int, string[]>
        {
            { 8, new[] { "Salt", "Pepper" } },
            { 9, new[] { "Plate0", "Plate1" } },
            { 16, new[] { "Cookie0", "Cookie1" } },
            { 18, new[] { "Bowl", "Lettuce" } },
        };

        internal static readonly string[] SkinNames = { "Default", "Gold", "Night", "Tester" };

        /// <summary>What the builders of one scene share.</summary>
        internal sealed class Common
        {
            public GameObject canvas;
            public GameManager gameManager;
            public PopUps popUps;
            public GameObject coinPopUpText, coinPopUpTextKorean, starPopUpText, starPopUpTextKorean;
        }

        /// <summary>
        /// In every scene: GameManager, AudioManager, TimeManager, Languages, Analytics, the UI canvas,
        /// the pop-ups and the wallets the scene shows.
        /// </summary>
        internal static Common Shared(bool coins, bool gems, bool stars)
        {
            Common c = new Common();

            GameManager gm = Build.Add<GameManager>(Build.Obj("GameManager"));
            gm.masterMixer = new AudioMixer();
            gm.itemsNum = GameData.NUM_ITEMS;
            gm.previousRunScores = new List<int> { 0, 0, 0, 0, 0 };
            gm.bgs = new List<GameObject> { Background("KitchenBackground"), Background("PicnicBackground") };
            gm.goldTrailStartColour = new Color(1f, 0.84f, 0f, 1f);
            gm.goldTrailEndColour = new Color(1f, 0.84f, 0f, 0f);
            c.gameManager = gm;
            // Set at run time (the spawned item and background): None in the scene file.
            Filler.LeaveEmpty(gm, "currentObject");
            Filler.LeaveEmpty(gm, "currentBG");

            AudioManagerObject();
            Build.Add<TimeManager>(Build.Obj("TimeManager"));
            Build.Add<Languages>(Build.Obj("Languages"));
            Build.Add<Analytics>(Build.Obj("Analytics"));

            c.canvas = Build.Rect("Canvas", (Transform)null);

            if (coins)
            {
                GameObject wallet = Build.Rect("CoinWallet", c.canvas);
                CoinCurrency coinCurrency = Build.Add<CoinCurrency>(wallet);
                coinCurrency.coinIcon = Build.Picture("CoinIcon", wallet).transform;
                coinCurrency.coinText = Build.Text("CoinText", wallet);
            }
            if (gems)
            {
                GameObject wallet = Build.Rect("GemWallet", c.canvas);
                Build.Add<GemCurrency>(wallet).gemText = Build.Text("GemText", wallet);
            }
            if (stars)
            {
                GameObject wallet = Build.Rect("StarWallet", c.canvas);
                Build.Add<StarCurrency>(wallet).starText = Build.Text("StarText", wallet);
            }

            GameObject popUpsObject = Build.Rect("PopUps", c.canvas);
            PopUps popUps = Build.Add<PopUps>(popUpsObject);
            popUps.CoinPopUp = PopUp(popUps, "CoinPopUp", "You don't have enough coins!", "돈이 모자라요!", true, out c.coinPopUpText, out c.coinPopUpTextKorean);
            popUps.StarPopUp = PopUp(popUps, "StarPopUp", "You don't have enough stars!", "별이 모자라요!", false, out c.starPopUpText, out c.starPopUpTextKorean);
            GameObject unused;
            popUps.GemPopUp = PopUp(popUps, "GemPopUp", "You don't have enough gems!", null, true, out unused, out unused);
            c.popUps = popUps;
            return c;
        }

        /// <summary>A hidden pop-up panel: its message (and the Korean one the scripts only show), OK, and a way to the shop.</summary>
        private static GameObject PopUp(PopUps popUps, string name, string message, string korean, bool toShop, out GameObject text, out GameObject textKorean)
        {
            GameObject panel = Build.Panel(name, popUps.gameObject, false);
            text = Build.Ui(name + "Text", panel, message);
            textKorean = Build.Ui(name + "TextKorean", panel, korean, false);
            Build.Button(name + "OK", panel, popUps.OnTickClick, "OK");
            if (toShop)
                Build.Button(name + "Shop", panel, popUps.OnContShopClick, "Shop");
            return panel;
        }

        /// <summary>Sound effects and music, with one placeholder clip each.</summary>
        private static void AudioManagerObject()
        {
            GameObject go = Build.Obj("AudioManager");
            AudioManager am = Build.Add<AudioManager>(go);
            am.sfxSource = Build.Add<AudioSource>(go);
            am.musicSource = Build.Add<AudioSource>(go);
            am.buttonClick = Build.Clip("ButtonClick");
            am.bumperBounce = Build.Clip("BumperBounce");
            am.bumperCollect = Build.Clip("BumperCollect");
            am.deathSound = Build.Clip("Death");
            am.coinCollect = Build.Clip("CoinCollect");
            am.itemPurchase = Build.Clip("ItemPurchase");
            am.bounceSounds = new AudioClip[GameData.NUM_ITEMS];
            for (int i = 0; i < am.bounceSounds.Length; i++)
                am.bounceSounds[i] = Build.Clip("Bounce" + ItemNames[i]);
            am.music = new[] { Build.Clip("GameMusic"), Build.Clip("MenuMusic") };
        }

        /// <summary>A level background prefab: one sprite the size of the screen.</summary>
        private static GameObject Background(string name)
        {
            GameObject bg = Build.Prefab(name);
            Build.SpriteObject(bg, name, 5.625f, 10f);
            return bg;
        }

        /// <summary>The back button, going where SceneController says.</summary>
        internal static SceneController SceneControl(Common c, out UnityEngine.UI.Button back)
        {
            SceneController controller = Build.Add<SceneController>(Build.Obj("SceneController"));
            controller.starPopUp = c.popUps.StarPopUp;
            back = Build.Button("BackButton", c.canvas, controller.OnBackClick, "Back");
            return controller;
        }

        /// <summary>Three stars, each with an empty and a filled picture.</summary>
        internal static StarDisplay Stars(GameObject parent)
        {
            GameObject go = Build.Rect("StarDisplay", parent);
            StarDisplay display = Build.Add<StarDisplay>(go);
            for (int i = 0; i < GameData.MAX_STARS; i++)
            {
                GameObject star = Build.Rect("Star" + i, go);
                Build.Picture("Empty", star);
                Build.Picture("Filled", star, false);
            }
            return display;
        }
    }
}
