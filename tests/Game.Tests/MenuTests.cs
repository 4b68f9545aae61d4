// The main menu's language, buttons, settings, credits, music and analytics, through the host's MainMenu scene.
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class MenuTests
    {
        /// <summary>Quit, then a new launch of the app on the same saved data.</summary>
        internal static void Restart(GameFixture game)
        {
            // This restart quits through the engine loop rather than the host's quit command. It
            // then reloads PlayerPrefs from storage, so only what was saved reaches the next
            // start.
            EngineLoop.Quit();
            EngineLoop.Reset();
            PlayerPrefs.Reload();
            // GameData statics outlive the restart, so these flags are cleared by hand to make the
            // next start behave as a first launch.
            GameData.loadedData = false;
            GameData.musicPlaying = false;
            // The host's scenes are registered again after the reset, before scene 0 starts.
            Host.Scenes.Register();
            game.Start(0);
        }

        /// <summary>
        /// Reads a named parameter of the GameManager's master mixer. The assert fails the test
        /// when the mixer has no parameter of that name.
        /// </summary>
        static float Mixer(string name)
        {
            float value;
            Assert.True(GameManager.instance.masterMixer.GetFloat(name, out value));
            return value;
        }

        /// <summary>
        /// Returns the TextMeshPro text on the given object, used for credits entries.
        /// </summary>
        static string Text(GameObject go) { return go.GetComponent<TextMeshProUGUI>().text; }

        /// <summary>
        /// Each case gives the device language, the expected Play label and the expected countdown
        /// line. Japanese shows the English texts, and Korean shows its countdown on a separate
        /// Korean-named object.
        /// </summary>
        [Theory]
        [InlineData(SystemLanguage.English, "Play", "Countdown: Connection failed")]
        [InlineData(SystemLanguage.French, "Jouer", "Countdown: La connexion a échoué")]
        [InlineData(SystemLanguage.Dutch, "Spelen", "Countdown: Verbinding mislukt")]
        [InlineData(SystemLanguage.German, "Spielen", "Countdown: Verbindung fehlgeschlagen")]
        [InlineData(SystemLanguage.Korean, "플레이", "CountdownKorean: 연결에 실패")]
        [InlineData(SystemLanguage.Japanese, "Play", "Countdown: Connection failed")]
        public void FirstStartTakesTheDeviceLanguageAndLaterStartsKeepIt(SystemLanguage device, string play, string countdown)
        {
            using (GameFixture game = new GameFixture())
            {
                Application.systemLanguage = device;
                game.Start(0);
                // The 0.2 s wait lets the countdown reach its failed-connection text, which every
                // case checks.
                game.Run("wait 0.2");
                string shown = game.Run("show");
                Assert.Contains("PlayButton: " + play + "\n", shown);
                // Exactly one PlayButton line may appear, so only one language's button set is
                // shown.
                Assert.Single(shown.Split('\n'), l => l.StartsWith("PlayButton"));   // one button set
                Assert.Contains(countdown, shown);

                // The device language is changed before the restart: German for the French case,
                // French for the others. A matching label after the restart therefore shows the
                // first start's language was saved and kept rather than read from the device
                // again.
                Application.systemLanguage = device == SystemLanguage.French ? SystemLanguage.German : SystemLanguage.French;
                Restart(game);
                Assert.Contains("PlayButton: " + play + "\n", game.Run("show"));
            }
        }

        [Fact]
        public void MenuButtonsOpenTheirScreensWithAClickSound()
        {
            using (GameFixture game = new GameFixture())
            {
                game.Start(0);
                AudioSource sfx = AudioManager.instance.sfxSource;
                MainMenu menu = UnityEngine.Object.FindObjectOfType<MainMenu>();
                // Each click first plays a null one-shot, so a sound left by an earlier click
                // cannot pass the check. The opened check carries the handler name as its failure
                // message.
                Action<string, Func<bool>> click = (handler, opened) =>
                {
                    sfx.PlayOneShot(null);
                    Assert.StartsWith("clicked", game.Run("click " + handler));
                    Assert.True(opened(), handler);
                    Assert.Same(AudioManager.instance.buttonClick, sfx.LastPlayed);
                };
                click("MainMenu.onSettingsClick", () => menu.settingUI.activeSelf);
                click("MainMenu.onCreditsClick", () => menu.creditsUI.activeSelf);
                click("MainMenu.onPlayClick", () => SceneManager.GetActiveScene().name == "LevelSelect");
                // Play leaves the main menu for LevelSelect, so a back click returns to the menu
                // before the shop button is tried.
                game.Run("click SceneController.OnBackClick");
                click("MainMenu.onShopClick", () => SceneManager.GetActiveScene().name == "Shop");
            }
        }

        [Fact]
        public void SettingsTogglesSetTheMixerAreSavedAndStopTheMusicObject()
        {
            using (GameFixture game = new GameFixture())
            {
                game.Start(0);
                game.Run("click MainMenu.onSettingsClick");
                // Exactly one BackgroundMusic object exists before either toggle is used.
                Assert.Single(UnityEngine.Object.FindObjectsOfType<BackgroundMusic>());
                game.Run("click Settings.onMusicClick");
                game.Run("click Settings.onSoundClick");
                // Turning a toggle off sets its mixer parameter to -80.
                Assert.Equal(-80f, Mixer("musicVol"));
                Assert.Equal(-80f, Mixer("sfxVol"));
                // The wait lets the engine loop run before checking that the music object has been
                // destroyed.
                game.Run("wait 0.1");
                Assert.Empty(UnityEngine.Object.FindObjectsOfType<BackgroundMusic>());

                // The store stand-in has nothing to restore (the restore buttons start hidden).
                TextWriter console = Console.Out;
                // Console output is captured only around the direct call. The finally block
                // restores it even if the call throws.
                StringWriter log = new StringWriter();
                Console.SetOut(log);
                try { UnityEngine.Object.FindObjectOfType<Settings>().onRestoreClick(); }
                finally { Console.SetOut(console); }
                Assert.Contains("Store: nothing to restore", log.ToString());

                game.Run("click Settings.onBackClick");
                Assert.False(UnityEngine.Object.FindObjectOfType<MainMenu>().settingUI.activeSelf);

                // After the restart both parameters are still -80 and both buttons show Off, so
                // the toggles were saved. Turning music back on sets 0 and marks music as playing.
                Restart(game);
                Assert.Equal(-80f, Mixer("musicVol"));
                Assert.Equal(-80f, Mixer("sfxVol"));
                game.Run("click MainMenu.onSettingsClick");
                string shown = game.Run("show");
                Assert.Contains("MusicOffButton: Off", shown);
                Assert.Contains("SoundOffButton: Off", shown);
                game.Run("click Settings.onMusicClick");
                Assert.Equal(0f, Mixer("musicVol"));
                Assert.True(GameData.musicPlaying);
            }
        }

        [Fact]
        public void LanguageButtonsSwitchEveryScreenAtOnce()
        {
            using (GameFixture game = new GameFixture())
            {
                game.Start(0);
                game.Run("click MainMenu.onSettingsClick");
                Settings settings = UnityEngine.Object.FindObjectOfType<Settings>();
                // The lookup includes inactive objects, since the credits screen is closed at this
                // point.
                Credits credits = UnityEngine.Object.FindObjectsOfType<Credits>(true).Single();
                DailyReward reward = UnityEngine.Object.FindObjectOfType<DailyReward>();
                // English is the starting language here, so its button is disabled.
                Assert.False(settings.langButtonEnglish.interactable);

                game.Run("click Settings.onGermanClick");
                game.Run("wait 0.1");
                string shown = game.Run("show");
                Assert.Contains("SettingsTitle: Einstellungen", shown);
                Assert.Contains("PlayButton: Spielen", shown);
                Assert.Contains("Countdown: Verbindung fehlgeschlagen", shown);
                Assert.Equal("Programmierung", Text(credits.programming));
                Assert.Equal("DoubleDE", reward.blackboard.Skeleton.Skin.Name);
                Assert.False(settings.langButtonGerman.interactable);
                Assert.True(settings.langButtonEnglish.interactable);
                // Clicking the already selected language is refused, because its button is now
                // disabled.
                Assert.StartsWith("refused", game.Run("click Settings.onGermanClick"));

                // Korean shows separate Korean-named objects instead of changing the existing
                // texts. So SettingsTitle disappears from the output and the credits' programming
                // entry is hidden.
                game.Run("click Settings.onKoreanClick");
                shown = game.Run("show");
                Assert.Contains("SettingsTitleKorean: 설정", shown);
                Assert.DoesNotContain("SettingsTitle:", shown);
                Assert.Contains("PlayButton: 플레이", shown);
                Assert.True(credits.programmingKorean.activeSelf);
                Assert.False(credits.programming.activeSelf);
                Assert.Equal("DoubleKO", reward.blackboard.Skeleton.Skin.Name);
                // The choice is saved to PlayerPrefs at once, 4 standing for Korean.
                Assert.Equal(4, PlayerPrefs.GetInt("LangNum"));
            }
        }

        [Fact]
        public void CreditsShowKoreanLabelsAndOpenEachSocialPage()
        {
            using (GameFixture game = new GameFixture())
            {
                // Set before the start, so the first launch takes Korean.
                Application.systemLanguage = SystemLanguage.Korean;
                game.Start(0);
                game.Run("click MainMenu.onCreditsClick");
                string shown = game.Run("show");
                Assert.Contains("programmingKorean: 프로그래밍", shown);
                Assert.Contains("thanksKorean: 도와주신 분", shown);
                Assert.DoesNotContain("programming:", shown);

                // Each row pairs a Credits handler with the page it must open. The loop checks
                // each page against Application.LastOpenedURL.
                string[,] pages =
                {
                    { "onTorteToFacebookClick", "https://www.facebook.com/examplegamestudio/" },
                    { "onTorteToTwitterClick", "https://twitter.com/ExampleGameStudio" },
                    { "onChrisTwitterClick", "https://twitter.com/example_dev_one" },
                    { "onJoshTwitterClick", "https://twitter.com/example_dev_two" },
                    { "onReidTwitterClick", "https://twitter.com/example_artist" },
                    { "onSarahTwitterClick", "https://twitter.com/example_musician" },
                };
                // GetLength(0) counts the rows, six here.
                for (int i = 0; i < pages.GetLength(0); i++)
                {
                    game.Run("click Credits." + pages[i, 0]);
                    Assert.Equal(pages[i, 1], Application.LastOpenedURL);
                }
                game.Run("click Credits.OnBackClick");
                Assert.False(UnityEngine.Object.FindObjectOfType<MainMenu>().creditsUI.activeSelf);
            }
        }

        [Fact]
        public void MenuMusicPlaysInMenusGameMusicInGameAndOneMusicObjectIsKept()
        {
            using (GameFixture game = new GameFixture())
            {
                game.Start(0);
                AudioManager audio = AudioManager.instance;
                Assert.Equal("MenuMusic", audio.musicSource.clip.name);
                Assert.True(audio.musicSource.isPlaying);

                // Going to LevelSelect and back must not leave a second BackgroundMusic object.
                game.Run("click MainMenu.onPlayClick");
                game.Run("click SceneController.OnBackClick");
                Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
                Assert.Single(UnityEngine.Object.FindObjectsOfType<BackgroundMusic>());

                game.Run("click MainMenu.onPlayClick");
                game.Run("click LevelSelect.OnLevel0Click");
                // Level and item selection still play the menu clip. Only entering the Game scene
                // switches the same AudioManager to the game clip.
                Assert.Equal("MenuMusic", audio.musicSource.clip.name);
                game.Run("click ItemSelect1.OnItemClick 0");
                Assert.Equal("Game", SceneManager.GetActiveScene().name);
                // One AudioManager carries over into the Game scene, and no second one is created
                // there.
                Assert.Same(audio, UnityEngine.Object.FindObjectsOfType<AudioManager>().Single());
                Assert.Equal("GameMusic", audio.musicSource.clip.name);
                Assert.True(audio.musicSource.isPlaying);
                Assert.Single(UnityEngine.Object.FindObjectsOfType<BackgroundMusic>());
            }
        }

        [Fact]
        public void AnalyticsSendsOneEventPerToggleWithItsState()
        {
            using (GameFixture game = new GameFixture())
            {
                game.Start(0);
                game.Run("click MainMenu.onSettingsClick");
                // Events sent before this point are cleared, so only the three toggle events are
                // compared.
                AnalyticsEvent.Sent.Clear();
                game.Run("click Settings.onMusicClick");
                game.Run("click Settings.onSoundClick");
                game.Run("click Settings.onMusicClick");
                // Each toggle sends one event whose enabled value is the new state, in click
                // order: music off, sound off, music on.
                Assert.Equal(new[] { "music_toggle False", "sound_toggle False", "music_toggle True" },
                    AnalyticsEvent.Sent.Select(e => e.name + " " + e.data["enabled"]));
            }
        }
    }
}
