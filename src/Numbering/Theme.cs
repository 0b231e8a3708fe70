/*
 * Holds theme data in plain containers. ThemeIQ gathers colours keyed by string, and fonts grouped
 * first by EFontRange and then by string. ThemeColor and ThemeFontIQ each keep an identifier plus
 * their values, which are set only in their constructors. Each of the two has a shorter
 * constructor that leaves the optional last part, LastClr or Script, null.
 */
using System.Collections.Generic;

// ****************************************************************************************************************************************
// http://msdn.microsoft.com/en-us/library/cc313069.aspx (ROOT OF WORD XML STRUCTURE AND DESIGN)
// http://msdn.microsoft.com/en-us/library/gg278319.aspx
// http://msdn.microsoft.com/en-us/library/ee909054(v=office.12).aspx
// http://msdn.microsoft.com/en-us/library/gg279310.aspx <listDefs><lvl><rPr><styles>
// http://msdn.microsoft.com/en-us/library/gg268546.aspx <w:p> <w:r> <w:rPr> elements
// http://msdn.microsoft.com/en-us/library/office/ee946771(v=office.15).aspx
// http://msdn.microsoft.com/en-us/library/gg278319.aspx WRITE
// http://msdn.microsoft.com/en-us/library/ee908352(v=office.12).aspx Anchor
// http://msdn.microsoft.com/en-us/library/gg278257.aspx Smart tag XML Schema Part
// http://officeopenxml.com/WPtextFormatting.php
// ****************************************************************************************************************************************
// OpenXML XSLT MS CODE; http://msdn.microsoft.com/en-us/library/bb608613.aspx
// ****************************************************************************************************************************************

namespace Symenex.IQ.Build.Numbering
{
    public class ThemeIQ
    {
        /// <summary>
        /// Public writable fields created empty; callers fill them and may also replace them.
        /// </summary>
        public Dictionary<string, ThemeColor>                Colors = new Dictionary<string, ThemeColor>();
        /// <summary>
        /// A two-level lookup: pick the inner dictionary by EFontRange, then the font by its string
        /// key. An inner dictionary must be added for a range before any fonts can be stored under
        /// it.
        /// </summary>
        public Dictionary<EFontRange, Dictionary<string, ThemeFontIQ>>    Fonts  = new Dictionary<EFontRange, Dictionary<string, ThemeFontIQ>>();
    }

    public class ThemeColor
    {
        public string Identifier { get; private set; }
        public string Value      { get; private set; }
        public string LastClr    { get; private set; }

        public ThemeColor(string identifier, string value, string lastClr)
        {
            this.Identifier = identifier;
            this.Value      = value;
            this.LastClr    = lastClr;
        }

        /// <summary>
        /// Leaves LastClr null, so readers must allow for a colour that has none.
        /// </summary>
        public ThemeColor(string identifier, string value)
        {
            this.Identifier = identifier;
            this.Value      = value;
            this.LastClr    = null;
        }
    }

    public class ThemeFontIQ
    {
        public string Identifier { get; private set; }
        public string Typeface   { get; private set; }
        public string Script     { get; private set; }

        public ThemeFontIQ(string identifier, string typeface, string script)
        {
            this.Identifier = identifier;
            this.Typeface   = typeface;
            this.Script     = script;
        }

        /// <summary>
        /// Leaves Script null when the font has no script attached.
        /// </summary>
        public ThemeFontIQ(string identifier, string typeface)
        {
            this.Identifier = identifier;
            this.Typeface   = typeface;
            this.Script     = null;
        }
    }
}
