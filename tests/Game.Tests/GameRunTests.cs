// A game run in the host's Game scene: start, tutorial, bounces, falls, pickups, pieces, flash.
using System;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Plays runs in the Game scene, either through the menus (Play) or by loading build index 5
    /// directly with Random seeded to 7 (Direct). Press turns a world point into the screen pixels
    /// the "press" and "move" commands take, and WaitFor polls a condition in 0.01 s steps. The
    /// tests cover the frozen start and the first drop, the tutorial's hold timer and its resets,
    /// bounces that score and pay coins, the respawn after a fall at score zero, pickups (coins,
    /// bumpers, gems), spawn timing from the recent average, items that split in two, the end of a
    /// run when the last piece leaves, the praise text and the white flash. Find searches by name
    /// among all transforms, inactive ones included, so hidden objects such as the rewards panel
    /// can still be checked.
    /// </summary>
    public class GameRunTests
    {
        static GameManager GM => GameManager.instance;
        static GameObject Item => GM.currentObject;
        static Rigidbody2D Body(GameObject go) => go.GetComponent<Rigidbody2D>();
        static AudioManager Audio => AudioManager.instance;
        static GameObject Find(string name) =>
            UnityEngine.Object.FindObjectsOfType<Transform>(true).FirstOrDefault(x => x.name == name)?.gameObject;
        /// <summary>
        /// A run counts as ended once the rewards panel is active.
        /// </summary>
        static bool Ended => Find("RewardsPanel").activeSelf;

        /// <summary>Menu → level → item, as a player goes.</summary>
        static void Play(GameFixture game, int level, int item, bool tutorial)
        {
            game.Start(0);
            game.Run("click MainMenu.onPlayClick");
            game.Run("click LevelSelect.OnLevel" + level + "Click");
            // Set after level select but before the item click, so the item click already sees the
            // chosen tutorial state.
            GameData.showTutorial = tutorial;
            game.Run("click ItemSelect1.OnItemClick " + item);
            if (tutorial)
                Assert.StartsWith("clicked", game.Run("click TutorialVideo.OnConfirmClick"));
        }

        /// <summary>The Game scene at once, tutorial seen; seeded so pickups land alike.</summary>
        static void Direct(GameFixture game, int item)
        {
            UnityEngine.Random.InitState(7);
            GameData.selectedItem = item;
            GameData.showTutorial = false;
            game.Start(5);
        }

        /// <summary>Presses (or moves the finger) at a world point.</summary>
        static void Press(GameFixture game, float x, float y, string verb = "press")
        {
            // World x and y are scaled by 192 around (540, 960): world (2, -3) becomes screen
            // (924, 384). Invariant formatting keeps the decimal point a "." whatever the culture.
            game.Run(FormattableString.Invariant($"{verb} {540 + x * 192} {960 + y * 192}"));
        }

        static void WaitFor(GameFixture game, Func<bool> done, float seconds)
        {
            // Polls up to seconds × 60 times (120 for 2 s), then waits once more before the final
            // check.
            for (int i = 0; i < seconds * 60 && !done(); i++)
                game.Run("wait 0.01");
            game.Run("wait 0.01");
            Assert.True(done());
        }

        [Fact]
        public void StartShowsTheItemFrozenUnderTheRopeAndTheFirstPressDropsIt()
        {
            // Only entry 10 of the saved item data differs from the rest; the asserts below show
            // what it selects.
            string items = string.Join(",", Enumerable.Range(0, 20).Select(i => i == 10 ? "211:0" : "000:0"));
            using (var game = new GameFixture("{\"strings\":{\"ItemData\":\"" + items + "\",\"LvlData\":\"22\"}}"))
            {
                Play(game, 1, 10, false);
                game.Run("wait 1");
                Assert.Equal("Sandwich(Clone)", Item.name);
                Assert.Equal("Gold", Item.GetComponent<SkeletonAnimation>().Skeleton.Skin.Name);
                Assert.Equal(GM.goldTrailStartColour, Item.GetComponentInChildren<TrailRenderer>().startColor);
                Assert.NotNull(Item.GetComponentInChildren<ParticleSystem>());
                // Before the first press the item hangs frozen near y = 2 (checked to one decimal)
                // with physics off and the rope shown.
                Assert.Equal(2f, Item.transform.position.y, 1);
                Assert.False(Body(Item).simulated);
                Assert.True(Find("Rope").activeSelf);
                Assert.Contains("Score: 0", game.Run("show"));
                Assert.Same(Audio.music[0], Audio.musicSource.clip);
                Assert.True(Audio.musicSource.isPlaying);
                Assert.Equal("PicnicBackground(Clone)", GM.currentBG.name);
                Assert.False(ItemSpawning.instance.coinSpawnAllowed);

                Press(game, 2f, -3f);
                // The first press turns coin spawning on and places a coin at once.
                Assert.True(ItemSpawning.instance.coinSpawnAllowed);
                Assert.NotNull(Find("Coin(Clone)"));
                game.Run("wait 0.2");
                // Within 0.2 s the rope is gone and the item has started to fall.
                Assert.False(Find("Rope").activeSelf);
                Assert.True(Item.transform.position.y < 1.8f);
            }
        }

        [Fact]
        public void TutorialFinishesAfterTwoSecondsHeldWithoutScoring()
        {
            using (var game = new GameFixture())
            {
                Play(game, 0, 0, true);
                Assert.True(GM.inTutorial);
                // The press at y = -2.4 is right under the item, so it keeps bouncing.
                Press(game, 0f, -2.4f);
                game.Run("wait 1.5");
                Assert.True(GM.inTutorial);
                // The hold takes 2 s to finish, so 1.5 s held gives 1.5 / 2 = 0.75, inside the
                // checked range.
                Assert.InRange(Tutorial.instance.CompletionAmount, 0.7f, 0.8f);
                Assert.True(Item.transform.position.y > 0f);   // bounced
                // No points are scored and no coins spawn while the tutorial runs.
                Assert.Equal(0, GM.newScore);
                Assert.False(ItemSpawning.instance.coinSpawnAllowed);
                game.Run("wait 0.6");
                Assert.False(GM.inTutorial);
                Assert.False(GameData.showTutorial);
                Assert.True(ItemSpawning.instance.coinSpawnAllowed);
            }
        }

        [Fact]
        public void TutorialResetsWhenTheFingerLiftsOrTheItemIsLost()
        {
            using (var game = new GameFixture())
            {
                Play(game, 0, 0, true);
                var text = Tutorial.instance.instructionText;
                Press(game, 0f, -2.4f);
                game.Run("wait 0.5");
                game.Run("release");
                game.Run("wait 0.3");
                // Lifting the finger resets the progress, flashes the text red and hangs the item
                // back under the rope.
                Assert.Equal(0f, Tutorial.instance.CompletionAmount);
                Assert.True(text.color.r > 0.9f && text.color.g < 0.1f);   // flashed red
                Assert.Equal(2f, Item.transform.position.y, 1);
                Assert.False(Body(Item).simulated);
                Assert.True(Find("Rope").activeSelf);
                game.Run("wait 1.5");
                // About 1.5 s later the text has turned back to green.
                Assert.True(text.color.g > 0.9f);

                Press(game, -2f, -2.4f);   // beside the item: it falls past the finger
                game.Run("wait 1.2");
                // Losing the item resets the tutorial in the same way.
                Assert.Equal(0f, Tutorial.instance.CompletionAmount);
                Assert.False(Body(Item).simulated);
                Assert.True(Find("Rope").activeSelf);
            }
        }

        [Theory]
        [InlineData(1, "Instructions: Maintenez enfoncé et bougez pour rebondir!")]
        [InlineData(4, "InstructionsKorean: 튀어 오르도록 누른 상태애서 움직이세요")]
        public void TutorialTextIsInTheChosenLanguage(int lang, string shown)
        {
            using (var game = new GameFixture("{\"ints\":{\"LangNum\":" + lang + "}}"))
            {
                game.Start(5);
                string screen = game.Run("show");
                Assert.Contains(shown, screen);
                // Both "Instructions" and "InstructionsKorean" start with "Instructions", so this
                // checks that only one language's line is shown.
                Assert.Single(screen.Split('\n'), l => l.StartsWith("Instructions"));

                GameData.showTutorial = false;   // seen: the instructions fade out
                game.Start(5);
                Assert.DoesNotContain("Instructions", game.Run("show"));
            }
        }

        [Fact]
        public void TutorialVideoConfirmHidesTheVideo()
        {
            using (var game = new GameFixture())
            {
                // GameFixture sets showTutorial to true, so the video panel is up at start.
                game.Start(5);   // the tutorial not seen yet
                Assert.True(Find("TutorialVideoPanel").activeSelf);
                game.Run("click TutorialVideo.OnConfirmClick");
                Assert.False(Find("TutorialVideoPanel").activeSelf);
                Assert.False(GameData.showTutorial);
            }
        }

        [Fact]
        public void FingerBouncesTheItemUpWithSpinScoringAndPaying()
        {
            // A CoinBoost of 2 makes each scoring bounce pay 2 coins, checked below against the
            // coin text.
            using (var game = new GameFixture("{\"ints\":{\"CoinBoost\":2}}"))
            {
                Direct(game, 0);
                Press(game, 1f, -2.4f);
                Press(game, 0.3f, -2.4f, "move");
                // The finger follows the move to x = 0.3, so the item strikes it right of its
                // centre.
                Assert.Equal(0.3f, Find("Finger").transform.position.x, 3);
                var text = CoinCurrency.instance.coinText;
                string before = text.text;
                WaitFor(game, () => GM.newScore == 1, 2f);
                Assert.Equal((int.Parse(before) + 2).ToString(), text.text);
                Assert.True(Body(Item).velocity.y > 5f);
                Assert.True(Body(Item).angularVelocity > 10f);   // hit right of centre: turns left
                // The coin icon pops larger when coins are paid.
                Assert.True(CoinCurrency.instance.coinIcon.localScale.x > 1f);
                Assert.Contains("Score: 1", game.Run("show"));
                // Played is the list of clips the SFX source has played.
                Assert.Contains(Audio.bounceSounds[0], Audio.sfxSource.Played);
            }
        }

        [Fact]
        public void FirstFallAtScoreZeroRespawnsTheItem()
        {
            using (var game = new GameFixture())
            {
                Direct(game, 0);
                GameObject first = Item;
                // The press at x = -2 is beside the item, so the item falls past the finger.
                Press(game, -2f, -2.4f);
                game.Run("wait 0.6");
                SkeletonAnimation face = first.GetComponent<SkeletonAnimation>();
                Assert.True(Body(first).velocity.y < -3.5f);
                // A fast fall plays "Large Bounce", and the next frame does not replace it.
                Assert.Equal("Large Bounce", face.AnimationName);
                game.Run("wait 0.01");
                Assert.Equal("Large Bounce", face.AnimationName);   // kept while it falls fast
                game.Run("wait 0.59");
                // About 1.2 s after the press a new item hangs under the rope, and the run goes on
                // because the score is still zero.
                Assert.NotSame(first, Item);
                Assert.Equal(2f, Item.transform.position.y, 1);
                Assert.False(Body(Item).simulated);
                Assert.True(Find("Rope").activeSelf);
                game.Run("wait 1");
                Assert.False(Ended);
                game.Run("release");
                // Releasing and pressing again drops the new item.
                Press(game, -2f, -2.4f);
                Assert.True(Body(Item).simulated);
            }
        }

        [Fact]
        public void PickupsPayCoinsGemsAndBumpers()
        {
            using (var game = new GameFixture())
            {
                Direct(game, 0);
                // A press at (-2, -4), screen (156, 192), leaves the item free to fall without
                // bouncing.
                Press(game, -2f, -4f);
                var coinText = CoinCurrency.instance.coinText;
                Find("Coin(Clone)").transform.position = Item.transform.position;
                game.Run("wait 0.05");
                Assert.Equal(1, GameData.coinWallet);
                // The wallet rises at once, but the coin text waits until the coin particles
                // arrive.
                Assert.Equal("0", coinText.text);   // the particles are still flying
                Assert.NotNull(Find("CoinParticles(Clone)"));
                game.Run("wait 1");
                Assert.Equal("1", coinText.text);

                WaitFor(game, () => Find("BumperPickup(Clone)") != null, 10f);
                game.Run("release");
                Press(game, -2f, -4f);
                Find("BumperPickup(Clone)").transform.position = Item.transform.position;
                game.Run("wait 0.6");
                GameObject left = Find("BumperLeft");
                Assert.True(left.activeSelf && Find("BumperRight").activeSelf);
                // Checked to 3 decimals.
                Assert.Equal(-2.5625f, left.transform.position.x, 3);
                Item.transform.position = new Vector3(-2.4f, 0f, 0f);
                game.Run("wait 0.05");
                // Touching the left bumper and moving away uses it up; 0.6 s later it is gone.
                Item.transform.position = new Vector3(0f, 0f, 0f);
                game.Run("wait 0.6");
                Assert.False(left.activeSelf);

                WaitFor(game, () => Find("Gem(Clone)") != null, 20f);
                SpriteRenderer gem = Find("Gem(Clone)").GetComponent<SpriteRenderer>();
                game.Run("wait 2.5");
                Assert.InRange(gem.color.a, 0.35f, 0.6f);   // pulsing
                game.Run("wait 2.1");
                // Unity's == treats a destroyed object as null, so this passes once the gem has
                // faded out and been destroyed.
                Assert.True(gem == null);                    // faded away
                WaitFor(game, () => Find("Gem(Clone)") != null, 20f);
                game.Run("release");
                Press(game, -2f, -4f);
                // Moving the second gem onto the item collects it and adds to the gem wallet.
                Find("Gem(Clone)").transform.position = Item.transform.position;
                game.Run("wait 0.05");
                Assert.Equal(1, GameData.gemWallet);
                Assert.Contains("GemText: 1", game.Run("show"));
            }
        }

        [Theory]
        [InlineData(0, false, 3f)]     // low: a bumper in 3-10 s
        [InlineData(10, true, 5f)]     // high: in 5-15 s
        public void SpawnTimingIsEasierWhileTheRecentAverageIsLow(int score, bool high, float firstBumper)
        {
            // Five equal recent scores make the average equal to that score.
            string ints = string.Join(",", Enumerable.Range(0, 5).Select(i => "\"prevScore" + i + "\":" + score));
            using (var game = new GameFixture("{\"ints\":{" + ints + "}}"))
            {
                Direct(game, 0);
                Assert.Equal(score, GM.prevAvg);
                Press(game, -2f, -4f);
                // Traced: a low average has no bumper at 2.9 s but one by 10.1 s; a high average
                // has none at 4.9 s but one by 15.1 s.
                game.Run("wait " + (firstBumper - 0.1f));
                Assert.Null(Find("BumperPickup(Clone)"));
                game.Run("wait " + (high ? 10.2f : 7.2f));
                Assert.NotNull(Find("BumperPickup(Clone)"));
            }
        }

        [Theory]
        [InlineData(15, "Watermelon")]
        [InlineData(19, "Bananas")]
        public void MelonAndBananasSplitInTwoWhenTheFingerHitsThem(int item, string name)
        {
            using (var game = new GameFixture())
            {
                Direct(game, item);
                GameObject whole = Item;
                Press(game, 0f, -2.4f);
                // The hit destroys the whole item and replaces it with two pieces.
                WaitFor(game, () => whole == null, 2f);
                GameObject a = Find(name + "Piece0(Clone)"), b = Find(name + "Piece1(Clone)");
                Assert.Same(a, Item);
                // Piece 0 becomes the current object, and piece 1 is the only entry in
                // multiObject.
                Assert.Equal(b, GM.multiObject.Single());
                Assert.True(a.transform.position.x < b.transform.position.x);
                Assert.True(Body(a).velocity.y > 0f && Body(b).velocity.y > 0f);
            }
        }

        /// <summary>After a point the pieces leave the play area in this order; only the last ends the run.</summary>
        [Theory]
        [InlineData(0, "Toaster(Clone)")]
        [InlineData(8, "Salt,Pepper")]
        [InlineData(15, "WatermelonPiece1(Clone),WatermelonPiece0(Clone)")]
        [InlineData(15, "WatermelonPiece0(Clone),WatermelonPiece1(Clone)")]
        public void BoundaryEndsTheRunOnlyWithTheLastPiece(int item, string order)
        {
            using (var game = new GameFixture())
            {
                Direct(game, item);
                Press(game, 0f, -2.4f);
                // A score of at least 1 makes a fall end the run rather than respawn the item as
                // at score zero.
                WaitFor(game, () => GM.newScore >= 1, 2f);
                string[] pieces = order.Split(',');
                for (int i = 0; i < pieces.Length; i++)
                {
                    Assert.False(Ended);
                    GameObject piece = Find(pieces[i]);
                    bool extra = GM.multiObject.Contains(piece);
                    piece.transform.position = new Vector3(0f, -8f, 0f);
                    // Moving a piece far below the play area with zero velocity makes it count as
                    // leaving.
                    Body(piece).velocity = Vector2.zero;
                    game.Run("wait 0.6");
                    // Extra pieces from multiObject are destroyed when lost; the current object is
                    // not.
                    Assert.Equal(extra, piece == null);   // a lost extra piece is removed
                }
                Assert.True(Ended);
            }
        }

        [Fact]
        public void KoreanPraiseRisesFromTheItemAndHides()
        {
            using (var game = new GameFixture("{\"ints\":{\"LangNum\":4}}"))
            {
                Direct(game, 0);
                // With LangNum 4, the praise appears on the Korean object while the other praise
                // object stays hidden.
                UnityEngine.Object.FindObjectOfType<Juice>().setPraiseMessage("great");
                GameObject korean = Find("PraiseKorean");
                Assert.True(korean.activeSelf);
                Assert.False(Find("Praise").activeSelf);
                Assert.Equal(Item.transform.position.y, korean.transform.position.y, 3);
                game.Run("wait 0.2");
                // Within 0.2 s the praise has risen more than 0.3 above the item; by 1.2 s both
                // praise objects are hidden.
                Assert.True(korean.transform.position.y > Item.transform.position.y + 0.3f);
                game.Run("wait 1");
                Assert.False(korean.activeSelf || Find("Praise").activeSelf);
            }
        }

        [Fact]
        public void SpaceFlashesTheScreenWhite()
        {
            using (var game = new GameFixture())
            {
                Direct(game, 0);
                SpriteRenderer flash = Find("WhiteFlash").GetComponent<SpriteRenderer>();
                Assert.Equal(0f, flash.color.a);
                game.Run("key space");
                game.Run("wait 0.19");
                // 0.19 s after the key, the flash alpha lies between 0.6 and 0.7, and by 0.44 s it
                // is back to 0.
                Assert.InRange(flash.color.a, 0.6f, 0.7f);
                game.Run("wait 0.25");
                Assert.Equal(0f, flash.color.a);
            }
        }
    }
}
