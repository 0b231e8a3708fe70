using Symenex.Helpers;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Text;
using System.Xml;

namespace Symenex.IQ.Build
{
    /// <summary>
    /// Class purpouse: group TextIQ (input) and CharacterIQ (input and group information) for differents implemenations and fast access and go to
    /// </summary>
    public class TextExtendedIQ
    {
        /// <summary>
        /// Constant containing the WML w:r run element wrapper
        /// </summary>
        public const string RUN_WRAPPER = "<w:r>{0}</w:r>";
        /// <summary>
        /// Constant containing the WML w:rPr run region properties element wrapper
        /// </summary>
        public const string RUN_RPR_WRAPPER = "<w:rPr>{0}</w:rPr>";
        /// <summary>
        /// Constant containing the WML  w:rFonts run font element wrapper
        /// </summary>
        public const string RUN_PR_FONTS_WRAPPER = "<w:rFonts w:cs=\"{0}\"/>";
        /// <summary>
        /// Constant containing the WML  w:vertAlign EastAsianLayout punctuation
        /// </summary>
        public const string RUN_RPR_PROPERTY_VERTALIGN_WRAPPER = "<w:vertAlign w:val=\"{0}\"/>";
        /// <summary>
        /// Constant containing the WML  w:u underline run properties under_line
        /// </summary>
        public const string RUN_RPR_PROPERTY_UNDERLINE_WRAPPER = "<w:u w:val=\"{0}\"/>";
        /// <summary>
        /// Constant containing the WML w:highlight run properties highlight
        /// </summary>
        public const string RUN_RPR_PROPERTY_HIGHLIGHT_WRAPPER = "<w:highlight w:val=\"{0}\"/>";
        /// <summary>
        /// Constant containing the WML  w:t xml:space preserve run text
        /// </summary>
        public const string TEXT_WORD_XML_WRAPPER_PRESERVE_WHITESPACE = "<w:t xml:space=\"preserve\">{0}</w:t>";
        /// <summary>
        /// Constant containing the WML w:t run text
        /// </summary>
        public const string TEXT_WORD_XML_WRAPPER = "<w:t>{0}</w:t>";
        /// <summary>
        /// Constant containing the WML w:sym run symbol
        /// </summary>
        public const string RUN_SYMBOL_WRAPPER = "<w:sym w:font=\"{0}\" w:char=\"{1}\"/>";
        /// <summary>
        /// Constant containing the WML w:rPr element properties generic
        /// </summary>
        public const string RUN_RPR_PROPERTY_WRAPPER = "<{0}/>";
        /// <summary>
        /// HasSymbols indicates if symbol characters were encountered in the characters of the class
        /// </summary>
        public bool HasSymbols { get; private set; }
        /// <summary>
        /// Private field for hash code of the class based on characters in the class
        /// </summary>
        private int _hashCode;
        /// <summary>
        /// GetHashCode override. Gets a hash code based on characters and groups in the class
        /// </summary>
        /// <returns>Hash Code value</returns>
        public override int GetHashCode()
        {
            // The hash is worked out once and then cached. Zero means "not yet computed", so a
            // text whose WordML string hashes to zero is worked out again on every call. Changes
            // made to CharacterList after the first call do not alter the cached value.
            if (_hashCode == 0)
            {
                // The hash comes from the regenerated WordML of the grouped runs. Texts with the
                // same characters and formatting therefore hash alike, whichever constructor built
                // them.
                string str = GroupWordsIQ.GetWordMLRuns(GroupWordsIQ.GetRuns(this.CharacterList, this.CompareTypeSpacesHyphenes), true);
                _hashCode = str.GetHashCode();
            }

            return _hashCode;
        }
        /// <summary>
        /// Equals override. Uses hash code comparison
        /// </summary>
        /// <param name="obj">Object to compare with</param>
        /// <returns>Boolean value</returns>
        public override bool Equals(object obj)
        {
            if (obj == null || this.GetType() != obj.GetType())
                return false;

            // Two instances count as equal when their WordML-based hashes match. The exact type
            // check above turns away subclasses and other types before any hash is computed.
            return GetHashCode() == ((TextExtendedIQ)obj).GetHashCode();
        }
        /// <summary>
        /// Private field for characters list, unique and non repeting
        /// </summary>
        private List<CharacterIQ> _characterList = new List<CharacterIQ>();
        /// <summary>
        /// Property getter for character list, unique and non repeting
        /// </summary>
        public List<CharacterIQ> CharacterList
        {
            get
            {
                return _characterList;
            }
        }
        /// <summary>
        /// TextIQ constructor. Input is a list of strings
        /// </summary>
        /// <param name="strings">List of strings input</param>
        /// <param name="compareTypeSpacesHyphenes">Compare type for spaces nad hyphenes</param>
        public TextExtendedIQ(List<string> strings, eCompareTypeSpacesHyphenes compareTypeSpacesHyphenes = eCompareTypeSpacesHyphenes.Normalized)
        {
            _compareTypeSpacesHyphenes = compareTypeSpacesHyphenes;
            StringBuilder sbRuns = new StringBuilder();
            // The strings are joined with no separator, so the run check below applies to the
            // start of the first string only.
            for (int i = 0; i < strings.Count; i++)
            {
                sbRuns.Append(strings[i]);
            }

            string strRuns = sbRuns.ToString();
            // Input that does not start with a run element, after trimming, is taken as plain
            // text. It is escaped and wrapped into a single unformatted run. For example, "a<b"
            // becomes <w:r><w:t>a&lt;b</w:t></w:r>.
            if (!strRuns.Trim().StartsWith(RUN_INDICATOR))
            {
                strRuns = string.Format(RUN_WRAPPER, string.Format(TEXT_WORD_XML_WRAPPER, SecurityElement.Escape(strRuns)));
            }

            ParseRuns(strRuns);
        }

        /// <summary>
        /// TextIQ constructor. Input is a string with WML formatting info
        /// </summary>
        /// <param name="runs">String with WML formatting</param>
        /// <param name="compareTypeSpacesHyphenes">Compare type for spaces nad hyphenes</param>
        public TextExtendedIQ(string runs, eCompareTypeSpacesHyphenes compareTypeSpacesHyphenes = eCompareTypeSpacesHyphenes.Normalized)
        {
            _compareTypeSpacesHyphenes = compareTypeSpacesHyphenes;
            // Same rule as the list constructor: plain text is escaped, then wrapped into one
            // w:r/w:t run.
            if (!runs.Trim().StartsWith(RUN_INDICATOR))
            {
                runs = SecurityElement.Escape(runs);
                runs = string.Format(RUN_WRAPPER, string.Format(TEXT_WORD_XML_WRAPPER, runs));
            }

            ParseRuns(runs);
        }

        /// <summary>
        /// TextIQ constructor. Input is a List of CharacterIQ
        /// </summary>
        /// <param name="words">List of words</param>
        /// <param name="compareTypeSpacesHyphenes">Compare type for spaces nad hyphenes</param>
        public TextExtendedIQ(List<WordIQ> words, eCompareTypeSpacesHyphenes compareTypeSpacesHyphenes = eCompareTypeSpacesHyphenes.Normalized)
        {
            _compareTypeSpacesHyphenes = compareTypeSpacesHyphenes;
            for (int i = 0; i < words.Count; i++)
            {
                for (int j = 0; j < words[i].CharactersList.Count; j++)
                {
                    // Each character is taken through its Copy member. HasSymbols becomes true if
                    // any character in any word is a symbol.
                    this._characterList.Add(words[i].CharactersList[j].Copy);
                    if (words[i].CharactersList[j].Symbol)
                    {
                        HasSymbols = true;
                    }
                }
            }
        }

        /// <summary>
        /// TextIQ constructor. Input is a List of CharacterIQ 
        /// </summary>
        /// <param name="characterList">List of CharacterIQ input</param>
        /// <param name="compareTypeSpacesHyphenes">Compare type for spaces nad hyphenes</param>
        public TextExtendedIQ(List<CharacterIQ> characterList, eCompareTypeSpacesHyphenes compareTypeSpacesHyphenes = eCompareTypeSpacesHyphenes.Normalized)
        {
            _compareTypeSpacesHyphenes = compareTypeSpacesHyphenes;
            // The caller's list is kept by reference, so later changes to it show up in this text.
            // HasSymbols reflects only the symbols present now.
            _characterList = characterList;
            if (_characterList.Any(x => x.Symbol))
            {
                HasSymbols = true;
            }
        }

        /// <summary>
        /// ParseRuns method, process input to a list of CharacterIQ with their format information
        /// </summary>
        /// <param name="runs">String with WML formatting</param>
        private void ParseRuns(string runs)
        {
            int numberOfCharacterIQ = 0;

            // Wrapping in w:wordDocument declares the w, wx and other prefixes, so XmlReader
            // accepts the prefixed names. It also gives several sibling runs a single root
            // element.
            runs = string.Format(WORD_NAMESPACE_WRAPPER, runs);

            // Characters that are invalid in XML are handled first, since XmlReader throws when it
            // meets them.
            runs = XmlHelper.ProcessInvalidXmlCharacters(runs);

            using (System.IO.StringReader sr = new System.IO.StringReader(runs))
            using (System.Xml.XmlReader xr = System.Xml.XmlReader.Create(sr))
                while (xr.Read())
                {
                    string elementName = xr.Name;

                    switch (elementName)
                    {
                        // Cases match on xr.Name, so start and end tags both reach them. The end
                        // tag of a run is consumed by the inner loop, so this case is entered for
                        // run start tags. All formatting state is declared here, so it resets for
                        // each run.
                        case "w:r":
                            eFontEffect fontEffect = eFontEffect.None;
                            eFontStyle fontStyle = eFontStyle.Regular;
                            eFontUnderlineStyle fontUnderlineStyle = eFontUnderlineStyle.Undefined;
                            bool finished = false;
                            string fontFamily = string.Empty;
                            string symbol = string.Empty;
                            string fontColor = string.Empty;
                            string hightLight = string.Empty;

                            while (xr.Read())
                            {
                                switch (xr.Name)
                                {
                                    // The next node named w:r, normally this run's end tag, ends
                                    // the run.
                                    case "w:r":
                                        finished = true;
                                        break;
                                    case "w:t":
                                        // Only the w:t start tag is handled. Read then moves to
                                        // its text node, and each character of that text becomes
                                        // one CharacterIQ with the run's current formatting.
                                        if (xr.NodeType == XmlNodeType.Element)
                                        {
                                            xr.Read();
                                            string strText = xr.Value;
                                            for (int i = 0; i < strText.Length; i++)
                                            {
                                                // The symbol code is cleared after the first
                                                // character, so only the first character after a
                                                // wx:sym hint carries it.
                                                _characterList.Add(new CharacterIQ(strText[i], symbol, fontFamily, fontColor, hightLight, fontEffect, fontStyle, fontUnderlineStyle, eTrackChanges.None, eFieldCode.None));
                                                symbol = string.Empty;
                                                numberOfCharacterIQ++;
                                            }
                                            // The font family is cleared after each w:t. A later
                                            // w:t or w:sym in the same run gets no font unless one
                                            // is set again, while effects, style, colour and
                                            // highlight last for the whole run.
                                            fontFamily = string.Empty;
                                        }
                                        break;
                                    case "w:rPr":
                                        // Property elements are read until the node named w:rPr,
                                        // which is its end tag. Effects and styles are OR-ed
                                        // together, so several flags build up on one run.
                                        while (xr.Read())
                                        {
                                            switch (xr.Name)
                                            {
                                                case "w:rPr":
                                                    finished = true;
                                                    break;
                                                case "wx:sym":
                                                    fontFamily = xr.GetAttribute("wx:font");
                                                    symbol = xr.GetAttribute("wx:char");
                                                    break;
                                                case "w:rFonts":
                                                    fontFamily = xr.GetAttribute("w:cs");
                                                    break;
                                                case "w:strike":
                                                    fontEffect = fontEffect | eFontEffect.Striketrough;
                                                    break;
                                                case "w:dstrike":
                                                    fontEffect = fontEffect | eFontEffect.DoubleStrikethrough;
                                                    break;
                                                case "w:vertAlign":
                                                    eFontEffect eFontEffectTemp = eFontEffect.None;
                                                    // When w:val does not parse, TryParse leaves the
                                                    // enum's default value in the temp, and that value
                                                    // is OR-ed in.
                                                    Enum.TryParse<eFontEffect>(xr.GetAttribute("w:val"), true, out eFontEffectTemp);
                                                    fontEffect = fontEffect | eFontEffectTemp;
                                                    break;
                                                case "w:smallCaps":
                                                    fontEffect = fontEffect | eFontEffect.SmallCaps;
                                                    break;
                                                case "w:caps":
                                                    fontEffect = fontEffect | eFontEffect.AllCaps;
                                                    break;
                                                case "w:vanish":
                                                    fontEffect = fontEffect | eFontEffect.Hidden;
                                                    break;
                                                case "w:i":
                                                    fontStyle = fontStyle | eFontStyle.Italic;
                                                    break;
                                                case "w:b":
                                                    fontStyle = fontStyle | eFontStyle.Bold;
                                                    break;
                                                case "w:u":
                                                    eFontUnderlineStyle eFontUnderlineStyleTemp = eFontUnderlineStyle.Undefined;
                                                    // Underline replaces any earlier value instead of
                                                    // combining with it. A value that does not parse
                                                    // gives the enum's default.
                                                    Enum.TryParse<eFontUnderlineStyle>(xr.GetAttribute("w:val"), true, out eFontUnderlineStyleTemp);
                                                    fontUnderlineStyle = eFontUnderlineStyleTemp;
                                                    break;
                                                case "w:color":
                                                    fontColor = xr.GetAttribute("w:val");
                                                    break;
                                                case "w:highlight":
                                                    hightLight = Symenex.Helpers.ColorsHelper.ConvertST_HighlightColorToSimilarWdColorIndex(xr.GetAttribute("w:val"));
                                                    break;
                                            }

                                            if (finished)
                                            {
                                                finished = false;
                                                // finished is reset here so the outer loop does not
                                                // take the end of w:rPr for the end of the run.
                                                break;
                                            }
                                        }
                                        break;
                                    case "w:sym":
                                        fontFamily = xr.GetAttribute("w:font");
                                        symbol = xr.GetAttribute("w:char");
                                        // A w:sym becomes one character with '(' standing in as
                                        // its character. The real glyph is kept in the symbol code
                                        // and font, and HasSymbols is set.
                                        _characterList.Add(new CharacterIQ('(', symbol, fontFamily, fontColor, hightLight, fontEffect, fontStyle, fontUnderlineStyle, eTrackChanges.None, eFieldCode.None));
                                        HasSymbols = true;
                                        symbol = string.Empty;
                                        numberOfCharacterIQ++;
                                        fontFamily = string.Empty;
                                        break;
                                    default:
                                        break;
                                }

                                if (finished)
                                {
                                    break;
                                }
                            }

                            break;
                        default:
                            break;
                    }
                }
        }

        /// <summary>
        /// GetTextToCompare method that returns a string acording to hashtableMap used for non character text to be represented in the first arguments
        /// </summary>
        /// <param name="hashtableMap">Hashtable containing the text to be used for the given symbols</param>
        /// <returns>String with text converted using the hashtable content</returns>
        public string GetTextToCompare(Hashtable hashtableMap)
        {
            StringBuilder newText = new StringBuilder();

            // A null map counts as empty, so the output is then the plain characters.
            if (hashtableMap == null)
            {
                hashtableMap = new Hashtable();
            }

            for (int i = 0; i < _characterList.Count; i++)
            {
                CharacterIQ character = _characterList[i];

                if (character.Symbol)
                {
                    if (hashtableMap.ContainsKey(character.SymbolCodeHex))
                    {
                        // Map values are string arrays whose third element is the replacement
                        // text. A space follows each replacement so it does not run into the next
                        // character. Symbols are looked up by hex code and other characters by
                        // their one-character string.
                        newText.Append(((String[])hashtableMap[character.SymbolCodeHex])[2]);
                        newText.Append(' ');
                    }
                    else
                    {
                        newText.Append(character.Character);
                    }

                }
                else
                {
                    if (hashtableMap.ContainsKey(character.Character.ToString()))
                    {
                        newText.Append(((String[])hashtableMap[character.Character.ToString()])[2]);
                        newText.Append(' ');
                    }
                    else
                    {
                        newText.Append(character.Character);
                    }
                }
            }
            return newText.ToString();
        }
        /// <summary>
        /// Words property that returns the words of the class organized in a List of List of CharacterIQ. Spaces are charactered in the List too
        /// </summary>
        public List<List<CharacterIQ>> WordsExpanded
        {
            get
            {
                List<List<CharacterIQ>> ret = new List<List<CharacterIQ>>();

                List<CharacterIQ> charListSelected;
                bool charListSelectedIsASpace = false;

                charListSelected = new List<CharacterIQ>();

                if (_characterList.Count > 0)
                {
                    for (int i = 0; i < _characterList.Count; i++)
                    {
                        // A comma followed by a space starts or joins a space group. So "a, b"
                        // splits into "a", ", " and "b". A comma at the end of the text, or one
                        // with no space after it, stays with its word.
                        if (_characterList[i].CharacterType == eCharacterType.Punctuation && _characterList[i].Character == DocumentIQ.COMA && i < _characterList.Count - 1 && _characterList[i + 1].CharacterType == eCharacterType.Space)
                        {
                            if (charListSelectedIsASpace)
                            {
                                charListSelected.Add(_characterList[i]);
                            }
                            else
                            {

                                if (charListSelected.Count > 0)
                                {
                                    ret.Add(charListSelected);
                                    charListSelected = new List<CharacterIQ>();
                                }
                                charListSelected.Add(_characterList[i]);
                                charListSelectedIsASpace = true;
                            }
                        }
                        else if (_characterList[i].CharacterType == eCharacterType.Space)
                        {
                            if (charListSelectedIsASpace)
                            {
                                charListSelected.Add(_characterList[i]);
                            }
                            else
                            {

                                if (charListSelected.Count > 0)
                                {
                                    ret.Add(charListSelected);
                                    charListSelected = new List<CharacterIQ>();
                                }
                                charListSelected.Add(_characterList[i]);
                                charListSelectedIsASpace = true;
                            }
                        }
                        else if (_characterList[i].CharacterType != eCharacterType.Space)
                        {
                            // A non-space character closes the current space group and starts a
                            // new word.
                            if (charListSelectedIsASpace)
                            {
                                if (charListSelected.Count > 0)
                                {
                                    ret.Add(charListSelected);
                                    charListSelected = new List<CharacterIQ>();
                                }
                                charListSelected.Add(_characterList[i]);
                                charListSelectedIsASpace = false;
                            }
                            else
                            {
                                charListSelected.Add(_characterList[i]);
                            }
                        }
                    }

                    // The last group is added here. Empty text gives an empty list.
                    if (charListSelected.Count > 0)
                        ret.Add(charListSelected);
                }

                return ret;
            }
        }
        /// <summary>
        /// WordsStrings property that returns the words of the class organized in a List of strings. Spaces are charactered too
        /// </summary>
        public List<string> WordsStrings
        {
            get
            {
                List<List<CharacterIQ>> wordsExpanded = WordsExpanded;
                List<string> ret = new List<string>();
                for (int i = 0; i < wordsExpanded.Count; i++)
                {
                    StringBuilder sb = new StringBuilder();
                    for (int j = 0; j < wordsExpanded[i].Count; j++)
                    {
                        if (!wordsExpanded[i][j].Symbol)
                        {
                            sb.Append(wordsExpanded[i][j].Character);
                        }
                        else
                        {
                            sb.Append((char)wordsExpanded[i][j].SymbolCode);
                        }
                    }
                    ret.Add(sb.ToString());
                }

                return ret;
            }
        }

        /// <summary>
        /// WordsStrings property that returns the concatenation of words of the class. Spaces are charactered too. No formating
        /// </summary>
        public String Text
        {
            get
            {
                List<string> wordsStrings = WordsStrings;
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < wordsStrings.Count; i++)
                {
                    sb.Append(wordsStrings[i]);
                }

                return sb.ToString();
            }
        }
        /// <summary>
        /// Private field for spaces and hyphenes comparison type
        /// </summary>
        private eCompareTypeSpacesHyphenes _compareTypeSpacesHyphenes;
        /// <summary>
        /// Property getter for spaces and hyphenes normalization type
        /// </summary>
        public eCompareTypeSpacesHyphenes CompareTypeSpacesHyphenes { get { return _compareTypeSpacesHyphenes; } }
        /// <summary>
        /// FromStringWithNoFormatting method returning a TextIQ with no formatting, used in testing
        /// </summary>
        /// <param name="s">String to be converted</param>
        /// <returns>TextIQ</returns>
        public static TextExtendedIQ FromStringWithNoFormatting(string s)
        {
            // Each character gets plain formatting, with empty symbol, font, colour and highlight.
            TextExtendedIQ textIQ = new TextExtendedIQ(s.Select(ch => new CharacterIQ(ch, string.Empty, string.Empty, String.Empty, String.Empty, eFontEffect.None, eFontStyle.Regular, eFontUnderlineStyle.None, eTrackChanges.None, eFieldCode.None)).ToList());
            return textIQ;
        }
        /// <summary>
        /// FromStringWithSampleFormatting method returning a TextIQ with the format of a given CharacterIQ sample
        /// </summary>
        /// <param name="s">String to be converted</param>
        /// <param name="sample">Sample CharacterIQ to be used for the new TextIQ format</param>
        /// <returns>String to be converted</returns>
        public static TextExtendedIQ FromStringWithSampleFormatting(string s, CharacterIQ sample)
        {
            // Only effects, style, underline, track changes and field code come from the sample.
            // Font, colour, highlight and symbol stay empty.
            TextExtendedIQ textIQ = new TextExtendedIQ(s.Select(ch => new CharacterIQ(ch, string.Empty, string.Empty, String.Empty, String.Empty, sample.FontEffect, sample.FontStyle, sample.FontUnderlineStyle, sample.TrackChanges, sample.FieldCode)).ToList());
            return textIQ;
        }
        /// <summary>
        /// Constant containing the WML namespace wrapper
        /// </summary>
        public static string WORD_NAMESPACE_WRAPPER = "<w:wordDocument xmlns:aml= \"http://schemas.microsoft.com/aml/2001/core\" xmlns:wpc=\"http://schemas.microsoft.com/office/word/2010/wordprocessingCanvas\" xmlns:dt=\"uuid:C2F41010-65B3-11d1-A29F-00AA00C14882\" xmlns:mc=\"http://schemas.openxmlformats.org/markup-compatibility/2006\" xmlns:o=\"urn:schemas-microsoft-com:office:office\" xmlns:v=\"urn:schemas-microsoft-com:vml\" xmlns:w10=\"urn:schemas-microsoft-com:office:word\" xmlns:w=\"http://schemas.microsoft.com/office/word/2003/wordml\" xmlns:wx=\"http://schemas.microsoft.com/office/word/2003/auxHint\" xmlns:wne=\"http://schemas.microsoft.com/office/word/2006/wordml\" xmlns:wsp=\"http://schemas.microsoft.com/office/word/2003/wordml/sp2\" xmlns:sl=\"http://schemas.microsoft.com/schemaLibrary/2003/core\" w:macrosPresent=\"no\" w:embeddedObjPresent=\"no\" w:ocxPresent=\"no\" xml:space=\"preserve\">{0}</w:wordDocument>";
        /// <summary>
        /// Private field to detect if input has a run indicator
        /// </summary>
        private static string RUN_INDICATOR = "<w:r";
    }
}
