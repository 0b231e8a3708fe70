/*
 * Builds the list of numbering elements found in a document's paragraphs and arranges them into
 * display levels and parents. The constructor loads static paired-punctuation maps and four
 * comma-separated exclusion word lists. Reading AllNumberingElements once merges the auto-numbered
 * elements in NumberingElements with the per-paragraph list nums in _dictionaryListNums and puts
 * them in document order. It then populates their patterns, re-runs type recognition against
 * neighbours and drops symbol-font elements. Finally it filters the survivors and assigns IlvlGUI
 * and Parent, starting from indent bands and refining typed elements through a map from unique
 * pattern to level and index. NumberingFactory must be set before the first read, and the result
 * is cached.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Symenex.Helpers;
using Symenex.Logging;

namespace Symenex.IQ.Build.Numbering
{
    public partial class NumberingEngine
    {
        #region Constants

        private const int WingdingBulletPatternLength = 3;
        private const int LetterDotLetterDotLength = 4;

        private const string HeadingTriggers = "schedule,exhibit,annex,appendi";

        /// <summary>
        /// Tolerance for comparing float indents; the level passes treat two indents closer than
        /// this as the same position.
        /// </summary>
        private const double Epsilon = .00001;

        private const int MaxWordsToTraverse = 3;

        #endregion

        #region Fields

        private static Hashtable _hashtableNumberingKeyWords = null;

        private static Hashtable _hashtableReferenceKeyWords = null;

        private static Hashtable _hashtableReferenceTriggerLocatorAbove = null;

        private static Hashtable _hashtableReferenceTriggerLocatorBelow = null;

        private static Hashtable _hashtableSentenceEndingOrBreakingCharacters = null;

        private static Hashtable _hashtableNumberingDoublePunctuation = null;

        private static Hashtable _hashtableNumberingDoubleSpaceRequired = null;

        private Dictionary<int, bool> _dictionaryParagraphsExclusions = null;

        private Dictionary<NumberingElement, int> _allNumberingElementsIndexByNumberingElement = null;

        private Dictionary<string, List<NumberingElement>> _numberingElementsByPattern = null;

        private Dictionary<string, List<NumberingElement>> _numberingElementsByRawPatternNoPunctuation = null;

        /// <summary>
        /// Shared by all engines and filled once, when the first engine is built. An entry A to B
        /// in Straight adds B to A in Reversed; if two keys share one partner, the one enumerated
        /// last wins in Reversed.
        /// </summary>
        private static Dictionary<string, string> PairedPunctuationStraight { get; set; }
        private static Dictionary<string, string> PairedPunctuationReversed { get; set; }

        public bool IgnoreWxyzInListNums { get; set; }

        /// <summary>
        /// Holds the list nums of each paragraph under int keys. The AllNumberingElements getter
        /// adds all of a paragraph's values, in the order Values yields them, after that
        /// paragraph's auto-numbered element.
        /// </summary>
        private Dictionary<ParagraphIQ, Dictionary<int, NumberingElement>> _dictionaryListNums = new Dictionary<ParagraphIQ, Dictionary<int, NumberingElement>>();

        public NumberingEngine()
        {
            // Created here so the property is usable before any element is recorded.
            NumberingElements = new Dictionary<ParagraphIQ, NumberingElement>();

            // The check is made on the reversed map, which is assigned after the straight one, so
            // later engines reuse both maps instead of reloading them.
            if (PairedPunctuationReversed == null)
            {
                PairedPunctuationStraight = DataObjectIQ.GetDataDictionary_StringString("pd_symenex_pairedpunctuation");
                PairedPunctuationReversed = new Dictionary<string, string>();
                foreach (var straight in PairedPunctuationStraight)
                {
                    PairedPunctuationReversed[straight.Value] = straight.Key;
                }
            }

            // Each parameter is a comma-separated word list. RemoveEmptyEntries drops empty pieces
            // between commas, but a whitespace-only piece survives the split, so each piece is
            // trimmed and tested again; for example "a, ,b" yields " ", which is skipped, and
            // stores a and b.
            string parameter = DataObjectIQ.GetInconsistentNumberingParameter_String(eInconsistentNumberingParameters.ListNumExclusionsOfPreviousWords);

            string[] wordArr = parameter.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string word in wordArr)
            {
                if (!string.IsNullOrEmpty(word.Trim()))
                {
                    // Words are stored trimmed, so later comparisons see no surrounding spaces.
                    ListNumExclusionsOfPreviousWords.Add(word.Trim());
                }
            }

            parameter = DataObjectIQ.GetInconsistentNumberingParameter_String(eInconsistentNumberingParameters.ListNumExclusionsOfCurrentWords);

            wordArr = parameter.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string word in wordArr)
            {
                if (!string.IsNullOrEmpty(word.Trim()))
                {
                    ListNumExclusionsOfCurrentWords.Add(word.Trim());
                }
            }

            parameter = DataObjectIQ.GetInconsistentNumberingParameter_String(eInconsistentNumberingParameters.ParagraphExclusionsOfFollowingWords);

            wordArr = parameter.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string word in wordArr)
            {
                if (!string.IsNullOrEmpty(word.Trim()))
                {
                    ParagraphExclusionsOfFollowingWords.Add(word.Trim());
                }
            }

            parameter = DataObjectIQ.GetInconsistentNumberingParameter_String(eInconsistentNumberingParameters.ParagraphExclusionsOfCurrentWords);

            wordArr = parameter.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string word in wordArr)
            {
                if (!string.IsNullOrEmpty(word.Trim()))
                {
                    ParagraphExclusionsOfCurrentWords.Add(word.Trim());
                }
            }
        }

        #endregion

        #region Public Properties

        public NumberingFactory NumberingFactory { get; set; }

        /// <summary>
        /// Auto-numbered elements by paragraph, filled elsewhere; the AllNumberingElements getter
        /// reads it only on its first call.
        /// </summary>
        public Dictionary<ParagraphIQ, NumberingElement> NumberingElements { get; private set; }

        private Dictionary<string, int> _dictionaryNumberingElementsPatterns = new Dictionary<string, int>();

        /// <summary>
        /// Cache behind AllNumberingElements; null means it has not been built yet. Once it is
        /// built, later changes to NumberingElements or _dictionaryListNums are not reflected.
        /// </summary>
        private Dictionary<NumberingElement, ParagraphIQ> _allNumberingElements = null;
        public Dictionary<NumberingElement, ParagraphIQ> AllNumberingElements
        {
            get
            {
                if (_allNumberingElements == null)
                {
                    _allNumberingElements = new Dictionary<NumberingElement, ParagraphIQ>();

                    // Runs first so every auto-numbered element has its Indent and IlvlGUI before
                    // patterns are populated and levels are refined.
                    AssignLevelsLists(this.NumberingElements, this.NumberingFactory, this);

                    // Union of paragraphs that have an auto-numbered element and paragraphs that
                    // have list nums; a paragraph with both appears once.
                    List<ParagraphIQ> paragraphs = this.NumberingElements.Keys.ToList();

                    foreach (ParagraphIQ paragraph in _dictionaryListNums.Keys)
                    {
                        if (!this.NumberingElements.ContainsKey(paragraph))
                        {
                            paragraphs.Add(paragraph);
                        }
                    }

                    // Sorts into document order. Every later pass treats list position as reading
                    // order, so "preceding" means earlier in the document.
                    paragraphs.Sort(DocumentIQ.GetCompareParagraphsPosition());

                    // One start-value dictionary is passed to every
                    // PopulateNumberingElementPattern call in this loop, so whatever a call
                    // records for one paragraph is visible when later paragraphs are processed.
                    Dictionary<string, Dictionary<string, int>> dictionaryLvlStartValue = new Dictionary<string, Dictionary<string, int>>();
                    Dictionary<string, Dictionary<string, string>> dictionaryAbstractNumIlvlIsLvlRestart = this.NumberingFactory.GetAllLevelRestart();
                    Dictionary<string, Dictionary<string, string>> dictionaryNumNumIlvlAbsNumIlvl = this.NumberingFactory.GetAllLevelOverrite();

                    for (int i = 0; i < paragraphs.Count; i++)
                    {
                        ParagraphIQ paragraph = paragraphs[i];

                        if (this.NumberingElements.ContainsKey(paragraph))
                        {
                            NumberingElement numberingElement = this.NumberingElements[paragraph];
                            if (numberingElement.Type == eNumberingType.NumberingList)
                            {
                                // A missing AbstractNumId is filled from NumId before the pattern
                                // is built.
                                if (string.IsNullOrEmpty(numberingElement.AbstractNumId))
                                {
                                    numberingElement.AbstractNumId = this.NumberingFactory.GetAbstractNumIdByNumId(numberingElement.NumId);
                                }
                                TextIQ.PopulateNumberingElementPattern(
                                    numberingElement,
                                    dictionaryLvlStartValue,
                                    dictionaryAbstractNumIlvlIsLvlRestart,
                                    dictionaryNumNumIlvlAbsNumIlvl,
                                    HashtableNumberingKeyWords,
                                    this.NumberingFactory
                                    );
                            }
                            // Dictionary.Add throws if the same element instance is already a key.
                            _allNumberingElements.Add(numberingElement, paragraph);
                        }

                        // A paragraph's list nums are added after its auto-numbered element, so
                        // within one paragraph the auto number comes first.
                        if (_dictionaryListNums.ContainsKey(paragraph))
                        {
                            var numberingElementList = _dictionaryListNums[paragraph].Values.ToList();
                            for (int j = 0; j < numberingElementList.Count; j++)
                            {
                                NumberingElement numberingElement = numberingElementList[j];
                                // Only ListNumList elements get a populated pattern here; other
                                // list num types are added unchanged.
                                if (numberingElement.Type == eNumberingType.ListNumList)
                                {
                                    TextIQ.PopulateNumberingElementPattern(
                                        numberingElement,
                                        dictionaryLvlStartValue,
                                        dictionaryAbstractNumIlvlIsLvlRestart,
                                        dictionaryNumNumIlvlAbsNumIlvl,
                                        HashtableNumberingKeyWords,
                                        this.NumberingFactory
                                        );
                                }
                                _allNumberingElements.Add(numberingElementList[j], paragraph);
                            }
                        }
                    }

                    // The order matters. Types are re-recognised against their neighbours before
                    // any filtering, and symbol-font elements are dropped before the level pass,
                    // so they never become a preceding element or a parent.
                    ReAssignAllTypes(_allNumberingElements);

                    RemoveElementsThatAreSymbols(_allNumberingElements);

                    // This works on a copied key list. Elements removed from that list are then
                    // removed from _allNumberingElements as well.
                    List<NumberingElement> remainingElements = _allNumberingElements.Keys.ToList();
                    // Removals are mirrored into _allNumberingElements only after this call,
                    // because the level pass looks up the paragraph of each element still in the
                    // list.
                    RemoveAndUpdateLevelAndParent(remainingElements);
                    foreach (NumberingElement element in _allNumberingElements.Keys.ToList().Except(remainingElements))
                    {
                        _allNumberingElements.Remove(element);
                    }
                }
                return _allNumberingElements;
            }
        }

        /// <summary>
        /// Removes, in place, elements whose Font equals "Symbol" under an ordinal, case-sensitive
        /// comparison; matches are collected first and removed afterwards.
        /// </summary>
        private void RemoveElementsThatAreSymbols(Dictionary<NumberingElement, ParagraphIQ> numberingElementByParagraph)
        {
            List<NumberingElement> elementsToRemove = new List<NumberingElement>();
            List<NumberingElement> elements = numberingElementByParagraph.Keys.ToList();

            foreach (NumberingElement element in elements)
            {
                if (element.Font == "Symbol")
                {
                    elementsToRemove.Add(element);
                }
            }

            foreach (NumberingElement element in elementsToRemove)
            {
                numberingElementByParagraph.Remove(element);
            }
        }

        /// <summary>
        /// Set-like map of every word in the filtered elements, where a word shared by two elements
        /// appears once. Reading it triggers the lazy build of AllNumberingElements.
        /// </summary>
        public Dictionary<WordIQ, WordIQ> AllNumberingElementsWords
        {
            get
            {
                var retVal = new Dictionary<WordIQ, WordIQ>();

                foreach (var kvp in AllNumberingElements)
                {
                    foreach (var word in kvp.Key.Words)
                    {
                        retVal[word] = word;
                    }
                }

                return retVal;
            }
        }

        /// <summary>
        /// Same shape as AllNumberingElementsWords but drawn straight from NumberingElements. It
        /// skips the build, leaves out list nums and keeps elements the build would filter out.
        /// </summary>
        public Dictionary<WordIQ, WordIQ> NumberingElementsWords
        {
            get
            {
                var retVal = new Dictionary<WordIQ, WordIQ>();

                foreach (var kvp in NumberingElements)
                {
                    foreach (var word in kvp.Value.Words)
                    {
                        retVal[word] = word;
                    }
                }

                return retVal;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gives each auto-numbered element a level and an indent from the numbering factory, then
        /// assigns IlvlGUI to every element by indent band. Elements are grouped by indent rounded
        /// to the nearest multiple of 360, and the groups are numbered 0, 1, 2 and so on in
        /// ascending order. An element within 9 of the largest indent seen in earlier groups takes
        /// the previous level instead of its group's level.
        /// </summary>
        private static void AssignLevelsLists(Dictionary<ParagraphIQ, NumberingElement> dictionaryNumberingElements, NumberingFactory numberingFactory, NumberingEngine numberingEngine)
        {
            List<NumberingElement> autoNumberElements = dictionaryNumberingElements.Where(x => x.Value.Type == eNumberingType.NumberingList).Select(kvp => kvp.Value).ToList();

            var i = 0;
            while (i < autoNumberElements.Count)
            {
                var autoNumberElement = autoNumberElements[i];

                // An element with no level (-1) but with a paragraph style takes the level the
                // factory maps to that style.
                if (autoNumberElement.Ilvl == -1 && !string.IsNullOrEmpty(autoNumberElement.PStyle))
                {
                    autoNumberElement.Ilvl = Convert.ToInt32(numberingFactory.GetLevelByStyleId(autoNumberElement.PStyle));
                }

                // The indent is looked up by NumId and level; when the factory returns null or
                // empty, the element keeps its existing Indent.
                var indentByPStyleAndILevel = numberingFactory.GetLeftIndentByIlfoAndIlvl(autoNumberElement.NumId, autoNumberElement.Ilvl.ToString());
                if (!string.IsNullOrEmpty(indentByPStyleAndILevel))
                {
                    autoNumberElement.Indent = Convert.ToSingle(indentByPStyleAndILevel);
                }
                i++;
            }

            var numberingElements = dictionaryNumberingElements.Select(kvp => kvp.Value).ToList();

            // Math.Round rounds halfway values to the even integer. So 540/360 = 1.5 rounds to 2
            // (key 720), and 900/360 = 2.5 also rounds to 2.
            var groups = from numberingElementTmp in numberingElements
                         group numberingElementTmp by Math.Round(numberingElementTmp.Indent / 360f) * 360 into g
                         orderby g.Key
                         select g;

            int level = 0;
            float holdIndent = 0;
            float maxIndent = 0;

            foreach (var group in groups)
            {
                foreach (var autonum in group)
                {
                    // For example, with indents 0, 539 and 541: 539/360 rounds to 1 (key 360) and
                    // 541/360 rounds to 2 (key 720). The 360 group gets level 1 and leaves
                    // holdIndent at 539; 541 - 539 = 2 < 9, so the 541 element gets level 1
                    // instead of 2.
                    if (holdIndent > 0 && autonum.Indent - holdIndent < 9)
                    {
                        autonum.IlvlGUI = level - 1;
                    }
                    else
                    {
                        autonum.IlvlGUI = level;
                    }

                    if (autonum.Indent > maxIndent)
                    {
                        maxIndent = autonum.Indent;
                    }
                }

                // maxIndent is never reset, so holdIndent is the largest indent over all groups so
                // far.
                holdIndent = maxIndent;

                // level advances once per group whether or not its members fell back. In the
                // example above, a following group at 1080 would get level 3.
                level++;
            }
        }

        /// <summary>
        /// True when any raw pattern type has the Roman flag set; the bitwise test also matches
        /// values that combine Roman with other flags.
        /// </summary>
        private static bool NumberingElementContainsRoman(NumberingElement numberingElement)
        {
            foreach (eNumberingPatternType numberingPatternType in numberingElement.PatternArrayRawTypes)
            {
                if ((numberingPatternType & eNumberingPatternType.Roman) == eNumberingPatternType.Roman)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Refines the IlvlGUI of typed elements in list order. patternByLevel maps each unique
        /// pattern to its level and to the index where it was last seen. The map is cleared
        /// whenever an element lands on level 0, so a pattern's level is remembered only within the
        /// current top-level scheme. Auto-numbered and list num elements are not changed here; they
        /// only serve as preceding elements.
        /// </summary>
        private void UpdateLevelsOfTypedElementsBasedOnPrecedingElements(List<NumberingElement> numberingElements)
        {
            Dictionary<string, Tuple<int, int>> patternByLevel = new Dictionary<string, Tuple<int, int>>();

            for (int i = 0; i < numberingElements.Count; i++)
            {
                var currentNumberingElement = numberingElements[i];

                if (currentNumberingElement.Type == eNumberingType.NumberingTyped)
                {
                    // The first element has no predecessor. A predefined heading goes to level 0;
                    // any other element keeps the level the earlier passes gave it and seeds the
                    // map.
                    if (i == 0)
                    {
                        ParagraphIQ paragraph = this._allNumberingElements[currentNumberingElement];

                        if (ParagraphIsAPreDefinedHeading(paragraph))
                        {
                            AddOrUpdatePatternByLevel(currentNumberingElement, patternByLevel, 0, i);
                        }
                        else
                        {
                            string uniquePattern = GetUniquePattern(currentNumberingElement);
                            // Add cannot collide here because the map is still empty when the
                            // first element is handled.
                            AddPatternByLevel(patternByLevel, currentNumberingElement.IlvlGUI, uniquePattern, i);
                        }
                    }
                    else
                    {
                        ParagraphIQ paragraph = this._allNumberingElements[currentNumberingElement];

                        if (ParagraphIsAPreDefinedHeading(paragraph))
                        {
                            AddOrUpdatePatternByLevel(currentNumberingElement, patternByLevel, 0, i);
                        }
                        else
                        {
                            NumberingElement precedingNumberingElement = numberingElements[i - 1];

                            string pattern = GetUniquePattern(currentNumberingElement);

                            // Each helper checks the preceding element's type itself and does
                            // nothing on the other type, so exactly one of the two acts.
                            UpdateLevelsWhenPrecedingIsNumberingTyped(numberingElements, precedingNumberingElement, currentNumberingElement, patternByLevel, pattern, i);
                            UpdateLevelsWhenPrecedingIsNotNumberingTyped(numberingElements, precedingNumberingElement, currentNumberingElement, patternByLevel, i);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles a typed element that directly follows another typed element. With the same
        /// unique pattern it is a sibling and takes the preceding level, or that pattern's stored
        /// level. With a new pattern at level 0, it moves one level below the preceding element
        /// only when the indents match (or the current indent is non-negative while the preceding
        /// one is negative) and one of the pattern tests below holds. With a new pattern at any
        /// other level, it always goes one level below. A pattern already in the map reuses its
        /// stored level.
        /// </summary>
        private void UpdateLevelsWhenPrecedingIsNumberingTyped(List<NumberingElement> numberingElements, NumberingElement precedingNumberingElement, NumberingElement currentNumberingElement, Dictionary<string, Tuple<int, int>> patternByLevel, string pattern, int indexOfCurrentElement)
        {
            if (precedingNumberingElement.Type == eNumberingType.NumberingTyped)
            {
                if (GetUniquePattern(precedingNumberingElement) == GetUniquePattern(currentNumberingElement))
                {
                    int boostedPrecedingLevel = precedingNumberingElement.IlvlGUI;

                    AddOrUpdatePatternByLevel(currentNumberingElement, patternByLevel, boostedPrecedingLevel, indexOfCurrentElement);
                }
                else
                {
                    if (!patternByLevel.ContainsKey(pattern))
                    {
                        if (currentNumberingElement.IlvlGUI == 0)
                        {
                            string patternOfPrecedingElementTranslated = GetTranslatedNumberingPattern(precedingNumberingElement);
                            string testPattern = patternOfPrecedingElementTranslated;

                            // A one-character preceding pattern is also tested against "1". For
                            // example, if the translated preceding pattern were "3", a current
                            // pattern starting with "1" would still count as nested.
                            if (patternOfPrecedingElementTranslated.Length == 1)
                            {
                                testPattern = "1";
                            }

                            //Is it indented inside the preceding element?
                            if (Math.Abs(precedingNumberingElement.Indent - currentNumberingElement.Indent) < Epsilon || (currentNumberingElement.Indent >= 0 && precedingNumberingElement.Indent < 0))
                            {
                                //Does it start with the pattern of the preceding element?
                                if (currentNumberingElement.NumberingPattern.StartsWith(patternOfPrecedingElementTranslated) || currentNumberingElement.NumberingPattern.StartsWith(testPattern))
                                {
                                    currentNumberingElement.IlvlGUI = precedingNumberingElement.IlvlGUI + 1;
                                }
                                else if (
                                    NumberingElementContainsAlpha(currentNumberingElement) && //it contains an alpha character
                                    currentNumberingElement.NumberingPattern.Length == 1)
                                {
                                    var currentPattern = GetTranslatedNumberingPattern(currentNumberingElement);
                                    if (testPattern == currentPattern)
                                    {
                                        currentNumberingElement.IlvlGUI = precedingNumberingElement.IlvlGUI + 1;
                                    }
                                    else if (NumberingElementIsSection(precedingNumberingElement))
                                    {
                                        currentNumberingElement.IlvlGUI = precedingNumberingElement.IlvlGUI + 1;
                                    }
                                }
                                else if (NumberingElementIsSection(currentNumberingElement))
                                {
                                    currentNumberingElement.IlvlGUI = precedingNumberingElement.IlvlGUI + 1;
                                }
                            }
                        }
                        else
                        {
                            // A typed element with a new pattern that is already off level 0 is
                            // always placed one level under its predecessor.
                            currentNumberingElement.IlvlGUI = precedingNumberingElement.IlvlGUI + 1;
                        }

                        // Add is safe here because this branch runs only when the pattern is not
                        // yet in the map.
                        AddPatternByLevel(patternByLevel, currentNumberingElement.IlvlGUI, pattern, indexOfCurrentElement);
                    }
                    else
                    {
                        // A pattern already seen in this scheme returns to its recorded level; if
                        // that level is 0, the map is cleared and restarted from this element.
                        currentNumberingElement.IlvlGUI = patternByLevel[pattern].Item1;
                        AddOrUpdatePatternByLevel(currentNumberingElement, patternByLevel, currentNumberingElement.IlvlGUI, indexOfCurrentElement);
                    }
                }
            }
        }

        /// <summary>
        /// A section is an element with an alpha pattern whose keyword, lowered, equals "section";
        /// a null or empty keyword never matches.
        /// </summary>
        private bool NumberingElementIsSection(NumberingElement currentNumberingElement)
        {
            return
                NumberingElementContainsAlpha(currentNumberingElement) &&
                !string.IsNullOrEmpty(currentNumberingElement.NumberingKeyWord) &&
                currentNumberingElement.NumberingKeyWord.ToLower() == "section";
        }

        /// <summary>
        /// True when both keywords are non-empty and one contains the other, for example "Art" and
        /// "Article". string.Contains compares ordinally, so case matters.
        /// </summary>
        private bool NumberingKeyWordIsSame(NumberingElement elementToMatch, NumberingElement currentElement)
        {
            bool isSame = false;
            if (!string.IsNullOrEmpty(elementToMatch.NumberingKeyWord) &&
                !string.IsNullOrEmpty(currentElement.NumberingKeyWord))
            {
                isSame = elementToMatch.NumberingKeyWord.Contains(currentElement.NumberingKeyWord) || currentElement.NumberingKeyWord.Contains(elementToMatch.NumberingKeyWord);
            }

            return isSame;
        }

        /// <summary>
        /// Only checks that both elements have a non-empty keyword; the keywords need not match.
        /// </summary>
        private bool NumberingKeyWordExist(NumberingElement elementToMatch, NumberingElement currentElement)
        {
            if (!string.IsNullOrEmpty(elementToMatch.NumberingKeyWord) &&
                !string.IsNullOrEmpty(currentElement.NumberingKeyWord))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Handles a typed element whose predecessor is an auto-numbered or list num element. If
        /// the predecessor is auto-numbered with the same unique pattern, the element takes its
        /// level. Otherwise an earlier element with the same indent and pattern is sought. If none
        /// exists, FindParent supplies a parent, and the element goes to the parent's level or one
        /// below it. The level chosen here is only a proposal, because AddOrUpdatePatternByLevel
        /// replaces it when the pattern is already in the map.
        /// </summary>
        private static void UpdateLevelsWhenPrecedingIsNotNumberingTyped(List<NumberingElement> numberingElements, NumberingElement precedingNumberingElement, NumberingElement currentNumberingElement, Dictionary<string, Tuple<int, int>> patternByLevel, int indexOfCurrentElement)
        {
            if (precedingNumberingElement.Type != eNumberingType.NumberingTyped)
            {
                int boostedPrecedingLevel = precedingNumberingElement.IlvlGUI;

                if (precedingNumberingElement.Type == eNumberingType.NumberingList && GetUniquePattern(precedingNumberingElement) == GetUniquePattern(currentNumberingElement))
                {
                    boostedPrecedingLevel = precedingNumberingElement.IlvlGUI;
                }
                else
                {
                    NumberingElement parent = GetPrecedingElementWithPatternAndIndentAs(currentNumberingElement, numberingElements, indexOfCurrentElement);

                    if (parent == null)
                    {
                        NumberingElement parentElement = FindParent(currentNumberingElement, numberingElements, indexOfCurrentElement);
                        // Without a parent, the element keeps its current level.
                        boostedPrecedingLevel = currentNumberingElement.IlvlGUI;

                        if (parentElement != null)
                        {
                            //Added specific logic to match "(2)" and "(b)" because of non-dedicated indent ils and tracking type.
                            if ((Math.Abs(parentElement.Indent - currentNumberingElement.Indent) < Epsilon) && !NumberingElementIsAutoNum(parentElement))
                            {
                                boostedPrecedingLevel = parentElement.IlvlGUI;
                            }
                            else
                            {
                                boostedPrecedingLevel = parentElement.IlvlGUI + 1;
                            }
                        }
                    }
                    else
                    {
                        // When a same-pattern, same-indent element exists, the predecessor's level
                        // is kept unless it is -1, in which case that earlier element's level is
                        // used.
                        if (boostedPrecedingLevel == -1)
                        {
                            boostedPrecedingLevel = parent.IlvlGUI;
                        }
                    }
                }

                AddOrUpdatePatternByLevel(currentNumberingElement, patternByLevel, boostedPrecedingLevel, indexOfCurrentElement);
            }
        }

        /// <summary>
        /// Fixes a typed element's level. Level 0 first clears the map, so a new top-level element
        /// starts a fresh scheme and every earlier pattern counts as unseen. An unseen pattern
        /// takes the given level. A seen pattern ignores the given level, takes the stored one and
        /// moves the stored index to this element. For example, if the map holds pattern X at level
        /// 2, a new X element proposed at level 1 still gets level 2.
        /// </summary>
        private static void AddOrUpdatePatternByLevel(NumberingElement currentNumberingElement, Dictionary<string, Tuple<int, int>> patternByLevel, int level, int indexOfElement)
        {
            if (level == 0)
            {
                patternByLevel.Clear();
            }
            string uniquePattern = GetUniquePattern(currentNumberingElement);

            if (!patternByLevel.ContainsKey(uniquePattern))
            {
                currentNumberingElement.IlvlGUI = level;
                AddPatternByLevel(patternByLevel, currentNumberingElement.IlvlGUI, uniquePattern, indexOfElement);
            }
            else
            {
                currentNumberingElement.IlvlGUI = patternByLevel[uniquePattern].Item1;
                UpdatePatternByLevel(patternByLevel, currentNumberingElement.IlvlGUI, uniquePattern, indexOfElement);
            }
        }

        /// <summary>
        /// Overwrites the entry, so the stored index is always that of the latest element with the
        /// pattern.
        /// </summary>
        private static void UpdatePatternByLevel(Dictionary<string, Tuple<int, int>> patternByLevel, int level, string pattern, int indexOfElement)
        {
            Tuple<int, int> tuple = new Tuple<int, int>(level, indexOfElement);

            patternByLevel[pattern] = tuple;
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate pattern, so callers first test ContainsKey or rely
        /// on the map being empty.
        /// </summary>
        private static void AddPatternByLevel(Dictionary<string, Tuple<int, int>> patternByLevel, int level, string pattern, int indexOfElement)
        {
            Tuple<int, int> tuple = new Tuple<int, int>(level, indexOfElement);

            patternByLevel.Add(pattern, tuple);
        }

        /// <summary>
        /// Sets Parent for each typed element. The index from FindIndexOfParent is used unless it
        /// is -1 or the element itself. A same-level sibling with a different pattern that lies
        /// after that parent takes its place; for example, a parent at index 2 and such a sibling
        /// at index 5 make element 5 the parent. Elements with no usable parent keep whatever
        /// Parent they already had.
        /// </summary>
        private void UpdateParentOfTypedNumElements(List<NumberingElement> numberingElements)
        {
            for (int i = 0; i < numberingElements.Count; i++)
            {
                NumberingElement numberingElement = numberingElements[i];
                if (NumberingElementIsTypedNum(numberingElement))
                {
                    int indexOfParent = FindIndexOfParent(numberingElements, i);
                    int indexOfSiblingWithDifferentPattern = FindIndexOfSiblingWithDifferentPattern(numberingElements, i);

                    if (indexOfParent != -1 && indexOfParent != i)
                    {
                        numberingElement.Parent = numberingElements[indexOfParent];

                        if (indexOfSiblingWithDifferentPattern != -1 && indexOfParent < indexOfSiblingWithDifferentPattern)
                        {
                            numberingElement.Parent = numberingElements[indexOfSiblingWithDifferentPattern];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Walks back from the child over auto-numbered and typed elements, skipping list nums. It
        /// returns the first same-level element with a different pattern and passes over same-level
        /// elements with the same pattern. The first element at any other level ends the search
        /// with -1.
        /// </summary>
        private int FindIndexOfSiblingWithDifferentPattern(List<NumberingElement> numberingElements, int indexOfChild)
        {
            NumberingElement child = numberingElements[indexOfChild];
            int childLevel = numberingElements[indexOfChild].IlvlGUI;

            for (int i = indexOfChild - 1; i >= 0; i--)
            {
                NumberingElement numberingElement = numberingElements[i];

                if (NumberingElementIsNotListNum(numberingElement))
                {
                    if (numberingElement.IlvlGUI == childLevel && GetUniquePattern(child) != GetUniquePattern(numberingElement))
                    {
                        return i;
                    }
                    else if (numberingElement.IlvlGUI != childLevel)
                    {
                        break;
                    }
                }

            }

            return -1;
        }

        /// <summary>
        /// Returns the nearest earlier element that is not a list num, is not indented deeper than
        /// the current one and has a different unique pattern; levels are not compared. Returns
        /// null when there is none, which is always the case for the first element.
        /// </summary>
        private static NumberingElement FindParent(NumberingElement currentNumberingElement, List<NumberingElement> numberingElements, int indexOfCurrentElement)
        {
            for (int i = indexOfCurrentElement - 1; i >= 0; i--)
            {
                NumberingElement numberingElement = numberingElements[i];
                if(!NumberingElementIsAListNum(numberingElement) &&
                    numberingElement.Indent <= currentNumberingElement.Indent && 
                    GetUniquePattern(numberingElement) != GetUniquePattern(currentNumberingElement))
                {
                    return numberingElement;
                }
            }
            return null;
        }

        /// <summary>
        /// Filtering runs before the level pass, so removed elements can never be a predecessor or
        /// a parent in the level and parent passes.
        /// </summary>
        private void RemoveAndUpdateLevelAndParent(List<NumberingElement> numberingElements)
        {
            RemoveElementsThatAreNotNeeded(numberingElements);
            UpdateLevelAndParent(numberingElements);
        }

        private static bool NumberingElementIsAListNum(NumberingElement numberingElement)
        {
            // Both ListNumList and ListNumTyped count as list nums.
            return numberingElement.Type == eNumberingType.ListNumList || numberingElement.Type == eNumberingType.ListNumTyped;
        }

        private static bool NumberingElementIsATypedListNum(NumberingElement numberingElement)
        {
            return numberingElement.Type == eNumberingType.ListNumTyped;
        }

        private static bool NumberingElementIsNotListNum(NumberingElement numberingElement)
        {
            // True only for auto-numbered (NumberingList) and typed (NumberingTyped) elements.
            return numberingElement.Type == eNumberingType.NumberingList || numberingElement.Type == eNumberingType.NumberingTyped;
        }

        private static bool NumberingElementIsTypedNum(NumberingElement numberingElement)
        {
            return numberingElement.Type == eNumberingType.NumberingTyped;
        }

        private static bool NumberingElementIsAutoNum(NumberingElement numberingElement)
        {
            return numberingElement.Type == eNumberingType.NumberingList;
        }

        /// <summary>
        /// Finds the nearest earlier top-level element that is not a list num. Returns false when
        /// that element has the given pattern; otherwise returns true only when indexOfPattern lies
        /// before it. Example: indexOfPattern 3 and a top-level element at 7 with another pattern
        /// give true. With no top-level element the index is -1, so any non-negative indexOfPattern
        /// gives false.
        /// </summary>
        private static bool NumberingIsUnderANewScheme(List<NumberingElement> numberingElements, int indexOfCurrentElement, int indexOfPattern, string pattern)
        {
            int indexOfPrecedingZeroLevel = GetIndexOfPrecedingZeroLevel(numberingElements, indexOfCurrentElement);

            if (indexOfPrecedingZeroLevel != -1)
            {
                string uniquePattern = GetUniquePattern(numberingElements[indexOfPrecedingZeroLevel]);
                if (pattern == uniquePattern)
                {
                    return false;
                }
            }

            return indexOfPattern < indexOfPrecedingZeroLevel;
        }

        /// <summary>
        /// List nums are skipped; returns -1 when no earlier element is at level 0.
        /// </summary>
        private static int GetIndexOfPrecedingZeroLevel(List<NumberingElement> numberingElements, int index)
        {
            for (int i = index - 1; i >= 0; i--)
            {
                if (NumberingElementIsNotListNum(numberingElements[i]) && numberingElements[i].IlvlGUI == 0)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Returns the nearest earlier element of any type, list nums included, whose indent
        /// matches within Epsilon and whose unique pattern is equal; returns null when there is
        /// none.
        /// </summary>
        private static NumberingElement GetPrecedingElementWithPatternAndIndentAs(NumberingElement currentNumberingElement, List<NumberingElement> numberingElements, int indexOfCurrentElement)
        {
            for (int i = indexOfCurrentElement - 1; i >= 0; i--)
            {
                NumberingElement numberingElement = numberingElements[i];

                if (Math.Abs(numberingElement.Indent - currentNumberingElement.Indent) < Epsilon && 
                    GetUniquePattern(numberingElement) == GetUniquePattern(currentNumberingElement))
                {
                    return numberingElement;
                }
            }
            return null;
        }

        /// <summary>
        /// Builds the key that decides whether two elements share a pattern. It joins the ToString
        /// text of each raw pattern type, then of each pattern type, then every punctuation
        /// character of the raw Pattern in order. So "(a)" and "a." give different keys through
        /// "()" and "." even when their types agree. A null or empty Pattern adds no punctuation
        /// part.
        /// </summary>
        private static string GetUniquePattern(NumberingElement numberingElement)
        {
            string uniquePattern;

            string patternTypes = GetPatternArrayRawTypesAsText(numberingElement);
            string patternArrayTypes = GetPatternArrayTypesAsText(numberingElement);
            string punctuationInRawPattern = string.Empty;

            if (!string.IsNullOrEmpty(numberingElement.Pattern))
            {
                for (int i = 0; i < numberingElement.Pattern.Length; i++)
                {
                    if (char.IsPunctuation(numberingElement.Pattern[i]))
                    {
                        punctuationInRawPattern = punctuationInRawPattern + numberingElement.Pattern[i];
                    }
                }
            }

            uniquePattern = patternTypes + patternArrayTypes + punctuationInRawPattern;

            return uniquePattern;
        }

        private static string GetPatternArrayRawTypesAsText(NumberingElement numberingElement)
        {
            StringBuilder stringBuilder = new StringBuilder();

            foreach (eNumberingPatternType pattandType in numberingElement.PatternArrayRawTypes)
            {
                stringBuilder.Append(pattandType);
            }

            return stringBuilder.ToString();
        }

        private static string GetPatternArrayTypesAsText(NumberingElement numberingElement)
        {
            StringBuilder stringBuilder = new StringBuilder();

            foreach (eNumberingPatternType pattandType in numberingElement.PatternArrayTypes)
            {
                stringBuilder.Append(pattandType);
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Re-runs pattern recognition for every element, in two passes. The first pass takes the
        /// previous neighbour from GetPreviousNumberingLevel, which carries state across iterations
        /// through aAbsNumberingElements (null at the start), and the next neighbour from
        /// GetNextNumberingLevel on the key list. The second pass sees the results of the first. It
        /// covers elements whose lowered keyword is in the numbering keyword table, and only when
        /// both a preceding and a following element with the same keyword exist; those two are then
        /// used as the neighbours.
        /// </summary>
        private void ReAssignAllTypes(Dictionary<NumberingElement, ParagraphIQ> dictionaryAllNumberingElements)
        {

            Dictionary<int, NumberingElement> aAbsNumberingElements = null;

            for (int i = 0; i < dictionaryAllNumberingElements.Count; i++)
            {
                NumberingElement numberingElement = dictionaryAllNumberingElements.Keys.ToList()[i];

                NumberingElement previous = GetPreviousNumberingLevel(ref aAbsNumberingElements, numberingElement);
                NumberingElement next = GetNextNumberingLevel(dictionaryAllNumberingElements.Keys.ToList(), i, numberingElement);

                numberingElement.RerunPatternRecognition(previous, next);
            }

            List<NumberingElement> numberingElements = dictionaryAllNumberingElements.Keys.ToList();

            for (int i = 0; i < numberingElements.Count; i++)
            {
                NumberingElement numberingElement = numberingElements[i];
                if (HashtableNumberingKeyWords.Contains(numberingElement.NumberingKeyWord.ToLower()))
                {
                    int precedingIndexToMatch = FindIndexOfPrecedingElementWithSameKeyWord(numberingElements, i);
                    int nextIndexToMatch = FindIndexOfNextElementWithSameKeyWord(numberingElements, i);

                    if (precedingIndexToMatch != -1 && nextIndexToMatch != -1)
                    {
                        numberingElement.RerunPatternRecognition(numberingElements[precedingIndexToMatch], numberingElements[nextIndexToMatch]);
                    }
                }
            }
        }


        /// <summary>
        /// The filters run in this order on the same list, in place, so each one sees only what the
        /// earlier ones kept.
        /// </summary>
        private void RemoveElementsThatAreNotNeeded(List<NumberingElement> numberingElements)
        {
            RemoveElementsWithCertainNumberingKeyWords(numberingElements);
            RemoveElementsThatAreJustUnknownTypes(numberingElements);
            RemoveListNumElementsThatHaveTheSamePatternAsPrecedingReference(numberingElements);
            RemoveListNumElementsThatHaveNumberingKeywords(numberingElements);
            RemoveElementsThatAreInExcludedParagraphs(numberingElements);
        }

        private void RemoveElementsThatAreJustUnknownTypes(List<NumberingElement> numberingElements)
        {
            // Iterates backward so that RemoveAt does not shift elements not yet visited.
            for (int i = numberingElements.Count - 1; i >= 0; i--)
            {
                if (NumberingElementContainsOnlyUnknownType(numberingElements[i]))
                {
                    numberingElements.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// True when no raw type differs from Unknown, so an element with an empty raw type list
        /// also counts and is removed.
        /// </summary>
        private bool NumberingElementContainsOnlyUnknownType(NumberingElement numberingElement)
        {
            foreach (eNumberingPatternType pattandType in numberingElement.PatternArrayRawTypes)
            {
                if (pattandType != eNumberingPatternType.Unknown)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The reset runs first, and the typed pass builds on the indent-based levels. All level
        /// passes finish before the parent passes, because the parent searches read IlvlGUI.
        /// </summary>
        private void UpdateLevelAndParent(List<NumberingElement> numberingElements)
        {
            ResetLevelsOfNumberingElements(numberingElements);
            UpdateLevelsOfNumElementsBasedOnIndent(numberingElements);
            UpdateLevelsOfTypedElementsBasedOnPrecedingElements(numberingElements);
            UpdateLevelsOfTypedListNumElements(numberingElements);
            UpdateParentOfTypedNumElements(numberingElements);
            UpdateParentOfAutoNumElements(numberingElements);
            UpdateParentOfListNumElements(numberingElements);
        }

        #endregion
    }
}
