/*
 * Finds typed list numbers whose values break their expected sequence, removes unwanted numbering
 * elements, and builds cached lookup tables of numbering elements keyed by pattern. The
 * inconsistency check groups list numbers by paragraph and walks them from the end. It decides
 * whether each one starts its level by comparing the number text it shows with the first value its
 * pattern would take. The static CheckSameLevel and CheckFirstLevel helpers compare two elements
 * part by part, and treat a last part that is not the first value of its series as evidence of
 * continuation. The pattern lookup properties are built from AllNumberingElements on first read
 * and cached in fields after that.
 */
using Symenex.Helpers;
using Symenex.IQ.Build.Numbering;
using Symenex.Logging;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Globalization;

namespace Symenex.IQ.Build.Numbering
{
    public partial class NumberingEngine
    {
        #region Support methods
        /// <summary>
        /// Returns the ListNumTyped elements judged out of sequence. Only elements that pass
        /// NumberingElementIsAListNum take part, and each must map to a paragraph in
        /// _allNumberingElements. Paragraphs and the elements inside each are visited from last to
        /// first. Each flagged element is inserted at the front of the result, so elements added
        /// directly come out in forward order.
        /// </summary>
        private IEnumerable<NumberingElement> GetInconsistentElementsOfTypedListNums(List<NumberingElement> numberingElements)
        {
            List<NumberingElement> inconsistentElements = new List<NumberingElement>();
            // Let's figure out what order our elements appear in the paragraph collection. We assume the document is 
            // passed in order.
            Dictionary<NumberingElement, int> orderedNumberingElements = new Dictionary<NumberingElement, int>();
            // Records each element's position in the input so the element just before it can be
            // found later. Dictionary.Add throws if the same element appears twice in the input.
            int numberingElementCounter = 0;
            foreach (NumberingElement numberingElementTmp in numberingElements)
            {
                orderedNumberingElements.Add(numberingElementTmp, numberingElementCounter);
                ++numberingElementCounter;
            }

            // Create a dictionary that containes all the list number elements by paragraph in order.
            Dictionary<ParagraphIQ, List<NumberingElement>> dictionary = GetListNumsByParagraph(numberingElements);
            // Keys are copied to a list so paragraphs can be visited by index in reverse.
            List<ParagraphIQ> indexesOfParagraph = dictionary.Keys.ToList();
            for (int i = indexesOfParagraph.Count - 1; i >= 0; --i)
            {
                List<NumberingElement> elements = dictionary[indexesOfParagraph[i]];
                for (int j = elements.Count - 1; j >= 0; --j)
                {
                    NumberingElement numberingElementTmp = elements[j];
                    // Only typed list numbers are checked; other list-num kinds in the paragraph
                    // still count when looking for parents and siblings.
                    if (numberingElementTmp.Type == eNumberingType.ListNumTyped)
                    {
                        //It is a list num typed
                        //If we find a list num at the first level then it should be the starting value
                        if (j == 0)
                        {
                            //It is the first level
                            if (!StartingLevelOfListNum(numberingElementTmp))
                            {
                                // The first list number in a paragraph that does not show its
                                // starting value is checked against the element just before it in
                                // the whole input. Example: if "(c)" opens a paragraph and the
                                // previous element "(b)" has the same unique pattern, the sibling
                                // helper decides. With a different pattern, or with no previous
                                // element at all, "(c)" is flagged outright.
                                int originalIndex = orderedNumberingElements[numberingElementTmp];
                                if (originalIndex > 0)
                                {
                                    NumberingElement numberingElementPrevious = numberingElements[originalIndex - 1];
                                    if (GetUniquePattern(numberingElementPrevious) == GetUniquePattern(numberingElementTmp))
                                    {
                                        InsertInconsistentElementIfItDoesNotFollowSibling(numberingElementPrevious, numberingElementTmp, inconsistentElements);
                                    }
                                    else
                                    {
                                        inconsistentElements.Insert(0, numberingElementTmp);
                                    }
                                }
                                else
                                {
                                    inconsistentElements.Insert(0, numberingElementTmp);
                                }
                            }
                        }
                        else
                        {
                            // FindIndexOfListNumParent returns j itself when the element is at
                            // level 0 or no parent is found. In that case the test against j - 1
                            // fails, and the sibling search below runs with j as its lower bound.
                            int indexOfParent = FindIndexOfListNumParent(elements, j);
                            // A child that directly follows its parent must show its level's
                            // starting value. For example, "1.1" must show "a" after "1", not "c".
                            if (indexOfParent == j - 1)
                            {
                                if (!StartingLevelOfListNum(numberingElementTmp))
                                {
                                    inconsistentElements.Insert(0, numberingElementTmp);
                                }
                            }
                            else
                            {
                                // When other elements sit between the parent and this element, the
                                // nearest preceding list-num sibling, if there is one, decides
                                // whether the sequence continues.
                                int indexOfPrecedingListNumSibling = FindIndexOfPrecedingListNumSibling(elements, indexOfParent, j);
                                if (indexOfPrecedingListNumSibling != -1)
                                {
                                    if (!StartingLevelOfListNum(numberingElementTmp))
                                    {
                                        InsertInconsistentElementIfItDoesNotFollowSibling(elements[indexOfPrecedingListNumSibling], numberingElementTmp, inconsistentElements);
                                    }
                                    else
                                    {
                                        string currentNumberAsCurrentText = GetCurrentNumberAsText(numberingElementTmp);
                                        // An element that shows "x" or "w" can pass as a starting
                                        // value when IgnoreWxyzInListNums is set. It is still
                                        // checked against its preceding sibling so that it does
                                        // not escape the sequence check.
                                        if ((currentNumberAsCurrentText == "x") || (currentNumberAsCurrentText == "w"))
                                        {
                                            InsertInconsistentElementIfItDoesNotFollowSibling(elements[indexOfPrecedingListNumSibling], numberingElementTmp, inconsistentElements);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return inconsistentElements;
        }

        /// <summary>
        /// Groups list-num elements by the paragraph that _allNumberingElements maps them to. Each
        /// paragraph's list keeps the input order of its elements. Non-list-num elements are left
        /// out. Looking up an element that has no entry in _allNumberingElements throws.
        /// </summary>
        private Dictionary<ParagraphIQ, List<NumberingElement>> GetListNumsByParagraph(IEnumerable<NumberingElement> numberingElements)
        {
            Dictionary<ParagraphIQ, List<NumberingElement>> dictionaryNumbersByIndex = new Dictionary<ParagraphIQ, List<NumberingElement>>();
            foreach (NumberingElement numberingElementTmp in numberingElements)
            {
                if (NumberingElementIsAListNum(numberingElementTmp))
                {
                    ParagraphIQ paragraph = _allNumberingElements[numberingElementTmp];
                    if (!dictionaryNumbersByIndex.ContainsKey(paragraph))
                    {
                        dictionaryNumbersByIndex.Add(paragraph, new List<NumberingElement>());
                    }
                    dictionaryNumbersByIndex[paragraph].Add(numberingElementTmp);
                }
            }
            return dictionaryNumbersByIndex;
        }

        /// <summary>
        /// Returns the index of the nearest earlier element in the list that is not a list num and
        /// whose IlvlGUI is at most one less than the child's. When the child is at level 0 or
        /// nothing matches, it returns indexOfChild. Example: with levels [0, 1, 2] and none of
        /// them list nums, child index 2 looks for level ≤ 1 and gets index 1.
        /// </summary>
        private int FindIndexOfParent(List<NumberingElement> listNumberingElements, int indexOfChild)
        {
            int rootParentLevel = listNumberingElements[indexOfChild].IlvlGUI;
            if (rootParentLevel != 0)
            {
                int indexOfParent = FindIndexOfParent(listNumberingElements, indexOfChild, rootParentLevel - 1);
                if (indexOfParent == -1)
                {
                    return indexOfChild;
                }
                else
                {
                    return indexOfParent;
                }
            }
            else
            {
                return indexOfChild;
            }
        }

        /// <summary>
        /// Scans backwards from just before indexOfChild and returns -1 when no earlier element
        /// qualifies. Because of the "&lt;=" test, an element at a shallower level also counts as
        /// the parent.
        /// </summary>
        private int FindIndexOfParent(List<NumberingElement> listNumberingElements, int indexOfChild, int expectedRootParentLevel)
        {
            for (int i = indexOfChild - 1; i >= 0; i--)
            {
                NumberingElement numberingElementTmp = listNumberingElements[i];
                if (NumberingElementIsNotListNum(numberingElementTmp) && numberingElementTmp.IlvlGUI <= expectedRootParentLevel)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Same contract as FindIndexOfParent, but the parent must be a list num whose IlvlGUI is
        /// exactly one less than the child's. An element two or more levels up is skipped, not
        /// taken as the parent.
        /// </summary>
        private int FindIndexOfListNumParent(List<NumberingElement> listNumberingElements, int indexOfChild)
        {
            int rootParentLevel = listNumberingElements[indexOfChild].IlvlGUI;
            if (rootParentLevel != 0)
            {
                int indexOfParent = FindIndexOfListNumParent(listNumberingElements, indexOfChild, rootParentLevel - 1);
                if (indexOfParent == -1)
                {
                    return indexOfChild;
                }
                else
                {
                    return indexOfParent;
                }
            }
            else
            {
                return indexOfChild;
            }
        }

        /// <summary>
        /// Returns the first match found walking backwards, so the closest qualifying element wins.
        /// Returns -1 when none is found.
        /// </summary>
        private int FindIndexOfListNumParent(List<NumberingElement> listNumberingElements, int indexOfChild, int expectedRootParentLevel)
        {
            for (int i = indexOfChild - 1; i >= 0; i--)
            {
                NumberingElement numberingElementTmp = listNumberingElements[i];
                if (NumberingElementIsAListNum(numberingElementTmp) && numberingElementTmp.IlvlGUI == expectedRootParentLevel)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// An element counts as starting when PatternStartsWithOnes reports true for its pattern.
        /// Otherwise it counts as starting only when its shown text equals its starting text,
        /// compared ordinally, so case matters.
        /// </summary>
        private bool StartingElement(NumberingElement numberingElement)
        {
            if (!PatternStartsWithOnes(numberingElement.NumberingPattern))
            {
                bool startingElement = false;
                string startingNumberAsText = GetStartingNumberAsText(numberingElement);
                string currentNumberAsText = GetCurrentNumberAsText(numberingElement);
                if (string.CompareOrdinal(startingNumberAsText, currentNumberAsText) == 0)
                {
                    startingElement = true;
                }
                return startingElement;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Compares the element's shown text with the text its pattern would show at its first
        /// value. Example: "w" of a lowercase alpha pattern has starting text "a", so it is not
        /// starting. When IgnoreWxyzInListNums is set, the starting text is replaced with "w" or
        /// "x" itself, and the element counts as starting.
        /// </summary>
        private bool StartingLevelOfListNum(NumberingElement numberingElementTmp)
        {
            bool startingElement = false;
            string startingNumberAsText = GetStartingNumberAsText(numberingElementTmp);
            string currentNumberAsText = GetCurrentNumberAsText(numberingElementTmp);
            if ((currentNumberAsText == "x") || (currentNumberAsText == "w"))
            {
                if (IgnoreWxyzInListNums)
                {
                    startingNumberAsText = currentNumberAsText == "w" ? "w" : "x";
                }
            }
            if (string.CompareOrdinal(startingNumberAsText, currentNumberAsText) == 0)
            {
                startingElement = true;
            }
            return startingElement;
        }

        /// <summary>
        /// Builds the number text the element would show at its level's first value. Parts are
        /// walked from the end. Trailing Unknown parts are skipped, except that a part beginning
        /// with '.' adds a dot. The last real part is then replaced by its first value, and earlier
        /// parts are copied as shown. Example: "2.3)" gives "2.1". A last part of a type not listed
        /// below adds nothing.
        /// </summary>
        private string GetStartingNumberAsText(NumberingElement numberingElement)
        {
            List<string> pattern = new List<string>();
            bool insertDot = false;
            for (int i = numberingElement.PatternArrayRawTypes.Count - 1; i >= 0; i--)
            {
                if (insertDot)
                {
                    // Unknown parts before the last real part are separators, and only a leading
                    // dot from them is kept.
                    if (numberingElement.PatternArrayRawTypes[i] == eNumberingPatternType.Unknown)
                    {
                        if (numberingElement.Words[i].FirstCharacter.Character == '.')
                        {
                            pattern.Insert(0, ".");
                        }
                    }
                    else
                    {
                        pattern.Insert(0, numberingElement.Words[i].Text);
                    }
                }
                else
                {
                    insertDot = true;
                    if (numberingElement.PatternArrayRawTypes[i] == (eNumberingPatternType.Alpha | eNumberingPatternType.Uppercase))
                    {
                        pattern.Insert(0, "A");
                    }
                    else if (numberingElement.PatternArrayRawTypes[i] == (eNumberingPatternType.Alpha | eNumberingPatternType.Lowercase))
                    {
                        pattern.Insert(0, "a");
                    }
                    else if (numberingElement.PatternArrayRawTypes[i] == (eNumberingPatternType.Roman | eNumberingPatternType.Uppercase))
                    {
                        pattern.Insert(0, "I");
                    }
                    else if (numberingElement.PatternArrayRawTypes[i] == (eNumberingPatternType.Roman | eNumberingPatternType.Lowercase))
                    {
                        pattern.Insert(0, "i");
                    }
                    else if (numberingElement.PatternArrayRawTypes[i] == eNumberingPatternType.Numeric)
                    {
                        // The starting 1 is zero-padded to the width of the shown number, so "03"
                        // gives "01" and a shown "12" gives "01". This keeps the ordinal
                        // comparison with the shown text from failing on width alone.
                        int digitsInStartingNumber = (numberingElement.Words[i].Length);
                        // Here we can assume the starting number is 1
                        pattern.Insert(0, 1.ToString("D" + digitsInStartingNumber));
                    }
                    else if (numberingElement.PatternArrayRawTypes[i] == eNumberingPatternType.Unknown)
                    {
                        if (numberingElement.Words[i].FirstCharacter.Character == '.')
                        {
                            pattern.Insert(0, ".");
                        }
                        // Resetting the flag means the next part to the left is still treated as
                        // the last real part. This is how trailing punctuation such as ")" gets
                        // skipped.
                        insertDot = false;
                    }
                }
            }
            StringBuilder patternAsString = new StringBuilder();
            foreach (string patternPart in pattern)
            {
                patternAsString.Append(patternPart);
            }
            return patternAsString.ToString();
        }

        /// <summary>
        /// Rebuilds the shown number text with the same part walk as GetStartingNumberAsText but
        /// keeps every real part as shown. Unknown parts contribute only a dot when they start with
        /// '.'. Example: "2.3)" gives "2.3". This is what makes the two texts comparable.
        /// </summary>
        private string GetCurrentNumberAsText(NumberingElement numberingElement)
        {
            List<string> pattern = new List<string>();
            for (int i = numberingElement.PatternArrayRawTypes.Count - 1; i >= 0; i--)
            {
                if (numberingElement.PatternArrayRawTypes[i] == eNumberingPatternType.Unknown)
                {
                    if (numberingElement.Words[i].FirstCharacter.Character == '.')
                    {
                        pattern.Insert(0, ".");
                    }
                }
                else
                {
                    pattern.Insert(0, numberingElement.Words[i].Text);
                }
            }
            StringBuilder patternAsString = new StringBuilder();
            foreach (string patternPart in pattern)
            {
                patternAsString.Append(patternPart);
            }
            return patternAsString.ToString();
        }

        /// <summary>
        /// Removes, in place, elements whose keyword is "table" or "figure" and list nums whose
        /// pattern is "form", ignoring case. The loop runs backwards so RemoveAt does not shift
        /// elements that have not been visited yet.
        /// </summary>
        private void RemoveElementsWithCertainNumberingKeyWords(List<NumberingElement> numberingElements)
        {
            for (int i = numberingElements.Count - 1; i >= 0; i--)
            {
                if ((numberingElements[i].NumberingKeyWord.ToLower() == "table") || (numberingElements[i].NumberingKeyWord.ToLower() == "figure"))
                {
                    numberingElements.RemoveAt(i);
                }
                else if (NumberingElementIsAListNum(numberingElements[i]))
                {
                    if (numberingElements[i].NumberingPattern.ToLower() == "form")
                    {
                        numberingElements.RemoveAt(i);
                    }
                }
            }
        }

        /// <summary>
        /// Removes, in place, each typed list num whose pattern types match those of a reference
        /// found just before it in the same sentence. The reference words' text is joined, trimmed
        /// and parsed as a ListNumTyped pattern. Only the parsed pattern types are compared; the
        /// other parse outputs are not used.
        /// </summary>
        private void RemoveListNumElementsThatHaveTheSamePatternAsPrecedingReference(List<NumberingElement> listNumberingElements)
        {
            for (int i = listNumberingElements.Count - 1; i >= 0; i--)
            {
                if (listNumberingElements[i].Type == eNumberingType.ListNumTyped)
                {
                    List<WordIQ> referencesPatternWords = GetFirstPrecedingReferenceInSameSentence(listNumberingElements[i].FirstWord);
                    if (referencesPatternWords.Count > 0)
                    {
                        string pattern = string.Empty;
                        foreach (WordIQ wordTmp in referencesPatternWords)
                        {
                            pattern += wordTmp.Text;
                        }
                        List<string> words = null;
                        List<eNumberingPatternType> numberingPatternTypes = null;
                        List<string> wordsNoPunctuations = null;
                        List<string> wordsRawNoPunctuation = null;
                        List<eNumberingPatternType> numberingPatternTypesNoPunctuations = null;
                        List<eNumberingPatternType> wordsRawNoPunctuationTypes = null;
                        NumberingElement.ParseNumberingPattern(pattern.Trim(), eNumberingType.ListNumTyped, new Hashtable(), ref words, ref wordsRawNoPunctuationTypes, ref wordsNoPunctuations, ref numberingPatternTypes, ref wordsRawNoPunctuation, ref numberingPatternTypesNoPunctuations, string.Empty);
                        NumberingElement numberingElement = listNumberingElements[i];
                        if (PatternRawNoPunctuationsTypesAreTheSame(numberingElement.PatternArrayRawNoPunctuationTypes, numberingPatternTypes))
                        {
                            listNumberingElements.RemoveAt(i);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Walks back from the given word, that word included, while still in the same sentence
        /// object. It stops once three words that are neither reference words, punctuation nor
        /// spaces have been passed. Reference-pattern words that are not numbering or reference
        /// keywords are collected in document order. The walk does not stop after the first run of
        /// reference words.
        /// </summary>
        private List<WordIQ> GetFirstPrecedingReferenceInSameSentence(WordIQ word)
        {
            List<WordIQ> words = new List<WordIQ>();
            int wordCount = 0;
            WordIQ wordTmp = word;
            while (wordTmp != null && (ReferenceEquals(wordTmp.Sentence, word.Sentence) && wordCount < 3))
            {
                // Reference words do not count toward the three-word limit, so a long reference
                // can be collected in full.
                if (wordTmp.ReferencePattern)
                {
                    if (!WordIsANumberingOrReferenceKeyword(wordTmp))
                    {
                        words.Insert(0, wordTmp);
                    }
                    wordTmp = wordTmp.PreviousWord;
                }
                else
                {
                    if ((wordTmp.WordType != eWordType.Punctuation) && (wordTmp.WordType != eWordType.Space))
                    {
                        ++wordCount;
                    }
                    wordTmp = wordTmp.PreviousWord;
                }
            }
            return words;
        }
        #endregion

        #region Public properties
        /// <summary>
        /// Exposes the backing field as is: the setter replaces the dictionary and the getter
        /// returns that same instance.
        /// </summary>
        public Dictionary<string, int> DictionaryNumberingElementsPatterns
        {
            get
            {
                return _dictionaryNumberingElementsPatterns;
            }
            set
            {
                _dictionaryNumberingElementsPatterns = value;
            }
        }

        /// <summary>
        /// Maps each numbering element to its position in the enumeration of AllNumberingElements.
        /// The map is built on first read and then cached, so later changes to AllNumberingElements
        /// are not reflected while the field stays non-null.
        /// </summary>
        public Dictionary<NumberingElement, int> AllNumberingElementsIndexByNumberingElement
        {
            get
            {
                if (_allNumberingElementsIndexByNumberingElement == null)
                {
                    _allNumberingElementsIndexByNumberingElement = new Dictionary<NumberingElement, int>();
                    Dictionary<NumberingElement, ParagraphIQ>.Enumerator enumerator = AllNumberingElements.GetEnumerator();
                    int count = 0;
                    while (enumerator.MoveNext())
                    {
                        _allNumberingElementsIndexByNumberingElement.Add(enumerator.Current.Key, count);
                        ++count;
                    }
                }
                return _allNumberingElementsIndexByNumberingElement;
            }
        }

        /// <summary>
        /// Groups elements that have a PatternArray by KeyBasedOnPattern, building the groups on
        /// first read and caching them. An element with no parent is also filed under "section-" +
        /// key, unless the key already contains "section". The section-character aliases are added
        /// last.
        /// </summary>
        public Dictionary<string, List<NumberingElement>> NumberingElementsByPattern
        {
            get
            {
                if (_numberingElementsByPattern == null)
                {
                    _numberingElementsByPattern = new Dictionary<string, List<NumberingElement>>();
                    Dictionary<NumberingElement, ParagraphIQ> allNumberingElements = AllNumberingElements;
                    List<NumberingElement> numberingElements = allNumberingElements.Keys.ToList();

                    for (int i = 0; i < numberingElements.Count; ++i)
                    {
                        if ((numberingElements[i].PatternArray != null))
                        {
                            string pattern = numberingElements[i].KeyBasedOnPattern;
                            if (!_numberingElementsByPattern.ContainsKey(pattern))
                            {
                                _numberingElementsByPattern.Add(pattern, new List<NumberingElement>());
                            }
                            _numberingElementsByPattern[pattern].Add(numberingElements[i]);
                            if (numberingElements[i].Parent == null)
                            {
                                // The extra "section-" entry lets a lookup by a section-prefixed
                                // pattern find top-level elements that were numbered without that
                                // prefix.
                                if (!pattern.Contains("section"))
                                {
                                    pattern = "section-" + pattern;
                                    if (!_numberingElementsByPattern.ContainsKey(pattern))
                                    {
                                        _numberingElementsByPattern.Add(pattern, new List<NumberingElement>());
                                    }
                                    _numberingElementsByPattern[pattern].Add(numberingElements[i]);
                                }
                            }
                        }
                    }
                    AddPatternByTranslatingSectionCharacter(_numberingElementsByPattern);
                }
                return _numberingElementsByPattern;
            }
        }

        /// <summary>
        /// For every key that starts with DocumentIQ.SECTION_CHAR, adds two aliases: one with the
        /// character replaced by "section-" and one with it removed. Example: a key
        /// "&lt;SECTION_CHAR&gt;4.2" also gets "section-4.2" and "4.2". Each alias points to the
        /// same list instance as the original. A key that already exists keeps its own list.
        /// Replace changes every occurrence of the character, not only the leading one.
        /// </summary>
        private void AddPatternByTranslatingSectionCharacter(Dictionary<string, List<NumberingElement>> numberingElementsByPattern)
        {
            // Keys are copied first because the loop adds entries to the same dictionary it walks.
            List<string> patterns = numberingElementsByPattern.Keys.ToList();
            foreach (string pattern in patterns)
            {
                if (pattern.StartsWith(DocumentIQ.SECTION_CHAR.ToString(CultureInfo.InvariantCulture)))
                {
                    string newPattern = pattern.Replace(DocumentIQ.SECTION_CHAR.ToString(CultureInfo.InvariantCulture), "section-");
                    if (!numberingElementsByPattern.ContainsKey(newPattern))
                    {
                        numberingElementsByPattern.Add(newPattern, numberingElementsByPattern[pattern]);
                    }

                    // Add a key without the section and retain the section character as well.
                    newPattern = pattern.Replace(DocumentIQ.SECTION_CHAR.ToString(CultureInfo.InvariantCulture), "");
                    if (!numberingElementsByPattern.ContainsKey(newPattern))
                    {
                        numberingElementsByPattern.Add(newPattern, numberingElementsByPattern[pattern]);
                    }
                }
            }
        }

        /// <summary>
        /// Same construction as NumberingElementsByPattern but keyed by
        /// KeyBasedOnPatternRawNoPunctuation. ListNumTyped elements are left out, so typed list
        /// numbers are never found through this map.
        /// </summary>
        public Dictionary<string, List<NumberingElement>> NumberingElementsByRawPatternNoPunctuation
        {
            get
            {
                if (_numberingElementsByRawPatternNoPunctuation == null)
                {
                    _numberingElementsByRawPatternNoPunctuation = new Dictionary<string, List<NumberingElement>>();
                    Dictionary<NumberingElement, ParagraphIQ> allNumberingElements = AllNumberingElements;
                    List<NumberingElement> numberingElements = allNumberingElements.Keys.ToList();

                    for (int i = 0; i < numberingElements.Count; ++i)
                    {
                        if ((numberingElements[i].PatternArray != null) && (numberingElements[i].Type != eNumberingType.ListNumTyped))
                        {
                            string pattern = numberingElements[i].KeyBasedOnPatternRawNoPunctuation;
                            if (!_numberingElementsByRawPatternNoPunctuation.ContainsKey(pattern))
                            {
                                _numberingElementsByRawPatternNoPunctuation.Add(pattern, new List<NumberingElement>());
                            }
                            _numberingElementsByRawPatternNoPunctuation[pattern].Add(numberingElements[i]);
                            if (numberingElements[i].Parent == null)
                            {
                                if (!pattern.Contains("section"))
                                {
                                    pattern = "section-" + pattern;
                                    if (!_numberingElementsByRawPatternNoPunctuation.ContainsKey(pattern))
                                    {
                                        _numberingElementsByRawPatternNoPunctuation.Add(pattern, new List<NumberingElement>());
                                    }
                                    _numberingElementsByRawPatternNoPunctuation[pattern].Add(numberingElements[i]);
                                }
                            }
                        }
                    }
                    AddPatternByTranslatingSectionCharacter(_numberingElementsByRawPatternNoPunctuation);
                }
                return _numberingElementsByRawPatternNoPunctuation;
            }
        }

        /// <summary>
        /// This allows forcing a set of paragraphs to be excluded although we have identified a numbering element reference.
        /// </summary>
        public Dictionary<int, bool> DictionaryParagraphsExclusions
        {
            // Write-only; the value is stored for other parts of the engine to read.
            set
            {
                _dictionaryParagraphsExclusions = value;
            }
        }
        #endregion

        #region Shared methods
        /// <summary>
        /// Calls the full overload with eNumberingPatternType.Unknown, which means no type is
        /// forced, so the element's own part types are compared.
        /// </summary>
        private static bool CheckSameLevel(NumberingElement numberingElement, NumberingElement numberingElementPrevious, bool boolIgnoreWxyzInListNums)
        {
            return CheckSameLevel(numberingElement, numberingElementPrevious, eNumberingPatternType.Unknown, boolIgnoreWxyzInListNums);
        }

        /// <summary>
        /// Returns true when the current element can be taken as continuing the previous one at the
        /// same level. The IgnoreWxyz flag takes effect only when the current element is
        /// ListNumTyped; otherwise false is passed. A forced type compares the whole patterns.
        /// Without one, part counts and part values decide.
        /// </summary>
        private static bool CheckSameLevel(NumberingElement numberingElement, NumberingElement numberingElementPrevious, eNumberingPatternType forceSameTypeType, bool boolIgnoreWxyzInListnums)
        {
            bool valid = false;

            bool checkForAFirstLevelListNum = true;

            // Two typed list numbers in different paragraphs turn off the first-level list-num
            // check that CheckSameTypes would otherwise apply. Both must have words and positions
            // for this to happen.
            if (numberingElement.Type == numberingElementPrevious.Type && numberingElementPrevious.Type == eNumberingType.ListNumTyped)
            {
                if (numberingElement.Words != null && numberingElement.Words.Count > 0 &&
                    numberingElementPrevious.Words != null && numberingElementPrevious.Words.Count > 0 &&
                    numberingElement.FirstWord.Position != null && numberingElementPrevious.FirstWord.Position != null &&
                    numberingElement.FirstWord.Position.ParagraphIndex != numberingElementPrevious.FirstWord.Position.ParagraphIndex)
                {
                    checkForAFirstLevelListNum = false;
                }
            }

            if (forceSameTypeType != eNumberingPatternType.Unknown)
            {
                bool boolFirstLevelPatternOut = false;
                valid = CheckSameTypes(forceSameTypeType, numberingElementPrevious.NumberingPattern, numberingElement.NumberingPattern, ref boolFirstLevelPatternOut, checkForAFirstLevelListNum, numberingElement.Type == eNumberingType.ListNumTyped ? boolIgnoreWxyzInListnums : false);
            }
            else
            {
                // When the part counts differ, the result can only be true if both elements share
                // a NumId; otherwise it stays false.
                if (numberingElementPrevious.PatternArrayRawNoPunctuation.Count != numberingElement.PatternArrayRawNoPunctuation.Count)
                {
                    if (numberingElementPrevious.NumId == numberingElement.NumId)
                    {
                        // When the current element sits deeper than the previous one, it must not
                        // show the first value of its series. Example: after "1", a deeper "1.3"
                        // passes but "1.1" does not. If it is at the same level or shallower, the
                        // result is true.
                        if (numberingElementPrevious.IlvlGUI < numberingElement.IlvlGUI)
                        {
                            valid = CheckFirstLevel(numberingElement, boolIgnoreWxyzInListnums);
                        }
                        else
                        {
                            valid = true;
                        }
                    }
                }
                else
                {
                    bool boolFirstLevelPatternOut = false;
                    // Compares every part except the last, and stops at the first differing part
                    // that the type-specific checks accept. Parts that are equal are skipped.
                    for (int i = 0; i < numberingElementPrevious.PatternArrayRawNoPunctuation.Count - 1; ++i)
                    {
                        if (numberingElementPrevious.PatternArrayRawNoPunctuation[i] != numberingElement.PatternArrayRawNoPunctuation[i])
                        {
                            eNumberingPatternType numberingPatternType1 = numberingElement.PatternArrayRawNoPunctuationTypes[i];
                            eNumberingPatternType numberingPatternType2 = numberingElementPrevious.PatternArrayRawNoPunctuationTypes[i];
                            string stringPattern1 = numberingElementPrevious.PatternArrayRawNoPunctuation[i];
                            string stringPattern2 = numberingElement.PatternArrayRawNoPunctuation[i];
                            if (numberingPatternType1 != numberingPatternType2)
                            {
                                bool boolSameLevel = CheckDifferentTypes(numberingPatternType1, numberingPatternType2, stringPattern1, stringPattern2, numberingElement.Type == eNumberingType.ListNumTyped ? boolIgnoreWxyzInListnums : false);
                                if (boolSameLevel)
                                {
                                    valid = true;
                                    break;
                                }
                            }
                            else
                            {
                                bool boolIsCardinalPattern = CheckSameTypes(numberingPatternType1, stringPattern1, stringPattern2, ref boolFirstLevelPatternOut, checkForAFirstLevelListNum, numberingElement.Type == eNumberingType.ListNumTyped ? boolIgnoreWxyzInListnums : false);
                                if (boolIsCardinalPattern)
                                {
                                    valid = true;
                                    break;
                                }
                            }

                        }
                    }
                    // Only if no earlier part settled the result are the last parts compared,
                    // using the same different-type and same-type checks.
                    if (!valid)
                    {
                        eNumberingPatternType lastNumberingPatternType1 = numberingElement.PatternArrayRawNoPunctuationTypes[numberingElement.PatternArrayRawNoPunctuation.Count - 1];
                        eNumberingPatternType lastNumberingPatternType2 = numberingElementPrevious.PatternArrayRawNoPunctuationTypes[numberingElementPrevious.PatternArrayRawNoPunctuation.Count - 1];
                        string lastStringPattern1 = numberingElementPrevious.PatternArrayRawNoPunctuation[numberingElementPrevious.PatternArrayRawNoPunctuation.Count - 1];
                        string lastStringPattern2 = numberingElement.PatternArrayRawNoPunctuation[numberingElement.PatternArrayRawNoPunctuation.Count - 1];
                        if (lastNumberingPatternType1 != lastNumberingPatternType2)
                        {
                            valid = CheckDifferentTypes(lastNumberingPatternType1, lastNumberingPatternType2, lastStringPattern1, lastStringPattern2, numberingElement.Type == eNumberingType.ListNumTyped ? boolIgnoreWxyzInListnums : false);
                        }
                        else
                        {
                            bool boolIsCardinalPattern = CheckSameTypes(lastNumberingPatternType1, lastStringPattern1, lastStringPattern2, ref boolFirstLevelPatternOut, checkForAFirstLevelListNum, numberingElement.Type == eNumberingType.ListNumTyped ? boolIgnoreWxyzInListnums : false);
                            if (boolIsCardinalPattern)
                            {
                                valid = true;
                            }
                        }
                    }
                }
            }
            return valid;
        }

        /// <summary>
        /// Returns true when stringLastPattern is a value other than the first one in its series,
        /// meaning the element is not a starting value. Unlisted types return false.
        /// </summary>
        private static bool CheckFirstLevel(eNumberingPatternType numberingPatternType, string stringLastPattern, bool boolIgnoreWxyzInListnums)
        {
            bool valid = false;
            switch (numberingPatternType)
            {
                case eNumberingPatternType.Roman | eNumberingPatternType.Uppercase:
                case eNumberingPatternType.Roman | eNumberingPatternType.Lowercase:
                case eNumberingPatternType.Roman | eNumberingPatternType.Mixedcase:
                    {
                        // The lowercased roman text must be a key of DictionaryRomanNumbers, or
                        // the indexer throws. "ii" passes and "i" does not.
                        if ((NumberingFactory.DictionaryRomanNumbers[stringLastPattern.ToLower()]) > 1)
                        {
                            valid = true;
                        }
                        break;
                    }
                case eNumberingPatternType.Alpha | eNumberingPatternType.Uppercase:
                case eNumberingPatternType.Alpha | eNumberingPatternType.Lowercase:
                case eNumberingPatternType.Alpha | eNumberingPatternType.Mixedcase:
                    {
                        // With the flag set, "w" and "x" and their doubled and tripled forms count
                        // as starting values, just like "a", so they return false.
                        if (boolIgnoreWxyzInListnums)
                        {
                            // A single letter other than the excluded ones passes, so "b" is true.
                            // A word that either cardinal or ordinal dictionary maps to 1 is
                            // false. Text of two or three characters other than the excluded
                            // repeats passes. Anything else, such as four or more letters, stays
                            // false.
                            if (stringLastPattern.Length == 1 && (stringLastPattern.ToLower() != "a" && stringLastPattern.ToLower() != "w" && stringLastPattern.ToLower() != "x"))
                            {
                                valid = true;
                            }
                            else if ((NumberingFactory.DictionaryCardinal.ContainsKey(stringLastPattern.ToLower()) == true && NumberingFactory.DictionaryCardinal[stringLastPattern.ToLower()] == 1)
                                || (NumberingFactory.DictionaryOrdinal.ContainsKey(stringLastPattern.ToLower()) == true && NumberingFactory.DictionaryOrdinal[stringLastPattern.ToLower()] == 1))
                            {
                                valid = false;
                            }
                            else if (stringLastPattern.Length > 1 && stringLastPattern.Length < 4 && (stringLastPattern.ToLower() != "aa" && stringLastPattern.ToLower() != "aaa" && stringLastPattern.ToLower() != "ww" && stringLastPattern.ToLower() != "www" && stringLastPattern.ToLower() != "xx" && stringLastPattern.ToLower() != "xxx"))
                            {
                                valid = true;
                            }
                        }
                        else
                        {
                            // Without the flag, only "a", "aa", "aaa" and words mapped to 1 count
                            // as starting values. So "x" and "w" return true here.
                            if (stringLastPattern.Length == 1 && (stringLastPattern.ToLower() != "a"))
                            {
                                valid = true;
                            }
                            else if ((NumberingFactory.DictionaryCardinal.ContainsKey(stringLastPattern.ToLower()) == true && NumberingFactory.DictionaryCardinal[stringLastPattern.ToLower()] == 1)
                                || (NumberingFactory.DictionaryOrdinal.ContainsKey(stringLastPattern.ToLower()) == true && NumberingFactory.DictionaryOrdinal[stringLastPattern.ToLower()] == 1))
                            {
                                valid = false;
                            }
                            else if (stringLastPattern.Length > 1 && stringLastPattern.Length < 4 && (stringLastPattern.ToLower() != "aa" && stringLastPattern.ToLower() != "aaa"))
                            {
                                valid = true;
                            }
                        }
                        break;
                    }
                case eNumberingPatternType.Numeric:
                    {
                        Int32 result = 0;
                        // "01" parses to 1 and returns false, while "2" returns true. Text that
                        // does not parse as an int, including values too large for one, is treated
                        // as not starting and returns true.
                        if (int.TryParse(stringLastPattern, out result))
                        {
                            if (result > 1)
                            {
                                valid = true;
                            }
                        }
                        else
                        {
                            valid = true;
                        }
                        break;
                    }
                case eNumberingPatternType.AlphaNumeric:
                case eNumberingPatternType.AlphaNumeric | eNumberingPatternType.Uppercase:
                case eNumberingPatternType.AlphaNumeric | eNumberingPatternType.Lowercase:
                case eNumberingPatternType.AlphaNumeric | eNumberingPatternType.Mixedcase:
                    {
                        // Text missing from DictionaryCardinalNumeric is treated as not starting
                        // and returns true. Text found there is true unless it maps to 1.
                        if (NumberingFactory.DictionaryCardinalNumeric.ContainsKey(stringLastPattern.ToLower()))
                        {
                            if (NumberingFactory.DictionaryCardinalNumeric[stringLastPattern.ToLower()] != 1)
                            {
                                valid = true;
                            }
                        }
                        else
                        {
                            valid = true;
                        }
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
            return valid;
        }

        /// <summary>
        /// Checks only the element's last part without punctuation. An element with no parts
        /// returns false. The IgnoreWxyz flag applies only to ListNumTyped elements.
        /// </summary>
        private static bool CheckFirstLevel(NumberingElement numberingElement, bool boolIgnoreWXYZInListnums)
        {
            bool valid = false;
            if (numberingElement.PatternArrayRawNoPunctuation.Count == 0)
            {
                return valid;
            }
            int index = numberingElement.PatternArrayRawNoPunctuation.Count - 1;
            string stringLastPattern = numberingElement.PatternArrayRawNoPunctuation[index];
            eNumberingPatternType numberingPatternType = numberingElement.PatternArrayRawNoPunctuationTypes[index];
            valid = CheckFirstLevel(numberingPatternType, stringLastPattern, numberingElement.Type == eNumberingType.ListNumTyped ? boolIgnoreWXYZInListnums : false);
            return valid;
        }
        #endregion
    }
}
