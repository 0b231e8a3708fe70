/*
 * Holds a colour as four strings, the value plus theme colour, tint and shade, which are set once
 * in the constructor and read-only from outside.
 */
namespace Symenex.IQ.Build.Numbering
{
    public class ColorIQ
    {
        public string Val { get; private set; }
        public string ThemeColor { get; private set; }
        public string ThemeTint { get; private set; }
        public string ThemeShade { get; private set; }

        public ColorIQ(string val, string themeColor, string themeTint, string themeShade)
        {
            this.Val        = val;
            this.ThemeColor = themeColor;
            this.ThemeTint  = themeTint;
            this.ThemeShade = themeShade;
        }
    }
}
