/*
 * Finds typed list numbers such as "(a)" or "3." inside paragraphs flagged as holding references,
 * and decides for each run of reference words whether it stays a reference or becomes a list
 * number. For each such paragraph, DetectTypedListNums first spreads the reference flag to numbers
 * that follow a reference, then groups adjacent reference words with GetReferences. Each group
 * then passes through a chain of exclusion rules and is finally parsed into NumberingElement
 * entries. The entries build up in two per-paragraph dictionaries keyed by position, and are
 * pruned by the removal helpers before they are merged into the engine's store for that paragraph.
 * Words carry the outcome through their ReferencePattern and ListnumPattern flags, which later
 * steps read again.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using System.Linq;
using Symenex.Helpers;
using Symenex;
using System.Windows;
using System.Windows.Threading;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using Symenex.IQ.Build.Numbering;




namespace Symenex.IQ.Build.Numbering
{
    public partial class NumberingEngine
    {
        /// <summary>
        /// Entry point for one pass over all paragraphs. The keyword tables passed in are used for
        /// the per-word checks in this method, while the helpers near the end of this part read the
        /// class-level keyword tables instead. Results are written into numberingEngine's
        /// per-paragraph list numbers and into word flags, so every word's ReferencePattern and
        /// NumberingPattern must already be set before this runs.
        /// </summary>
        public static void DetectTypedListNums(List<ParagraphIQ> paragraphsIQ, Hashtable hashtableNumberingKeyWords, Hashtable hashtableReferenceKeyWords, NumberingEngine numberingEngine, System.Windows.Threading.Dispatcher dispatcher)
        {
            // These four name tables are filled once by LoadNameData and only consulted by
            // CheckIfInitial, to tell a person's initial like "A." from a list number.
            Hashtable hashtableNames_F = null;
            Hashtable hashtableNames_M = null;
            Hashtable hashtableNames_L = null;
            Hashtable hashtableNames = null;

            LoadNameData(ref hashtableNames_F, ref hashtableNames_M, ref hashtableNames_L, ref hashtableNames, DataObjectIQ.SideFilters[eSideFilterType.Names_US]);

            for (int i = 0; i < paragraphsIQ.Count; i++) 
            {
                ParagraphIQ paragraphIQ = paragraphsIQ[i];

                // Only paragraphs already flagged as containing references are examined; all
                // others are left untouched.
                if (paragraphIQ.ReferencePattern)
                {
                    // Per-paragraph state. listnumsWithPeriods and listnums map a position to a
                    // list number. referencePositions records the list numbers that were derived
                    // from a keyword reference such as "section 3", and skippedReferences collects
                    // groups that may be turned into list numbers later.
                    Dictionary<int, NumberingElement> listnumsWithPeriods = new Dictionary<int, NumberingElement>();
                    Dictionary<int, NumberingElement> listnums = new Dictionary<int, NumberingElement>();
                    // This must run before GetReferences, so that a number newly flagged as a
                    // reference is grouped together with its neighbours.
                    EnableReferencePatternForWordsThatFollowAReference(paragraphIQ);
                    List<GroupWordsIQ> references = GetReferences(paragraphIQ, dispatcher);
                    List<int> referencePositions = new List<int>();
                    List<GroupWordsIQ> skippedReferences = new List<GroupWordsIQ>();

                    if (references.Count > 0)
                    {
                        // Sorting by document position is what lets references[j - 1] further down
                        // mean the reference just before this one.
                        references.Sort(DocumentIQ.GetComparisonGroupPosition());

                        for (int j = 0; j < references.Count; j++)
                        {
                            GroupWordsIQ reference = references[j];

                            string text = reference.TextAll;
                            #region Don't Create List Num

                            bool dontCreate = false;
                            // createListNum is passed by ref into GetListNum, which may clear it.
                            // At the end of the loop it decides whether the words of an excluded
                            // group are still marked as a list number.
                            bool createListNum = true;
                            // A single-word primary reference candidate, or a word that follows a
                            // legislation rule, skips every exclusion rule below and is never sent
                            // to the list-number parsing step.
                            bool patternIsAPrimaryReference = reference.Words.Count == 1 && IsPrimaryReferencePatternCandidate(reference.Words[0]);
                            bool wordIsFollowingAfterRule = LegislationRulePattern.IsFollowingAfterRule(reference.Words[0]);

                            if (!patternIsAPrimaryReference && !wordIsFollowingAfterRule)
                            {
                                // A group that starts with a colon right after a number, as in the
                                // second half of "10:30", is not treated as a reference.
                                if (text.StartsWith(":") && reference.FirstWord.PreviousParagraphWord != null && reference.FirstWord.PreviousParagraphWord.Numeric)
                                {
                                    dontCreate = true;
                                }
                                else if (DocumentIQ.Abbreviations.ContainsKey(text))
                                {
                                    dontCreate = true;
                                }
                                else if (reference.Words.Count == 1 && !reference.Words[0].NumberingCandidate && !reference.Words[0].Numeric && !FirstCharacterIsASectionCharacter(reference.Words[0]))
                                {
                                    dontCreate = true;
                                }
                                else if (reference.Words.Count == 1 && reference.Words[0].Numeric && System.Convert.ToDouble(reference.Words[0].Text) > 1000)
                                {
                                    dontCreate = true;
                                }
                                else if (reference.Words.Count == 1 && !numberingEngine.DictionaryNumberingElementsPatterns.ContainsKey(reference.Words[0].Pattern) && !reference.Words[0].Numeric && reference.Words[0].CharactersList.Count > 0 && !Char.IsSymbol(reference.Words[0].CharactersList[0].Character))
                                {
                                    dontCreate = true;
                                }
                                else if ( (reference.Words[reference.Words.Count - 1].Numeric || reference.IsNumeric)
                                    && reference.LastWord.NextParagraphWord != null
                                    && reference.LastWord.NextParagraphWord.WordType == eWordType.Space
                                    && reference.LastWord.NextParagraphWord.NextParagraphWord != null
                                    && reference.LastWord.NextParagraphWord.NextParagraphWord.WordType == eWordType.Content
                                    && NumberingFactory.WordsExcluded.ContainsKey(reference.LastWord.NextParagraphWord.NextParagraphWord.TextNormalized))
                                {
                                    dontCreate = true;
                                }
                                else if (reference.FirstWord.PreviousParagraphWord != null && reference.FirstWord.PreviousParagraphWord.Numeric && CheckIfPhoneNumber(reference.FirstWord.PreviousParagraphWord, dispatcher))
                                {
                                    dontCreate = true;
                                }
                                else if (CheckIfPhoneNumber(reference.FirstWord, dispatcher))
                                {
                                    dontCreate = true;
                                }
                                else if (CheckIfNeedToExcludeReferenceByPreviousContentWord(reference))
                                {
                                    dontCreate = true;
                                }
                                else if ((reference.LastWord.Numeric || reference.IsNumeric) &&
                                         reference.LastWord.NextParagraphWord != null &&
                                         reference.LastWord.NextParagraphWord.Text.Length == 1 &&
                                         NumberingFactory.CharactersExcluded.Contains(reference.LastWord.NextParagraphWord.Text[0]) &&
                                         reference.LastWord.NextParagraphWord.Text[0] != DocumentIQ.COMA &&
                                         reference.LastWord.NextParagraphWord.Text[0] != '.' &&
                                         reference.LastWord.NextParagraphWord.Text[0] != ';' && reference.LastWord.NextParagraphWord.Text[0] != ':')
                                {
                                    dontCreate = true;
                                }
                                else if (reference.Words.Count > 1 && reference.FirstWord.WordType == eWordType.Punctuation && reference.LastWord.WordType == eWordType.Content)
                                {               
                                    dontCreate = true;
                                }
                                
                            }
                            #endregion
                            #region dontcreate and check if initial
                        {
                            // The result of CheckIfInitial replaces dontCreate outright, so for a
                            // two-character group like "A." or "A" followed by ".", it can undo an
                            // earlier exclusion as well as add one.
                            if (reference.Text.Length == 2)
                            {
                                if (reference.Words[0].PatternCapitalized == "A." || (reference.Words[0].PatternCapitalized == "A" && reference.Words[1].Text == "."))
                                {
                                    dontCreate = CheckIfInitial(reference.Words[0], hashtableNames_F, hashtableNames_M, hashtableNames_L, hashtableNames, dispatcher);
                                }
                            }

                            if (!dontCreate && !patternIsAPrimaryReference && !wordIsFollowingAfterRule && !FirstCharacterIsASectionCharacter(reference.Words[0]))
                            {
                                // The flag only reflects the keywords met up to the current word
                                // k. A keyword that appears later in the group does not protect an
                                // earlier word.
                                bool numberingOrReferenceKeywordFound = false;
                                for (int k = 0; k < reference.Words.Count; k++)
                                {
                                    WordIQ word = reference.Words[k];
                                    string textWord = word.Text;

                                    if (hashtableNumberingKeyWords.ContainsKey(textWord.ToLower()) || hashtableReferenceKeyWords.ContainsKey(textWord.ToLower()))
                                    {
                                        numberingOrReferenceKeywordFound = true;
                                    }

                                    if (word.WordType == eWordType.Content)
                                    {
                                        // The next content word is used below to let a number that
                                        // directly leads into another numeric or keyword reference
                                        // in the same paragraph pass this check.
                                        WordIQ nextWord = DocumentIQ.SlideToWordSkippingWordsWithOneCharacter(word, new List<WordIQ>(), eWordType.Content, 2, false, DocumentIQ.LEFT_TO_RIGHT_MARK);

                                        // Only ordinary content words go further. Roman numeral
                                        // candidates, repeated-character words, numbering or
                                        // reference keywords, cardinal and ordinal words, dashed
                                        // cardinals and numbering candidates are all let through.
                                        if (!WordIQ.CheckIfAllCharactersIdentical(textWord) && !CheckIfRomanCandidate(textWord) &&
                                            !hashtableNumberingKeyWords.ContainsKey(textWord.ToLower()) && !hashtableReferenceKeyWords.ContainsKey(textWord.ToLower()) &&
                                            !NumberingFactory.CardinalAtoms.ContainsKey(textWord.ToLower()) && !NumberingFactory.OrdinalAtoms.ContainsKey(textWord.ToLower()) &&
                                            !NumberingFactory.DictionaryCardinalDashed.ContainsKey(textWord.ToLower()) && !word.NumberingCandidate)
                                        {
                                            // The inner test is skipped only when the word is
                                            // numeric and its next content word is in the same
                                            // paragraph, is itself a reference, and is either
                                            // numeric or a numbering keyword.
                                            if (!word.Numeric || nextWord == null || nextWord.Position.ParagraphIndex != word.Position.ParagraphIndex || (!nextWord.Numeric && !hashtableNumberingKeyWords.ContainsKey(nextWord.TextNormalized))
                                                         || !nextWord.ReferencePattern)
                                            {
                                                // The word ends the group unless an earlier keyword
                                                // was found and the word is numeric or has a simple
                                                // numbering shape such as "na" or "n-n". For
                                                // example, "section 4" keeps "4", while a stray
                                                // "foo" with no keyword before it sets dontCreate
                                                // and stops the loop.
                                                if ((!numberingOrReferenceKeywordFound || !word.Numeric) && (!numberingOrReferenceKeywordFound || (word.PatternNumbering.ToLower() != "na" && word.PatternNumbering.ToLower() != "an" && word.PatternNumbering.ToLower() != "n-n"
                                                               && word.PatternNumbering.ToLower() != "na-na" && word.PatternNumbering.ToLower() != "na-n" && word.PatternNumbering.ToLower() != "n-na")) && !LegislationRulePattern.IsFollowingAfterRule(word))
                                                {
                                                    dontCreate = true;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                            #endregion
                            #region web address

                            // This uses the same guard as the keyword check: primary references,
                            // words after a legislation rule, and groups starting with a section
                            // character are never parsed as list numbers.
                            if (!dontCreate && !patternIsAPrimaryReference && !wordIsFollowingAfterRule && !FirstCharacterIsASectionCharacter(reference.Words[0]))
                            {
                                dontCreate = PatternIsAValidInternetAddress(text);

                                WordIQ previousWord = GetPreviousWordThatIsNotASpace(reference.FirstWord);

                                #region excluding
                                if (!dontCreate)
                                {
                                    // A single decimal number such as "2.5" directly after "and"
                                    // or "or" is left as it is and not parsed as a list number.
                                    if (!(WordsAreDecimal(reference) && WordIsAndOrOr(previousWord)))
                                    {
                                        List<string> rawPatternArray = null;
                                        List<string> patternArrayRawNoPunctuation = null;
                                        List<string> pattern = null;
                                        List<eNumberingPatternType> patternArrayRawTypes = null;
                                        List<eNumberingPatternType> patternArrayRawNoPunctuationTypes = null;
                                        List<eNumberingPatternType> patternTypes = null;

                                        NumberingElement.ParseNumberingPattern(text, eNumberingType.ListNumTyped, new Hashtable(), ref rawPatternArray, ref patternArrayRawTypes, ref patternArrayRawNoPunctuation, ref patternArrayRawNoPunctuationTypes, ref pattern, ref patternTypes, string.Empty);

                                        // The direct list-number path is taken when the parse
                                        // leaves one entry without punctuation while the raw array
                                        // holds more, or when the group is a single numeric
                                        // numbering candidate. Every other group is routed to the
                                        // keyword-based path in GetListNumFromReference.
                                        if ((patternArrayRawNoPunctuation.Count == 1 && patternArrayRawNoPunctuation.Count != rawPatternArray.Count) || 
                                            (reference.Words.Count == 1 && reference.IsNumeric && reference.FirstWord.NumberingCandidate))
                                        {
                                            GroupWordsIQ previousGroup = null;

                                            // previousGroup stays null for the first reference in
                                            // the paragraph.
                                            if (j > 0)
                                            {
                                                previousGroup = references[j - 1];
                                            }

                                            dontCreate = GetListNum(reference, previousGroup, patternArrayRawNoPunctuation, rawPatternArray, patternArrayRawNoPunctuationTypes, listnumsWithPeriods, listnums, ref createListNum, skippedReferences);
                                        }
                                        else
                                        {
                                            int listNumFromReferencePosition = GetListNumFromReference(reference, rawPatternArray, patternArrayRawTypes, patternArrayRawNoPunctuation, patternArrayRawNoPunctuationTypes, pattern, patternTypes, listnumsWithPeriods, listnums, referencePositions, dispatcher);

                                            // When no list number was found, a ratio or a
                                            // letter-dot-letter-dot sequence stops being a
                                            // reference, but it does not get the list-number flag.
                                            if (listNumFromReferencePosition == -1)
                                            {
                                                if (PatternIsARatio(new List<WordIQ>() {reference.Words[0]}) || PatternIsLetterDotLetterDot(reference.Words))
                                                {
                                                    SetReferencePattern(reference.Words, false);
                                                }
                                            }
                                        }
                                    }
                                }
                                #endregion
                            }

                            #endregion

                            // An excluded group loses its reference flag. Unless GetListNum
                            // cleared createListNum, its words are also flagged as a list number.
                            if (dontCreate)
                            {
                                foreach (WordIQ word in reference.Words)
                                {                                  
                                    word.ReferencePattern = false;

                                    if (createListNum)
                                    {
                                        word.ListnumPattern = true;
                                    }
                                }
                            }
                        }

                        
                    }

                    // The filters run before the count test below, so the count only includes the
                    // entries that survive them.
                    RemoveListNumsThatHaveMixedCase(listnumsWithPeriods);
                    RemoveListNumsThatArePrecededByNumericWord(listnumsWithPeriods);

                    // Entries with periods are kept only when at least two survive. A lone "a." is
                    // dropped, while "a." together with "b." are both moved into listnums.
                    if (listnumsWithPeriods.Count > 1)
                    {
                        foreach (KeyValuePair<int, NumberingElement> item in listnumsWithPeriods)
                        {
                            listnums.Add(item.Key, item.Value);
                        }
                    }

                    // This must come after the merge above, because the single-occurrence test
                    // looks for later entries with the same pattern anywhere in listnums.
                    RemoveListNumsOfReferencesWithSingleOccurrence(referencePositions, listnums);
                    // This runs after the pruning, so a skipped group is only promoted when it
                    // matches a list number that survived.
                    CreateListNumIfPrecededByCommaAndPatternIsAnExistingListNum(skippedReferences, listnums);
                    Dictionary<int, NumberingElement> sortedListNums = GetSortedListNums(listnums);

                    // When the engine already holds list numbers for this paragraph, new entries
                    // are added, and an entry at a position that is already taken replaces the old
                    // one.
                    if (sortedListNums.Count > 0)
                    {
                        if (numberingEngine.GetListNums(paragraphIQ) == null)
                        {
                            numberingEngine.AddListNums(paragraphIQ, sortedListNums);
                        }
                        else
                        {
                            Dictionary<int, NumberingElement> existingListNums = numberingEngine.GetListNums(paragraphIQ);
                            foreach(KeyValuePair<int, NumberingElement> kvp in sortedListNums)
                            {
                                if (!existingListNums.ContainsKey(kvp.Key))
                                {
                                    existingListNums.Add(kvp.Key, kvp.Value);
                                }
                                else  //Already exists in dictionary
                                {
                                    existingListNums[kvp.Key] = kvp.Value;
                                }
                                    
                            }
                        }
                    }
                }
            }
        }

      
        #region Helper methods for ListNums
      

        /// <summary>
        /// Returns true only for a non-null word made of exactly one left-to-right mark character,
        /// so callers can step over such invisible words.
        /// </summary>
        public static bool IsWordLeftToRightCharacter(WordIQ word)
        {
            bool isWordLeftToRightCharacter = false;

            if (word != null && word.CharactersList.Count == 1 && word.CharactersList[0].Character == DocumentIQ.LEFT_TO_RIGHT_MARK)
            {
                isWordLeftToRightCharacter = true;
            }

            return isWordLeftToRightCharacter;
        }

      


        /// <summary>
        /// Walks back past left-to-right marks only, not spaces. The group is excluded only when
        /// the word immediately before it is a content word that is not itself a reference, as with
        /// "abc" directly touching "(1)".
        /// </summary>
        private static bool CheckIfNeedToExcludeReferenceByPreviousContentWord(GroupWordsIQ groupListNumCandidate)
        {
            WordIQ previousWord = groupListNumCandidate.FirstWord.PreviousParagraphWord;

            while (IsWordLeftToRightCharacter(previousWord))
            {
                previousWord = previousWord.PreviousParagraphWord;
            }

            return (previousWord != null && previousWord.WordType == eWordType.Content && !previousWord.ReferencePattern);

        }

        /// <summary>
        /// Compares the normalized text, so the result depends on how TextNormalized is built.
        /// Returns false for null.
        /// </summary>
        private static bool WordIsAndOrOr(WordIQ word)
        {
            if (word != null)
            {
                if (word.TextNormalized == "or" || word.TextNormalized == "and")
                {
                    return true;
                }
            }

            return false; 
        }
        /// <summary>
        /// True only for a group of exactly one numeric word whose text contains a period, such as
        /// "2.5".
        /// </summary>
        private static bool WordsAreDecimal(GroupWordsIQ groupWords)
        {
            return (groupWords.Words.Count == 1 && (groupWords.FirstWord.Numeric && groupWords.FirstWord.Text.Contains(".")));

        }

        /// <summary>
        /// Builds a new dictionary by inserting the pairs in ascending key order, so callers
        /// enumerate list numbers in document position order. The input dictionary is not changed.
        /// </summary>
        private static Dictionary<int, NumberingElement> GetSortedListNums(Dictionary<int, NumberingElement> listnums)
        {
            Dictionary<int, NumberingElement> sortedListNums = new Dictionary<int, NumberingElement>();

            var result = from pair in listnums
                         orderby pair.Key ascending
                         select pair;

            foreach (KeyValuePair<int, NumberingElement> kvp in result)
            {
                sortedListNums.Add(kvp.Key, kvp.Value);
            }
            return sortedListNums;
        }

        /// <summary>
        /// For each skipped group whose preceding non-space word is a comma, the group is parsed
        /// again. If its punctuation-free pattern types match an existing list number, it is added
        /// as a list number and its words stop being a reference.
        /// </summary>
        private static void CreateListNumIfPrecededByCommaAndPatternIsAnExistingListNum(IEnumerable<GroupWordsIQ> skippedReferences, Dictionary<int, NumberingElement> listnums)
        {
            foreach (GroupWordsIQ skippedReference in skippedReferences)
            {
                if (PrecedingWordIsAComma(skippedReference.FirstWord))
                {
                    List<string> patternArrayRaw = null;
                    List<string> patternArrayRawNoPunctuation = null;
                    List<string> pattern = null;
                    List<eNumberingPatternType> patternArrayRawTypes = null;
                    List<eNumberingPatternType> patternArrayRawNoPunctuationTypes = null;
                    List<eNumberingPatternType> patternArrayTypes = null;

                    string text = skippedReference.TextAll;

                    NumberingElement.ParseNumberingPattern(text, eNumberingType.ListNumTyped, new Hashtable(), ref patternArrayRaw, ref patternArrayRawTypes, ref patternArrayRawNoPunctuation, ref patternArrayRawNoPunctuationTypes, ref pattern, ref patternArrayTypes, string.Empty);

                    if (PatternExistInExistingListNums(patternArrayRawNoPunctuationTypes, listnums))
                    {
                        CreateAndAddListNum(skippedReference, patternArrayRawNoPunctuation, patternArrayRaw, patternArrayRawNoPunctuationTypes, listnums);
                        SetReferencePattern(skippedReference.Words, false);
                    }
                }
            }
        }

        /// <summary>
        /// Assumes every punctuation word has at least one character, since it reads
        /// CharactersList[0].
        /// </summary>
        private static bool PrecedingWordIsAComma(WordIQ word)
        {
            WordIQ previousWord = GetPreviousWordThatIsNotASpace(word);

            return (previousWord != null && (previousWord.WordType == eWordType.Punctuation && previousWord.CharactersList[0].Character == ','));
        }

        /// <summary>
        /// Handles references that start with a numbering or reference keyword. The words after the
        /// keyword are re-parsed into the local pattern lists, and the result is handed to the
        /// six-argument overload. Returns that list number's position, which is also recorded in
        /// referencePositions, or -1 when no list number was made.
        /// </summary>
        private static int GetListNumFromReference(GroupWordsIQ listNumCandidate, List<string> patternArrayRaw, List<eNumberingPatternType> patternArrayRawTypes, List<string> patternArrayRawNoPunctuation,
                                                   List<eNumberingPatternType> patternArrayNoPunctuationTypes, List<string> patternArray, List<eNumberingPatternType> patternArrayTypes, Dictionary<int, NumberingElement> listnumsWithPeriods,
                                                   Dictionary<int, NumberingElement> listnums, List<int> referencePositions, System.Windows.Threading.Dispatcher dispatcher)
        {
            int position = -1;
            if (FirstWordOfReferenceIsANumberingOrReferenceKeyword(listNumCandidate))
            {
                GroupWordsIQ possibleListNum = GetPossibleListNum(listNumCandidate, dispatcher);

                if (possibleListNum != null)
                {
                    // The ref arguments here reassign this method's own parameters, so the
                    // caller's lists keep their earlier contents.
                    NumberingElement.ParseNumberingPattern(possibleListNum.Text, eNumberingType.ListNumTyped, new Hashtable(), ref patternArrayRaw, ref patternArrayRawTypes, ref patternArrayRawNoPunctuation, ref patternArrayNoPunctuationTypes, ref patternArray, ref patternArrayTypes, string.Empty);

                    if ((patternArrayRawNoPunctuation.Count == 1 && patternArrayRawNoPunctuation.Count != patternArrayRaw.Count) || 
                        (possibleListNum.Words.Count == 1 && possibleListNum.IsNumeric && possibleListNum.FirstWord.NumberingCandidate))
                    {
                        position = GetListNumFromReference(possibleListNum, patternArrayRawNoPunctuation, patternArrayRaw, patternArrayNoPunctuationTypes, listnums, listnumsWithPeriods);

                        if (position != -1)
                        {
                            referencePositions.Add(position);
                        }
                    }
                }
            }

            return position;
        }



        /// <summary>
        /// Drops the first word, then any spaces right after it, and collects every remaining word,
        /// later spaces included. For example, "Section", " ", "3", "(", "a", ")" yields "3(a)".
        /// Returns null if nothing but spaces follows the first word.
        /// </summary>
        private static GroupWordsIQ GetPossibleListNum(GroupWordsIQ listNumCandidate, System.Windows.Threading.Dispatcher dispatcher)
        {
            GroupWordsIQ possibleListNum = null;
            int numberingOrReferenceCounter = 0;
            bool findPotentialListNumStart = true;

            foreach (WordIQ word in listNumCandidate.Words)
            {
                if (numberingOrReferenceCounter != 0)
                {
                    if (findPotentialListNumStart && word.WordType != eWordType.Space)
                    {
                        findPotentialListNumStart = false;
                    }

                    if (!findPotentialListNumStart)
                    {
                        if (possibleListNum == null)
                        {
                            possibleListNum = new GroupWordsIQ(word, eGroupWordsIQType.Other, dispatcher);
                        }
                        else
                        {
                            possibleListNum.AddWord(word);
                        }
                    }
                }

                numberingOrReferenceCounter++;
            }

            return possibleListNum;
        }

        /// <summary>
        /// Inside reference sentences, a numeric word that is neither a reference nor a numbering
        /// word becomes a reference when the word found by the backward walk is a reference. This
        /// way "5" in "sections 4 and 5" follows "4", provided "and" is a linking word.
        /// </summary>
        private static void EnableReferencePatternForWordsThatFollowAReference(ParagraphIQ paragraphIQ)
        {
            foreach (SentenceIQ sentenceIQ in paragraphIQ.Sentences)
            {
                if (sentenceIQ.ReferencePattern)
                {
                    foreach (WordIQ wordIQ in sentenceIQ.Words)
                    {
                        if (wordIQ.Numeric && !wordIQ.ReferencePattern && !wordIQ.NumberingPattern)
                        {
                            WordIQ previousWord = GetPreviousWordInSentenceThatIsNumberingOrReference(wordIQ);

                            if (previousWord != null && previousWord.ReferencePattern)
                            {
                                wordIQ.ReferencePattern = true;
                                wordIQ.NumberingPattern = false;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Walks back from the word inside its sentence past spaces and linking words. It stops on
        /// a semicolon, on a content word flagged as numbering or reference, or on any other
        /// non-space word. It returns the word where it stopped, or null if the walk ran off the
        /// start.
        /// </summary>
        private static WordIQ GetPreviousWordInSentenceThatIsNumberingOrReference(WordIQ word)
        {
            Hashtable h_list_num_linking_words = Symenex.Helpers.Numbering.HashtableReferenceLinkingWords;

            WordIQ previousWord = word.PreviousWord;

            if (previousWord != null)
            {
                while (previousWord != null && word.Sentence == previousWord.Sentence)
                {
                    if ((previousWord.WordType == eWordType.Punctuation && previousWord.CharactersList[0].Character == ';')
                        || (previousWord.WordType == eWordType.Content && (previousWord.NumberingPattern || previousWord.ReferencePattern))
                        || (previousWord.WordType != eWordType.Space && (previousWord.WordType != eWordType.Content || !h_list_num_linking_words.Contains(previousWord.TextNormalized))))
                    {
                        break;
                    }

                    previousWord = previousWord.PreviousWord;
                }
            }

            return previousWord;
        }

        /// <summary>
        /// Groups each run of consecutive reference words into a GroupWordsIQ, and any
        /// non-reference word closes the current group. The group is not closed at the end of a
        /// sentence, so a run can continue into the next reference sentence. The last open group is
        /// added after the loop.
        /// </summary>
        private static List<GroupWordsIQ> GetReferences(ParagraphIQ paragraphIQ, System.Windows.Threading.Dispatcher dispatcher)
        {
            List<GroupWordsIQ> references = new List<GroupWordsIQ>();
            GroupWordsIQ reference = null;

            foreach (SentenceIQ sentence in paragraphIQ.Sentences)
            {
                if (sentence.ReferencePattern)
                {
                    for (int i = 0; i < sentence.Words.Count; i++)
                    {
                        WordIQ currentWord = sentence.Words[i];


                        if (currentWord.ReferencePattern)
                        {
                            if (reference == null)
                            {
                                reference = new GroupWordsIQ(currentWord, eGroupWordsIQType.Other,dispatcher);
                            }
                            else
                            {
                                //The same punctuation may start the reference twice, so it is taken only once.
                                WordIQ wordToCheck = reference.LastWord;
                                if (!WordsHaveTheSamePunctuation(currentWord, wordToCheck))
                                {
                                    reference.AddWord(currentWord);
                                }
                                else
                                {
                                    //In this case, turn reference pattern off because we shouldnt have two of the same thing in a row.
                                    currentWord.ReferencePattern = false;
                                }

                            }

                        }
                        else if (reference != null && reference.Words.Count > 0)
                        {
                            references.Add(reference);
                            reference = null;
                        }
                    }
                }
            }

            if (reference != null && reference.Words.Count > 0)
            {
                references.Add(reference);
                reference = null;
            }

            return references;
        }


        /// <summary>
        /// A keyword-derived list number survives only if a later list number has the same
        /// punctuation-free pattern types but a different value, as in "1(a) … 1(b)". A later match
        /// with the same value, or no later match at all, removes it and turns its words back into
        /// references. Because removals change listnums, the order of referencePositions affects
        /// the result.
        /// </summary>
        private static void RemoveListNumsOfReferencesWithSingleOccurrence(IEnumerable<int> referencePositions, Dictionary<int, NumberingElement> listnums)
        {
            foreach (int referencePosition in referencePositions)
            {
                if (listnums.ContainsKey(referencePosition))
                {
                    NumberingElement numberingElement = listnums[referencePosition];

                    bool listNumWithSamePatternAndSameValueExistsResult = ListNumWithSamePatternAndSameValueExists(listnums, referencePosition, numberingElement);

                    if (listNumWithSamePatternAndSameValueExistsResult)
                    {
                        RemoveListNumAndEnableReferencePattern(listnums, referencePosition, numberingElement);
                    }
                    else
                    {
                        listNumWithSamePatternAndSameValueExistsResult = ListNumWithSamePatternAndDifferentValueExists(listnums, referencePosition, numberingElement);
                        if (!listNumWithSamePatternAndSameValueExistsResult)
                        {
                            RemoveListNumAndEnableReferencePattern(listnums, referencePosition, numberingElement);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Undoes a list number: the entry is removed, and each of its words goes back to being a
        /// reference and loses the list-number flag.
        /// </summary>
        private static void RemoveListNumAndEnableReferencePattern(Dictionary<int, NumberingElement> listnums, int position, NumberingElement numberingElement)
        {
            listnums.Remove(position);

            foreach (WordIQ word in numberingElement.Words)
            {
                word.ReferencePattern = true;
                word.ListnumPattern = false;
            }
        }

        private static bool ListNumWithSamePatternAndSameValueExists(Dictionary<int, NumberingElement> listListnums, int position, NumberingElement numberingElement)
        {
            bool listNumWithSamePatternAndSameValueExists = false;

            foreach (KeyValuePair<int, NumberingElement> listListnumsPair in listListnums)
            {
                // Only entries at a higher position are compared, so an earlier duplicate never
                // causes a later one to be removed.
                if (position < listListnumsPair.Key && PatternRawNoPunctuationsTypesAreTheSame(numberingElement.PatternArrayRawNoPunctuationTypes, listListnumsPair.Value.PatternArrayRawNoPunctuationTypes) && ValuesAreSame(numberingElement.T, listListnumsPair.Value.T))
                {
                    listNumWithSamePatternAndSameValueExists = true;
                    break;
                }
            }

            return listNumWithSamePatternAndSameValueExists;
        }

        private static bool ListNumWithSamePatternAndDifferentValueExists(Dictionary<int, NumberingElement> listListnums, int position, NumberingElement numberingElement)
        {
            bool listNumWithSamePatternAndSameValueExists = false;

            foreach(KeyValuePair<int, NumberingElement> listListnumsPair in listListnums)
            {
                if(position < listListnumsPair.Key && PatternRawNoPunctuationsTypesAreTheSame(numberingElement.PatternArrayRawNoPunctuationTypes, listListnumsPair.Value.PatternArrayRawNoPunctuationTypes) && !ValuesAreSame(numberingElement.T, listListnumsPair.Value.T))
                {
                    listNumWithSamePatternAndSameValueExists = true;
                    break;
                }
            }

            return listNumWithSamePatternAndSameValueExists;
        }

        /// <summary>
        /// Uses string equality, which is ordinal and case-sensitive; two null values count as the
        /// same.
        /// </summary>
        private static bool ValuesAreSame(string pattern1, string pattern2)
        {
            bool result = false;

            if(pattern1==pattern2)
            {result = true;}

            return result;
        }
        /// <summary>
        /// True when both lists have the same count and equal items at each index, so two empty
        /// lists also count as the same.
        /// </summary>
        private static bool PatternRawNoPunctuationsTypesAreTheSame(List<eNumberingPatternType> pattern1, List<eNumberingPatternType> pattern2)
        {
            bool patternsAreTheSame = true;

            if (pattern1.Count != pattern2.Count)
            {
                patternsAreTheSame = false;
            }
            else
            {
                for (int i = 0; i < pattern1.Count; i++)
                {
                    if (pattern1[i] != pattern2[i])
                    {
                        patternsAreTheSame = false;
                        break;
                    }
                }
            }

            return patternsAreTheSame;
        }
        #endregion
        #region Helper methods

        /// <summary>
        /// Uses the class-level keyword tables, matched on the lower-cased text of the first word.
        /// </summary>
        private static bool FirstWordOfReferenceIsANumberingOrReferenceKeyword(GroupWordsIQ reference)
        {
            WordIQ word = reference.FirstWord;

            return WordIsANumberingOrReferenceKeyword(word);
        }

        private static bool WordIsANumberingOrReferenceKeyword(WordIQ word)
        {
            if (word != null)
            {
                if (HashtableNumberingKeyWords.ContainsKey(word.Text.ToLower()) || HashtableReferenceKeyWords.ContainsKey(word.Text.ToLower()))
                {
                    return true;
                }
            }

            return false;
        }
        #endregion
    }
}
