// Stand-in for Unity's UnityEngine.TextGenerator and TextAnchor (text layout for UI.Text).
// There are no fonts here: a glyph is taken as 0.5 x the font size wide and a line as 1.15 x the font size high,
// rich-text tags take no room, words wrap at the rect's width. Best fit picks the largest size in [min, max] whose
// wrapped lines fit the rect's height, else the minimum (as Unity does when nothing fits).
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperLeft, UpperCenter, UpperRight,
        MiddleLeft, MiddleCenter, MiddleRight,
        LowerLeft, LowerCenter, LowerRight
    }

    public sealed class TextGenerator
    {
        const float GlyphWidth = 0.5f, LineHeight = 1.15f;
        static readonly Regex Tags = new Regex("</?(b|i|size|color|material|quad)(=[^>]*)?>", RegexOptions.IgnoreCase);

        public int fontSizeUsedForBestFit { get; private set; }

        internal void Populate(string text, int fontSize, bool bestFit, int minSize, int maxSize, Vector2 extents)
        {
            string plain = Tags.Replace(text ?? "", "");
            int size = fontSize;
            if (bestFit)
            {
                size = minSize;
                for (int s = maxSize; s > minSize; s--)
                    if ((float)Lines(plain, s, extents.x) * s * LineHeight <= extents.y) { size = s; break; }
            }
            fontSizeUsedForBestFit = size;
        }

        // Number of lines after word wrap at the given width (no wrap when the width is not positive);
        // int.MaxValue when a word is wider than the line.
        static int Lines(string text, int size, float width)
        {
            int perLine = width > 0 ? Mathf.FloorToInt(width / (size * GlyphWidth)) : int.MaxValue;
            int lines = 0;
            foreach (var paragraph in text.Split('\n'))
            {
                lines++;
                int used = 0;
                foreach (var word in paragraph.Split(' '))
                {
                    if (word.Length > perLine) return int.MaxValue;
                    int need = used == 0 ? word.Length : used + 1 + word.Length;
                    if (need <= perLine || used == 0) used = need;
                    else { lines++; used = word.Length; }
                }
            }
            return lines;
        }
    }
}
