// Scene file of the game: the item prefabs, the finger, the boundary, pickups, bumpers, tutorial,
// feedback effects and the rewards / game-over panels.
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The layer of the items (BounceDetect casts against the touched item's layer).</summary>
        public const int ItemLayer = 8;
        /// <summary>Where an item waits on its rope before the first touch.</summary>
        public static readonly Vector3 ItemStart = new Vector3(0f, 2f, 0f);

        private static void Game()
        {
            Common c = Shared(coins: true, gems: true, stars: true);
            GameObject canvas = c.canvas;
            GameManager gm = c.gameManager;
            UnityEngine.UI.Button back;
            SceneController sceneController = SceneControl(c, out back);
            back.gameObject.SetActive(false);   // the game's way back is on the game-over panel

            gm.objects = new List<GameObject>();
            for (int i = 0; i < GameData.NUM_ITEMS; i++)
                gm.objects.Add(ItemPrefab(i));
            GameObject sparkle = Build.Prefab("SparkleTrail");
            gm.sparkleTrailPrefab = Build.Particles(sparkle, 20, 1f, 0.5f, 0.5f);
            gm.score = Build.Ui("Score", canvas);

            // The rope the item hangs from until the first touch.
            GameObject rope = Build.Obj("Rope");
            rope.transform.position = ItemStart + new Vector3(0f, 2.5f, 0f);
            Build.SpriteObject(rope, "Rope", 0.1f, 4f);

            // The finger: the root follows the touch, its child is the ball that bounces items.
            GameObject finger = Build.Obj("Finger");
            finger.transform.position = new Vector3(0f, -3f, 0f);
            FingerMovement fingerMovement = Build.Add<FingerMovement>(finger);
            fingerMovement.innerCircleColour = new Color(1f, 1f, 1f, 0.5f);
            GameObject ball = Build.Obj("FingerBall", finger);
            ball.tag = "Player";
            Build.SpriteObject(ball, "FingerCircle", 0.6f, 0.6f);
            CircleCollider2D ballCollider = Build.Add<CircleCollider2D>(ball);
            ballCollider.isTrigger = true;
            ballCollider.radius = 0.3f;
            Build.Add<BounceDetect>(ball);
            fingerMovement.fingerObject = ball;

            // The video tutorial panel starts hidden; TutorialVideo shows it until the tutorial is seen.
            GameObject videoPanel = Build.Panel("TutorialVideoPanel", canvas, false);
            GameObject video = Build.Rect("TutorialVideo", videoPanel);
            Build.Add<UnityEngine.Video.VideoPlayer>(video);
            TutorialVideo tutorialVideo = Build.Add<TutorialVideo>(Build.Obj("TutorialVideoController"));
            tutorialVideo.tutorial = videoPanel;
            tutorialVideo.video = video;
            Build.Button("TutorialVideoOK", videoPanel, tutorialVideo.OnConfirmClick, "OK");

            TouchDetect touch = Build.Add<TouchDetect>(Build.Obj("TouchDetect"));
            touch.finger = finger;
            touch.rope = rope;
            touch.tutorial = videoPanel;
            Filler.LeaveEmpty(touch, "item");   // set at run time from GameManager.currentObject

            GameObject instruction = Build.Ui("Instructions", canvas);
            Tutorial tutorial = Build.Add<Tutorial>(Build.Obj("Tutorial"));
            tutorial.finger = fingerMovement;
            tutorial.instructionText = instruction.GetComponent<TMPro.TextMeshProUGUI>();
            TutorialText tutorialText = Build.Add<TutorialText>(Build.Obj("TutorialText"));
            tutorialText.tutorial = instruction;
            // The Korean text is baked in (TutorialText only switches to it).
            tutorialText.tutorialKorean = Build.Ui("InstructionsKorean", canvas, "튀어 오르도록 누른 상태애서 움직이세요");

            Pickups();
            BumperPair();

            GameObject flash = Build.Obj("WhiteFlash");
            SpriteRenderer flashRenderer = Build.SpriteObject(flash, "WhiteFlash", 5.625f, 10f);
            flashRenderer.color = new Color(1f, 1f, 1f, 0f);
            Juice juice = Build.Add<Juice>(Build.Obj("Juice"));
            juice.whiteFlash = flashRenderer;
            juice.lerpSpeed = 5f;
            juice.floatHeightAmount = 1f;
            juice.coinImage = Build.Picture("RisingCoin", canvas, false).gameObject;
            juice.praiseMessage = Build.Ui("Praise", canvas, null, false);
            juice.praiseMessageKorean = Build.Ui("PraiseKorean", canvas, null, false);

            // After a death: the rewards panel (revive, double coins, skip), then the game-over panel.
            GameObject gameOver = Build.Panel("GameOverPanel", canvas, false);
            Facebook.Unity.Example.GameOverPanel gameOverPanel = Build.Add<Facebook.Unity.Example.GameOverPanel>(gameOver);
            gameOverPanel.gameOverText = Build.Ui("GameOverText", gameOver);
            gameOverPanel.highscoreText = Build.Ui("HighscoreText", gameOver);
            gameOverPanel.coinsText = Build.Ui("RunCoins", gameOver);
            juice.gameOverPanelScore = Build.Ui("FinalScore", gameOver);
            Build.Button("GameOverBackButton", gameOver, sceneController.OnBackClick, "Back");

            GameObject rewardsObject = Build.Panel("RewardsPanel", canvas, false);
            RewardsPanel rewards = Build.Add<RewardsPanel>(rewardsObject);
            rewards.rewardsPanel = rewardsObject;
            rewards.gameOverPanel = gameOver;
            rewards.reviveButton = Build.Button("ReviveButton", rewardsObject, rewards.OnReviveClick, "Revive");
            Button boost = Build.Button("CoinBoostButton", rewardsObject, null, "Double coins");
            Build.Add<CoinBoostAdButton>(boost.gameObject).gameOverPanel = gameOverPanel;
            rewards.coinBoostButton = boost;
            Build.Button("SkipButton", rewardsObject, rewards.SkipTimer, "Skip");

            GameObject dailyGameOver = Build.Panel("DailyGameOverPanel", canvas, false);

            // The play area: items leaving it die. Tall upwards so launched items come back down.
            GameObject boundaryObject = Build.Obj("GameBoundary");
            boundaryObject.transform.position = new Vector3(0f, 17f, 0f);
            BoxCollider2D box = Build.Add<BoxCollider2D>(boundaryObject);
            box.isTrigger = true;
            box.size = new Vector2(8f, 46f);
            GameBoundary boundary = Build.Add<GameBoundary>(boundaryObject);
            boundary.gameOverPanel = gameOver;
            boundary.dailyGameOverPanel = dailyGameOver;
            boundary.rewardsPanel = rewards;

            Build.Add<ItemStars>(Build.Obj("ItemStars"));
            Stars(canvas);
        }

        /// <summary>
        /// Item i's prefab at the start position: a body with a collider, a skeleton, ItemController
        /// and a trail; multi-piece items are an "ItemHolder" whose pieces are such bodies; the
        /// watermelon and the bananas split in two when the finger touches them.
        /// </summary>
        private static GameObject ItemPrefab(int i)
        {
            string name = ItemNames[i];
            GameObject root = Build.Prefab(name);
            root.transform.position = ItemStart;
            root.layer = ItemLayer;
            SkeletonDataAsset data = Build.Skeleton(name, new[] { "Idle", "Large Bounce" }, SkinNames);
            string[] pieces;
            if (ItemPieces.TryGetValue(i, out pieces))
            {
                root.tag = "ItemHolder";
                for (int p = 0; p < pieces.Length; p++)
                {
                    GameObject piece = Build.Obj(pieces[p], root);
                    piece.transform.localPosition = new Vector3(p == 0 ? -0.3f : 0.3f, 0f, 0f);
                    ItemBody(piece, data, 0.35f);
                }
                return root;
            }
            ItemBody(root, data, 0.5f);
            if (i == 15 || i == 19)
            {
                ItemSplit split = Build.Add<ItemSplit>(root);
                split.melon = i == 15;
                split.banana = i == 19;
                split.components = new List<GameObject>();
                for (int p = 0; p < 2; p++)
                {
                    GameObject piece = Build.Prefab(name + "Piece" + p);
                    piece.layer = ItemLayer;
                    ItemBody(piece, data, 0.35f);
                    split.components.Add(piece);
                }
            }
            return root;
        }

        /// <summary>What makes an object a bounceable item.</summary>
        private static void ItemBody(GameObject go, SkeletonDataAsset data, float radius)
        {
            go.tag = "Item";
            go.layer = ItemLayer;
            Rigidbody2D body = Build.Add<Rigidbody2D>(go);
            // Heavy enough that BounceDetect's impulses (300 + 75 per unit of falling speed) settle
            // at about 12 units/s, with gravity strong enough to bring that back in the screen.
            body.mass = 100f;
            body.gravityScale = 2.5f;
            body.sharedMaterial = new PhysicsMaterial2D("Item") { bounciness = 0.3f };
            Build.Add<CircleCollider2D>(go).radius = radius;
            Build.Add<SkeletonAnimation>(go).skeletonDataAsset = data;
            Build.Add<ItemController>(go);
            GameObject trail = Build.Obj("Trail", go);
            Build.Add<TrailRenderer>(trail).widthMultiplier = 0.5f;
        }

        /// <summary>ItemSpawning and its coin, bumper and gem pickups.</summary>
        private static void Pickups()
        {
            ItemSpawning spawning = Build.Add<ItemSpawning>(Build.Obj("ItemSpawning"));

            GameObject coin = Pickup("Coin", 0.3f);
            GameObject coinParticles = Build.Prefab("CoinParticles");
            Build.Particles(coinParticles, 10, 0.8f, 1f, 0.3f);
            Build.Add<AttractParticles>(coinParticles);
            Build.Add<CoinCollect>(coin).pickupParticles = coinParticles;
            spawning.collectableCoin = coin;

            GameObject bumper = Pickup("BumperPickup", 0.3f);
            GameObject bumperParticles = Build.Prefab("BumperParticles");
            Build.Particles(bumperParticles, 10, 0.8f, 2f, 0.3f);
            Build.Add<BumpersCollect>(bumper).pickupParticles = bumperParticles;
            spawning.collectableBumper = bumper;

            GameObject gem = Pickup("Gem", 0.3f);
            GameObject gemParticles = Build.Prefab("GemParticles");
            Build.Particles(gemParticles, 10, 0.8f, 2f, 0.3f);
            Build.Add<GemCollect>(gem).pickupParticles = gemParticles;
            spawning.collectableGem = gem;
        }

        private static GameObject Pickup(string name, float radius)
        {
            GameObject go = Build.Prefab(name);
            Build.SpriteObject(go, name, radius * 2f, radius * 2f);
            CircleCollider2D trigger = Build.Add<CircleCollider2D>(go);
            trigger.isTrigger = true;
            trigger.radius = radius;
            return go;
        }

        /// <summary>The two edge bumpers, hidden until a bumper pickup is collected.</summary>
        private static void BumperPair()
        {
            Bumpers bumpers = Build.Add<Bumpers>(Build.Obj("Bumpers"));
            bumpers.bumperLeft = Bumper("BumperLeft");
            bumpers.bumperRight = Bumper("BumperRight");
        }

        private static GameObject Bumper(string name)
        {
            GameObject go = Build.Obj(name, (Transform)null, false);
            Build.SpriteObject(go, "Bumper", 0.5f, 10f);
            Build.Add<BoxCollider2D>(go).size = new Vector2(0.5f, 10f);
            Build.Add<BumperCollide>(go);
            return go;
        }
    }
}
