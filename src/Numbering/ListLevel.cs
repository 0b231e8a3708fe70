/*
 * Holds the numbering attributes of one list level as raw strings, all empty except Start, and
 * turns NumFmt into pattern flags through ConvertToNumberStyle.
 */
namespace Symenex.IQ.Build.Numbering
{
    public class ListLevel
    {
        public string Ilvl { get; set; }

        public string Start { get; set; }

        public string NumFmt { get; set; }

        public string PStyle { get; set; }

        public string LvlText { get; set; }

        public string LvlJc { get; set; }

        public string LvlRestart { get; set; }

        public string IndLeft { get; set; }

        public string Hanging { get; set; }

        public string FirstLine { get; set; }

        /// <summary>
        /// Start defaults to "1", so a level without an explicit start still counts from one.
        /// </summary>
        public ListLevel(string ilvl)
        {
            this.FirstLine = string.Empty;
            this.Hanging = string.Empty;
            this.IndLeft = string.Empty;
            this.LvlJc = string.Empty;
            this.LvlText = string.Empty;
            this.LvlRestart = string.Empty;
            this.PStyle = string.Empty;
            this.NumFmt = string.Empty;
            this.Start = "1";
            this.Ilvl = ilvl;
        }

        // http://msdn.microsoft.com/en-us/library/ee946771(v=office.15).aspx
        public eNumberingPatternType NumberStyle { get { return ConvertToNumberStyle(this.NumFmt); } }

        /// <summary>
        /// Maps a numbering format name to eNumberingPatternType flags by combining a base kind
        /// with case or extra flags. For example, "upperRoman" gives Roman | Uppercase and
        /// "decimalZero" gives Numeric | LeadingZeros. Matching is exact and case-sensitive, so
        /// "UpperRoman", an empty string or null fall through to the default and come back as
        /// Numeric.
        /// </summary>
        public static eNumberingPatternType ConvertToNumberStyle(string nfc)
        {
            // There are additional formats defined in the spec not implemented in Word
            switch (nfc)
            {
                case "decimal":         return eNumberingPatternType.Numeric;
                case "upperRoman":      return eNumberingPatternType.Roman | eNumberingPatternType.Uppercase;
                case "lowerRoman":      return eNumberingPatternType.Roman | eNumberingPatternType.Lowercase;
                case "upperLetter":     return eNumberingPatternType.Alpha | eNumberingPatternType.Uppercase;
                case "lowerLetter":     return eNumberingPatternType.Alpha | eNumberingPatternType.Lowercase;
                case "ordinal":         return eNumberingPatternType.AlphaNumeric | eNumberingPatternType.Lowercase | eNumberingPatternType.Cardinal;
                case "cardinalText":    return eNumberingPatternType.Alpha | eNumberingPatternType.Mixedcase | eNumberingPatternType.Ordinal;
                case "ordinalText":     return eNumberingPatternType.Alpha | eNumberingPatternType.Mixedcase | eNumberingPatternType.Cardinal;
                case "decimalZero":     return eNumberingPatternType.Numeric | eNumberingPatternType.LeadingZeros;
                case "253":     return eNumberingPatternType.Numeric;
                case "254":     return eNumberingPatternType.Numeric | eNumberingPatternType.LeadingZeros; 
                // Of all the listed values, only this code yields Unknown; every other value,
                // listed or not, yields a numeric or alphabetic style.
                case "255":     return eNumberingPatternType.Unknown; 
                default:
                                return eNumberingPatternType.Numeric;
            }
        }
    }
}
