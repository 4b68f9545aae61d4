// Test helper: a fresh engine, a PlayerPrefs file of the test's own and the host's scene builders.
using System;
using System.IO;
using UnityEngine;

namespace Game.Tests
{
    public sealed class GameFixture : IDisposable
    {
        public string PrefsFile { get; }

        /// <param name="prefsJson">The saved data to start from (PlayerPrefs file contents), or none.</param>
        public GameFixture(string prefsJson = null)
        {
            EngineLoop.Reset();
            PrefsFile = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".json");
            if (prefsJson != null)
                File.WriteAllText(PrefsFile, prefsJson);
            PlayerPrefs.FilePath = PrefsFile;
            Application.systemLanguage = SystemLanguage.English;
            Application.version = "1.0";
            // Nothing answers here: the daily reward sees no time server unless a test sets one.
            Host.Config.TimeServerUrl = "http://localhost:1/";
            Host.Commands.ResetQuit();
            GameData.loadedData = false;
            // Statics the game keeps for a whole app session start as on a new launch.
            GameData.showTutorial = true;
            GameData.SetRevived(false);
            GameData.selectedItem = 0;
            GameData.prevScene = 0;
            GameData.musicPlaying = false;
            Host.Scenes.Register();
        }

        /// <summary>Loads the scene through the host's builder and runs its first frame.</summary>
        public void Start(int buildIndex = 0)
        {
            EngineLoop.Start(buildIndex);
            EngineLoop.Frame();
        }

        public string Run(string command)
        {
            return Host.Commands.Run(command);
        }

        public void Dispose()
        {
            EngineLoop.Reset();
            File.Delete(PrefsFile);
        }
    }
}
