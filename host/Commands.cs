// The player's input: one command a line, as a person at the screen would give it (press a button,
// touch the screen, wait), and `show` to read what is on screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Parses one typed command per call and drives EngineLoop and Input with it. Each input
    /// command ends with Frame, so its effect is visible to the next command. A good command
    /// returns an empty string or a message; a wrong one returns Usage.
    /// </summary>
    public static class Commands
    {
        public const string Usage =
            "usage: click Type.method [n] | press X Y | move X Y | release | key space | wait SECONDS | show | pause | resume | quit";

        /// <summary>True once `quit` ran; the console program then stops reading.</summary>
        public static bool QuitRequested { get; private set; }

        public static string Run(string line)
        {
            // Null separators split on any whitespace, and RemoveEmptyEntries drops runs of it, so
            // "  wait   2 " gives ["wait", "2"]. A null or blank line returns "" without touching
            // the engine.
            string[] words = (line ?? "").Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return "";
            try
            {
                // Only the verb is matched case-insensitively. Each case breaks to the final
                // return Usage when its words don't fit, so any malformed form gets the usage line
                // rather than an error.
                switch (words[0].ToLowerInvariant())
                {
                    case "click":
                        if (words.Length < 2 || words.Length > 3) break;
                        return Click(words[1], words.Length == 3 ? words[2] : null);
                    case "press":
                    case "move":
                        float x, y;
                        // Invariant culture makes "1.5" parse the same on every machine, while
                        // "1,5" is refused.
                        if (words.Length != 3 || !TryFloat(words[1], out x) || !TryFloat(words[2], out y)) break;
                        // The verb is tested again here because press and move share one case.
                        if (words[0].ToLowerInvariant() == "press") Input.Press(new Vector2(x, y));
                        else Input.Move(new Vector2(x, y));
                        Frame();
                        return "";
                    case "release":
                        if (words.Length != 1) break;
                        Input.Release();
                        Frame();
                        return "";
                    case "key":
                        if (words.Length != 2 || words[1].ToLowerInvariant() != "space") break;
                        Input.PressKey(KeyCode.Space);
                        Frame();
                        return "";
                    case "wait":
                        float seconds;
                        // Negative waits are refused; zero is accepted and passed on to
                        // EngineLoop.Run.
                        if (words.Length != 2 || !TryFloat(words[1], out seconds) || seconds < 0) break;
                        // Loads is read before the wait so that a scene switched during it still
                        // gets its first frame from SettleLoad.
                        int loads = Build.Loads;
                        EngineLoop.Run(seconds);
                        SettleLoad(loads);
                        return "";
                    case "show":
                        if (words.Length != 1) break;
                        return Show();
                    case "pause":
                    case "resume":
                        if (words.Length != 1) break;
                        // pause passes true and resume passes false.
                        EngineLoop.Pause(words[0].ToLowerInvariant() == "pause");
                        return "";
                    case "quit":
                        if (words.Length != 1) break;
                        // The flag makes a repeated quit do nothing; EngineLoop.Quit runs again
                        // only after ResetQuit.
                        if (!QuitRequested)
                        {
                            QuitRequested = true;
                            EngineLoop.Quit();
                        }
                        return "";
                }
            }
            catch (Exception e)
            {
                // Anything thrown while a command runs becomes a one-line reply such as "error:
                // InvalidOperationException: ...", so the console loop keeps reading.
                return "error: " + e.GetType().Name + ": " + e.Message;
            }
            return Usage;
        }

        /// <summary>Lets a test run the commands again after an earlier `quit`.</summary>
        public static void ResetQuit()
        {
            QuitRequested = false;
        }

        /// <summary>
        /// One frame; when it switched scenes, also the new scene's first frame, so what follows sees
        /// the scene as the player would (its scripts started).
        /// </summary>
        private static void Frame()
        {
            // Build.Scene raises Loads once per build, so a changed count after the frame means
            // that frame loaded a scene.
            int loads = Build.Loads;
            EngineLoop.Frame();
            SettleLoad(loads);
        }

        private static void SettleLoad(int loadsBefore)
        {
            if (Build.Loads != loadsBefore)
                EngineLoop.Frame();
        }

        private static bool TryFloat(string s, out float value)
        {
            // NumberStyles.Float accepts a sign, a decimal point, an exponent and surrounding
            // spaces, but not thousands separators.
            return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        /// <summary>
        /// A press on a button wired to Type.method; with no such button anywhere in the scene, the
        /// call goes to the scene's Type component, refused while that component's object is hidden.
        /// A wired button that cannot be pressed (hidden, not interactable, switched off) refuses too.
        /// </summary>
        private static string Click(string target, string argument)
        {
            // The last dot splits the target, so "Game.Shop.Buy" gives type "Game.Shop" and method
            // "Buy". A dot at the start or end returns Usage.
            int dot = target.LastIndexOf('.');
            if (dot <= 0 || dot == target.Length - 1)
                return Usage;
            string typeName = target.Substring(0, dot);
            string methodName = target.Substring(dot + 1);
            int n = 0;
            if (argument != null && !int.TryParse(argument, NumberStyles.Integer, CultureInfo.InvariantCulture, out n))
                return Usage;

            // Buttons are searched only without an argument, so "click T.m 3" always goes straight
            // to the component by reflection.
            if (argument == null)
            {
                // Passing true also finds buttons on hidden objects, so a hidden wired button is
                // reported as refused instead of falling through to the component call.
                List<Button> wired = UnityEngine.Object.FindObjectsOfType<Button>(true)
                    .Where(b => b != null && b.onClick.GetListeners().Any(d => Matches(d, typeName, methodName)))
                    .ToList();
                // When several wired buttons exist, the first one that is active, enabled and
                // interactable is pressed.
                Button pressable = wired.FirstOrDefault(b => b.gameObject.activeInHierarchy && b.enabled && b.interactable);
                if (pressable != null)
                {
                    pressable.onClick.Invoke();
                    Frame();
                    return "clicked " + target + " (button " + pressable.gameObject.name + ")";
                }
                if (wired.Count > 0)
                {
                    Button b = wired[0];
                    // The reason is taken from wired[0] alone, checking the same conditions in the
                    // same order as the pressable test.
                    string why = !b.gameObject.activeInHierarchy ? "inactive" : !b.enabled ? "disabled" : "not interactable";
                    return "refused: " + target + ": button " + b.gameObject.name + " is " + why;
                }
            }

            // A component matches on its runtime type's short or full name, so a subclass with
            // another name does not match.
            List<MonoBehaviour> components = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>(true)
                .Where(c => c != null && (c.GetType().Name == typeName || c.GetType().FullName == typeName))
                .ToList();
            if (components.Count == 0)
                return "refused: " + target + ": no " + typeName + " in scene " + SceneManager.GetActiveScene().name;
            // Only when every matching component sits on a hidden object is the call refused.
            MonoBehaviour component = components.FirstOrDefault(c => c.gameObject.activeInHierarchy);
            if (component == null)
                return "refused: " + target + ": " + components[0].gameObject.name + " is inactive";

            int parameters = argument == null ? 0 : 1;
            // With an argument, the method must take exactly one int. For example, "click Shop.Buy
            // 3" needs a public instance Buy(int).
            MethodInfo method = component.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == parameters
                    && (parameters == 0 || m.GetParameters()[0].ParameterType == typeof(int)));
            if (method == null)
                return "refused: " + target + ": no public method " + methodName
                    + (argument == null ? "()" : "(int)") + " on " + typeName;
            try
            {
                method.Invoke(component, argument == null ? null : new object[] { n });
            }
            catch (TargetInvocationException e)
            {
                // An exception thrown inside the called method is logged, and the command still
                // steps a frame and reports the click.
                Exception inner = e.InnerException ?? e;
                Debug.LogException(inner);
            }
            Frame();
            return "clicked " + target + (argument == null ? "" : " " + n);
        }

        private static bool Matches(Delegate d, string typeName, string methodName)
        {
            // The check uses the listener method's declaring type, so a handler inherited from a
            // base class matches the base class name, not the subclass.
            if (d == null || d.Method == null || d.Method.Name != methodName)
                return false;
            Type declaring = d.Method.DeclaringType;
            return declaring != null && (declaring.Name == typeName || declaring.FullName == typeName);
        }

        /// <summary>
        /// The scene name, the three wallets, then every active text with something in it, in the
        /// order the objects were made.
        /// </summary>
        private static string Show()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("scene ").Append(SceneManager.GetActiveScene().name).Append('\n');
            // The wallets are read straight from GameData's static fields.
            sb.Append("coins ").Append(GameData.coinWallet)
              .Append("  gems ").Append(GameData.gemWallet)
              .Append("  stars ").Append(GameData.starWallet);
            // Without the true flag, texts on inactive objects are skipped from the start.
            foreach (TextMeshProUGUI text in UnityEngine.Object.FindObjectsOfType<TextMeshProUGUI>())
            {
                // Hidden, switched off, fully transparent or empty texts show nothing.
                if (text == null || !text.enabled || !text.gameObject.activeInHierarchy || text.color.a <= 0f
                    || string.IsNullOrEmpty(text.text))
                    continue;
                // Line breaks inside a text become spaces, so each text takes exactly one output
                // line after its object name.
                sb.Append('\n').Append(text.gameObject.name).Append(": ").Append(text.text.Replace("\n", " "));
            }
            return sb.ToString();
        }
    }
}
