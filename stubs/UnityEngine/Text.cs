// Stand-in for the game engine's text (TextMeshPro): stores the text; no rendering.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : UnityEngine.UI.Graphic
    {
        public string text = "";
        public float fontSize = 36f;

        public void SetText(string sourceText) { text = sourceText; }

        /// <summary>Stand-in: width = longest line's length * fontSize / 2, height = lines * fontSize * 1.2.</summary>
        public Vector2 GetPreferredValues()
        {
            string[] lines = (text ?? "").Split('\n');
            int longest = 0;
            foreach (string line in lines) if (line.Length > longest) longest = line.Length;
            return new Vector2(longest * fontSize * 0.5f, lines.Length * fontSize * 1.2f);
        }
    }

    public class TextMeshProUGUI : TMP_Text { }
}
