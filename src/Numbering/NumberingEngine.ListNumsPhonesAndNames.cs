/*
 * Sorts number-like word groups found inside paragraph text, such as "(a)" or "2.", into inline
 * list numbers or references. It does this by looking at the words around each group: keywords and
 * linking words to the left, trigger locators to the right, nearby punctuation, field codes and
 * exclusion lists. An accepted candidate becomes a NumberingElement, keyed by its first word's
 * position in the paragraph, in one of two dictionaries: one for candidates ending in a period,
 * one for the rest. GetListNum adds rejected candidates to a skipped list, and it can set
 * ReferencePattern on the words it passes, which changes what later checks see. Other helpers drop
 * entries with mixed-case words or a numeric word before them, parse LISTNUM field text, check web
 * addresses and phone-number shapes, and find initials or names next to a word, using name tables
 * that LoadNameData fills.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Threading;

namespace Symenex.IQ.Build.Numbering
{
    public partial class NumberingEngine
    {
        #region Listnums, List paragraphs and References

        /// <summary>
        /// Returns true when the candidate is accepted into listnums, when its written-out number
        /// matches its digits, or when it is a single numeric numbering candidate. A candidate
        /// ending in a period goes into listnumsWithPeriods and returns false. Whenever the
        /// candidate is not added to either dictionary, it goes into skippedReferences, even if the
        /// method returns true. Only the paragraph-start case sets boolIncludeAsListnum; no path
        /// clears it.
        /// </summary>
        private static bool GetListNum(GroupWordsIQ groupListNumCandidate, GroupWordsIQ precedingReference, List<string> patternArrayRawNoPunctuation, List<string> patternArrayRaw, List<eNumberingPatternType> patternArrayNoPunctuationTypes, Dictionary<int, NumberingElement> listnumsWithPeriods, Dictionary<int, NumberingElement> listnums, ref bool boolIncludeAsListnum, List<GroupWordsIQ> skippedReferences)
        {
            Hashtable hashtableReferenceLinkingWords = Symenex.Helpers.Numbering.HashtableReferenceLinkingWords;

            bool boolRedLineFromReferenceWasFound = false;
            bool boolSkip = true;
            // Only the first slide to the left fills this list. Later slides pass new empty lists,
            // so the sentence-break test below sees only the words passed over on that first step.
            List<WordIQ> nonHiddenWordsListL = new List<WordIQ>();
            WordIQ nonHiddenWordIQ = DocumentIQ.SlideToWord(groupListNumCandidate.FirstWord, nonHiddenWordsListL, eWordType.Content, 1, false);
            // The last test requires ReferencePattern to be false, so the loop in effect steps
            // left only over linking words not already marked as references, and stays inside the
            // candidate's paragraph.
            while ((nonHiddenWordIQ != null) && (nonHiddenWordIQ.Position.ParagraphIndex == groupListNumCandidate.FirstWord.Position.ParagraphIndex) && ((nonHiddenWordIQ.ReferencePattern == true) || ((hashtableReferenceLinkingWords.ContainsKey(nonHiddenWordIQ.TextNormalized) == true))) && (nonHiddenWordIQ.ReferencePattern == false))
            {
                nonHiddenWordIQ = DocumentIQ.SlideToWord(nonHiddenWordIQ, new List<WordIQ>() { }, eWordType.Content, 1, false);
            }

            // This is the nearest punctuation to the left. It is used for the ";" and ":" test,
            // the check for punctuation between keyword and candidate, and the comma test.
            WordIQ wordIQPunctuationToTheLeft = DocumentIQ.SlideToWord(groupListNumCandidate.FirstWord, new List<WordIQ>() { }, eWordType.Punctuation, 1, false);
            // The main branch runs when the left word is in the same paragraph and one of two
            // things holds. Either that word is not a reference, or it sits inside
            // precedingReference behind a sentence break, with an unmarked previous word and a
            // pattern that is not a tail of the preceding reference.
            // PrecedingWordIsANumberingKeyWord must also hold; it is false only for a capitalized
            // keyword with no punctuation between it and the candidate.
            if ((nonHiddenWordIQ != null) && ((nonHiddenWordIQ.ReferencePattern == false) || ((OneOfWordsIsEndOrBreakInSentence(nonHiddenWordsListL, HashtableSentenceEndingOrBreakingCharacters) == true) && (groupListNumCandidate.FirstWord.PreviousWord.ReferencePattern == false) && (precedingReference != null) && (precedingReference.Contains(nonHiddenWordIQ) == true) && (precedingReference.PatternNumbering.EndsWith(groupListNumCandidate.PatternNumbering) == false) && ((precedingReference.Text.StartsWith("\u00A7\u00A7") == false) || (precedingReference.PatternNumbering.StartsWith("\u00A7" + groupListNumCandidate.PatternNumbering) == false))))
                && (nonHiddenWordIQ.Position.ParagraphIndex == groupListNumCandidate.FirstWord.Position.ParagraphIndex)
                && (PrecedingWordIsANumberingKeyWord(HashtableNumberingKeyWords, nonHiddenWordIQ, wordIQPunctuationToTheLeft) == true))
            {
                bool decodedCardinalMatchedListNum = false;
                int listNumNoPunct = -1;
                // Compares the written-out number in the first word with the ordinal table entry
                // for the candidate's first pattern element. The table is used only when that
                // element parses to an integer below the table's count.
                if (int.TryParse(patternArrayRawNoPunctuation[0], out listNumNoPunct) && listNumNoPunct < NumberingFactory.ListOrdinal.Count)
                {
                    string ordinalVersion = NumberingFactory.ListOrdinal[listNumNoPunct];
                    string cardinalVersion = NumberingFactory.DetectWrittenNumberCardinal(groupListNumCandidate.Words[0], new List<WordIQ>() { }, false);
                    // The second test treats hyphens and spaces as the same, so a hyphenated entry
                    // still matches a spaced spelling of the same words.
                    if (string.CompareOrdinal(ordinalVersion, cardinalVersion) == 0 || string.CompareOrdinal(ordinalVersion.Replace(DocumentIQ.HYPHEN, DocumentIQ.SPACE), cardinalVersion.Replace(DocumentIQ.HYPHEN, DocumentIQ.SPACE)) == 0)
                        decodedCardinalMatchedListNum = true;
                    else if (groupListNumCandidate.Words[0].PreviousParagraphWord != null
                        && groupListNumCandidate.Words[0].PreviousParagraphWord.WordType == eWordType.Space
                        && groupListNumCandidate.Words[0].PreviousParagraphWord.PreviousParagraphWord != null
                        && groupListNumCandidate.Words[0].PreviousParagraphWord.PreviousParagraphWord.WordType == eWordType.Content
                        && NumberingFactory.WordsExcluded.ContainsKey(groupListNumCandidate.Words[0].PreviousParagraphWord.PreviousParagraphWord.TextNormalized))
                    {
                        // Fallback: the word two back, across exactly one space, must be in
                        // WordsExcluded. Its decoded number is compared exactly, without the
                        // hyphen relaxation.
                        cardinalVersion = NumberingFactory.DetectWrittenNumberCardinal(groupListNumCandidate.Words[0].PreviousParagraphWord.PreviousParagraphWord, new List<WordIQ>() { }, false);
                        if (string.CompareOrdinal(ordinalVersion, cardinalVersion) == 0)
                        {
                            decodedCardinalMatchedListNum = true;
                        }
                    }
                }

                // A match leaves the candidate unadded and only sets the return flag. Otherwise
                // the else-if chain below picks one outcome, in order.
                if (decodedCardinalMatchedListNum == false)
                {
                    // Looks right of the candidate, skipping reference words and linking words in
                    // the same paragraph, to find a word that may place the reference above or
                    // below.
                    WordIQ wordIQToTheRight = DocumentIQ.SlideToWord(groupListNumCandidate.LastWord, new List<WordIQ>() { }, eWordType.Content, 1, true);

                    while ((wordIQToTheRight != null) && ((wordIQToTheRight.Position.ParagraphIndex == groupListNumCandidate.LastWord.Position.ParagraphIndex) && ((wordIQToTheRight.ReferencePattern == true) || (hashtableReferenceLinkingWords.ContainsKey(wordIQToTheRight.TextNormalized) == true))))
                    {
                        wordIQToTheRight = DocumentIQ.SlideToWord(wordIQToTheRight, new List<WordIQ>() { }, eWordType.Content, 1, true);
                    }
                    // If a trigger locator follows in the same paragraph, the candidate is left
                    // unclassified: it is skipped and the method returns false.
                    if ((wordIQToTheRight != null) && (groupListNumCandidate.LastWord.Position.ParagraphIndex == wordIQToTheRight.Position.ParagraphIndex) && ((HashtableReferenceTriggerLocatorAbove.ContainsKey(wordIQToTheRight.TextNormalized) == true) || (HashtableReferenceTriggerLocatorBelow.ContainsKey(wordIQToTheRight.TextNormalized) == true)))
                    {

                    }
                    else if (((HashtableNumberingKeyWords.ContainsKey(nonHiddenWordIQ.TextNormalized) == true) || (HashtableReferenceKeyWords.ContainsKey(nonHiddenWordIQ.TextNormalized) == true))
                        && (wordIQPunctuationToTheLeft != null) && (ReferenceKeywordFollowedByLinkingWordFollowedByListNum(hashtableReferenceLinkingWords, groupListNumCandidate) == false) && (wordIQPunctuationToTheLeft.PositionFromTheBeginningOfParagraph < nonHiddenWordIQ.PositionFromTheBeginningOfParagraph) && (wordIQPunctuationToTheLeft.TextNormalized[0] != DocumentIQ.COMA))
                    {
                        // Marks words as references from the left keyword rightward through the
                        // paragraph, stopping at the first word already marked or at the paragraph
                        // end. PrecedingWordIsAReference and PatternExistInExistingListNums later
                        // read these flags.
                        while ((nonHiddenWordIQ != null) && (nonHiddenWordIQ.ReferencePattern == false))
                        {
                            nonHiddenWordIQ.ReferencePattern = true;
                            nonHiddenWordIQ = nonHiddenWordIQ.NextParagraphWord;
                        }
                    }
                    else if ((groupListNumCandidate.Words.Count == 1) && (groupListNumCandidate.IsNumeric == true) && (groupListNumCandidate.FirstWord.NumberingCandidate == true))
                    {
                        // A lone numeric word already flagged as a numbering candidate is not
                        // added, but the method still returns true.
                        boolRedLineFromReferenceWasFound = true;
                    }
                    else if (WordIsAPeriod(groupListNumCandidate.LastWord) == true && PrecedingWordIsNumeric(groupListNumCandidate.LastWord) == false)
                    {

                        // The period must be its own one-character word, and the word before it
                        // must not be numeric. So for "a." the entry is added to
                        // listnumsWithPeriods, while "3." falls through to the next tests.
                        CreateAndAddListNum(groupListNumCandidate, patternArrayRawNoPunctuation, patternArrayRaw, patternArrayNoPunctuationTypes, listnumsWithPeriods);
                        boolSkip = false;

                    }
                    else if ((PrecedingWordIsAnExcludedListNumWord(groupListNumCandidate.FirstWord) == true && (WordIsAPunctuation(groupListNumCandidate.FirstWord) == false || PrecedingWordIsAnExcludedListNumWord(groupListNumCandidate.FirstWord) == false)) || (CurrentWordIsAnExcludedListNumWord(groupListNumCandidate.FirstWord) == true) || (PrecedingWordIsNumeric(groupListNumCandidate.FirstWord) == true) || (PrecedingWordIsAReference(groupListNumCandidate.FirstWord) == true) || PrecedingWordIsNotASlash(groupListNumCandidate.FirstWord))
                    {
                    }
                    else
                    {
                        // Reached only when the candidate's first word is not excluded and the
                        // word before it is not numeric, not a marked reference and not a slash.
                        // An excluded word before it blocks the candidate only when its first word
                        // is not punctuation.
                        CreateAndAddListNum(groupListNumCandidate, patternArrayRawNoPunctuation, patternArrayRaw, patternArrayNoPunctuationTypes, listnums);
                        boolSkip = false;
                        boolRedLineFromReferenceWasFound = true;
                    }
                }
                else
                {
                    // The written-out number matched, so the candidate is not added and stays in
                    // the skipped list.
                    boolRedLineFromReferenceWasFound = true;
                }
            }
            else if (groupListNumCandidate.FirstWord.Position != null && groupListNumCandidate.FirstWord.Position.WordIndex == 0 && groupListNumCandidate.FirstWord.Position.SentenceIndex == 0)
            {
                // A candidate at word index 0 of sentence index 0 is accepted whatever surrounds
                // it. This is the only path that sets boolIncludeAsListnum.
                CreateAndAddListNum(groupListNumCandidate, patternArrayRawNoPunctuation, patternArrayRaw, patternArrayNoPunctuationTypes, listnums);
                boolSkip = false;
                boolRedLineFromReferenceWasFound = true;
                boolIncludeAsListnum = true;
            }
            else
            {
                if (wordIQPunctuationToTheLeft != null)
                {
                    // A semicolon or colon just before the candidate marks an inline list item, so
                    // it is accepted and the method returns at once.
                    if (wordIQPunctuationToTheLeft.Text == ";" || wordIQPunctuationToTheLeft.Text == ":")
                    {
                        CreateAndAddListNum(groupListNumCandidate, patternArrayRawNoPunctuation, patternArrayRaw, patternArrayNoPunctuationTypes, listnums);
                        boolSkip = false;
                        boolRedLineFromReferenceWasFound = true;
                        return boolRedLineFromReferenceWasFound;
                    }
                }
                // Accepted when the left word begins inside a field code but the candidate does
                // not. The null checks matter because the left slide may find nothing.
                if (nonHiddenWordIQ != null && nonHiddenWordIQ.FirstCharacter != null && nonHiddenWordIQ.FirstCharacter.FieldCode == eFieldCode.FieldCode && groupListNumCandidate.FirstWord.FirstCharacter.FieldCode != eFieldCode.FieldCode)
                {
                    CreateAndAddListNum(groupListNumCandidate, patternArrayRawNoPunctuation, patternArrayRaw, patternArrayNoPunctuationTypes, listnums);
                    boolSkip = false;
                    boolRedLineFromReferenceWasFound = true;
                }
                else if (PatternExistInExistingListNums(patternArrayNoPunctuationTypes, listnums) == true)
                {
                    // Last resort: accept the candidate if an earlier unmarked listnum has the
                    // same sequence of pattern types.
                    CreateAndAddListNum(groupListNumCandidate, patternArrayRawNoPunctuation, patternArrayRaw, patternArrayNoPunctuationTypes, listnums);
                    boolSkip = false;
                    boolRedLineFromReferenceWasFound = true;
                }
            }
            if (boolSkip == true)
            {
                skippedReferences.Add(groupListNumCandidate);
            }
            return boolRedLineFromReferenceWasFound;
        }

        /// <summary>
        /// True when the shape is reference keyword, linking word, candidate, going leftward. For
        /// example, with hypothetical tables holding "Section" and "and", the text "Section and
        /// (b)" returns true. GetListNum then declines to mark the keyword's words as references.
        /// </summary>
        private static bool ReferenceKeywordFollowedByLinkingWordFollowedByListNum(Hashtable linkingWords, GroupWordsIQ groupListNumCandidate)
        {
            WordIQ wordIQ = DocumentIQ.SlideToWord(groupListNumCandidate.FirstWord, new List<WordIQ>() { }, eWordType.Content, 1, false);
            if (wordIQ == null || linkingWords.ContainsKey(wordIQ.TextNormalized) == false)
            {
                return false;
            }
            WordIQ wordIQ2 = DocumentIQ.SlideToWord(wordIQ, new List<WordIQ>() { }, eWordType.Content, 1, false);
            if (wordIQ2 != null && HashtableReferenceKeyWords.ContainsKey(wordIQ2.TextNormalized) == true)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Scans listnums for an entry with the same pattern types whose first word is not a
        /// reference, so marked entries cannot vouch for a new candidate.
        /// </summary>
        private static bool PatternExistInExistingListNums(List<eNumberingPatternType> patternArrayNoPunctuationTypes, Dictionary<int, NumberingElement> listnums)
        {
            foreach (KeyValuePair<int, NumberingElement> entry in listnums)
            {
                if (PatternRawNoPunctuationsTypesAreTheSame(patternArrayNoPunctuationTypes, entry.Value.PatternArrayRawNoPunctuationTypes) && entry.Value.FirstWord.ReferencePattern == false)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true when the nearest word to the left that is not a space is punctuation
        /// starting with '/'. GetListNum uses this to reject a candidate that follows a slash.
        /// </summary>
        private static bool PrecedingWordIsNotASlash(WordIQ word)
        {
            WordIQ wordIQContentToTheLeft = GetPreviousWordThatIsNotASpace(word);
            if (wordIQContentToTheLeft != null && wordIQContentToTheLeft.WordType == eWordType.Punctuation && wordIQContentToTheLeft.CharactersList[0].Character == '/')
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Skips spaces and punctuation, but stops at ";", ":" or ",". It is true only when the
        /// word reached is marked as a reference and not as a numbering pattern.
        /// </summary>
        private static bool PrecedingWordIsAReference(WordIQ word)
        {
            WordIQ wordIQContentToTheLeft = GetPreviousWordThatIsNotASpaceOrPunctuation(word);
            if (wordIQContentToTheLeft != null && wordIQContentToTheLeft.ReferencePattern == true && wordIQContentToTheLeft.NumberingPattern == false)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The key is the first word's position from the start of the paragraph. Dictionary.Add
        /// throws on a duplicate key, so two candidates at the same position in one dictionary
        /// cannot both be added.
        /// </summary>
        private static void CreateAndAddListNum(GroupWordsIQ groupListNumCandidate, List<string> patternArrayRawNoPunctuation, List<string> patternArrayRaw, List<eNumberingPatternType> patternArrayNoPunctuationTypes, Dictionary<int, NumberingElement> listnums)
        {
            NumberingElement numberingElementListNum = new NumberingElement(eNumberingType.ListNumTyped) { T = groupListNumCandidate.TextAll, PatternArrayRaw = patternArrayRaw, PatternArrayRawNoPunctuation = patternArrayRawNoPunctuation, PatternArrayRawNoPunctuationTypes = patternArrayNoPunctuationTypes, Words = groupListNumCandidate.Words };
            listnums.Add(numberingElementListNum.Words[0].PositionFromTheBeginningOfParagraph, numberingElementListNum);
        }

        /// <summary>
        /// Uses the same written-number and right-side locator tests as GetListNum, but it never
        /// marks words and only adds candidates whose last word is punctuation. It returns the new
        /// entry's paragraph position, or -1 if nothing was added.
        /// </summary>
        private static int GetListNumFromReference(GroupWordsIQ listNumCandidate, List<string> patternArrayRawNoPunctuation, List<string> patternArrayRaw, List<eNumberingPatternType> patternArrayNoPunctuationTypes, Dictionary<int, NumberingElement> listnums, Dictionary<int, NumberingElement> listnumsWithPeriods)
        {
            Hashtable hashtableReferenceLinkingWords = Symenex.Helpers.Numbering.HashtableReferenceLinkingWords;
            int returnPositionFromBeginningOfParagraph = -1;
            bool decodedCardinalMatchedListNum = false;
            int listNumNoPunct = -1;
            if (int.TryParse(patternArrayRawNoPunctuation[0], out listNumNoPunct) && listNumNoPunct < NumberingFactory.ListOrdinal.Count)
            {
                string ordinalVersion = NumberingFactory.ListOrdinal[listNumNoPunct];
                string cardinalVersion = NumberingFactory.DetectWrittenNumberCardinal(listNumCandidate.Words[0], new List<WordIQ>() { }, false);
                if (string.CompareOrdinal(ordinalVersion, cardinalVersion) == 0 || string.CompareOrdinal(ordinalVersion.Replace(DocumentIQ.HYPHEN, DocumentIQ.SPACE), cardinalVersion.Replace(DocumentIQ.HYPHEN, DocumentIQ.SPACE)) == 0)
                    decodedCardinalMatchedListNum = true;
                else if (listNumCandidate.Words[0].PreviousParagraphWord != null
                    && listNumCandidate.Words[0].PreviousParagraphWord.WordType == eWordType.Space
                    && listNumCandidate.Words[0].PreviousParagraphWord.PreviousParagraphWord != null
                    && listNumCandidate.Words[0].PreviousParagraphWord.PreviousParagraphWord.WordType == eWordType.Content
                    && NumberingFactory.WordsExcluded.ContainsKey(listNumCandidate.Words[0].PreviousParagraphWord.PreviousParagraphWord.TextNormalized))
                {
                    cardinalVersion = NumberingFactory.DetectWrittenNumberCardinal(listNumCandidate.Words[0].PreviousParagraphWord.PreviousParagraphWord, new List<WordIQ>() { }, false);
                    if (string.CompareOrdinal(ordinalVersion, cardinalVersion) == 0)
                    {
                        decodedCardinalMatchedListNum = true;
                    }
                }
            }

            if (decodedCardinalMatchedListNum == false)
            {
                WordIQ wordIQToTheRight = DocumentIQ.SlideToWord(listNumCandidate.LastWord, new List<WordIQ>() { }, eWordType.Content, 1, true);
                while ((wordIQToTheRight != null) && ((wordIQToTheRight.Position.ParagraphIndex == listNumCandidate.LastWord.Position.ParagraphIndex) && ((wordIQToTheRight.ReferencePattern == true) || (hashtableReferenceLinkingWords.ContainsKey(wordIQToTheRight.TextNormalized) == true))))
                {
                    wordIQToTheRight = DocumentIQ.SlideToWord(wordIQToTheRight, new List<WordIQ>() { }, eWordType.Content, 1, true);
                }
                // A trigger locator to the right, or a lone numeric numbering candidate in the
                // next branch, leaves nothing added, so the method returns -1.
                if ((wordIQToTheRight != null) && (listNumCandidate.LastWord.Position.ParagraphIndex == wordIQToTheRight.Position.ParagraphIndex) && ((HashtableReferenceTriggerLocatorAbove.ContainsKey(wordIQToTheRight.TextNormalized) == true) || (HashtableReferenceTriggerLocatorBelow.ContainsKey(wordIQToTheRight.TextNormalized) == true)))
                {

                }
                else if (listNumCandidate.Words.Count == 1 && listNumCandidate.IsNumeric == true && listNumCandidate.FirstWord.NumberingCandidate == true)
                {

                }
                else if (WordIsAPunctuation(listNumCandidate.LastWord) == true)
                {
                    // "a." goes into listnumsWithPeriods, but "3." does not, because the word
                    // before the period is numeric.
                    if (WordIsAPeriod(listNumCandidate.LastWord) == true && PrecedingWordIsNumeric(listNumCandidate.LastWord) == false)
                    {
                        NumberingElement numberingElementListNumWithPeriod = new NumberingElement(eNumberingType.ListNumTyped) { T = listNumCandidate.TextAll, PatternArrayRaw = patternArrayRaw, PatternArrayRawNoPunctuation = patternArrayRawNoPunctuation, PatternArrayRawNoPunctuationTypes = patternArrayNoPunctuationTypes, Words = listNumCandidate.Words };
                        listnumsWithPeriods.Add(numberingElementListNumWithPeriod.Words[0].PositionFromTheBeginningOfParagraph, numberingElementListNumWithPeriod);
                        returnPositionFromBeginningOfParagraph = numberingElementListNumWithPeriod.Words[0].PositionFromTheBeginningOfParagraph;
                    }
                    else if (PrecedingWordIsAnExcludedListNumWord(listNumCandidate.FirstWord) == false && CurrentWordIsAnExcludedListNumWord(listNumCandidate.FirstWord) == false && PrecedingWordIsNumeric(listNumCandidate.FirstWord) == false)
                    {
                        // Here the last word is punctuation other than a qualifying period. The
                        // entry is added only if neither the word before nor the first word is
                        // excluded and the word before is not numeric.
                        NumberingElement numberingElementListNum = new NumberingElement(eNumberingType.ListNumTyped) { T = listNumCandidate.TextAll, PatternArrayRaw = patternArrayRaw, PatternArrayRawNoPunctuation = patternArrayRawNoPunctuation, PatternArrayRawNoPunctuationTypes = patternArrayNoPunctuationTypes, Words = listNumCandidate.Words };
                        listnums.Add(numberingElementListNum.Words[0].PositionFromTheBeginningOfParagraph, numberingElementListNum);
                        returnPositionFromBeginningOfParagraph = numberingElementListNum.Words[0].PositionFromTheBeginningOfParagraph;
                    }
                }
            }
            return returnPositionFromBeginningOfParagraph;
        }

        private static bool WordIsAPunctuation(WordIQ word)
        {
            if (word.WordType == eWordType.Punctuation)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns false only for a capitalized, mixed-capitalized or uppercase keyword with no
        /// punctuation between it and the candidate. This happens when the left punctuation is
        /// missing or lies at or before the keyword. The middle test's first clause can never be
        /// true once the first test passes.
        /// </summary>
        private static bool PrecedingWordIsANumberingKeyWord(Hashtable hashtableNumberingKeyWords, WordIQ wordIQContentToTheLeft, WordIQ wordIQPunctuationToTheLeft)
        {
            if (hashtableNumberingKeyWords.ContainsKey(wordIQContentToTheLeft.TextNormalized) == true && (hashtableNumberingKeyWords.ContainsKey(wordIQContentToTheLeft.TextNormalized) == false || wordIQPunctuationToTheLeft == null || wordIQPunctuationToTheLeft.PositionFromTheBeginningOfParagraph <= wordIQContentToTheLeft.PositionFromTheBeginningOfParagraph) && (wordIQContentToTheLeft.Capitalized == true || wordIQContentToTheLeft.CapitalizedMixed == true || wordIQContentToTheLeft.Uppercase == true))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Removes every entry that has at least one word flagged Mixed.
        /// </summary>
        private static void RemoveListNumsThatHaveMixedCase(Dictionary<int, NumberingElement> listListnumsWithPeriods)
        {
            // Keys are collected first and removed afterwards, because removing from a Dictionary
            // while enumerating it throws.
            List<int> positionsForRemoval = new List<int>();
            foreach (KeyValuePair<int, NumberingElement> de in listListnumsWithPeriods)
            {
                List<WordIQ> wordList = de.Value.Words;
                foreach (WordIQ word in wordList)
                {
                    if (word.Mixed == true)
                    {
                        positionsForRemoval.Add(de.Key);
                        break;
                    }
                }
            }
            foreach (int position in positionsForRemoval.ToList())
            {
                listListnumsWithPeriods.Remove(position);
            }
        }

        /// <summary>
        /// Removes entries whose first word has a numeric word before it, apart from spaces. Keys
        /// are collected first for the same enumeration reason.
        /// </summary>
        private static void RemoveListNumsThatArePrecededByNumericWord(Dictionary<int, NumberingElement> listListnumsWithPeriods)
        {
            List<int> positionsForRemoval = new List<int>();
            foreach (KeyValuePair<int, NumberingElement> de in listListnumsWithPeriods)
            {
                List<WordIQ> wordList = de.Value.Words;
                if (PrecedingWordIsNumeric(wordList[0]) == true)
                {
                    positionsForRemoval.Add(de.Key);
                }
            }
            foreach (int position in positionsForRemoval.ToList())
            {
                listListnumsWithPeriods.Remove(position);
            }
        }

        /// <summary>
        /// True only for a word that is exactly one '.' character; null gives false.
        /// </summary>
        private static bool WordIsAPeriod(WordIQ wordIQ)
        {
            if (wordIQ != null && wordIQ.CharactersList.Count == 1 && wordIQ.CharactersList[0].Character == '.')
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True only when both words are single punctuation characters and the characters are
        /// equal.
        /// </summary>
        private static bool WordsHaveTheSamePunctuation(WordIQ wordIQ, WordIQ lastWord)
        {
            if (wordIQ.CharactersList.Count == 1 && lastWord.CharactersList.Count == 1 && wordIQ.CharactersList[0].CharacterType == eCharacterType.Punctuation && lastWord.CharactersList[0].CharacterType == eCharacterType.Punctuation && wordIQ.CharactersList[0].Character == lastWord.CharactersList[0].Character)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks the left word against ListNumExclusionsOfPreviousWords. Because the helper stops
        /// at ";", ":" or ",", that punctuation word itself may be the one checked.
        /// </summary>
        private static bool PrecedingWordIsAnExcludedListNumWord(WordIQ word)
        {
            WordIQ wordIQContentToTheLeft = GetPreviousWordThatIsNotASpaceOrPunctuation(word);
            if (wordIQContentToTheLeft != null && ListNumExclusionsOfPreviousWords.Contains(wordIQContentToTheLeft.TextNormalized))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Walks PreviousWord back over spaces and punctuation, but returns a ";", ":" or "," word
        /// as soon as it is reached. For text such as "x; (b)" the result is the ";" word, not "x".
        /// It returns null at the start of the text.
        /// </summary>
        private static WordIQ GetPreviousWordThatIsNotASpaceOrPunctuation(WordIQ word)
        {
            WordIQ wordIQ = word.PreviousWord;
            while (wordIQ != null && ((wordIQ.WordType == eWordType.Space) || (wordIQ.WordType == eWordType.Punctuation)))
            {
                if (wordIQ.WordType == eWordType.Punctuation && (wordIQ.CharactersList[0].Character == ';' || wordIQ.CharactersList[0].Character == ':' || wordIQ.CharactersList[0].Character == ','))
                {
                    break;
                }
                wordIQ = wordIQ.PreviousWord;
            };
            return wordIQ;
        }

        /// <summary>
        /// Unlike the helper above, this stops at punctuation, so a "." or "/" can be the word
        /// returned.
        /// </summary>
        private static WordIQ GetPreviousWordThatIsNotASpace(WordIQ word)
        {
            WordIQ wordIQ = word.PreviousWord;
            while (wordIQ != null && wordIQ.WordType == eWordType.Space)
            {
                wordIQ = wordIQ.PreviousWord;
            }
            return wordIQ;
        }

        private static bool CurrentWordIsAnExcludedListNumWord(WordIQ word)
        {
            if (word != null && ListNumExclusionsOfCurrentWords.Contains(word.TextNormalized))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Punctuation counts as the word before. For a candidate "." after "3", the result is
        /// true, but for a word after "3." it is false, since "." is not numeric.
        /// </summary>
        private static bool PrecedingWordIsNumeric(WordIQ word)
        {
            WordIQ wordIQContentToTheLeft = GetPreviousWordThatIsNotASpace(word);
            if (wordIQContentToTheLeft != null && wordIQContentToTheLeft.Numeric == true)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Parses a LISTNUM field into a list name, a zero-based level and a start value. For
        /// "LISTNUM NumberDefault \l 3 \s 2", the name is "NumberDefault", the level is "2" and the
        /// start is "2".
        /// </summary>
        public static void DecodeListNumDefinition(NumberingElement numberingElement, string stringListNum)
        {
            // Removes the first seven characters after trimming, so the text must start with the
            // keyword. Remove throws if the trimmed text is shorter.
            stringListNum = stringListNum.Trim().Remove(0, "Listnum".Length).Trim();
            string[] subListNum = stringListNum.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < subListNum.Length; i++)
            {
                // The first token is a name only when the text does not start with a switch.
                // Otherwise every token is read as a switch.
                if (!stringListNum.StartsWith("\\") && i == 0)
                {
                    numberingElement.ListNumListName = TrimDoubleQuotes(subListNum[i]);
                }
                else if (subListNum[i].StartsWith("l"))
                {
                    int levelNo = 0;
                    string levelString = TrimDoubleQuotes(subListNum[i].Substring(1));
                    int.TryParse(levelString, out levelNo);
                    // A missing, unparseable or zero level becomes 1, so it is stored as "0".
                    if (levelNo < 1)
                    {
                        levelNo = 1;
                    }
                    numberingElement.ListNumLevel = (levelNo - 1).ToString(CultureInfo.InvariantCulture);
                }
                else if (subListNum[i].StartsWith("s"))
                {
                    numberingElement.ListNumStartAt = TrimDoubleQuotes(subListNum[i].Substring(1));
                }
            }
        }

        /// <summary>
        /// Each of the four double-quote constants becomes a space, then the ends are trimmed.
        /// Quotes inside the text become spaces rather than being removed.
        /// </summary>
        private static string TrimDoubleQuotes(string text)
        {
            return text.Replace(DocumentIQ.QUOTE_DBL_OPEN, DocumentIQ.SPACE).Replace(DocumentIQ.QUOTE_DBL_CLOSE, DocumentIQ.SPACE).Replace(DocumentIQ.QUOTE_DBL_Q_OPEN, DocumentIQ.SPACE).Replace(DocumentIQ.QUOTE_DBL_Q_CLOSE, DocumentIQ.SPACE).Trim();
        }

        #endregion

        #region Phone and Email

        private static bool PatternIsAValidInternetAddress(string textUriCandidate)
        {
            bool boolValidWebAddress = false;
            if (textUriCandidate.ToLower().StartsWith("www"))
            {
                try
                {
                    Uri urlCandidateTest = new Uri(string.Format("http://{0}", textUriCandidate));
                    boolValidWebAddress = true;
                }
                catch { }
            }
            else if (textUriCandidate.ToLower().StartsWith("http"))
            {
                try
                {
                    Uri urlCandidateTest = new Uri(textUriCandidate);
                    boolValidWebAddress = true;
                }
                catch { }
            }
            return boolValidWebAddress;
        }

        /// <summary>
        /// Builds a group from the given word to the end of the paragraph, or up to the first
        /// non-numeric content word containing 'a'. Its content pattern must exactly equal one of
        /// the fixed digit shapes below. The group is disposed when the check ends.
        /// </summary>
        public static bool CheckIfPhoneNumber(WordIQ wordIQ, Dispatcher dispatcher)
        {
            bool boolPhoneNumberWasFound = false;
            using (GroupWordsIQ phoneNumberCandidate = new GroupWordsIQ(wordIQ, eGroupWordsIQType.Other, dispatcher))
            {
                WordIQ wordIQRight = wordIQ.NextParagraphWord;
                while (wordIQRight != null)
                {
                    if (wordIQRight.WordType == eWordType.Content)
                    {
                        // Spaces and punctuation are always added. A later content word without
                        // 'a' also joins the group and changes the pattern, so it can stop an
                        // exact match.
                        if (wordIQRight.Numeric == true || wordIQRight.TextNormalized.Contains('a') == false)
                        {
                            phoneNumberCandidate.AddWord(wordIQRight);
                            wordIQRight = wordIQRight.NextParagraphWord;
                        }
                        else
                        {
                            break;
                        }
                    }
                    else
                    {
                        phoneNumberCandidate.AddWord(wordIQRight);
                        wordIQRight = wordIQRight.NextParagraphWord;
                    }
                }
                string phoneNumberPattern = phoneNumberCandidate.PatternContentCapitalized;
                // Only one leading sign character is dropped, so a pattern of "+NNN-NNNN" is
                // compared as "NNN-NNNN".
                if (phoneNumberPattern.StartsWith("+") == true || phoneNumberPattern.StartsWith("-") == true)
                {
                    phoneNumberPattern = phoneNumberPattern.Substring(1);
                }
                if (string.CompareOrdinal(phoneNumberPattern, "NNN-NNNN") == 0 ||
                    string.CompareOrdinal(phoneNumberPattern, "NNN-NNN-NNNN") == 0 ||
                    string.CompareOrdinal(phoneNumberPattern, "N-NNN-NNN-NNNN") == 0 ||
                    string.CompareOrdinal(phoneNumberPattern, "NNN-NNNNNNN") == 0 ||
                    string.CompareOrdinal(phoneNumberPattern, "NN-NNNNN-NNNNNN") == 0 ||
                    string.CompareOrdinal(phoneNumberPattern, "NN-NNN-NNN-NNNN") == 0 ||
                    string.CompareOrdinal(phoneNumberPattern, "NNN-NNNNN-NNNNNNN") == 0 ||
                    string.CompareOrdinal(phoneNumberPattern, "NN-N-NN-NNNN-NNNN") == 0 ||
                    string.CompareOrdinal(phoneNumberPattern, "NNN-NNNN-NNNN") == 0)
                {
                    boolPhoneNumberWasFound = true;
                }
            }
            return boolPhoneNumberWasFound;
        }

        #endregion

        #region Names and Email Salutations

        /// <summary>
        /// Looks right, then left, from the word while the reached word shares its Position.Id. It
        /// counts names and initials and stops at a comma in the collected words or at any word
        /// that does not qualify. It returns true for a last name found to the right, or for a
        /// first name or salutation found in either pass.
        /// </summary>
        private static bool CheckIfInitial(WordIQ wordIQ, Hashtable hashtableLastNames, Hashtable hashtableFirstNamesM, Hashtable hashtableFirstNamesF, Hashtable hashtableSalutations, Dispatcher dispatcher)
        {
            bool boolInitialsWereFound = false;
            bool boolInitialsAreCapsOrSpace = true;
            bool boolInitialsAreFirstNames = false;
            bool boolInitialsAreLastNames = false;
            bool boolInitialsAreSalutations = false;
            List<WordIQ> nonHiddenWordsListL = new List<WordIQ>();
            int initialsCounter = 0;
            // Right pass: here first and last names count only when capitalized. An initial is one
            // uppercase letter, optionally followed by a period.
            WordIQ initialsWordIQ = DocumentIQ.SlideToWord(wordIQ, nonHiddenWordsListL, eWordType.Content, 1, true);
            while (initialsWordIQ != null)
            {
                // The walk ends at the first reached word whose Position.Id differs from the start
                // word's.
                if (wordIQ.Position.Id == initialsWordIQ.Position.Id)
                {
                    bool boolCurrentWordIsInitial = false;
                    if (DocumentIQ.CheckIfContains(nonHiddenWordsListL, ",") == true)
                    {
                        boolCurrentWordIsInitial = false;
                    }
                    else
                    {
                        if ((initialsWordIQ.CapitalizedMixed == true || initialsWordIQ.Capitalized == true) && (hashtableFirstNamesF.ContainsKey(initialsWordIQ.TextNormalized) == true || hashtableFirstNamesM.ContainsKey(initialsWordIQ.TextNormalized) == true))
                        {
                            boolInitialsAreFirstNames = true;
                            boolCurrentWordIsInitial = true;
                        }
                        else if ((initialsWordIQ.CapitalizedMixed == true || initialsWordIQ.Capitalized == true) && (hashtableLastNames.ContainsKey(initialsWordIQ.TextNormalized) == true))
                        {
                            boolInitialsAreLastNames = true;
                            boolCurrentWordIsInitial = true;
                        }
                        else if ((initialsWordIQ.Uppercase == true) && (initialsWordIQ.Length == 1 || (initialsWordIQ.Length == 2 && initialsWordIQ.CharactersList[1].Character == '.')))
                        {
                            boolInitialsAreCapsOrSpace = true;
                            boolCurrentWordIsInitial = true;
                        }
                        else if ((boolInitialsAreCapsOrSpace == true) && (initialsWordIQ.Capitalized == true || initialsWordIQ.CapitalizedMixed == true))
                        {
                            boolCurrentWordIsInitial = false;
                        }
                    }
                    if (boolCurrentWordIsInitial == true)
                    {
                        initialsCounter++;
                        // The list is cleared before each further slide, so the comma test looks
                        // only at words passed on the latest step.
                        nonHiddenWordsListL.Clear();
                        initialsWordIQ = DocumentIQ.SlideToWord(initialsWordIQ, nonHiddenWordsListL, eWordType.Content, 1, true);
                    }
                    else
                    {
                        initialsWordIQ = null;
                    }
                }
                else
                {
                    initialsWordIQ = null;
                }
            }
            // A capitalized last name to the right is enough on its own; the left pass is then
            // skipped.
            if (boolInitialsAreLastNames == true)
            {
                boolInitialsWereFound = true;
            }
            if (boolInitialsWereFound == false)
            {
                // Left pass: first names count without a capital. Salutations are looked up by the
                // word's Text, not TextNormalized.
                initialsWordIQ = DocumentIQ.SlideToWord(wordIQ, nonHiddenWordsListL, eWordType.Content, 1, false);
                while (initialsWordIQ != null)
                {
                    if (wordIQ.Position.Id == initialsWordIQ.Position.Id)
                    {
                        bool boolCurrentWordIsInitial = false;
                        if (DocumentIQ.CheckIfContains(nonHiddenWordsListL, ",") == true)
                        {
                            boolCurrentWordIsInitial = false;
                        }
                        else
                        {
                            if (hashtableFirstNamesF.ContainsKey(initialsWordIQ.TextNormalized) == true || hashtableFirstNamesM.ContainsKey((initialsWordIQ.TextNormalized)) == true)
                            {
                                boolInitialsAreFirstNames = true;
                                boolCurrentWordIsInitial = true;
                            }
                            else if (hashtableSalutations.ContainsKey(initialsWordIQ.Text) == true)//We were able to find a Email Salutation also...
                            {
                                boolInitialsAreSalutations = true;
                                boolCurrentWordIsInitial = true;
                            }
                            else if (initialsWordIQ.Uppercase == true)
                            {
                                if ((initialsWordIQ.Length == 1 || (initialsWordIQ.Length == 2 && initialsWordIQ.CharactersList[1].Character == '.')))
                                {
                                    boolInitialsAreCapsOrSpace = true;
                                    boolCurrentWordIsInitial = true;
                                }
                            }
                        }
                        if (boolCurrentWordIsInitial == true)
                        {
                            initialsCounter++;
                            nonHiddenWordsListL.Clear();
                            initialsWordIQ = DocumentIQ.SlideToWord(initialsWordIQ, nonHiddenWordsListL, eWordType.Content, 1, false);
                        }
                        else
                        {
                            initialsWordIQ = null;
                        }
                    }
                    else
                    {
                        initialsWordIQ = null;
                    }
                }
                // boolInitialsAreFirstNames keeps its value from the right pass, so a capitalized
                // first name found there also makes the result true.
                boolInitialsWereFound = (boolInitialsAreSalutations == true) || (boolInitialsAreFirstNames == true);
            }
            return boolInitialsWereFound;
        }

        /// <summary>
        /// Replaces the caller's four tables, through ref, with tables found among the trigger
        /// sets, creating empty tables for any that are null.
        /// </summary>
        private static void LoadNameData(ref Hashtable hashtableLastNames, ref Hashtable hashtableFirstNamesM, ref Hashtable hashtableFirstNamesF, ref Hashtable hashtableSalutations, Dictionary<string, Dictionary<eSideFilterTriggersCollectionType, object>> dictionaryTriggers)
        {
            if (hashtableLastNames == null)
            {
                hashtableLastNames = new Hashtable();
            }
            if (hashtableFirstNamesM == null)
            {
                hashtableFirstNamesM = new Hashtable();
            }
            if (hashtableFirstNamesF == null)
            {
                hashtableFirstNamesF = new Hashtable();
            }
            if (hashtableSalutations == null)
            {
                hashtableSalutations = new Hashtable();
            }

            foreach (var kvp in dictionaryTriggers)
            {
                foreach (var kvp2 in kvp.Value)
                {
                    switch (kvp2.Key)
                    {
                        // Only Hashtable-typed entries under "FirstM", "FirstF", "Last" or
                        // "Salutations" replace a table. If the value is not a Hashtable, the "as"
                        // cast stores null over the default, and a later matching entry overwrites
                        // an earlier one.
                        case eSideFilterTriggersCollectionType.Hashtable:
                            {
                                if (kvp.Key == "FirstM")
                                {
                                    hashtableFirstNamesM = kvp2.Value as Hashtable;
                                }
                                else if (kvp.Key == "FirstF")
                                {
                                    hashtableFirstNamesF = kvp2.Value as Hashtable;
                                }
                                else if (kvp.Key == "Last")
                                {
                                    hashtableLastNames = kvp2.Value as Hashtable;
                                }
                                else if (kvp.Key == "Salutations")
                                {
                                    hashtableSalutations = kvp2.Value as Hashtable;
                                }
                                else if (kvp.Key == "Tag")
                                {
                                    List<string[]> listTagLinks = kvp2.Value as List<string[]>;
                                    if (listTagLinks != null && listTagLinks.Count > 0 && listTagLinks[0] != null && listTagLinks[0].Length > 0)
                                    {
                                        string tagLinkDomain = listTagLinks[0][0];
                                    }
                                }
                                break;
                            }
                        case eSideFilterTriggersCollectionType.List:
                            {
                                if (kvp.Key == "Tag")
                                {
                                    List<string[]> listTagLinks = kvp2.Value as List<string[]>;
                                    if (listTagLinks != null && listTagLinks.Count > 0 && listTagLinks[0] != null && listTagLinks[0].Length > 0)
                                    {
                                        string tagLinkDomain = listTagLinks[0][0];
                                    }
                                }
                                break;
                            }
                    }
                }
            }
        }

    }
    #endregion
}
