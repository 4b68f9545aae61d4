// The player's settings, read from the environment: PlayerPrefs file, system language, app
// version and the address of the time server the daily reward asks.
using System;
using System.IO;
using UnityEngine;

namespace Host
{
    public static class Config
    {
        public const string DefaultTimeServerUrl = "http://localhost:5089/";

        /// <summary>Given to DailyCheck.timeServerUrl by the MainMenu builder.</summary>
        public static string TimeServerUrl = DefaultTimeServerUrl;

        public static void Apply()
        {
            PlayerPrefs.FilePath = Path.GetFullPath(Env("GAME_PREFS") ?? "playerprefs.json");

            // Without GAME_LANGUAGE the engine stand-in keeps the machine's culture.
            string language = Env("GAME_LANGUAGE");
            if (language != null)
            {
                SystemLanguage parsed;
                if (Enum.TryParse(language, true, out parsed) && Enum.IsDefined(typeof(SystemLanguage), parsed))
                    Application.systemLanguage = parsed;
                else
                    Console.Error.WriteLine("GAME_LANGUAGE: unknown language '" + language + "', using the machine's");
            }

            Application.version = Env("GAME_VERSION") ?? "1.0";
            TimeServerUrl = Env("TIME_SERVER_URL") ?? DefaultTimeServerUrl;
        }

        private static string Env(string name)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? null : value;
        }
    }
}
