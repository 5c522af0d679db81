// Stand-in for the TextMeshPro package (TMPro): text components that keep their state and lay their
// text out in a simple fixed-width way (every glyph fontSize * GlyphEm wide), so that line and
// character counts, preferred sizes and bounds follow the text, the rect width and the spacing.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    // A font asset; missing fonts load as blank ones with a name.
    public class TMP_FontAsset : ScriptableObject { }

    public struct TMP_CharacterInfo
    {
        public Vector3 bottomLeft;
        public Vector3 bottomRight;
    }

    public class TMP_TextInfo
    {
        public int characterCount;
        public int lineCount;
        public TMP_CharacterInfo[] characterInfo = new TMP_CharacterInfo[0];
    }

    public abstract class TMP_Text : MaskableGraphic
    {
        const float GlyphEm = 0.5f, LineEm = 1.2f;
        static readonly Regex Tags = new Regex("<[^<>]*>");

        public virtual string text { get; set; } = "";
        public TMP_FontAsset font { get; set; }
        public virtual Material fontMaterial { get; set; }
        public virtual Material fontSharedMaterial { get; set; }
        public float fontSize { get; set; } = 36f;
        public float characterSpacing { get; set; }     // extra advance, in 1/100 em
        public float lineSpacing { get; set; }          // extra line height, in 1/100 em
        public bool enableWordWrapping { get; set; } = true;
        public int maxVisibleCharacters { get; set; } = 99999;
        public Color outlineColor { get; set; } = Color.black;

        // The layout of the current text in the current rect; it follows every change.
        public TMP_TextInfo textInfo { get { return Layout(WrapWidth, out _, out _); } }

        // Width of the text on unwrapped lines, height of it wrapped in the current rect.
        public float preferredWidth { get { Layout(float.PositiveInfinity, out float w, out _); return w; } }
        public float preferredHeight { get { Layout(WrapWidth, out _, out float h); return h; } }

        public Vector2 GetPreferredValues() { return new Vector2(preferredWidth, preferredHeight); }

        // Bounds of the laid-out text, from the rect's top-left corner.
        public Bounds bounds
        {
            get
            {
                Layout(WrapWidth, out float w, out float h);
                return new Bounds(new Vector3(w / 2f, -h / 2f, 0f), new Vector3(w, h, 0f));
            }
        }

        // The layout is computed whenever it is read, so there is nothing to rebuild.
        public void ForceMeshUpdate() { }

        float WrapWidth => enableWordWrapping && rectTransform != null ? rectTransform.rect.width : float.PositiveInfinity;

        // Greedy fixed-width layout: a word that would overflow a non-empty line starts a new one,
        // a word wider than the line is broken between characters, spaces never wrap; '\n' ends a line.
        TMP_TextInfo Layout(float width, out float maxWidth, out float height)
        {
            string s = Tags.Replace(text ?? "", "");
            float glyph = fontSize * GlyphEm;
            float advance = Mathf.Max(0f, glyph + characterSpacing * fontSize / 100f);
            float lineHeight = Mathf.Max(0f, fontSize * LineEm + lineSpacing * fontSize / 100f);
            var info = new TMP_TextInfo { characterCount = s.Length, characterInfo = new TMP_CharacterInfo[s.Length] };
            var widths = new List<float> { 0f };
            float x = 0f;
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                bool space = char.IsWhiteSpace(c);
                if (!space && x > 0f && (i == 0 || char.IsWhiteSpace(s[i - 1])))
                {
                    int end = i;
                    while (end < s.Length && !char.IsWhiteSpace(s[end]))
                        end++;
                    if (x + (end - i) * advance > width)
                        x = NewLine(widths);
                }
                else if (!space && x > 0f && x + advance > width)
                    x = NewLine(widths);
                float y = -(widths.Count - 1) * lineHeight - fontSize;
                info.characterInfo[i].bottomLeft = new Vector3(x, y, 0f);
                info.characterInfo[i].bottomRight = new Vector3(x + (c == '\n' ? 0f : glyph), y, 0f);
                if (c == '\n')
                    x = NewLine(widths);
                else
                {
                    x += advance;
                    if (!space)
                        widths[widths.Count - 1] = x;
                }
            }
            info.lineCount = s.Length == 0 ? 0 : widths.Count;
            maxWidth = 0f;
            foreach (float w in widths)
                maxWidth = Mathf.Max(maxWidth, w);
            height = info.lineCount * lineHeight;
            return info;
        }

        static float NewLine(List<float> widths)
        {
            widths.Add(0f);
            return 0f;
        }
    }

    public class TextMeshProUGUI : TMP_Text { }
}
