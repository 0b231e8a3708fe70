/*
 * Holds one numbering label as text and breaks it into parallel token lists whose types feed the
 * key and shape strings built from it. AddPattern stores the text, clears the two cached shapes
 * and calls ParseNumberingPattern; the Font setter (when T is non-empty) and
 * RerunPatternRecognition also go through it. ParseNumberingPattern tokenizes the text with
 * WordIQ, drops trailing blank tokens and types each remaining token through GetPatternType. When
 * neighbouring elements with the same token count are supplied, each token is compared with the
 * token at the same position in them, and the previous element's stored types can be rewritten.
 * The full-path key properties walk up the Parent chain, and a static comparison orders elements
 * by the paragraph position of their first word.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Symenex.IQ.Build.Numbering
{
    public class NumberingElement
    {
        private float _indent = 0;
		/// <summary>
		/// Stored text is parsed with this font, and a font named Symbol, in any case, changes both
		/// which tokens are kept and how they are typed.
		/// </summary>
		private string _font = string.Empty;

        /// <summary>
        /// These three start at -1 until a caller assigns them; the class itself only exposes them
        /// through properties.
        /// </summary>
        private int _indexOnLevel = -1;
        private int _ilvl = -1;
        private int _ilvlGUI = -1;
        private string _numId = string.Empty;

        /// <summary>
        /// Six lists that ParseNumberingPattern fills together, each string list paired with a type
        /// list of the same length: the raw tokens, with one type per token and Unknown for blanks
        /// and lone punctuation; the tokens left after blanks and lone punctuation are removed; and
        /// the subset of those that are not keywords, plus the keyword ss.
        /// </summary>
        private List<string> _patternArrayRaw = new List<string>();
        private List<eNumberingPatternType> _patternArrayRawTypes = new List<eNumberingPatternType>();
        private List<string> _patternArrayRawNoPunctuation = new List<string>();
        private List<eNumberingPatternType> _patternArrayRawNoPunctuationTypes = new List<eNumberingPatternType>();
        private List<string> _patternArray = new List<string>();
        private List<eNumberingPatternType> _patternArrayTypes = new List<eNumberingPatternType>();

        /// <summary>
        /// Last text passed to AddPattern, parsed again when Font is set or RerunPatternRecognition
        /// runs; assigning T directly does not parse it.
        /// </summary>
        private string _stringT = string.Empty;
        private List<WordIQ> _listWords = new List<WordIQ>();

        /// <summary>
        /// The ListNum values are plain storage here; ListNumStart is -1 and ListNumLength is 0
        /// until assigned.
        /// </summary>
        private int _intListNumStart = -1;
        private int _intListNumLength = 0;
        private string _stringListNumLevel = string.Empty;
        private string _stringListNumStartAt = string.Empty;
        private string _stringListNumListName = string.Empty;

        private eNumberingType _type = eNumberingType.None;

        private string _stringPStyle = string.Empty;

        /// <summary>
        /// Caches for Pattern and PatternNumberingElement, where an empty string means not yet
        /// computed; AddPattern resets both.
        /// </summary>
        private string _stringPattern = string.Empty;
        private string _stringPatternNumberingElement = string.Empty;

        /// <summary>
        /// Followed by the full-path key properties until it is null.
        /// </summary>
        private NumberingElement _parent = null;

        /// <summary>
        /// The type is fixed at construction and is passed into every parse; AbstractNumId is set
        /// explicitly because an auto-property would otherwise start as null, unlike the other
        /// string members, which start empty.
        /// </summary>
        public NumberingElement(eNumberingType type)
        {
            _type = type;
            AbstractNumId = string.Empty;
        }

        public string ListNumLevel { get { return _stringListNumLevel; } set { _stringListNumLevel = value; } }
        public string ListNumStartAt { get { return _stringListNumStartAt; } set { _stringListNumStartAt = value; } }
        public string ListNumListName { get { return _stringListNumListName; } set { _stringListNumListName = value; } }
        public int ListNumStart { get { return _intListNumStart; } set { _intListNumStart = value; } }
        public int ListNumLength { get { return _intListNumLength; } set { _intListNumLength = value; } }

        public eNumberingType Type { get { return _type; } }

        public float Indent { get { return _indent; } set { _indent = value; } }

        /// <summary>
        /// Each parse reassigns PatternArrayRaw to the tokenizer's result, while the other lists,
        /// when non-null, are cleared and refilled in place, so a caller holding one of those sees
        /// its contents change. Replacing a list through a setter does not clear the cached Pattern
        /// or PatternNumberingElement.
        /// </summary>
        public List<string> PatternArrayRaw { get { return _patternArrayRaw; } set { _patternArrayRaw = value; } }
        public List<eNumberingPatternType> PatternArrayRawTypes { get { return _patternArrayRawTypes; } }
        public List<eNumberingPatternType> PatternArrayRawNoPunctuationTypes { get { return _patternArrayRawNoPunctuationTypes; } set { _patternArrayRawNoPunctuationTypes = value; } }
        public List<string> PatternArrayRawNoPunctuation { get { return _patternArrayRawNoPunctuation; } set { _patternArrayRawNoPunctuation = value; } }

        public List<string> PatternArray { get { return _patternArray; } }
        public List<eNumberingPatternType> PatternArrayTypes { get { return _patternArrayTypes; } }

        public string NumberingKeyWord
        {
            get
            {
                StringBuilder sb = new StringBuilder();

                // Keyword tokens are the ones in the no-punctuation list but not in PatternArray,
                // and this many tokens are taken from the front of that list. With no-punctuation
                // tokens K, 2, 1 where only K is a keyword, the count is 3 - 2 = 1 and the result
                // is K; the keyword ss sits in both lists, so it does not add to the count.
                int keyWordCount = _patternArrayRawNoPunctuation.Count - _patternArray.Count;
                if (keyWordCount > 0)
                {
                    for (int a = 0; a < keyWordCount; a++)
                    {
                        if (sb.Length > 0)
                        {
                            sb.Append(DocumentIQ.SPACE);
                        }
                        sb.Append(_patternArrayRawNoPunctuation[a]);
                    }
                }

                return sb.ToString();
            }
        }

        public string NumberingPattern
        {
            get
            {
                StringBuilder sb = new StringBuilder();

                // Takes the tokens after the leading keyword count, joined with DocumentIQ.SPACE,
                // so the example above gives 2 and 1 separated by that space; with no keywords the
                // whole no-punctuation list is joined.
                int keyWordCount = _patternArrayRawNoPunctuation.Count - _patternArray.Count;
                for (int a = keyWordCount; a < _patternArrayRawNoPunctuation.Count; a++)
                {
                    if (sb.Length > 0)
                    {
                        sb.Append(DocumentIQ.SPACE);
                    }
                    sb.Append(_patternArrayRawNoPunctuation[a]);
                }

                return sb.ToString();
            }
        }

        public string T { get { return _stringT; } set { _stringT = value; } }

		public string Font
		{
			get
			{
				return _font;
			}
			set
			{
				_font = value;

				// A Symbol font makes GetPatternType return Symbol and keeps lone punctuation
				// tokens, so the stored text is parsed again, without neighbours; before any text
				// has been added the font is only stored.
				if (!string.IsNullOrEmpty(_stringT))
				{
					AddPattern(_stringT, NumberingEngine.HashtableNumberingKeyWords);
				}
			}
		}

        public int Ilvl { get { return _ilvl; } set { _ilvl = value; } }
        public int IlvlGUI { get { return _ilvlGUI; } set { _ilvlGUI = value; } }

        public int IndexOnIlvl { get { return _indexOnLevel; } set { _indexOnLevel = value; } }

        public string NumId { get { return _numId; } set { _numId = value; } }
        public string AbstractNumId { get; set; }

        /// <summary>
        /// Returns null when the word list is null or empty, which CompareListnumParagraphsPosition
        /// treats as a separate case.
        /// </summary>
        public WordIQ FirstWord { get { if (_listWords != null && _listWords.Count > 0) { return _listWords[0]; } return null; } }

        public List<WordIQ> Words { get { return _listWords; } set { _listWords = value; } }

        public NumberingElement Parent { get { return _parent; } set { _parent = value; } }

        public string KeyBasedOnPatternFullPath
        {
            get
            {
                StringBuilder sb = new StringBuilder();

                NumberingElement currentNumberingElement = this as NumberingElement;
                // Walks from this element up through Parent and inserts each key at the front, so
                // the root's key comes first: a root with key 1 and a child with key 2 give 1-2.
                // An ancestor whose key is empty still adds a '-' in front of the text built so
                // far.
                while (currentNumberingElement != null)
                {
                    if (currentNumberingElement.PatternArray != null)
                    {
                        if (sb.Length > 0)
                        {
                            sb.Insert(0, '-');
                        }
                        sb.Insert(0, currentNumberingElement.KeyBasedOnPattern);
                    }

                    currentNumberingElement = currentNumberingElement.Parent;
                }

                return sb.ToString();
            }
        }

        /// <summary>
        /// Like KeyBasedOnPatternFullPath, except that a parent is skipped when the text built so
        /// far already starts with that parent's key. For example, a child whose own key is "2-1"
        /// under a parent "2" stays "2-1" rather than becoming "2-2-1". The test is a string prefix
        /// that must end at a '-' boundary or match whole.
        /// </summary>
        public string KeyBasedOnPatternFullPathNoParentDuplication 
        {
            get
            {
                StringBuilder sb = new StringBuilder();

                NumberingElement currentNumberingElement = this as NumberingElement;
                while (currentNumberingElement != null)
                {
                    // On the first step the built text is empty, so this element's own key is
                    // added unless it is itself empty. After that, an ancestor is skipped only
                    // when the text equals its key or starts with its key followed by '-', and the
                    // walk continues upward either way. Example: own key 2-1, parent 2,
                    // grandparent 1 give 2-1, then the parent is skipped, then 1 is added for
                    // 1-2-1.
                    if (currentNumberingElement.PatternArray != null && (sb.ToString() == currentNumberingElement.KeyBasedOnPattern || sb.ToString().StartsWith(currentNumberingElement.KeyBasedOnPattern + "-")) == false)
                    {
                        if (sb.Length > 0)
                        {
                            sb.Insert(0, '-');
                        }
                        sb.Insert(0, currentNumberingElement.KeyBasedOnPattern);
                    }

                    currentNumberingElement = currentNumberingElement.Parent;
                }

                return sb.ToString();
            }
        }


        public string KeyBasedOnPatternRawNoPunctuationFullPathWithMainParts
        {
            get
            {
                StringBuilder sb = new StringBuilder();

                NumberingElement currentNumberingElement = this as NumberingElement;
                while (currentNumberingElement != null)
                {
                    // Same walk as KeyBasedOnPatternRawNoPunctuationFullPath but with '!' between
                    // levels, so level boundaries differ from the '-' that separates tokens inside
                    // one level's key; unlike KeyBasedOnPattern, these keys keep keyword tokens.
                    if (currentNumberingElement.PatternArray != null)
                    {
                        if (sb.Length > 0)
                        {
                            sb.Insert(0, '!');
                        }
                        sb.Insert(0, currentNumberingElement.KeyBasedOnPatternRawNoPunctuation);
                    }

                    currentNumberingElement = currentNumberingElement.Parent;
                }

                return sb.ToString();
            }
        }

        public string KeyBasedOnPatternRawNoPunctuationFullPath
        {
            get
            {
                StringBuilder sb = new StringBuilder();

                NumberingElement currentNumberingElement = this as NumberingElement;
                while (currentNumberingElement != null)
                {
                    // Each level contributes its no-punctuation key, keywords included, and levels
                    // are joined by '-', so in the result a level boundary looks the same as a
                    // token boundary.
                    if (currentNumberingElement.PatternArray != null)
                    {
                        if (sb.Length > 0)
                        {
                            sb.Insert(0, '-');
                        }
                        sb.Insert(0, currentNumberingElement.KeyBasedOnPatternRawNoPunctuation);
                    }

                    currentNumberingElement = currentNumberingElement.Parent;
                }

                return sb.ToString();
            }
        }

        /// <summary>
        /// Both keys pass the whole list to GenerateReferenceKey, which indexes the type list at
        /// every position of the string list; ParseNumberingPattern keeps each pair the same
        /// length.
        /// </summary>
        public string KeyBasedOnPattern { get { return GenerateReferenceKey(PatternArray, PatternArrayTypes); } }
        public string KeyBasedOnPatternRawNoPunctuation { get { return GenerateReferenceKey(PatternArrayRawNoPunctuation, PatternArrayRawNoPunctuationTypes); } }


        public static string GenerateReferenceKey(List<string> patternArray, List<eNumberingPatternType> patternArrayTypes)
        {
            // A null list gives an empty key; an empty list makes indexTo -1, so the loop in the
            // overload does not run and the key is empty too.
            if (patternArray != null)
            {
                int indxFrom = 0;
                int indxTo = patternArray.Count - 1;
                return GenerateReferenceKey(patternArray, patternArrayTypes, indxFrom, indxTo);
            }
            return string.Empty;
        }

        public static string GenerateReferenceKey(List<string> patternArray, List<eNumberingPatternType> patternArrayTypes, int indexFrom, int indexTo)
        {
            StringBuilder sb = new StringBuilder();

            if (patternArray != null)
            {
                // Both bounds are inclusive and are not checked against either list, so
                // patternArrayTypes must have an entry at every index in the range.
                for (int indx = indexFrom; indx <= indexTo; indx++)
                {
                    if (sb.Length > 0)
                    {
                        sb.Append('-');
                    }

                    // Tokens typed Numeric are written as parsed integers, so leading zeros are
                    // dropped (02 becomes 2), and int.TryParse accepts surrounding white space; a
                    // numeric token that fails to parse, for example one too large for an int, is
                    // written unchanged.
                    if ((patternArrayTypes[indx] & eNumberingPatternType.Numeric) == eNumberingPatternType.Numeric)
                    {
                        int number = 0;
                        if (int.TryParse(patternArray[indx], out number))
                        {
                            sb.Append(number);
                        }
                        else
                        {
                            sb.Append(patternArray[indx]);
                        }
                    }
                    else if (NumberingEngine.HashtableNumberingKeyWords.ContainsKey(patternArray[indx].ToLower()))
                    {
                        // Keywords are written lowercased, so Section and SECTION give the same
                        // key; with section in the table, tokens Section, 02, b give section-2-b.
                        // The lookup uses the token as stored, without trimming, unlike the
                        // trimmed lookup in ParseNumberingPattern.
                        sb.Append(patternArray[indx].ToLower());
                    }
                    else
                    {
                        sb.Append(patternArray[indx]);
                    }
                }
            }

            return sb.ToString();
        }

        public string PStyle { get { return _stringPStyle; } set { _stringPStyle = value; } }

        /// <summary>
        /// This is a shape of the label: uppercase letters become "A", lowercase letters become
        /// "a", digits become "N", and other characters are kept. For example, "12.b)" becomes
        /// "NN.a)". The result is cached until the next AddPattern clears it.
        /// </summary>
        public string Pattern
        {
            get
            {
                // Because an empty string means not computed, a label whose shape is empty is
                // rebuilt on every read, and a null PatternArrayRaw leaves the result empty.
                if (_stringPattern == string.Empty)
                {
                    if (PatternArrayRaw != null)
                    {
                        StringBuilder sb = new StringBuilder();

                        for (int indxPatternArrayRaw = 0; indxPatternArrayRaw < PatternArrayRaw.Count; indxPatternArrayRaw++)
                        {
                            string stringElement = PatternArrayRaw[indxPatternArrayRaw];
                            for (int indxChar = 0; indxChar < stringElement.Length; indxChar++)
                            {
                                if (Char.IsLetter(stringElement[indxChar]) == true)
                                {
                                    if (Char.IsUpper(stringElement[indxChar]) == true)
                                    {
                                        sb.Append("A");
                                    }
                                    else
                                    {
                                        sb.Append("a");
                                    }
                                }
                                else if (Char.IsDigit(stringElement[indxChar]) == true)
                                {
                                    sb.Append("N");
                                }
                                else
                                {
                                    sb.Append(stringElement[indxChar]);
                                }
                            }
                        }

                        _stringPattern = sb.ToString();
                    }
                }
                return _stringPattern;
            }
        }

        public string PatternNumberingElement
        {
            get
            {
                // Same caching rule as Pattern. Each raw token is first turned into its shape; a
                // shape made of one repeated character is then collapsed to that character, with
                // Roman-typed tokens written as R or r by case, and any other shape is kept whole.
                // Example: 12 not typed Roman gives N, iv typed lowercase Roman gives r, so 12
                // then iv yields Nr, while a token A1 stays AN.
                if (_stringPatternNumberingElement == string.Empty)
                {
                    StringBuilder sb = new StringBuilder();

                    for (int indxPatternArrayRaw = 0; indxPatternArrayRaw < PatternArrayRaw.Count; indxPatternArrayRaw++)
                    {
                        string stringOriginal = PatternArrayRaw[indxPatternArrayRaw];
                        StringBuilder sbSimpleRepresentation = new StringBuilder();

                        int indxChar;
                        for (indxChar = 0; indxChar < stringOriginal.Length; indxChar++)
                        {
                            if (Char.IsLetter(stringOriginal[indxChar]) == true)
                            {
                                if (Char.IsUpper(stringOriginal[indxChar]) == true)
                                {
                                    sbSimpleRepresentation.Append("A");
                                }
                                else
                                {
                                    sbSimpleRepresentation.Append("a");
                                }
                            }
                            else if (Char.IsDigit(stringOriginal[indxChar]) == true)
                            {
                                sbSimpleRepresentation.Append("N");
                            }
                            else
                            {
                                sbSimpleRepresentation.Append(stringOriginal[indxChar]);
                            }
                        }




                        // True when every character of the shape equals the one before it; an
                        // empty or one-character shape also counts as a repeated run.
                        bool bSimpleRepresentationIsSameCharSequence = true;
                        string stringSimpleRepresentation = sbSimpleRepresentation.ToString();
                        for (indxChar = 0; indxChar < stringSimpleRepresentation.Length; indxChar++)
                        {
                            if (indxChar > 0)
                            {
                                if (stringSimpleRepresentation[indxChar] != stringSimpleRepresentation[indxChar - 1])
                                {
                                    bSimpleRepresentationIsSameCharSequence = false;
                                    break;
                                }
                            }
                        }

                        if (bSimpleRepresentationIsSameCharSequence == true)
                        {
                            // Without types, a repeated-run token adds nothing.
                            if (PatternArrayRawTypes == null)
                            {
                                sb.Append(string.Empty);
                            }
                            else if ((PatternArrayRawTypes[indxPatternArrayRaw] & eNumberingPatternType.Roman) == eNumberingPatternType.Roman)
                            {
                                // Indexing the types by raw token position relies on
                                // ParseNumberingPattern adding exactly one raw type per raw token.
                                // A Roman token is all letters in one case, so its shape is all A
                                // or all a and the first character gives the case.
                                if (Char.IsUpper(stringSimpleRepresentation[0]) == true)
                                {
                                    sb.Append('R');
                                }
                                else
                                {
                                    sb.Append('r');
                                }
                            }
                            else
                            {
                                sb.Append(stringSimpleRepresentation[0]);
                            }
                        }
                        else
                        {
                            sb.Append(sbSimpleRepresentation.ToString());
                        }
                    }

                    _stringPatternNumberingElement = sb.ToString();
                }

                return _stringPatternNumberingElement;
            }
        }


        /// <summary>
        /// Parses the stored text again with the neighbouring elements, so each token can be
        /// compared with the token at the same position in them. This reads the previous element's
        /// current types and may rewrite them, so results depend on the order in which elements are
        /// rerun.
        /// </summary>
        public void RerunPatternRecognition(NumberingElement numberinElementPrevious, NumberingElement numberingElementNext)
        {
            AddPattern(_stringT, numberinElementPrevious, numberingElementNext, NumberingEngine.HashtableNumberingKeyWords);
        }

        public void AddPattern(string stringPattern, Hashtable hashtableNumberingKeyWords)
        {
            // Passing no neighbours means tokens are typed on their own and no other element is
            // changed.
            AddPattern(stringPattern, null, null, hashtableNumberingKeyWords);
        }

        private void AddPattern(string stringPattern, NumberingElement numberinElementPrevious, NumberingElement numberingElementNext, Hashtable hashtableNumberingKeyWords)
        {
            // The text is stored first so Font and RerunPatternRecognition can parse it again
            // later, and the caches are cleared so the shape properties rebuild from the new
            // tokens.
            _stringT = stringPattern;
            _stringPattern = string.Empty;
            _stringPatternNumberingElement = string.Empty;

            // The fields are passed by ref so null lists are replaced with new ones and
            // _patternArrayRaw receives the tokenizer's list.
            ParseNumberingPattern(_stringT, _type, numberinElementPrevious, numberingElementNext, hashtableNumberingKeyWords, ref _patternArrayRaw, ref _patternArrayRawTypes, ref _patternArrayRawNoPunctuation, ref _patternArrayRawNoPunctuationTypes, ref _patternArray, ref _patternArrayTypes, _font);
        }

        public static void ParseNumberingPattern(string stringPattern, eNumberingType numberingElementType, Hashtable hashtableNumberingKeyWords, ref List<string> patternArrayRaw, ref List<eNumberingPatternType> patternArrayRawTypes, ref List<string> patternArrayRawNoPunctuation, ref List<eNumberingPatternType> patternArrayRawNoPunctuationTypes, ref List<string> patternArray, ref List<eNumberingPatternType> patternArrayTypes, string stringFont)
        {
            // Static form for parsing text without an element; it uses no neighbours, so no other
            // element's types change.
            ParseNumberingPattern(stringPattern, numberingElementType, null, null, hashtableNumberingKeyWords, ref patternArrayRaw, ref patternArrayRawTypes, ref patternArrayRawNoPunctuation, ref patternArrayRawNoPunctuationTypes, ref patternArray, ref patternArrayTypes, stringFont);
        }

        private static void ParseNumberingPattern(string stringPattern, eNumberingType numberingElementType, NumberingElement numberingElementPrevious, NumberingElement numberingElementNext, Hashtable hashtableNumberingKeyWords, ref List<string> patternArrayRaw, ref List<eNumberingPatternType> patternArrayRawTypes, ref List<string> patternArrayRawNoPunctuation, ref List<eNumberingPatternType> patternArrayRawNoPunctuationTypes, ref List<string> patternArray, ref List<eNumberingPatternType> patternArrayTypes, string stringFont)
        {
            // The five derived lists are cleared rather than replaced when they exist, so anyone
            // holding one sees it emptied and refilled.
            if (patternArrayRawNoPunctuation == null)
            {
                patternArrayRawNoPunctuation = new List<string>();
            }
            else
            {
                patternArrayRawNoPunctuation.Clear();
            }

            if (patternArrayRawNoPunctuationTypes == null)
            {
                patternArrayRawNoPunctuationTypes = new List<eNumberingPatternType>();
            }
            else
            {
                patternArrayRawNoPunctuationTypes.Clear();
            }


            if (patternArray == null)
            {
                patternArray = new List<string>();
            }
            else
            {
                patternArray.Clear();
            }
            if (patternArrayTypes == null)
            {
                patternArrayTypes = new List<eNumberingPatternType>();
            }
            else
            {
                patternArrayTypes.Clear();
            }
            if (patternArrayRawTypes == null)
            {
                patternArrayRawTypes = new List<eNumberingPatternType>();
            }
            else
            {
                patternArrayRawTypes.Clear();
            }


            // The raw list is replaced by the tokenizer's result rather than cleared.
            patternArrayRaw = WordIQ.ParseStringIntoWordStrings(stringPattern, true);

            if (patternArrayRaw != null && patternArrayRaw.Count > 0)
            {
                // Blank tokens are removed from the end only, stopping at the first token with
                // visible text; blank tokens elsewhere stay and are typed Unknown below.
                for (int indx = patternArrayRaw.Count - 1; indx >= 0; indx--)
                {
                    if (string.IsNullOrEmpty(patternArrayRaw[indx]) == false && string.IsNullOrEmpty(patternArrayRaw[indx].Trim()) == false)
                    {
                        break;
                    }
                    patternArrayRaw.RemoveAt(indx);
                }
            }




            // A neighbour is used only when it has exactly as many raw tokens as this text, so
            // tokens can be compared position by position; otherwise its texts stay empty and the
            // previous type stays Unknown.
            bool bExistsPreviousNumberingElement = (numberingElementPrevious != null && numberingElementPrevious.PatternArrayRaw != null && numberingElementPrevious.PatternArrayRaw.Count == patternArrayRaw.Count) ? true : false;
            bool bExistsNextNumberingElement = (numberingElementNext != null && numberingElementNext.PatternArrayRaw != null && numberingElementNext.PatternArrayRaw.Count == patternArrayRaw.Count) ? true : false;


            for (int indxString = 0; indxString < patternArrayRaw.Count; indxString++)
            {
                string stringWordIQTrimmed = patternArrayRaw[indxString].Trim();
                string stringWordRaw = patternArrayRaw[indxString];

                string stringPatternPrevious = string.Empty;
                // Reset for every token; GetPatternType may change it through ref when the current
                // token shows what the previous element's token at this position was.
                eNumberingPatternType patternTypePrevious = eNumberingPatternType.Unknown;
                string stringPatternNext = string.Empty;

                if (bExistsPreviousNumberingElement == true)
                {
                    stringPatternPrevious = numberingElementPrevious.PatternArrayRaw[indxString];
                    patternTypePrevious = numberingElementPrevious.PatternArrayRawTypes[indxString];
                }

                if (bExistsNextNumberingElement == true)
                {
                    stringPatternNext = numberingElementNext.PatternArrayRaw[indxString];
                }


                // Each branch below adds exactly one entry to patternArrayRawTypes, which keeps it
                // index-aligned with patternArrayRaw; PatternNumberingElement and the neighbour
                // lookup above rely on this.
                if (stringWordIQTrimmed.Length == 0)
                {
                    patternArrayRawTypes.Add(eNumberingPatternType.Unknown);
                }
                else
                {
                    // A lone punctuation or separator character is typed Unknown and left out of
                    // every other list, except under a Symbol font (compared ignoring case), where
                    // it is kept as a token; a null font counts as not Symbol.
                    if (stringWordIQTrimmed.Length == 1 && string.Compare(stringFont, "Symbol", StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        if (Char.IsPunctuation(stringWordIQTrimmed[0]) == true || Char.IsSeparator(stringWordIQTrimmed[0]) == true)
                        {
                            patternArrayRawTypes.Add(eNumberingPatternType.Unknown);
                            continue;
                        }
                    }


                    // Keywords are looked up by their trimmed, lowercased text, so only lowercase
                    // table keys can match. A keyword goes into the no-punctuation lists but not
                    // into PatternArray, except the exact lowercase token ss, which is added there
                    // as well.
                    if (hashtableNumberingKeyWords.ContainsKey(stringWordIQTrimmed.ToLower()) == true)
                    {
                        patternArrayRawNoPunctuation.Add(patternArrayRaw[indxString]);

                        eNumberingPatternType patternType = GetPatternType(stringWordRaw, stringPatternPrevious, stringPatternNext, ref patternTypePrevious, stringFont);
                        patternArrayRawNoPunctuationTypes.Add(patternType);

                        patternArrayRawTypes.Add(patternType);
                        if (stringWordIQTrimmed == "ss")
                        {
                            patternArray.Add(patternArrayRaw[indxString]);
                            patternArrayTypes.Add(patternType);
                        }


                        // Writes the previous type back into the previous element at the index
                        // this element has just filled, in each list long enough to hold it. This
                        // happens only when the neighbour matched in token count and its type is
                        // not Unknown, and then even if GetPatternType left the value unchanged.
                        // The no-punctuation index is this element's own count so far, so it lines
                        // up with the previous element's entry only if both dropped punctuation at
                        // the same positions.
                        if (numberingElementPrevious != null && patternTypePrevious != eNumberingPatternType.Unknown)
                        {
                            if ((numberingElementPrevious.PatternArrayRawTypes.Count - 1) >= (patternArrayRawTypes.Count - 1))
                            {
                                numberingElementPrevious.PatternArrayRawTypes[patternArrayRawTypes.Count - 1] = patternTypePrevious;
                            }
                            if ((numberingElementPrevious.PatternArrayRawNoPunctuationTypes.Count - 1) >= (patternArrayRawNoPunctuationTypes.Count - 1))
                            {
                                numberingElementPrevious.PatternArrayRawNoPunctuationTypes[patternArrayRawNoPunctuationTypes.Count - 1] = patternTypePrevious;
                            }
                            if (stringWordIQTrimmed == "ss")
                            {
                                if ((numberingElementPrevious.PatternArrayTypes.Count - 1) >= (patternArrayTypes.Count - 1))
                                {
                                    numberingElementPrevious.PatternArrayTypes[patternArrayTypes.Count - 1] = patternTypePrevious;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Non-keyword tokens go into all three lists with the same type.
                        patternArrayRawNoPunctuation.Add(patternArrayRaw[indxString]);

                        eNumberingPatternType patternType = GetPatternType(stringWordRaw, stringPatternPrevious, stringPatternNext, ref patternTypePrevious, stringFont);
                        patternArrayRawNoPunctuationTypes.Add(patternType);

                        patternArray.Add(patternArrayRaw[indxString]);
                        patternArrayTypes.Add(patternType);
                        patternArrayRawTypes.Add(patternType);

                        // Same write-back as for keywords, with PatternArrayTypes always included
                        // because this token was added there.
                        if (numberingElementPrevious != null && patternTypePrevious != eNumberingPatternType.Unknown)
                        {
                            if ((numberingElementPrevious.PatternArrayTypes.Count - 1) >= (patternArrayTypes.Count - 1))
                            {
                                numberingElementPrevious.PatternArrayTypes[patternArrayTypes.Count - 1] = patternTypePrevious;
                            }
                            if ((numberingElementPrevious.PatternArrayRawTypes.Count - 1) >= (patternArrayRawTypes.Count - 1))
                            {
                                numberingElementPrevious.PatternArrayRawTypes[patternArrayRawTypes.Count - 1] = patternTypePrevious;
                            }
                            if ((numberingElementPrevious.PatternArrayRawNoPunctuationTypes.Count - 1) >= (patternArrayRawNoPunctuationTypes.Count - 1))
                            {
                                numberingElementPrevious.PatternArrayRawNoPunctuationTypes[patternArrayRawNoPunctuationTypes.Count - 1] = patternTypePrevious;
                            }
                        }
                    }
                }
            }
        }




        public static eNumberingPatternType GetPatternType(string stringPattern, string stringPatternPrevious, string stringPatternNext, ref eNumberingPatternType patternPreviousType, string stringFont)
        {
            eNumberingPatternType patternType = eNumberingPatternType.Unknown;

            // The first character sets the base type: Symbol under a Symbol font, otherwise
            // Numeric for a digit or Alpha for a letter, else it stays Unknown; an Alpha type also
            // takes Uppercase or Lowercase from that character.
            for (int indx = 0; indx < stringPattern.Length; indx++)
            {
                char ch = stringPattern[indx];
                if (indx == 0)
                {
                    if (string.Compare(stringFont, "symbol", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        patternType = eNumberingPatternType.Symbol;
                    }
                    else
                    {
                        if (Char.IsNumber(ch))
                        {
                            patternType = eNumberingPatternType.Numeric;
                        }
                        else if (Char.IsLetter(ch))
                        {
                            patternType = eNumberingPatternType.Alpha;
                        }
                    }

                    if ((patternType & eNumberingPatternType.Alpha) == eNumberingPatternType.Alpha)
                    {
                        if (Char.IsLower(ch))
                        {
                            patternType |= eNumberingPatternType.Lowercase;
                        }
                        else if (Char.IsUpper(ch))
                        {
                            patternType |= eNumberingPatternType.Uppercase;
                        }
                    }
                }
                else
                {
                    // A digit after letters, or a letter after digits, turns the type into
                    // AlphaNumeric, and a letter whose case differs from the first letter's turns
                    // the case flag into Mixedcase. Other characters after the first are ignored,
                    // so 12) stays Numeric and 1a becomes AlphaNumeric.
                    if (Char.IsNumber(ch))
                    {
                        if ((patternType & eNumberingPatternType.Alpha) == eNumberingPatternType.Alpha)
                        {
                            patternType &= ~eNumberingPatternType.Alpha;
                            patternType |= eNumberingPatternType.AlphaNumeric;
                        }
                    }
                    else if (Char.IsLetter(ch))
                    {
                        if ((patternType & eNumberingPatternType.Numeric) == eNumberingPatternType.Numeric)
                        {
                            patternType &= ~eNumberingPatternType.Numeric;
                            patternType |= eNumberingPatternType.AlphaNumeric;
                        }
                        else if ((patternType & eNumberingPatternType.Uppercase) == eNumberingPatternType.Uppercase && Char.IsLower(ch))
                        {
                            patternType &= ~eNumberingPatternType.Uppercase;
                            patternType |= eNumberingPatternType.Mixedcase;
                        }
                        else if ((patternType & eNumberingPatternType.Lowercase) == eNumberingPatternType.Lowercase && Char.IsUpper(ch))
                        {
                            patternType &= ~eNumberingPatternType.Lowercase;
                            patternType |= eNumberingPatternType.Mixedcase;
                        }
                    }
                }
            }


            // A letter-only token in one case becomes Roman instead of Alpha when its lowercased
            // text, taken whole as passed, is a key of NumberingFactory.DictionaryRomanNumbers; a
            // mixed-case token stays Alpha.
            if ((patternType & eNumberingPatternType.Alpha) == eNumberingPatternType.Alpha && (patternType & eNumberingPatternType.Mixedcase) != eNumberingPatternType.Mixedcase)
            {
                if (NumberingFactory.DictionaryRomanNumbers.ContainsKey(stringPattern.ToLower()) == true) // i.
                {
                    patternType |= eNumberingPatternType.Roman;
                    patternType &= ~eNumberingPatternType.Alpha;
                }
            }


            // Letters such as c, d, i, l, m, v and x can be Roman numerals or plain letters, so a
            // Roman result is checked against the token at the same position in the previous
            // element, and in one case the next one; each matching case either turns this token
            // back to Alpha or marks the previous token as Roman.
            if ((patternType & eNumberingPatternType.Roman) == eNumberingPatternType.Roman)
            {
                if (string.IsNullOrEmpty(stringPatternPrevious) == false)
                {
                    // Same length and first letters forming one of the pairs b-c, c-d, k-l, l-m,
                    // u-v or w-x means a run of letters: previous b and current c makes c a plain
                    // letter. Only first letters are compared, so bb followed by cc matches too.
                    if (stringPattern.Length == stringPatternPrevious.Length &&
                        ((stringPatternPrevious.ToLower()[0] == 'b' && stringPattern.ToLower()[0] == 'c') || (stringPatternPrevious.ToLower()[0] == 'c' && stringPattern.ToLower()[0] == 'd') || (stringPatternPrevious.ToLower()[0] == 'k' && stringPattern.ToLower()[0] == 'l') || (stringPatternPrevious.ToLower()[0] == 'l' && stringPattern.ToLower()[0] == 'm') || (stringPatternPrevious.ToLower()[0] == 'u' && stringPattern.ToLower()[0] == 'v') || (stringPatternPrevious.ToLower()[0] == 'w' && stringPattern.ToLower()[0] == 'x')))
                    {
                        patternType |= eNumberingPatternType.Alpha;
                        patternType &= ~eNumberingPatternType.Roman;
                    }
                    else if ((stringPatternPrevious.Length == 1 && ((stringPatternPrevious.ToLower() == "b" && stringPattern.ToLower() == "c") || (stringPatternPrevious.ToLower() == "c" && stringPattern.ToLower() == "d") || (stringPatternPrevious.ToLower() == "k" && stringPattern.ToLower() == "l") || (stringPatternPrevious.ToLower() == "l" && stringPattern.ToLower() == "m") || (stringPatternPrevious.ToLower() == "u" && stringPattern.ToLower() == "v") || (stringPatternPrevious.ToLower() == "w" && stringPattern.ToLower() == "x"))) ||
                        (stringPattern.Length == 1 && ((stringPatternPrevious.ToLower()[0] == 'h' && stringPattern.ToLower()[0] == 'i') ||
                                                        (stringPatternPrevious.ToLower() != "xcix" && stringPattern.ToLower()[0] == 'c') ||
                                                        (stringPatternPrevious.ToLower() != "cdxcix" && stringPattern.ToLower()[0] == 'd') ||
                                                        (stringPatternPrevious.ToLower() != "xlix" && stringPattern.ToLower()[0] == 'l') ||
                                                        (stringPatternPrevious.ToLower() != "cmxcix" && stringPattern.ToLower()[0] == 'm') ||
                                                        (stringPatternPrevious.ToLower() == "u" && stringPattern.ToLower()[0] == 'v') ||
                                                        (stringPatternPrevious.ToLower() == "w" && stringPattern.ToLower()[0] == 'x'))) ||
                        (stringPattern.Length > 1 && ((stringPatternPrevious.ToLower() == "hh" && stringPattern.ToLower() == "ii") ||
                                                        (stringPatternPrevious.ToLower() == "hhh" && stringPattern.ToLower() == "iii") ||
                                                        (string.IsNullOrEmpty(stringPatternPrevious) == false && NumberingFactory.DictionaryRomanNumbers.ContainsKey(stringPattern.ToLower()) == false) // w # x # y  ||  T # U # V  ||  Y # Z # AA
                                                        ))
                      )
                    {
                        // Reached when the previous token is a single letter and the current one
                        // follows it in the same pairs; or the current single letter is i after a
                        // token starting with h, or c, d, l or m after any token other than xcix,
                        // cdxcix, xlix or cmxcix respectively, or v after u, or x after w; or the
                        // current longer token is ii after hh or iii after hhh. Example: l after
                        // xlix stays Roman, while l after xlviii becomes Alpha.
                        patternType |= eNumberingPatternType.Alpha;
                        patternType &= ~eNumberingPatternType.Roman;
                    }
                    else if ((stringPattern.ToLower() == "vi" && stringPatternPrevious.ToLower() == "v" && (patternPreviousType & eNumberingPatternType.Alpha) == eNumberingPatternType.Alpha) ||
                        (stringPattern.ToLower() == "xi" && stringPatternPrevious.ToLower() == "x" && (patternPreviousType & eNumberingPatternType.Alpha) == eNumberingPatternType.Alpha) ||
                        (stringPattern.ToLower() == "iii" && stringPatternPrevious.ToLower() == "ii" && (patternPreviousType & eNumberingPatternType.Alpha) == eNumberingPatternType.Alpha) ||
                        (stringPattern.ToLower() == "ii" && stringPatternPrevious.ToLower() == "i" && (patternPreviousType & eNumberingPatternType.Alpha) == eNumberingPatternType.Alpha))
                    {
                        // A Roman vi, xi, iii or ii right after a v, x, ii or i typed Alpha shows
                        // that the earlier token was Roman too, so only the previous type changes
                        // here and ParseNumberingPattern writes it back. Example: a v with no
                        // predecessor is typed Alpha, and when vi follows it, v becomes Roman.
                        patternPreviousType = patternPreviousType | eNumberingPatternType.Roman;
                        patternPreviousType = patternPreviousType & ~eNumberingPatternType.Alpha;
                    }
                    else if (string.IsNullOrEmpty(stringPatternNext) == false && stringPattern.ToLower()[0] == 'x' && stringPatternNext.ToLower()[0] == 'y')
                    {
                        // this handles: X # Y # Z ('x' was falsely roman)
                        patternType |= eNumberingPatternType.Alpha;
                        // The next token is consulted only here, and only when a previous token
                        // exists.
                        patternType &= ~eNumberingPatternType.Roman;
                    }
                    else if (stringPatternPrevious.Length == 1 && stringPattern.Length == 1 && stringPatternPrevious.ToLower() == "x" && stringPattern.ToLower()[0] == 'x')
                    {
                        // A single x after a single x at the same position marks the earlier x as
                        // Roman, and this one stays Roman.
                        patternPreviousType = patternPreviousType | eNumberingPatternType.Roman;
                        patternPreviousType = patternPreviousType & ~eNumberingPatternType.Alpha;
                    }
                }
                else
                {
                    // With no previous token to compare against, only tokens starting with i stay
                    // Roman; any other Roman-looking token, such as v or c, is treated as a
                    // letter.
                    if (stringPattern.Length > 0 && stringPattern.ToLower()[0] != 'i')
                    {
                        patternType |= eNumberingPatternType.Alpha;
                        patternType &= ~eNumberingPatternType.Roman;
                    }
                }
            }

            return patternType;
        }

        public static Comparison<NumberingElement> GetCompareListnumParagraphsPosition()
        {
            // Returns the comparison for List<T>.Sort and similar calls; that sort is not stable,
            // so elements at equal positions may change order.
            return CompareListnumParagraphsPosition;
        }

        private static int CompareListnumParagraphsPosition(NumberingElement a, NumberingElement b)
        {
            // Orders by the first word's PositionFromTheBeginningOfParagraph, ascending. An
            // element without a first word sorts before one that has a first word, and two such
            // elements compare equal.
            WordIQ wordIqFirstA = null;
            WordIQ wordIqFirstB = null;

            if (a.FirstWord != null)
            {
                wordIqFirstA = a.FirstWord as WordIQ;
            }

            if (b.FirstWord != null)
            {
                wordIqFirstB = b.FirstWord as WordIQ;
            }

            if (wordIqFirstA != null && wordIqFirstB != null)
            {
                if (wordIqFirstA.PositionFromTheBeginningOfParagraph > wordIqFirstB.PositionFromTheBeginningOfParagraph)
                {
                    return 1;
                }
                else if (wordIqFirstA.PositionFromTheBeginningOfParagraph < wordIqFirstB.PositionFromTheBeginningOfParagraph)
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            }
            else if (wordIqFirstA == null && wordIqFirstB == null)
            {
                return 0;
            }
            else if (wordIqFirstB == null)
            {
                // Only b lacks a first word here, so a sorts after it; the last branch is the
                // reverse case, where only a lacks one.
                return 1;
            }
            else
            {
                return -1;
            }
        }
    }
}
