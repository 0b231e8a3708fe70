using System;

namespace Symenex.Helpers
{
    /// <summary>
    /// Converts highlight colour names between the document's ST_HighlightColor values and the library's WdColorIndex names.
    /// </summary>
    public static class ColorsHelper
    {
        /// <summary>
        /// One row per ST_HighlightColor value: the value of w:highlight/@w:val, then the nearest
        /// WdColorIndex name without its "wd" prefix.
        /// </summary>
        private static readonly string[,] _highlightColors = new string[,]
        {
            { "black", "Black" },
            { "blue", "Blue" },
            { "cyan", "Turquoise" },
            { "green", "BrightGreen" },
            { "magenta", "Pink" },
            { "red", "Red" },
            { "yellow", "Yellow" },
            { "white", "White" },
            { "darkBlue", "DarkBlue" },
            { "darkCyan", "Teal" },
            { "darkGreen", "Green" },
            { "darkMagenta", "Violet" },
            { "darkRed", "DarkRed" },
            { "darkYellow", "DarkYellow" },
            { "darkGray", "Gray50" },
            { "lightGray", "Gray25" },
            { "none", "NoHighlight" }
        };

        /// <summary>
        /// "none" gives "NoHighlight", which stops a style from inheriting its parent's highlight.
        /// Null, empty or unknown values give string.Empty, meaning no highlight was set.
        /// </summary>
        public static string ConvertST_HighlightColorToSimilarWdColorIndex(string stHighlightColor)
        {
            return Lookup(stHighlightColor, 0, 1, string.Empty);
        }

        /// <summary>
        /// "NoHighlight", null, empty or unknown names give null, so no w:highlight element is
        /// written.
        /// </summary>
        public static string ConvertWdColorIndexToSimilarST_HighlightColor(string wdColorIndex)
        {
            string stHighlightColor = Lookup(wdColorIndex, 1, 0, null);
            return stHighlightColor == "none" ? null : stHighlightColor;
        }

        private static string Lookup(string color, int columnFrom, int columnTo, string notFound)
        {
            if (!string.IsNullOrEmpty(color))
            {
                string trimmed = color.Trim();
                for (int row = 0; row < _highlightColors.GetLength(0); row++)
                {
                    if (string.Equals(_highlightColors[row, columnFrom], trimmed, StringComparison.OrdinalIgnoreCase))
                    {
                        return _highlightColors[row, columnTo];
                    }
                }
            }
            return notFound;
        }
    }
}
