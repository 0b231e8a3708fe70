/*
 * Gives each detected numbering element a display level (IlvlGUI) and a Parent, and collects typed
 * numbers that break their sequence. Levels come from two routes: ordinary numbers get a level
 * from their indent, and typed list-nums get levels inside each paragraph by comparing their
 * patterns with earlier list-nums. The parent passes walk the element list forward and link each
 * element to an earlier index found by backward searches. The problem scan walks the list backward
 * and inserts offenders at the front, so its typed results come out in list order. The passes
 * share the element-to-paragraph map, and the sibling and parent searches compare IlvlGUI, so
 * levels need to be assigned before those searches run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Symenex.IQ.Build;
using Math = System.Math;

namespace Symenex.IQ.Build.Numbering
{
    //------------------------------------------------------------------------------------------
    public partial class NumberingEngine
    {
        //--------------------------------------------------------------------------
        private void ResetLevelsOfNumberingElements(IEnumerable<NumberingElement> numberingElements)
        {
            // Sets every element to -1 so that later passes start from a known "no level" value;
            // elements those passes skip keep -1.
            foreach (NumberingElement numberingElement in numberingElements)
            {
                numberingElement.IlvlGUI = -1;
            }
        }
        //--------------------------------------------------------------------------
        private void UpdateParentOfAutoNumElements(List<NumberingElement> numberingElements)
        {
            // Only auto-num elements whose level is not 0 get a parent, and a level of -1 left by
            // the reset still counts as non-zero. The main route takes FindIndexOfParent and may
            // swap it for a closer "section" element; the fallback takes a typed element at the
            // same indent.
            for (int indexOfCurrent = 0; indexOfCurrent < numberingElements.Count; indexOfCurrent++)
            {
                NumberingElement currentNumberingElement = numberingElements[indexOfCurrent];
                if (NumberingElementIsAutoNum(currentNumberingElement) && currentNumberingElement.IlvlGUI != 0)
                {
                    int indexOfParent = FindIndexOfParent(numberingElements, indexOfCurrent);

                    // FindIndexOfParent signals "no parent" either with -1 or by returning the
                    // current index itself, the same convention ChildHasNoParent tests, so both
                    // values fall through to the fallback search.
                    if (indexOfParent != -1 && indexOfParent != indexOfCurrent)
                    {
                        // The section search runs only once a real parent exists, and its result
                        // is used only when it lies between that parent and the current element.
                        int indexOfPrecedingSamePatternSameIndent = FindIndexOfPrecedingNumElementWithSameIndentAndSectionKeyWord(numberingElements, indexOfCurrent);
                        currentNumberingElement.Parent = numberingElements[indexOfParent];
                        // Example: parent at index 3, a "section" element with the same indent at
                        // index 7, current at 9, so 3 < 7 and the parent becomes index 7 because
                        // it is closer. Elements whose own keyword contains "section" keep the
                        // parent from FindIndexOfParent, so sections do not nest under sections
                        // this way.
                        if (indexOfPrecedingSamePatternSameIndent != -1 && indexOfParent < indexOfPrecedingSamePatternSameIndent && !currentNumberingElement.NumberingKeyWord.ToLower().Contains("section"))
                        {
                            currentNumberingElement.Parent = numberingElements[indexOfPrecedingSamePatternSameIndent];
                        }
                    }
                    else
                    {
                        // This fallback search stops at the first earlier element that is indented
                        // deeper than the current one, so it can return -1 even when a typed
                        // element with the same indent exists further back.
                        int indexOfPrecedingSamePatternSameIndent = FindIndexOfPrecedingTypedElementWithSameIndent(numberingElements, indexOfCurrent);
                        if (indexOfPrecedingSamePatternSameIndent != -1)
                        {
                            currentNumberingElement.Parent = numberingElements[indexOfPrecedingSamePatternSameIndent];
                        }
                    }
                }
            }
        }
        //--------------------------------------------------------------------------
        private int FindIndexOfPrecedingNumElementWithSameIndentAndSectionKeyWord(List<NumberingElement> numberingElements, int indexOfChild)
        {
            // Walks back over the whole list with no stop condition, so it can return a section
            // element far earlier than the child. Indents are floats, so they are compared within
            // Epsilon instead of with ==; the keyword test is case-insensitive through ToLower.
            // Returns -1 when nothing matches.
            NumberingElement child = numberingElements[indexOfChild];

            for (int i = indexOfChild - 1; i >= 0; i--)
            {
                NumberingElement numberingElement = numberingElements[i];

                if (NumberingElementIsNotListNum(numberingElement) && Math.Abs(numberingElement.Indent - child.Indent) < Epsilon)
                {
                    if (numberingElement.NumberingKeyWord.ToLower().Contains("section"))
                    {
                        return i;
                    }
                }
            }

            return -1;
        }
        //--------------------------------------------------------------------------
        private int FindIndexOfPrecedingTypedElementWithSameIndent(List<NumberingElement> numberingElements, int indexOfChild)
        {
            NumberingElement child = numberingElements[indexOfChild];

            for (int i = indexOfChild - 1; i >= 0; i--)
            {
                NumberingElement numberingElement = numberingElements[i];
                // Example: indents in order 36 (typed), 18, 72, 36 (child). The backward walk hits
                // 72, which is deeper than 36, and stops with -1. The shallower 18 does not stop
                // the walk.
                if (numberingElement.Indent > child.Indent)
                {
                    break;
                }

                // Only non-list-num elements within Epsilon of the child's indent are considered,
                // and of those the first that is a typed number wins.
                if (NumberingElementIsNotListNum(numberingElement) && Math.Abs(numberingElement.Indent - child.Indent) < Epsilon)
                {
                    if (NumberingElementIsTypedNum(numberingElement))
                    {
                        return i;
                    }
                }
            }

            return -1;
        }
        //--------------------------------------------------------------------------
        private int FindIndexOfNextElementWithSameKeyWord(List<NumberingElement> numberingElements, int indexOfElement)
        {
            // Scans forward for the next non-list-num element whose keyword matches, according to
            // NumberingKeyWordIsSame, and returns -1 when none follows.
            NumberingElement numberingElement = numberingElements[indexOfElement];
            for (int i = indexOfElement + 1; i < numberingElements.Count; i++)
            {
                NumberingElement numberingElementInList = numberingElements[i];
                if (!NumberingElementIsAListNum(numberingElementInList) && NumberingKeyWordIsSame(numberingElement, numberingElementInList))
                {
                    return i;
                }
            }

            return -1;
        }
        //--------------------------------------------------------------------------
        private int FindIndexOfPrecedingElementWithSameKeyWord(List<NumberingElement> numberingElements, int indexOfElement)
        {
            // Mirror of the forward search: it walks backward from the element and returns the
            // nearest earlier non-list-num element with the same keyword, or -1.
            NumberingElement numberingElement = numberingElements[indexOfElement];
            for (int i = indexOfElement - 1; i >= 0; i--)
            {
                NumberingElement numberingElementInList = numberingElements[i];
                if (NumberingElementIsNotListNum(numberingElementInList) && NumberingKeyWordIsSame(numberingElement, numberingElementInList))
                {
                    return i;
                }
            }

            return -1;
        }
        //--------------------------------------------------------------------------
        private void UpdateParentOfListNumElements(List<NumberingElement> numberingElements)
        {
            // Handles only list-num elements. The parent comes from FindIndexOfListNumParent. When
            // that gives no parent, the nearest earlier non-list-num element becomes the parent,
            // but only if both sit in the same paragraph. Every element looked up here must be a
            // key of _allNumberingElements, because the indexer throws KeyNotFoundException
            // otherwise.
            for (int indexOfCurrent = 0; indexOfCurrent < numberingElements.Count; indexOfCurrent++)
            {
                NumberingElement currentNumberingElement = numberingElements[indexOfCurrent];
                if (!NumberingElementIsNotListNum(currentNumberingElement))
                {
                    int indexOfParent = FindIndexOfListNumParent(numberingElements, indexOfCurrent);

                    if (indexOfParent != -1 && indexOfParent != indexOfCurrent)
                    {
                        currentNumberingElement.Parent = numberingElements[indexOfParent];
                    }
                    else
                    {
                        // Index 0 has nothing before it, so the fallback search is skipped and the
                        // element keeps its current Parent.
                        if (indexOfCurrent != 0)
                        {
                            int indexOfPrecedingNumberingElement = FindIndexOfPrecedingNumberingElement(numberingElements, indexOfCurrent);
                            if (indexOfPrecedingNumberingElement != -1)
                            {
                                NumberingElement precedingNumberingElement = numberingElements[indexOfPrecedingNumberingElement];

                                ParagraphIQ precedingParagraph = _allNumberingElements[precedingNumberingElement];
                                ParagraphIQ currentParagraph = _allNumberingElements[currentNumberingElement];
                                // A list-num is tied to the preceding number only when both map to
                                // the same paragraph. A list-num in a fresh paragraph is left
                                // without a parent here.
                                if (currentParagraph == precedingParagraph)
                                {
                                    currentNumberingElement.Parent = precedingNumberingElement;
                                }
                            }
                        }
                    }
                }
            }
        }
        //--------------------------------------------------------------------------
        private void UpdateLevelsOfNumElementsBasedOnIndent(List<NumberingElement> numberingElements)
        {
            // Example: indents 0, 36, 18, 36 give the unique list [0, 36, 18], which sorts to [0,
            // 18, 36] and maps to levels 0, 1, 2. Only non-list-num elements are updated. An
            // indent missing from the map (a negative one) gets level 0. Keys are matched exactly,
            // not within Epsilon, so two indents that differ slightly become separate levels.
            List<float> uniqueIndents = GetUniqueIndentsUsed(numberingElements);
            Dictionary<float, int> indentsByLevel = GetIndentsByLevel(uniqueIndents);
            foreach (NumberingElement numberingElement in numberingElements)
            {
                if (NumberingElementIsNotListNum(numberingElement))
                {
                    numberingElement.IlvlGUI = (indentsByLevel.ContainsKey(numberingElement.Indent)) ? indentsByLevel[numberingElement.Indent] : 0;
                }
            }
        }
        //--------------------------------------------------------------------------
        private List<float> GetUniqueIndentsUsed(List<NumberingElement> numberingElements)
        {
            List<float> uniqueIndents = new List<float>();
            foreach (NumberingElement numberingElement in numberingElements)
            {
                // Keeps the first occurrence of each indent by exact float equality and drops
                // negative indents. The caller then gives those elements level 0.
                if (!uniqueIndents.Contains(numberingElement.Indent) && numberingElement.Indent >= 0)
                {
                    uniqueIndents.Add(numberingElement.Indent);
                }
            }

            return uniqueIndents;
        }
        //--------------------------------------------------------------------------
        private Dictionary<float, int> GetIndentsByLevel(List<float> indents)
        {
            // Sort works in place, so the caller's list is reordered too. Levels are handed out in
            // ascending indent order, with the smallest indent at level 0.
            indents.Sort();
            Dictionary<float, int> indentsByLevel = new Dictionary<float, int>();
            int currentLevel = 0;
            float currentIndent;
            foreach (float indent in indents)
            {
                currentIndent = (float)indent;
                // The ContainsKey guard keeps Add from throwing on a repeated indent and keeps
                // levels consecutive. A duplicate in the input is skipped and does not consume a
                // level.
                if (!indentsByLevel.ContainsKey(currentIndent))
                {
                    indentsByLevel.Add(currentIndent, currentLevel);
                    currentLevel += 1;
                }
            }

            return indentsByLevel;
        }
        //--------------------------------------------------------------------------
        private int FindIndexOfPrecedingNumberingElement(List<NumberingElement> numberingElements, int indexOfElement)
        {
            // Returns the nearest earlier element for which NumberingElementIsNotListNum holds, or
            // -1 when the element is first or only list-nums precede it.
            for (int i = indexOfElement - 1; i >= 0; i--)
            {
                if (NumberingElementIsNotListNum(numberingElements[i]))
                {
                    return i;
                }
            }

            return -1;
        }
        //--------------------------------------------------------------------------
        private void UpdateLevelsOfTypedListNumElements(List<NumberingElement> numberingElements)
        {
            // Records each element's position in the full list so that a list-num's immediate
            // predecessor can be found later. Add throws if the same element appears twice, so the
            // list must hold distinct elements.
            Dictionary<NumberingElement, int> indexesByNumberingElement = new Dictionary<NumberingElement, int>();
            int index = 0;
            foreach (NumberingElement numberingElement in numberingElements)
            {
                indexesByNumberingElement.Add(numberingElement, index);
                index += 1;
            }

            // List-nums are handled one paragraph at a time, and the pattern record is rebuilt for
            // every paragraph, so patterns seen in one paragraph do not influence another.
            Dictionary<ParagraphIQ, List<NumberingElement>> listNumsByParagraph = GetListNumsByParagraph(numberingElements);

            foreach (KeyValuePair<ParagraphIQ, List<NumberingElement>> paragraphAndListNums in listNumsByParagraph)
            {
                // Maps a unique pattern to a pair: Item1 is the level last given to that pattern,
                // and Item2 is its position within this paragraph's list-nums. The update methods
                // below read both values.
                Dictionary<string, Tuple<int, int>> patternByLevel = new Dictionary<string,Tuple<int, int>>();

                for (int i = 0; i < paragraphAndListNums.Value.Count; i++)
                {
                    NumberingElement numberingElement = paragraphAndListNums.Value[i];
                    if (i == 0)
                    {
                        // The first list-num of a paragraph starts at level 0. It goes one level
                        // deeper only when the element right before it in the full list, of any
                        // type, belongs to the same paragraph. Example: a typed number at level 1
                        // directly before it in the same paragraph gives level 2.
                        int level = 0;
                        int indexOfNumberingElement = indexesByNumberingElement[numberingElement];
                        if (indexOfNumberingElement > 0)
                        {
                            NumberingElement precedingNumberingElement = numberingElements[indexOfNumberingElement - 1];
                            ParagraphIQ precedingParagraph = _allNumberingElements[precedingNumberingElement];
                            ParagraphIQ currentParagraph = paragraphAndListNums.Key;
                            if (precedingParagraph == currentParagraph)
                            {
                                level = precedingNumberingElement.IlvlGUI + 1;
                            }
                        }
                        numberingElement.IlvlGUI = level;
                        string uniquePattern = GetUniquePattern(numberingElement);
                        AddPatternByLevel(patternByLevel, numberingElement.IlvlGUI, uniquePattern, i);
                    }
                    else
                    {
                        // Later list-nums are compared with the list-num just before them in the
                        // same paragraph. Each updater acts only for its own Type of predecessor
                        // (ListNumTyped or ListNumList), so at most one of them changes the level.
                        // With any other predecessor type the element keeps whatever level it
                        // already had.
                        NumberingElement precedingNumberingElement = paragraphAndListNums.Value[i - 1];
                        string uniquePattern = GetUniquePattern(numberingElement);
                        UpdateLevelsWhenPrecedingIsListNumTyped(paragraphAndListNums.Value, precedingNumberingElement, numberingElement, patternByLevel, uniquePattern, i);
                        UpdateLevelsWhenPrecedingIsNotListNumTyped(paragraphAndListNums.Value, precedingNumberingElement, numberingElement, patternByLevel, i);
                    }

                    // IndexOnIlvl holds the position within the paragraph's list-num group,
                    // counted across all levels, not a count within one level.
                    numberingElement.IndexOnIlvl = i;
                }
            }
        }
        //--------------------------------------------------------------------------
        private void UpdateLevelsWhenPrecedingIsListNumTyped(List<NumberingElement> numberingElements, NumberingElement precedingNumberingElement, NumberingElement currentNumberingElement, Dictionary<string, Tuple<int, int>> patternByLevel, string pattern, int i)
        {

            // A matching pattern keeps the predecessor's level. A pattern new to the paragraph
            // goes one level deeper. A pattern seen before returns to its recorded level, unless
            // NumberingIsUnderANewScheme reports a new scheme since that earlier occurrence or the
            // element is indented more than its predecessor. Example with patterns P, Q, P: P is
            // level 0, Q is new and gets 1, and the second P returns to 0.
            if (precedingNumberingElement.Type == eNumberingType.ListNumTyped)
            {
                if (GetUniquePattern(precedingNumberingElement) == GetUniquePattern(currentNumberingElement))
                {
                    currentNumberingElement.IlvlGUI = precedingNumberingElement.IlvlGUI;
                    UpdatePatternByLevel(patternByLevel, currentNumberingElement.IlvlGUI, pattern, i);
                }
                else
                {
                    if (!patternByLevel.ContainsKey(pattern))
                    {
                        currentNumberingElement.IlvlGUI = precedingNumberingElement.IlvlGUI + 1;
                        AddPatternByLevel(patternByLevel, currentNumberingElement.IlvlGUI, pattern, i);
                    }
                    else
                    {
                        // Item2 is where this pattern last appeared in the paragraph. It marks the
                        // start of the span that NumberingIsUnderANewScheme inspects up to the
                        // current position i.
                        int indexSameLevelSamePattern = patternByLevel[pattern].Item2;
                        bool UnderNewScheme = NumberingIsUnderANewScheme(numberingElements, i, indexSameLevelSamePattern, pattern);
                        if (UnderNewScheme)
                        {
                            currentNumberingElement.IlvlGUI = precedingNumberingElement.IlvlGUI + 1;
                        }
                        else
                        {
                            currentNumberingElement.IlvlGUI = patternByLevel[pattern].Item1;

                            // A deeper indent overrides the recorded level. Example: recorded
                            // level 0, predecessor at level 1 with indent 36, current indent 54,
                            // so the result is level 2.
                            if (currentNumberingElement.Indent > precedingNumberingElement.Indent)
                            {
                                currentNumberingElement.IlvlGUI = precedingNumberingElement.IlvlGUI + 1;
                            }
                        }

                        // Refreshes the record so that later list-nums compare against this latest
                        // position and level of the pattern.
                        UpdatePatternByLevel(patternByLevel, currentNumberingElement.IlvlGUI, pattern, i);
                    }
                }
            }
        }
        //--------------------------------------------------------------------------
        private static void UpdateLevelsWhenPrecedingIsNotListNumTyped(List<NumberingElement> numberingElements, NumberingElement precedingNumberingElement, NumberingElement currentNumberingElement, Dictionary<string, Tuple<int, int>> patternByLevel, int indexOfCurrentElement)
        {
            // Acts only after a ListNumList predecessor. The chosen level is handed to
            // AddOrUpdatePatternByLevel together with the element and its position, in the
            // following order of preference: the predecessor's level when the patterns match, then
            // the level of an earlier element with the same pattern and indent, then one deeper
            // than the parent found by FindParent.
            if (precedingNumberingElement.Type == eNumberingType.ListNumList)
            {
                if (GetUniquePattern(precedingNumberingElement) == GetUniquePattern(currentNumberingElement))
                {
                    int lvl = precedingNumberingElement.IlvlGUI;
                    AddOrUpdatePatternByLevel(currentNumberingElement, patternByLevel, lvl, indexOfCurrentElement);
                }
                else
                {
                    NumberingElement precedingElementWithPatternAndIndentAs = GetPrecedingElementWithPatternAndIndentAs(currentNumberingElement, numberingElements, indexOfCurrentElement);
                    if (precedingElementWithPatternAndIndentAs != null)
                    {
                        int lvl = precedingElementWithPatternAndIndentAs.IlvlGUI;
                        AddOrUpdatePatternByLevel(currentNumberingElement, patternByLevel, lvl, indexOfCurrentElement);
                    }
                    else
                    {
                        NumberingElement parent = FindParent(currentNumberingElement, numberingElements, indexOfCurrentElement);
                        // When FindParent returns null, the element's existing IlvlGUI is passed
                        // on unchanged. That value can be -1 from the reset or a level set
                        // earlier.
                        int lvl = currentNumberingElement.IlvlGUI;
                        if (parent != null)
                        {
                            lvl = parent.IlvlGUI + 1;
                        }

                        AddOrUpdatePatternByLevel(currentNumberingElement, patternByLevel, lvl, indexOfCurrentElement);
                    }
                }
            }
        }
        //--------------------------------------------------------------------------
        private static NumberingElement GetNextNumberingLevel(List<NumberingElement> numberingElements, int lastIndex, NumberingElement numberingElement)
        {
            // Returns the first element after lastIndex whose Pattern string equals the given
            // element's Pattern, or null when none follows. The comparison is an ordinal string
            // equality.
            NumberingElement nextNumberingLevel = null;
            for (int i = lastIndex + 1; i < numberingElements.Count; i++)
            {
                if (numberingElement.Pattern == numberingElements[i].Pattern)
                {
                    nextNumberingLevel = numberingElements[i];
                    break;
                }
            }
            return nextNumberingLevel;
        }
        //--------------------------------------------------------------------------
        private static NumberingElement GetPreviousNumberingLevel(ref Dictionary<int, NumberingElement> lastNumberingElementsOnLevel,
            NumberingElement numberingElement)
        {
            // Keeps, per level, the last element seen at that level, and returns the one it
            // replaces. The dictionary is passed by ref so that a null map is created here and
            // handed back to the caller.
            NumberingElement lastNumberingElementOnSameLevel = null;
            if (lastNumberingElementsOnLevel == null)
            {
                lastNumberingElementsOnLevel = new Dictionary<int, NumberingElement>();
            }

            int intLevel = numberingElement.IlvlGUI;
            // The first element seen on a level returns null and becomes the recorded element for
            // that level.
            if (lastNumberingElementsOnLevel.ContainsKey(intLevel))
            {
                lastNumberingElementOnSameLevel = lastNumberingElementsOnLevel[intLevel];
                // The current element is recorded before the pattern test, so the map advances
                // even when the result is cleared below.
                lastNumberingElementsOnLevel[intLevel] = numberingElement;

                if (NumberingElementIsNotListNum(numberingElement))
                {
                    // For non-list-num elements, differing punctuation-free raw pattern types
                    // clear the result. A mismatch does not clear it when either element contains
                    // roman numerals, in which case the previous element is still returned.
                    if (!PatternRawNoPunctuationsTypesAreTheSame(numberingElement.PatternArrayRawNoPunctuationTypes, lastNumberingElementOnSameLevel.PatternArrayRawNoPunctuationTypes) &&
                        !NumberingElementContainsRoman(numberingElement) &&
                        !NumberingElementContainsRoman(lastNumberingElementOnSameLevel))
                    {
                        //pattern are different - the previous element on the same level is not the parent of currentNumberingElement
                        lastNumberingElementOnSameLevel = null;
                    }
                }
            }
            else
            {
                lastNumberingElementsOnLevel.Add(intLevel, numberingElement);
            }

            var toCheck = lastNumberingElementsOnLevel.Where(x => x.Key <= intLevel).ToList();

            for (int i = 0; i < toCheck.Count; i++)
            {
                if (!lastNumberingElementsOnLevel.ContainsKey(toCheck[i].Key))
                {
                    lastNumberingElementsOnLevel.Remove(toCheck[i].Key);
                }
            }

            return lastNumberingElementOnSameLevel;
        }
        //------------------------------------------------
        public static void Assign_Ilvl_Ilfo_List(NumberingElement numberingElement, NumberingFactory numberingFactory)
        {
            // Acts only on NumberingList elements that have a paragraph style but no NumId, and
            // reads the level and NumId from that style through the factory.
            if (numberingElement.Type == eNumberingType.NumberingList &&
                string.IsNullOrEmpty(numberingElement.NumId) && !string.IsNullOrEmpty(numberingElement.PStyle)
                )
                { 
                string lvl = numberingFactory.GetLevelByStyleId(numberingElement.PStyle);
                    if (!string.IsNullOrEmpty(lvl))
                    {
                        int intLvl = -1;
                        // The level is applied only when the factory's text parses as an integer.
                        // On failure, IlvlGUI keeps its old value, because intLvl is never
                        // assigned to it.
                        if (int.TryParse(lvl, out intLvl))
                        {
                            numberingElement.IlvlGUI = intLvl;
                        }
                    }

                    // NumId is taken from the style even when no level was found, so a null or
                    // empty factory result leaves NumId empty.
                    numberingElement.NumId = numberingFactory.GetNumIdByStyleId(numberingElement.PStyle);
            }
        }
        //--------------------------------------------------------------------------
        public List<NumberingElement> GetNumberingElementsWithNumberingProblems(bool ignoreListOfSchedulesOrExhibits)
        {
            List<NumberingElement> inconsistentNumberingElements = new List<NumberingElement>();
            Dictionary<NumberingElement, ParagraphIQ> dictionaryAllNumberingElements = AllNumberingElements;
            // Works on a copy of the keys, in the dictionary's enumeration order. The removals
            // below change only this list, and the scans treat list position as reading order.
            List<NumberingElement> numberingElements = dictionaryAllNumberingElements.Keys.ToList();
            RemoveElementsThatAreNotNeeded(numberingElements);

            // Typed-number problems come first and typed list-num problems are appended after
            // them. Each scan sees the same filtered list.
            IEnumerable<NumberingElement> inconsistentTypedNumberingElements = GetInconsistentElementsOfTypedNumbering(numberingElements);
            inconsistentNumberingElements.AddRange(inconsistentTypedNumberingElements);

            IEnumerable<NumberingElement> inconsistentTypedListNums = GetInconsistentElementsOfTypedListNums(numberingElements);
            inconsistentNumberingElements.AddRange(inconsistentTypedListNums);

            return inconsistentNumberingElements;
        }
        //--------------------------------------------------------------------------
        private void RemoveListNumElementsThatHaveNumberingKeywords(List<NumberingElement> numberingElements)
        {
            // Walks backward so that RemoveAt does not shift elements that are still to be
            // visited. The keyword is lowercased before the lookup, so only lowercase keys in
            // HashtableNumberingKeyWords can match.
            for (int i = numberingElements.Count - 1; i >= 0; i--)
            {
                if (NumberingElementIsATypedListNum(numberingElements[i]) && HashtableNumberingKeyWords.ContainsKey(numberingElements[i].NumberingKeyWord.ToLower()))
                {
                    numberingElements.RemoveAt(i);
                }
            }
        }
        //--------------------------------------------------------------------------
        private void RemoveElementsThatAreInExcludedParagraphs(List<NumberingElement> numberingElements)
        {
            // Drops elements whose paragraph position hash appears in the exclusions. When the
            // exclusions map is null, nothing is removed. Every element must be a key of
            // AllNumberingElements for the lookup to succeed.
            for (int i = numberingElements.Count - 1; i >= 0; i--)
            {
                ParagraphIQ paragraph = AllNumberingElements[numberingElements[i]];
                if (_dictionaryParagraphsExclusions != null && _dictionaryParagraphsExclusions.ContainsKey(paragraph.Position.ParagraphPositionHash))
                {
                    numberingElements.RemoveAt(i);
                }
            }
        }
        //--------------------------------------------------------------------------
        private IEnumerable<NumberingElement> GetInconsistentElementsOfTypedNumbering(List<NumberingElement> numberingElements)
        {
            List<NumberingElement> inconsistentNumberingElements = new List<NumberingElement>();

            // Scanning from the end while the helpers insert at index 0 puts the returned elements
            // in ascending list order. Only NumberingTyped elements are checked.
            for (int i = numberingElements.Count - 1; i >= 0; i--)
            {
                NumberingElement currentNumberingElement = numberingElements[i];

                if (currentNumberingElement.Type == eNumberingType.NumberingTyped)
                {
                    // The first element has nothing to compare with, so it is flagged unless it
                    // carries a starting value.
                    if (i == 0)
                    {
                        InsertInconsistentElementIfItsNotAStartingElement(currentNumberingElement, inconsistentNumberingElements);
                    }
                    else
                    {
                        int indexOfParent = FindIndexOfParent(numberingElements, i);
                        // Example with i = 5: parent 4 means first child, and parent 5 means no
                        // parent (FindIndexOfParent returns the element itself). Parent 2 or -1
                        // goes to the last branch, where a -1 parent lets the sibling search run
                        // back to index 0.
                        if (FirstChildOfParent(indexOfParent, i) || ChildHasNoParent(indexOfParent, i))
                        {
                            GetInconsistentElementWhenElementHasNoParentOrIsTheFirstChild(numberingElements, indexOfParent, i, currentNumberingElement, inconsistentNumberingElements);
                        }
                        else
                        {
                            GetInconsistentElementWhenElementIsNotTheFirstChild(numberingElements, currentNumberingElement, indexOfParent, i, inconsistentNumberingElements);
                        }
                    }
                }
            }

            return inconsistentNumberingElements;
        }
        //--------------------------------------------------------------------------
        private void GetInconsistentElementWhenElementIsNotTheFirstChild(List<NumberingElement> numberingElements, NumberingElement currentNumberingElement, int indexOfParent, int indexOfChild, List<NumberingElement> inconsistentNumberingElements)
        {
            // A non-starting element is compared with its nearest same-level non-list-num sibling
            // after the parent. A starting element is checked the other way, against the preceding
            // number, for a repeated start.
            if (!StartingElement(currentNumberingElement))
            {
                int indexOfPrecedingNumberingElementSibling = FindIndexOfPrecedingSibling(numberingElements, indexOfParent, indexOfChild);

                if (indexOfPrecedingNumberingElementSibling != -1)
                {
                    // At level 0 a different keyword from the sibling means a new numbered series,
                    // so no sequence check applies.
                    if (currentNumberingElement.IlvlGUI == 0 && !NumberingKeyWordIsSame(currentNumberingElement, numberingElements[indexOfPrecedingNumberingElementSibling]))
                    {
                        return; //it is a new starting number so we don't need to check the  SameLevel status 
                    }
                    else
                    {
                        if (GetUniquePattern(currentNumberingElement) == GetUniquePattern(numberingElements[indexOfPrecedingNumberingElementSibling]))
                        {
                            NumberingElement precedingNumberingElement = numberingElements[indexOfPrecedingNumberingElementSibling];
                            InsertInconsistentElementIfItDoesNotFollowSibling(precedingNumberingElement, currentNumberingElement, inconsistentNumberingElements);
                            return;
                        }
                        else
                        {
                            //pattern differs from the preceding sibling - check the preceding listnum
                            NumberingElement precedingListNumElement = numberingElements[(indexOfChild - 1)];
                            // i is at least 1 on this path, so the element just before is
                            // available. It is used only when it is a typed list-num with the same
                            // pattern, and otherwise nothing is flagged.
                            if (precedingListNumElement.Type == eNumberingType.ListNumTyped && GetUniquePattern(currentNumberingElement) == GetUniquePattern(precedingListNumElement))
                            {
                                InsertInconsistentElementIfItDoesNotFollowSibling(precedingListNumElement, currentNumberingElement, inconsistentNumberingElements);
                                return;
                            }
                        }
                    }
                }
                else if (currentNumberingElement.IlvlGUI != 0)
                {
                    //preceding sibling not found
                    NumberingElement precedingListNumElement = numberingElements[(indexOfChild - 1)];
                    // With no sibling at a non-zero level, the element is flagged outright unless
                    // the element just before it is a typed list-num with the same pattern, in
                    // which case CheckSameLevel decides.
                    if (precedingListNumElement.Type == eNumberingType.ListNumTyped)
                    {
                        if (GetUniquePattern(currentNumberingElement) == GetUniquePattern(precedingListNumElement))
                        {
                            InsertInconsistentElementIfItDoesNotFollowSibling(precedingListNumElement, currentNumberingElement, inconsistentNumberingElements);
                            return;
                        }
                        else
                        {
                            inconsistentNumberingElements.Insert(0, currentNumberingElement);
                            return;
                        }
                    }
                    else
                    {
                        inconsistentNumberingElements.Insert(0, currentNumberingElement);
                        return;
                    }
                }
            }
            else
            {
                //---------------------------------------------------
                //starting element : let's compare it to the previous one so that the pattern is not the same 
                //---------------------------------------------------
                int indexOfPrecedingNumOrTypedNum = FindIndexOfPrecedingNumberingElement(numberingElements, indexOfChild);
                // A starting element is suspect only when the preceding number has the same unique
                // pattern and level. Identical text there, such as two level-0 elements both
                // numbered "1", flags it as a repeated start.
                if (indexOfPrecedingNumOrTypedNum != -1)
                {
                    NumberingElement precedingTypedNumOrNum = numberingElements[indexOfPrecedingNumOrTypedNum];
                    if (GetUniquePattern(currentNumberingElement) == GetUniquePattern(precedingTypedNumOrNum) && currentNumberingElement.IlvlGUI == precedingTypedNumOrNum.IlvlGUI)
                    {
                        if (currentNumberingElement.NumberingPattern == precedingTypedNumOrNum.NumberingPattern)
                        {
                            inconsistentNumberingElements.Insert(0, currentNumberingElement);
                        }
                        else
                        {
                            //'N.N'
                            if (NumberingPatternContainsNDotN(currentNumberingElement) && NumberingPatternContainsNDotN(precedingTypedNumOrNum))
                            {
                                // When neither element contains alpha or roman types, the N.N
                                // texts are compared as integers. Both other branches use
                                // CheckSameLevel.
                                if (!(NumberingElementContainsAlpha(currentNumberingElement) || NumberingElementContainsAlpha(precedingTypedNumOrNum) ||
                                    NumberingElementContainsRoman(currentNumberingElement) || NumberingElementContainsRoman(precedingTypedNumOrNum)))
                                {
                                    InsertInconsistentElementIfItDoesNotFollowNumericSibling(precedingTypedNumOrNum, currentNumberingElement, inconsistentNumberingElements);
                                }
                                else if ((NumberingElementContainsAlpha(currentNumberingElement)
                                           && NumberingElementContainsAlpha(precedingTypedNumOrNum)) &&
                                        (FirstPatternTypeIsAlpha(currentNumberingElement) && FirstPatternTypeIsAlpha(precedingTypedNumOrNum)))
                                {
                                    InsertInconsistentElementIfItDoesNotFollowSibling(precedingTypedNumOrNum, currentNumberingElement, inconsistentNumberingElements);
                                }
                                else
                                {
                                    InsertInconsistentElementIfItDoesNotFollowSibling(precedingTypedNumOrNum, currentNumberingElement, inconsistentNumberingElements);
                                }
                            }
                        }
                    }
                }
            }
        }
        //--------------------------------------------------------------------------
        private bool FirstPatternTypeIsAlpha(NumberingElement numberingElement)
        {
            // Tests the Alpha bit of the first raw pattern type. The flag may be combined with
            // other bits, so a mask is used, and an empty type list gives false.
            if (numberingElement.PatternArrayRawTypes.Count > 0)
            {
                eNumberingPatternType pt = numberingElement.PatternArrayRawTypes[0];
                if ((pt & eNumberingPatternType.Alpha) ==  eNumberingPatternType.Alpha)
                {
                    return true;
                }
            }
            return false;
        }
        //--------------------------------------------------------------------------
        private void GetInconsistentElementWhenElementHasNoParentOrIsTheFirstChild(List<NumberingElement> numberingElements, int indexOfParent, int indexOfChild, NumberingElement currentNumberingElement, List<NumberingElement> inconsistentNumberingElements)
        {
            //Case when no parent exists
            if (ChildHasNoParent(indexOfParent, indexOfChild))
            {
                // With no parent, the sibling search runs back to index 0. At level 0, when both
                // elements have keywords and the keywords differ, a new series starts, and the
                // element only needs a starting value.
                int indexOfPrecedingNumberingElement = FindIndexOfPrecedingSibling(numberingElements, indexOfParent, indexOfChild);
                if (indexOfPrecedingNumberingElement != -1)
                {
                    if (currentNumberingElement.IlvlGUI == 0 && NumberingKeyWordExist(currentNumberingElement, numberingElements[indexOfPrecedingNumberingElement]) && !NumberingKeyWordIsSame(currentNumberingElement, numberingElements[indexOfPrecedingNumberingElement]))
                    {
                        InsertInconsistentElementIfItsNotAStartingElement(currentNumberingElement, inconsistentNumberingElements);
                    }
                    else
                    {
                        NumberingElement precedingNumberingElement = numberingElements[indexOfPrecedingNumberingElement];
                        // Two level-0 elements with the same pattern go through the sibling check.
                        // With different patterns the current one must be a start. Any other level
                        // combination goes straight to the sibling check.
                        if (currentNumberingElement.IlvlGUI == precedingNumberingElement.IlvlGUI && currentNumberingElement.IlvlGUI == 0)
                        {
                            if (GetUniquePattern(currentNumberingElement) == GetUniquePattern(precedingNumberingElement))
                            {
                                InsertInconsistentElementIfItDoesNotFollowSibling(precedingNumberingElement, currentNumberingElement, inconsistentNumberingElements);
                            }
                            else
                            {
                                //not the same pattern:
                                InsertInconsistentElementIfItsNotAStartingElement(currentNumberingElement, inconsistentNumberingElements);
                            }
                        }
                        else
                        {
                            InsertInconsistentElementIfItDoesNotFollowSibling(precedingNumberingElement, currentNumberingElement, inconsistentNumberingElements);
                        }
                    }
                }
                else
                {
                    InsertInconsistentElementIfItsNotAStartingElement(currentNumberingElement, inconsistentNumberingElements);
                }
            }

            //Case when it is the first child
            if (FirstChildOfParent(indexOfParent, indexOfChild))
            {
                // For a first child, the nearest earlier non-list-num element is usually the
                // parent at i - 1. Identical pattern, level and text flags the element as a
                // repeat.
                int indexOfPrecedingNumberingElement = FindIndexOfPrecedingNumberingElement(numberingElements, indexOfChild);
                if (indexOfPrecedingNumberingElement != -1)
                {
                    NumberingElement precedingNumberingElement = numberingElements[indexOfPrecedingNumberingElement];
                    if (GetUniquePattern(currentNumberingElement) == GetUniquePattern(precedingNumberingElement) && currentNumberingElement.IlvlGUI == precedingNumberingElement.IlvlGUI && currentNumberingElement.NumberingPattern == precedingNumberingElement.NumberingPattern)
                    {
                        inconsistentNumberingElements.Insert(0, currentNumberingElement);
                    }
                    else
                    {
                        // A purely alpha or purely roman child is fine only when it carries a
                        // starting value.
                        if (NumberingPatternContainsOnlyAlphaOrRoman(currentNumberingElement))
                        {
                            InsertInconsistentElementIfItsNotAStartingElement(currentNumberingElement, inconsistentNumberingElements);
                        }
                        else
                        {
                            // The preceding text is turned into a number-like string. If the
                            // child's text begins with it, as with a parent "3" and a child "3 1",
                            // only a starting value is required. Otherwise the child is flagged
                            // unless it begins with ones or is roman "i".
                            string numberingPattern = GetTranslatedNumberingPattern(precedingNumberingElement);
                            if (currentNumberingElement.NumberingPattern.StartsWith(numberingPattern))
                            {
                                InsertInconsistentElementIfItsNotAStartingElement(currentNumberingElement, inconsistentNumberingElements);
                            }
                            else if (!PatternStartsWithOnes(currentNumberingElement.NumberingPattern) && !PatternStartsWithRomanI(currentNumberingElement))
                            {
                                inconsistentNumberingElements.Insert(0, currentNumberingElement);
                            }
                        }
                    }
                }
                else
                {
                    InsertInconsistentElementIfItsNotAStartingElement(currentNumberingElement, inconsistentNumberingElements);
                }
            }
        }
        //--------------------------------------------------------------------------
        private string GetTranslatedNumberingPattern(NumberingElement numberingElement)
        {
            // Roman text is looked up lowercase in NumberingFactory's roman dictionary, and a
            // single alpha character in its letter dictionary. Text that finds no entry is
            // returned unchanged. The roman test runs first, so text with roman types never
            // reaches the letter lookup.
            string pattern = numberingElement.NumberingPattern;

            if (NumberingElementContainsRoman(numberingElement))
            {
                if (NumberingFactory.DictionaryRomanNumbers.ContainsKey(pattern.ToLower()))
                {
                    var i = NumberingFactory.DictionaryRomanNumbers[pattern.ToLower()];
                    pattern = i.ToString();
                }
            }
            else if (NumberingElementContainsAlpha(numberingElement) &&
                !string.IsNullOrEmpty(pattern) && pattern.Length == 1 && NumberingFactory.DictionaryAlphaCharacters.ContainsKey(Convert.ToChar(pattern.ToLower())))
            {
                pattern = NumberingFactory.DictionaryAlphaCharacters[Convert.ToChar(pattern.ToLower())].ToString();
            }

            return pattern;
        }
        //--------------------------------------------------------------------------
        private bool PatternStartsWithRomanI(NumberingElement numberingElement)
        {
            // True only for roman elements whose whole text is "i" or "I", the first roman value.
            if (NumberingElementContainsRoman(numberingElement) &&
                numberingElement.NumberingPattern.ToLower() == "i"
                )
            {
                return true;
            }
            return false;
        }
        //--------------------------------------------------------------------------
        private bool PatternStartsWithOnes(string pattern)
        {
            if (!string.IsNullOrEmpty(pattern))
            {
                // Accepts the listed forms containing zeros, such as "1 0", and any text made only
                // of ones and spaces. Example: "1 1" is accepted, while "1 2" is rejected.
                if (pattern == "1 0" || pattern == "1 0 0" || pattern == "1 0 0 0" || pattern == "1 01" || PatternContainsOnlyOnes(pattern))
                {
                    return true;
                }
            }
            return false;
        }
        //--------------------------------------------------------------------------
        private bool PatternContainsOnlyOnes(string pattern)
        {
            if (!string.IsNullOrEmpty(pattern))
            {
                // Removing every "1" and trimming leaves an empty string only for text of ones
                // with spaces between them. Example: "1 1 1" becomes "  " and then "", giving
                // true. "1 2" becomes "2", giving false.
                pattern = pattern.Replace("1", "");
                pattern = pattern.Trim();
                return (string.IsNullOrEmpty(pattern));
            }
            return false;
        }
        //--------------------------------------------------------------------------
        private bool NumberingPatternContainsOnlyAlphaOrRoman(NumberingElement numberingElement)
        {
            // True when exactly one of alpha or roman is present and numeric is absent. Text with
            // both alpha and roman types returns false.
            bool hasAlpha = NumberingElementContainsAlpha(numberingElement);
            bool hasRoman = NumberingElementContainsRoman(numberingElement);
            bool hasNumeric = NumberingElementContainsNumeric(numberingElement);

            if (hasAlpha && (!hasRoman) && (!hasNumeric))
            {
                return true;
            }
            else if (hasRoman && (!hasAlpha) && (!hasNumeric))
            {
                return true;
            }
            return false;
        }
        //--------------------------------------------------------------------------
        private bool NumberingElementContainsNumeric(NumberingElement numberingElement)
        {
            // Returns true as soon as any raw type has the Numeric bit set. An empty type list
            // gives false.
            foreach (eNumberingPatternType type in numberingElement.PatternArrayRawTypes)
            {
                if ((type & eNumberingPatternType.Numeric) == eNumberingPatternType.Numeric)
                {
                    return true;
                }
            }
            return false;
        }
        //--------------------------------------------------------------------------
        private bool NumberingElementContainsAlpha(NumberingElement numberingElement)
        {
            // Same bit test as the numeric check, applied to the Alpha flag.
            foreach (eNumberingPatternType type in numberingElement.PatternArrayRawTypes)
            {
                if ((type & eNumberingPatternType.Alpha) == eNumberingPatternType.Alpha)
                {
                    return true;
                }
            }
            return false;
        }
        //--------------------------------------------------------------------------
        private bool NumberingPatternContainsNDotN(NumberingElement numberingElement)
        {
            // A case-sensitive substring test on Pattern, which is a different property from
            // NumberingPattern.
            return (numberingElement.Pattern.Contains("N.N"));
        }
        //--------------------------------------------------------------------------
        private void InsertInconsistentElementIfItDoesNotFollowSibling(NumberingElement precedingNumberingElement, NumberingElement currentNumberingElement, List<NumberingElement> inconsistentNumberingElements)
        {
            // The element is flagged exactly when CheckSameLevel returns true for the pair, with
            // IgnoreWxyzInListNums passed through. Inserting at 0 keeps the backward scan's
            // results in list order.
            bool sameLevel = CheckSameLevel(currentNumberingElement, precedingNumberingElement, IgnoreWxyzInListNums);

            if (sameLevel)
            {
                inconsistentNumberingElements.Insert(0, currentNumberingElement);
            }
        }
        //--------------------------------------------------------------------------
        private void InsertInconsistentElementIfItDoesNotFollowNumericSibling(NumberingElement precedingNumberingElement, NumberingElement currentNumberingElement, List<NumberingElement> inconsistentNumberingElements)
        {
            string precedingPattern = precedingNumberingElement.NumberingPattern;
            
            string currentPattern = currentNumberingElement.NumberingPattern;
            // Spaces are removed before parsing. Example: "1 4" becomes 14 and "1 5" becomes 15,
            // and since 14 + 1 = 15 nothing is flagged. Text that is not digits, or that is too
            // large for an int, makes Convert.ToInt32 throw.
            precedingPattern = precedingPattern.Replace(" ", "").Trim();
            currentPattern = currentPattern.Replace(" ", "").Trim();

            if (((Convert.ToInt32(precedingPattern)) + 1) != (Convert.ToInt32(currentPattern)))
            {
                inconsistentNumberingElements.Insert(0, currentNumberingElement);
            }
        }
        //--------------------------------------------------------------------------
        private static bool ChildHasNoParent(int indexOfParent, int i)
        {
            // FindIndexOfParent reports "no parent" by returning the child's own index.
            return indexOfParent == i;
        }
        //--------------------------------------------------------------------------
        private static bool FirstChildOfParent(int indexOfParent, int i)
        {
            // The parent sits directly before the child.
            return indexOfParent == i - 1;
        }
        //--------------------------------------------------------------------------
        private void InsertInconsistentElementIfItsNotAStartingElement(NumberingElement currentNumberingElement, List<NumberingElement> inconsistentNumberingElements)
        {
            // Elements carrying a starting value are never flagged through this route.
            bool elementHasStartingValue = StartingElement(currentNumberingElement);

            if (!elementHasStartingValue)
            {
                inconsistentNumberingElements.Insert(0, currentNumberingElement);
            }
        }
        //--------------------------------------------------------------------------
        private int FindIndexOfPrecedingSibling(List<NumberingElement> numberingElements, int indexOfParent, int indexOfChild)
        {
            // Searches the elements strictly between the parent and the child. When the child is
            // its own parent, the search runs down to index 0. Example: parent 2 and child 6 check
            // indexes 5, 4 and 3. A match needs a non-list-num element at the child's IlvlGUI.
            int tempIndex = indexOfParent;

            if (indexOfChild == indexOfParent)
            {
                tempIndex = -1;
            }
            for (int i = indexOfChild - 1; i > tempIndex; i--)
            {
                NumberingElement numberingElement = numberingElements[i];
                if (NumberingElementIsNotListNum(numberingElement) && numberingElement.IlvlGUI == numberingElements[indexOfChild].IlvlGUI)
                {
                    return i;
                }
            }

            return -1;
        }
        //--------------------------------------------------------------------------
        private int FindIndexOfPrecedingListNumSibling(List<NumberingElement> numberingElements, int indexOfParent, int indexOfChild)
        {
            // Same bounded backward search as FindIndexOfPrecedingSibling, except that it accepts
            // only list-num elements at the child's level.
            int tempIndex = indexOfParent;

            if (indexOfChild == indexOfParent)
            {
                tempIndex = -1;
            }
            for (int i = indexOfChild - 1; i > tempIndex; i--)
            {
                NumberingElement numberingElement = numberingElements[i];
                if (NumberingElementIsAListNum(numberingElement) && numberingElement.IlvlGUI == numberingElements[indexOfChild].IlvlGUI)
                {
                    return i;
                }
            }

            return -1;
        }
        //--------------------------------------------------------------------------

    }
}
