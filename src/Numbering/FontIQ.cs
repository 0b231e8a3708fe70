using System;
using System.Globalization;
using System.Text;

// ****************************************************************************************************************************************
// http://officeopenxml.com/WPtextFormatting.php
// http://officeopenxml.com/WPtabs.php
// ****************************************************************************************************************************************

namespace Symenex.IQ.Build.Numbering
{
    /// <summary>
    /// Font names for the four character ranges, each with an optional theme reference that starts
    /// as Unknown.
    /// </summary>
    public class  FontIQ
    {
        public enum EFontClassification  { Ascii, HAnsi, EastAsia, CS }

        public enum EFontClassificationTheme   {  
                                                // If the document contains an attribute with theme value containing the text “minor”, 
                                                // then that named font attribute shall be replaced by the corresponding “minor” font in the 
                                                // theme, as defined in the ,theme, part.

                                                // Minor identify the baseline font in the document, this means that font named says “Open Sans” has been 
                                                // applied to the document normal paragraph in styles, and the following is the case. 
                                                 //</w:pPr> <w:r> 
                                                 // <w:rPr ><w:rFonts w:ascii="minorHAnsi" w:hAnsi="minorHAnsi"/></w:rPr> 
                                                 // <w:t>UNIVERSITY LIBRARY</w:t> 
                                                // </w:r> </w:p>
                                                 
                                                // Font ignored, major and minorAscii overridden in style. To be clear.  If the document has to applied 
                                                // the font “Open Sans” everywhere in Normal style, then it would be;
                                                 // <w:rFonts w:ascii="OpenSans"/>

                                                Unknown, 
                                                /// <summary>
                                                /// The Major values come before the Minor ones; code
                                                /// that depends on the numeric order would break if
                                                /// this order were changed.
                                                /// </summary>
                                                MajorEastAsia,  
                                                MajorBidi, 
                                                MajorAscii,
                                                MajorHAnsi,
                                                MinorEastAsia,
                                                MinorBidi, 
                                                MinorAscii,
                                                MinorHAnsi,
                                                }

         public enum EHint              { Unknown, HAnsi, EastAsia, CS}
 
         public string                  Ascii   { get; set; }
         public string                  HAnsi   { get; set; }
         public string                  EastAsia { get; set; }
         public string                  CS      { get; set; }

         public EFontClassificationTheme AsciiTheme     { get; set; }
         public EFontClassificationTheme HAnsiTheme     { get; set; }
         public EFontClassificationTheme EastAsiaTheme  { get; set; }
         public EFontClassificationTheme CSTheme        { get; set; }

         public EHint           Hint    { get; set; }


        
        /// <summary>
        /// The name strings start as null and Hint starts as Unknown, its default first value.
        /// </summary>
        public FontIQ()
        {
            AsciiTheme     = EFontClassificationTheme.Unknown;
            HAnsiTheme     = EFontClassificationTheme.Unknown;
            EastAsiaTheme  = EFontClassificationTheme.Unknown;
            CSTheme        = EFontClassificationTheme.Unknown;
        }

        /// <summary>
        /// Always returns Ascii, whatever the character is.
        /// </summary>
        public static EFontClassification  GetFontClassification( char ch )
        {
            return EFontClassification.Ascii;
        }

        /// <summary>
        /// True only when both Ascii and HAnsi are exactly "Symbol", compared case-sensitively.
        /// </summary>
        public bool Symbol
        {
            get { return !string.IsNullOrEmpty(Ascii) && Ascii == "Symbol" && !string.IsNullOrEmpty(HAnsi) && HAnsi == "Symbol"; }
        }
        /// <summary>
        /// Same test as Symbol.
        /// </summary>
        public bool Value
        {
            get { return !string.IsNullOrEmpty(Ascii) && Ascii == "Symbol" && !string.IsNullOrEmpty(HAnsi) && HAnsi == "Symbol"; }
        }
        /// <summary>
        /// Returns the UTF-32 code point in uppercase hex without leading zeros, so 'A' gives "41".
        /// The UTF32Encoding default is little-endian, which matches the ToInt32 read on
        /// little-endian hosts.
        /// </summary>
        public static string GetCharHexCode(char character)
        {
            UTF32Encoding encoding = new UTF32Encoding();
            // A lone surrogate cannot be encoded on its own as UTF-32, so the bytes come from the
            // encoder's replacement handling.
            byte[] bytes = encoding.GetBytes(character.ToString(CultureInfo.InvariantCulture).ToCharArray());
            return BitConverter.ToInt32(bytes, 0).ToString("X");
        }
    }
}
