/*
 * Removes numbering flags that turn out to be false and turns the numbering runs that remain into
 * typed numbering elements, plus a set of helpers that test or mark reference patterns on single
 * words. RemoveFalseNumberingAddTypedNumberingElement visits each paragraph flagged
 * NumberingPattern and scans it twice. The first pass finds the paragraph's first run of flagged
 * words and can clear it as a phone number or as a punctuation case. The second pass gathers the
 * same run, sends it through a chain of Pattern... checks that clear the flags on a match, and
 * otherwise builds a NumberingElement and registers it with the document's engine. All state lives
 * in the NumberingPattern and ReferencePattern flags on words and paragraphs, so later checks see
 * flags cleared by earlier ones.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Threading;
using Symenex.Logging;

namespace Symenex.IQ.Build.Numbering
{
    public partial class NumberingEngine
    {
        #region Private and Protected Methods

        /// <summary>
        /// True when the sentence word just before this one is a Content word made of the single
        /// character '&amp;' and the word before that is also Content. In "A&amp;B" the word "B"
        /// qualifies; in "A &amp; B" it does not, because the word before "B" is a Space word.
        /// </summary>
        private static bool IsPartOfPhraseWithAmpersand(WordIQ wordIQToProcess)
        {
            return wordIQToProcess.PreviousSentenceWord != null && wordIQToProcess.PreviousSentenceWord.WordType == eWordType.Content
                && wordIQToProcess.PreviousSentenceWord.CharactersList.Count == 1 && wordIQToProcess.PreviousSentenceWord.CharactersList[0].Character == '&'
                && wordIQToProcess.PreviousSentenceWord.PreviousSentenceWord != null && wordIQToProcess.PreviousSentenceWord.PreviousSentenceWord.WordType == eWordType.Content;
        }

        /// <summary>
        /// Walks back over the run of paragraph words flagged ReferencePattern and tests the
        /// earliest word reached. For "+", "1", "2" all flagged, starting at "2" the walk reaches
        /// "+" and returns true. A word whose predecessor is unflagged is tested as it stands.
        /// </summary>
        private static bool ReferencePatternStartsWithPlusSign(WordIQ wordIQToProcess)
        {
            while (wordIQToProcess.PreviousParagraphWord != null && wordIQToProcess.PreviousParagraphWord.ReferencePattern)
            {
                wordIQToProcess = wordIQToProcess.PreviousParagraphWord;
            }
            return wordIQToProcess.Text == "+";
        }

        /// <summary>
        /// Walks back through the sentence while the words are flagged ReferencePattern and returns
        /// true at the first one whose normalized text is "section" or "§". An unflagged start word
        /// returns false at once, and the walk also ends at the start of the sentence.
        /// </summary>
        private static bool IsPartOfSectionReference(WordIQ wordIQ)
        {
            while (wordIQ != null && wordIQ.ReferencePattern)
            {
                if (wordIQ.TextNormalized == "section" || wordIQ.TextNormalized == "§")
                {
                    return true;
                }
                wordIQ = wordIQ.PreviousSentenceWord;
            }
            return false;
        }
        /// <summary>
        /// Matches a number that follows a full month name and one Space word, as in "March 5". The
        /// name is compared without regard to case against the invariant culture's month names, so
        /// an abbreviation such as "Mar" never matches.
        /// </summary>
        private static bool IsNumberAfterMonthName(WordIQ wordIQToProcess)
        {
            return wordIQToProcess.Numeric && wordIQToProcess.PreviousSentenceWord != null 
                && wordIQToProcess.PreviousSentenceWord.WordType == eWordType.Space 
                && wordIQToProcess.PreviousSentenceWord.PreviousSentenceWord != null
                && DateTimeFormatInfo.InvariantInfo.MonthNames.Contains(wordIQToProcess.PreviousSentenceWord.PreviousSentenceWord.Text, StringComparer.OrdinalIgnoreCase);
        }
       
        /// <summary>
        /// Marks a word that follows a rule as a reference, in one of three branches: text accepted
        /// by CheckIfRomanCandidate, a numeric word, or a single capitalized or uppercase letter.
        /// Because the Roman test comes first, a single capital letter it accepts goes down the
        /// first branch. The method returns true exactly when the word was marked.
        /// </summary>
        private static bool TryMarkRuleReferencePattern(WordIQ word)
        {
            if (CheckIfRomanCandidate(word.Text))
            {
                if (LegislationRulePattern.IsFollowingAfterRule(word))
                {
                    word.ReferencePattern = true;
                    // When the word two positions back is a rule word, that word and the word
                    // between are flagged too, so the whole run from the rule word to this word
                    // becomes one reference.
                    if (LegislationRulePattern.IsItRule(word.PreviousWord.PreviousWord.Text))
                    {
                        word.PreviousWord.ReferencePattern = true;
                        word.PreviousWord.PreviousWord.ReferencePattern = true;
                    }
                    return true;
                }
            }
            else
            {
                if (word.Numeric)
                {
                    if (LegislationRulePattern.IsFollowingAfterRule(word))
                    {
                        word.ReferencePattern = true;
                        if (LegislationRulePattern.IsItRule(word.PreviousWord.PreviousWord.Text))
                        {
                            word.PreviousWord.ReferencePattern = true;
                            word.PreviousWord.PreviousWord.ReferencePattern = true;
                        }
                        return true;
                    }
                }
                else if (word.Capitalized || word.CapitalizedMixed || word.Uppercase)
                {
                    // Only a one-letter word such as "B" qualifies here. A longer capitalized word
                    // such as "Board" never gets marked.
                    if (word.Text.Length == 1)
                    {
                        if (LegislationRulePattern.IsFollowingAfterRule(word))
                        {
                            word.ReferencePattern = true;
                            if (LegislationRulePattern.IsItRule(word.PreviousWord.PreviousWord.Text))
                            {
                                word.PreviousWord.ReferencePattern = true;
                                word.PreviousWord.PreviousWord.ReferencePattern = true;
                            }
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Requires a word with no symbol whose normalized text is a key of DictionaryRomanNumbers.
        /// The test is an exact lookup, not a parse.
        /// </summary>
        private static bool IsRomanNumber(WordIQ wordIQ)
        {
            return !wordIQ.HasSymbol && NumberingFactory.DictionaryRomanNumbers.ContainsKey(wordIQ.TextNormalized);
        }

        /// <summary>
        /// Returns false only for normalized "v" followed by '.' when a Space word precedes it and
        /// the word before that space is not in HashtableNumberingKeyWords. In "see v.19" the word
        /// "see" is not a keyword, so the result is false. Every other text returns true.
        /// </summary>
        private static bool IsValidRomanNumberReferencePattern(WordIQ wordIQ, char charAdded)
        {
            switch (wordIQ.TextNormalized)
            {
                case "v":
                    if (charAdded == '.' ) // "(v.19
                    {
                        if (wordIQ.PreviousWord != null && wordIQ.PreviousWord.WordType == eWordType.Space && wordIQ.PreviousWord.PreviousWord != null && !HashtableNumberingKeyWords.ContainsKey(wordIQ.PreviousWord.PreviousWord.TextNormalized))
                        {
                            return false;
                        }
                    }
                    break;

            }
            return true;
        }

        //Check if section S.199(1)
        private static bool TryMarkSReferencePattern(WordIQ wordIQToProcess)
        {
            // The three-word run must be "s" (compared normalized), one Space word, then a numeric
            // word, as in "s 199". All three words are flagged together so the whole run counts as
            // one reference.
            if (wordIQToProcess.Numeric && wordIQToProcess.PreviousWord != null && wordIQToProcess.PreviousWord.WordType == eWordType.Space && wordIQToProcess.PreviousWord.PreviousWord != null && "s".Equals(wordIQToProcess.PreviousWord.PreviousWord.TextNormalized))
            {
                wordIQToProcess.ReferencePattern = true;
                wordIQToProcess.PreviousWord.ReferencePattern = true;
                wordIQToProcess.PreviousWord.PreviousWord.ReferencePattern = true;
                return true;
            }
            return false;
        }

        private static bool ItIsAThreeLetterNumericText(string word)
        {
            // The match is exact and case-sensitive, so "One" or "TEN" returns false.
            string[] threeLetterNumericText = { "one", "two", "six", "ten" };
            return threeLetterNumericText.Contains(word);
        }

        private static bool ItIsAWingdingBullet(WordIQ word)
        {
            // Only the first character is checked: it must equal the fixed character code and
            // carry the named font, and the word must be flagged HasSymbol.
            return word.HasSymbol && word.CharactersList[0].Character == Convert.ToChar(108) && word.CharactersList[0].Font == "Wingdings";
        }
        
        /// <summary>
        /// Returns true as soon as any non-Space word's first character is a key of the hashtable.
        /// The lookup boxes a char, so the table must be keyed by char values; a string key such as
        /// "." never matches.
        /// </summary>
        private static bool OneOfWordsIsEndOrBreakInSentence(IEnumerable<WordIQ> wordsToWord, Hashtable hashtableSentenceEndingOrBreakingCharacters)
        {
            foreach (WordIQ wordIQ in wordsToWord)
            {
                if (wordIQ.WordType != eWordType.Space && wordIQ.FirstCharacter != null && hashtableSentenceEndingOrBreakingCharacters.ContainsKey(wordIQ.FirstCharacter.Character))
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region Public Methods

        public static void RemoveFalseNumberingAddTypedNumberingElement(List<ParagraphIQ> paragraphsIQ, bool ignoreListOfSchedulesOrExhibits, Hashtable hashtableNumberingKeyWords, Hashtable hashtableNumberingDoubleSpaceRequired, Dispatcher dispatcher)
        {
            // Paragraphs that are not flagged NumberingPattern are skipped. A paragraph already
            // cleared by an earlier step is skipped the same way.
            for (int i = 0; i < paragraphsIQ.Count; i++)
            {
                if (paragraphsIQ[i].NumberingPattern)
                {
                    // found ends the scan, foundFirstWordStartIndex marks entry into the flagged
                    // run, and foundFirstContentWord makes the phone-number test run only on the
                    // run's first Content word.
                    bool found = false;
                    ParagraphIQ paragraphIQ = paragraphsIQ[i];
                    bool foundFirstWordStartIndex = false;
                    bool foundFirstContentWord = false;
                    for (int k = 0; k < paragraphIQ.Sentences.Count; k++)
                    {
                        SentenceIQ sentenceIQ = paragraphIQ.Sentences[k];
                        for (int j = 0; j < sentenceIQ.Words.Count; j++)
                        {
                            // The run is the first stretch of consecutive flagged words.
                            // foundFirstWordStartIndex persists across sentences, so a run can
                            // continue from one sentence into the next.
                            if (sentenceIQ.Words[j].NumberingPattern && !foundFirstWordStartIndex)
                            {
                                foundFirstWordStartIndex = true;
                            }
                            else if (!sentenceIQ.Words[j].NumberingPattern)
                            {
                                // The first unflagged word after the run has started ends the run,
                                // and found stops the scan of any further sentences.
                                if (foundFirstWordStartIndex)
                                {
                                    found = true;
                                    break;
                                }
                            }

                            // Applies to each word of the run, including the word that started it.
                            if (foundFirstWordStartIndex)
                            {
                                var firstWord = sentenceIQ.Words[j];
                                if (!foundFirstContentWord && firstWord.WordType == eWordType.Content)
                                {
                                    // When the number reads as a phone number, the flags are
                                    // cleared along NextParagraphWord, which crosses sentence
                                    // boundaries. The clearing stops at the first unflagged word
                                    // or at the end of the paragraph.
                                    if (CheckIfPhoneNumber(firstWord, dispatcher)) //Check if your number is a phone number
                                    {
                                        //set all to false
                                        for (var word = firstWord; word != null && word.NumberingPattern; word = word.NextParagraphWord)
                                        {
                                            word.NumberingPattern = false;
                                        }
                                        // Clearing the paragraph flag makes the second pass below
                                        // skip this paragraph.
                                        firstWord.Sentence.Paragraph.NumberingPattern = false;
                                        found = true;
                                        break;
                                    }
                                    foundFirstContentWord = true;
                                }
                                else if (firstWord.WordType == eWordType.Punctuation //ie. (iii)  - Stop
                                    && hashtableNumberingDoubleSpaceRequired.ContainsKey(firstWord.Text)
                                    && firstWord.PreviousParagraphWord != null && firstWord.PreviousParagraphWord.WordType == eWordType.Content
                                    && firstWord.NextParagraphWord != null && firstWord.NextParagraphWord.WordType == eWordType.Space && firstWord.NextParagraphWord.Length == 1 && !firstWord.NextParagraphWord.NumberingPattern)
                                {
                                    firstWord.NumberingPattern = false;
                                    firstWord.PreviousParagraphWord.NumberingPattern = false;
                                    firstWord.Sentence.Paragraph.NumberingPattern = false;
                                    found = true;
                                    break;
                                }
                            }
                        }
                        if (found)
                        {
                            break;
                        }
                    }
                    // Runs only if the first pass left the paragraph flagged. It gathers the run
                    // again with the same boundary rules.
                    if (paragraphIQ.NumberingPattern)
                    {
                        // found is reset here so that the second pass's outer loop walks every
                        // sentence until its own run ends.
                        found = false;
                        foundFirstWordStartIndex = false;
                        // Receives every word of the run in order. It becomes the pattern the
                        // checks below test, and later the element's Words.
                        List<WordIQ> wordsInPattern = new List<WordIQ>();
                        for (int k = 0; k < paragraphIQ.Sentences.Count; k++)
                        {
                            SentenceIQ sentenceIQ = paragraphIQ.Sentences[k];
                            for (int j = 0; j < sentenceIQ.Words.Count; j++)
                            {
                                if (sentenceIQ.Words[j].NumberingPattern && !foundFirstWordStartIndex)
                                {
                                    foundFirstWordStartIndex = true;
                                }
                                else if (!sentenceIQ.Words[j].NumberingPattern)
                                {
                                    if (foundFirstWordStartIndex)
                                    {
                                        found = true;
                                        break;
                                    }
                                }

                                if (foundFirstWordStartIndex)
                                {
                                    var firstWord = sentenceIQ.Words[j];
                                    wordsInPattern.Add(firstWord);
                                }
                            }
                            if (found)
                            {
                                break;
                            }
                        }

                        // Stays empty when the paragraph is flagged but none of its words is.
                        if (wordsInPattern.Count > 0)
                        {
                            // A run made of one Punctuation, Space or Control word is dropped, and
                            // continue moves on to the next paragraph. A lone word of any other
                            // type goes on to the checks.
                            if (wordsInPattern.Count == 1)
                            {
                                if (wordsInPattern[0].WordType == eWordType.Punctuation || wordsInPattern[0].WordType == eWordType.Space || wordsInPattern[0].WordType == eWordType.Control)
                                {
                                    wordsInPattern[0].NumberingPattern = false;
                                    continue;
                                }
                            }
                            if (wordsInPattern.Count > 0)
                            {
                                //ie -You must attach -------- a part
                                using (var groupWordsIQ = new GroupWordsIQ(wordsInPattern, eGroupWordsIQType.Other, dispatcher))
                                {
                                    // The text is read before wordsInPattern can be cleared and is
                                    // reused by the address and abbreviation checks.
                                    var textAll = groupWordsIQ.TextAll;
                                    // The word-by-word test runs only when the group is not
                                    // numeric and its first word does not begin with a section
                                    // character.
                                    if (!groupWordsIQ.IsNumeric && !FirstCharacterIsASectionCharacter(groupWordsIQ.FirstWord))
                                    {
                                        for (int t = 0; t < wordsInPattern.Count; t++)
                                        {
                                            var textString = wordsInPattern[t].Text;
                                            // One Content word that passes none of these
                                            // exemptions rejects the whole run. The exemptions are
                                            // repeated characters, Roman candidates, keywords,
                                            // cardinal or ordinal atoms, dashed cardinals and all
                                            // digits. "Schedule" passes through the keyword
                                            // lookup, while a word such as "attach" rejects the
                                            // run. The lookups lower-case the text first.
                                            if (wordsInPattern[t].WordType == eWordType.Content
                                                && !WordIQ.CheckIfAllCharactersIdentical(textString)  //'' 
                                                && !CheckIfRomanCandidate(textString) //vi 
                                                && !hashtableNumberingKeyWords.ContainsKey(textString.ToLower()) //schedule
                                                && !NumberingFactory.CardinalAtoms.ContainsKey(textString.ToLower()) //one
                                                && !NumberingFactory.OrdinalAtoms.ContainsKey(textString.ToLower()) //first
                                                && !NumberingFactory.DictionaryCardinalDashed.ContainsKey(textString.ToLower()) //one-thousand8
                                                && !WordIQ.CheckIfAllCharactersNumeric(textString))
                                            {
                                                for (int z = 0; z < wordsInPattern.Count; z++) //Set the numbering pattern to false everywhere
                                                {
                                                    wordsInPattern[z].NumberingPattern = false;
                                                }
                                                // The emptied list makes the check below skip the
                                                // rest of the chain for this paragraph.
                                                wordsInPattern.Clear(); //Empty our pattern and then reset it below with the 'if' check
                                                break;
                                            }
                                        }
                                    }

                                    // Every rejection clears the run's flags in the same way. A
                                    // run becomes a typed element only when every check fails and
                                    // textAll is not a known abbreviation.
                                    if (wordsInPattern.Count > 0)
                                    {
                                        // Only the first word's sentence decides the story. A run
                                        // outside the main story is rejected.
                                        if (!PatternIsInTheMainStory(wordsInPattern))
                                        {
                                            SetNumberingPattern(wordsInPattern, false);
                                        }
                                        else if (PatternIsAValidInternetAddress(textAll))
                                        {
                                            SetNumberingPattern(wordsInPattern, false);
                                        }
                                        else if (ignoreListOfSchedulesOrExhibits && PatternIsInAList(wordsInPattern))
                                        {
                                            SetNumberingPattern(wordsInPattern, false);
                                        }
                                        else if (WordThatFollowPatternIsAnExcludedOne(wordsInPattern))
                                        {
                                            SetNumberingPattern(wordsInPattern, false);
                                        }
                                        else if (FirstWordOfPatternIsAnExcludedOne(wordsInPattern))
                                        {
                                            SetNumberingPattern(wordsInPattern, false);
                                        }
                                        else if (PatternIsARatio(wordsInPattern))
                                        {
                                            SetNumberingPattern(wordsInPattern, false);
                                        }
                                        else if (PatternIsAWingdingBullet(wordsInPattern))
                                        {
                                            SetNumberingPattern(wordsInPattern, false);
                                        }
                                        else if (PatternIsLetterDotLetterDot(wordsInPattern))
                                        {
                                            SetNumberingPattern(wordsInPattern, false);
                                        }
                                        else if (PatternIsANumberInThirdOrHigherCellOfATable(wordsInPattern))
                                        {
                                            SetNumberingPattern(wordsInPattern, false);
                                        }
                                        else if (PatternIsANumberInSecondCellOfATable(wordsInPattern))
                                        {
                                            SetNumberingPattern(wordsInPattern, false);
                                        }
                                        else if (!DocumentIQ.Abbreviations.ContainsKey(textAll))
                                        {
                                            // The element takes the pattern text, matched against
                                            // the passed keyword table, and the same list instance
                                            // as its Words. UpdateNumberingElement runs last
                                            // because it reads the element's first word.
                                            var numberingElement = new NumberingElement(eNumberingType.NumberingTyped);
                                            numberingElement.AddPattern(groupWordsIQ.TextAll, hashtableNumberingKeyWords);
                                            numberingElement.Words = wordsInPattern;
                                            UpdateNumberingElement(numberingElement, groupWordsIQ);
                                            // The element is registered on the engine instance of
                                            // the paragraph's own document.
                                            paragraphIQ.Document.NumberingEngine.AddNumberingElement(paragraphIQ, numberingElement);
                                        }
                                        else //Don't add ie. Period
                                        {
                                            SetNumberingPattern(wordsInPattern, false);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Decides whether a run belongs to a short list of one-sentence numbered paragraphs under
        /// a predefined heading. The decision depends on which neighbours are empty. A paragraph
        /// counts as empty when its text is only whitespace.
        /// </summary>
        private static bool PatternIsInAList(List<WordIQ> pattern)
        {
            if (pattern == null || pattern.Count == 0)
            {
                return false;
            }

            ParagraphIQ paragraph = pattern[0].Sentence.Paragraph;
            ParagraphIQ precedingParagraph = paragraph.PreviousParagraph;
            ParagraphIQ succeedingParagraph = paragraph.NextParagraph;

            // With no non-empty previous paragraph, the current and next paragraphs must both be
            // non-empty and flagged. If both are headings, they must also form a list. Otherwise
            // the nearest earlier non-empty unflagged paragraph must be a heading, and the current
            // and next paragraphs must form a list.
            if (ParagraphIsNullOrEmpty(precedingParagraph))
            {
                if (!ParagraphIsNullOrEmpty(paragraph) && !ParagraphIsNullOrEmpty(succeedingParagraph))
                {
                    if (paragraph.NumberingPattern && succeedingParagraph.NumberingPattern)
                    {
                        if (ParagraphIsAPreDefinedHeading(paragraph) && ParagraphIsAPreDefinedHeading(succeedingParagraph))
                        {
                            return ParagraphsAreInAList(paragraph, succeedingParagraph);
                        }

                        ParagraphIQ precedingFirstParagraphThatIsNotNumbering = GetPrecedingFirstNonEmptyNonNumberingParagraph(paragraph);
                        if (ParagraphIsAPreDefinedHeading(precedingFirstParagraphThatIsNotNumbering))
                        {
                            return ParagraphsAreInAList(paragraph, succeedingParagraph);
                        }
                    }
                }
            }
            else
            {
                // With all three neighbours non-empty, an unflagged previous paragraph must itself
                // be a heading. If all three are flagged, each adjacent pair must form a list, and
                // either all three must be headings or the nearest earlier unflagged paragraph
                // must be one.
                if (!ParagraphIsNullOrEmpty(precedingParagraph) && !ParagraphIsNullOrEmpty(paragraph) && !ParagraphIsNullOrEmpty(succeedingParagraph))
                {
                    if (!precedingParagraph.NumberingPattern && paragraph.NumberingPattern && succeedingParagraph.NumberingPattern)
                    {
                        if (ParagraphIsAPreDefinedHeading(precedingParagraph) && ParagraphsAreInAList(paragraph, succeedingParagraph))
                        {
                            return true;
                        }
                    }
                    else if (precedingParagraph.NumberingPattern && paragraph.NumberingPattern && succeedingParagraph.NumberingPattern)
                    {
                        if (ParagraphIsAPreDefinedHeading(precedingParagraph) && ParagraphIsAPreDefinedHeading(paragraph) && ParagraphIsAPreDefinedHeading(succeedingParagraph))
                        {
                            return ParagraphsAreInAList(precedingParagraph, paragraph) && ParagraphsAreInAList(paragraph, succeedingParagraph);
                        }

                        ParagraphIQ precedingFirstParagraphThatIsNotNumbering = GetPrecedingFirstNonEmptyNonNumberingParagraph(paragraph);
                        if (ParagraphIsAPreDefinedHeading(precedingFirstParagraphThatIsNotNumbering))
                        {
                            return ParagraphsAreInAList(precedingParagraph, paragraph) && ParagraphsAreInAList(paragraph, succeedingParagraph);
                        }
                    }
                }
                else if (!ParagraphIsNullOrEmpty(precedingParagraph) && !ParagraphIsNullOrEmpty(paragraph) && ParagraphIsNullOrEmpty(succeedingParagraph)){
                    if (precedingParagraph.NumberingPattern && paragraph.NumberingPattern)
                    {
                        if (ParagraphIsAPreDefinedHeading(paragraph) && ParagraphIsAPreDefinedHeading(precedingParagraph))
                        {
                            return ParagraphsAreInAList(paragraph, precedingParagraph);
                        }

                        ParagraphIQ precedingFirstParagraphThatIsNotNumbering = GetPrecedingFirstNonEmptyNonNumberingParagraph(paragraph);
                        if (ParagraphIsAPreDefinedHeading(precedingFirstParagraphThatIsNotNumbering))
                        {
                            return ParagraphsAreInAList(paragraph, precedingParagraph);
                        }
                    }
                }
            }



            return false;
        }

        /// <summary>
        /// Two paragraphs form a list when both are flagged, both are inside tables or both are
        /// outside, each has one sentence, and neither is centered. A table paragraph paired with a
        /// non-table paragraph always returns false.
        /// </summary>
        private static bool ParagraphsAreInAList(ParagraphIQ paragraph1, ParagraphIQ paragraph2)
        {
            if (paragraph1 == null || paragraph2 == null)
            {
                return false;
            }
            if (paragraph1.NumberingPattern && paragraph2.NumberingPattern)
            {
                if (paragraph1.InsideTable && paragraph2.InsideTable)
                {
                    if (ParagraphHasOnlyOneSentence(paragraph1) && ParagraphHasOnlyOneSentence(paragraph2) && !ParagraphIsCentered(paragraph1) && !ParagraphIsCentered(paragraph2))
                    {
                        return true;
                    }
                }
                else if (!paragraph1.InsideTable && !paragraph2.InsideTable)
                {
                    if (ParagraphHasOnlyOneSentence(paragraph1) && ParagraphHasOnlyOneSentence(paragraph2) && !ParagraphIsCentered(paragraph1) && !ParagraphIsCentered(paragraph2))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private static bool ParagraphIsNullOrEmpty(ParagraphIQ paragraph)
        {
            return paragraph == null || string.IsNullOrEmpty(paragraph.Text.Trim());
        }

        private static bool ParagraphIsCentered(ParagraphIQ paragraph)
        {
            return paragraph.Justification == eJustfication.Center;
        }

        /// <summary>
        /// Two sentences still count as one when the second starts with the paragraph-end
        /// character, which happens when only the paragraph mark was split off.
        /// </summary>
        private static bool ParagraphHasOnlyOneSentence(ParagraphIQ paragraph)
        {
            if (paragraph.Sentences.Count == 1)
            {
                return true;
            }
            if (paragraph.Sentences.Count == 2)
            {
                if (paragraph.Sentences[1].TextAll.StartsWith(DocumentIQ.PARAGRAPH_END.ToString(CultureInfo.InvariantCulture)))
                {
                    return true;
                }
            }
            return false;
        }

        private static bool IsOpeningBracket(WordIQ word)
        {
            // Only the first character is examined, against four opening characters.
            return word.WordType == eWordType.Punctuation && (word.CharactersList[0].Character == '(' || word.CharactersList[0].Character == '[' || word.CharactersList[0].Character == '{' || word.CharactersList[0].Character == '<');
        }
        /// <summary>
        /// Rejects a number in column index 1 when the first cell of the same row starts with
        /// "total". In a row "Total | 1,250" the "1,250" loses its numbering flag.
        /// </summary>
        private static bool PatternIsANumberInSecondCellOfATable(List<WordIQ> pattern)
        {
            if (pattern == null || pattern.Count == 0)
            {
                return false;
            }
            if (PatternIsANumberInATable(pattern))
            {
                ParagraphIQ paragraph = pattern[0].Sentence.Paragraph;
                if (ParagraphIsInSecondCellOfTable(paragraph))
                {
                    return TextInFirstCellOfTableStartsWithTotal(paragraph);
                }
            }
            return false;
        }

        private static bool TextInFirstCellOfTableStartsWithTotal(ParagraphIQ paragraphFromSecondCell)
        {
            ParagraphIQ paragraphFromFirstCell = GetFirstNonEmptyParagraphOfFirstCellOfTable(paragraphFromSecondCell);
            // The lower-cased text is tested as a prefix, so "Totals" and "TOTAL DUE" match as
            // well.
            return paragraphFromFirstCell != null && paragraphFromFirstCell.Text.ToLower().StartsWith("total");
        }

        /// <summary>
        /// Works in two steps. It first walks back out of the second cell to the paragraph just
        /// before it, then walks back inside that cell to its earliest non-empty paragraph.
        /// </summary>
        private static ParagraphIQ GetFirstNonEmptyParagraphOfFirstCellOfTable(ParagraphIQ paragraphFromSecondCell)
        {
            ParagraphIQ lastParagraphFromFirstCell = GetLastParagraphFromFirstCell(paragraphFromSecondCell);
            ParagraphIQ firstNonEmptyParagraphFromFirstCell = GetFirstNonEmptyParagraphFromFirstCell(lastParagraphFromFirstCell);
            return firstNonEmptyParagraphFromFirstCell;
        }

        /// <summary>
        /// Walks PreviousParagraph while row, column and table id stay the same. It returns the
        /// first paragraph outside the cell, which can be null or a paragraph outside any table.
        /// </summary>
        private static ParagraphIQ GetLastParagraphFromFirstCell(ParagraphIQ paragraphFromSecondCell)
        {
            ParagraphIQ paragraphOrNextParagraph = paragraphFromSecondCell;
            ParagraphIQ paragraph = paragraphFromSecondCell;
            while (paragraphOrNextParagraph != null && paragraphOrNextParagraph.InsideTable && paragraph.InsideTable)
            {
                // Each candidate is compared with the last paragraph known to be in the cell, so
                // the walk stops at the first change of cell.
                if (paragraph.TableCell.Row != paragraphOrNextParagraph.TableCell.Row || paragraph.TableCell.Column != paragraphOrNextParagraph.TableCell.Column || paragraph.TableCell.TableId != paragraphOrNextParagraph.TableCell.TableId)
                {
                    break;
                }
                paragraph = paragraphOrNextParagraph;
                paragraphOrNextParagraph = paragraphOrNextParagraph.PreviousParagraph;
            }
            return paragraphOrNextParagraph;
        }

        /// <summary>
        /// Returns the earliest non-empty paragraph of the given paragraph's cell by walking back
        /// and remembering each non-empty paragraph. If every paragraph is empty, the input is
        /// returned. A null input returns null, and a paragraph outside any table is returned
        /// unchanged.
        /// </summary>
        private static ParagraphIQ GetFirstNonEmptyParagraphFromFirstCell(ParagraphIQ paragraphFromFirstCell)
        {
            ParagraphIQ paragraphOrNextParagraph = paragraphFromFirstCell;
            ParagraphIQ paragraph = paragraphFromFirstCell;
            if (paragraph != null)
            {
                if (paragraph.InsideTable)
                {
                    while (paragraph != null && paragraph.InsideTable && paragraphOrNextParagraph.InsideTable)
                    {
                        if (paragraphOrNextParagraph.TableCell.Row != paragraph.TableCell.Row || paragraphOrNextParagraph.TableCell.Column != paragraph.TableCell.Column || paragraphOrNextParagraph.TableCell.TableId != paragraph.TableCell.TableId)
                        {
                            break;
                        }
                        if (!string.IsNullOrEmpty(paragraph.Text.Trim()))
                        {
                            paragraphOrNextParagraph = paragraph;
                        }
                        paragraph = paragraph.PreviousParagraph;
                    }   
                }
            }
            return paragraphOrNextParagraph;
        }

        private static bool ParagraphIsInSecondCellOfTable(ParagraphIQ paragraph)
        {
            // Tests only column index 1 and never checks InsideTable, so callers check that first.
            return paragraph.TableCell.Column == 1;
        }

        /// <summary>
        /// Rejects a numeric run in column index 2 or higher whose cell holds exactly one non-empty
        /// paragraph from this point on, such as a lone "250" in a price column.
        /// </summary>
        private static bool PatternIsANumberInThirdOrHigherCellOfATable(List<WordIQ> pattern)
        {
            if (pattern == null || pattern.Count == 0)
            {
                return false;
            }
            if (PatternIsANumberInATable(pattern))
            {
                ParagraphIQ paragraph = pattern[0].Sentence.Paragraph;
                if (ParagraphInThirdOrHigherColumn(paragraph) && TableCellHasOnlyOneNonEmptyParagraph(paragraph))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// At least one word of the run must be Numeric, and only the first word's paragraph
        /// decides whether the run is in a table.
        /// </summary>
        private static bool PatternIsANumberInATable(List<WordIQ> pattern)
        {
            if (pattern == null || pattern.Count == 0)
            {
                return false;
            }

            bool atLeastOneCharacterNumeric = false;
            foreach (WordIQ word in pattern)
            {
                if (word.Numeric)
                {
                    atLeastOneCharacterNumeric = true;
                    break;
                }
            }
            if (atLeastOneCharacterNumeric)
            {
                ParagraphIQ paragraph = pattern[0].Sentence.Paragraph;
                return paragraph.InsideTable;
            }
            return false;
        }

        private static bool ParagraphInThirdOrHigherColumn(ParagraphIQ paragraph)
        {
            return paragraph.TableCell.Column >= 2;
        }

        /// <summary>
        /// Counts non-empty paragraphs from this paragraph forward while the row, column and table
        /// id stay the same. It stops once the count reaches two, so earlier paragraphs of the same
        /// cell are never counted.
        /// </summary>
        private static bool TableCellHasOnlyOneNonEmptyParagraph(ParagraphIQ paragraph)
        {
            ParagraphIQ paragraphStart = paragraph;
            ParagraphIQ paragraphOrNextParagraph = paragraph;
            int nonEmptyParagraphsInCell = 0;
            while (paragraphStart != null && paragraphStart.InsideTable && paragraphOrNextParagraph.InsideTable)
            {
                if (paragraphOrNextParagraph.TableCell.Row != paragraphStart.TableCell.Row || paragraphOrNextParagraph.TableCell.Column != paragraphStart.TableCell.Column || paragraphOrNextParagraph.TableCell.TableId != paragraphStart.TableCell.TableId)
                {
                    break;
                }
                paragraphOrNextParagraph = paragraphStart;
                paragraphStart = paragraphStart.NextParagraph;
                if (!string.IsNullOrEmpty(paragraphOrNextParagraph.Text.Trim()))
                {
                    nonEmptyParagraphsInCell++;
                }
                if (nonEmptyParagraphsInCell > 1)
                {
                    break;
                }
            }
            return nonEmptyParagraphsInCell == 1;
        }

        /// <summary>
        /// Matches a ratio: the last word of the run is numeric, the next non-space word is "to" or
        /// ":", and the non-space word after that is numeric, as in "3 to 1" or "2 : 1".
        /// </summary>
        private static bool PatternIsARatio(List<WordIQ> pattern)
        {
            if (pattern == null || pattern.Count == 0)
            {
                return false;
            }
            WordIQ lastWordIQInPattern = pattern[pattern.Count - 1];
            if (lastWordIQInPattern.Numeric)
            {
                WordIQ nextWordThatIsNotASpace = GetNextWordThatIsNotASpace(lastWordIQInPattern);
                if (nextWordThatIsNotASpace != null)
                {
                    if (nextWordThatIsNotASpace.TextNormalized == "to" || nextWordThatIsNotASpace.TextNormalized == ":")
                    {
                        WordIQ nextNextWordThatIsNotASpace = GetNextWordThatIsNotASpace(nextWordThatIsNotASpace);
                        return nextNextWordThatIsNotASpace != null && nextNextWordThatIsNotASpace.Numeric;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Skips only Space-type words along NextWord and returns null when the words run out.
        /// </summary>
        private static WordIQ GetNextWordThatIsNotASpace(WordIQ lastWord)
        {
            WordIQ wordNext = lastWord.NextWord;
            while (wordNext != null && wordNext.WordType == eWordType.Space)
            {
                wordNext = wordNext.NextWord;
            }
            return wordNext;
        }

        /// <summary>
        /// Tests the nearest earlier non-empty, unflagged paragraph for a heading. The paragraph
        /// itself is tested when no such paragraph exists.
        /// </summary>
        public static bool ParagraphFollowsAParagraphWithHeading(ParagraphIQ paragraph)
        {
            ParagraphIQ precedingFirstParagraphThatIsNotNumbering = GetPrecedingFirstNonEmptyNonNumberingParagraph(paragraph);
            if (precedingFirstParagraphThatIsNotNumbering != null)
            {
                if (!precedingFirstParagraphThatIsNotNumbering.NumberingPattern)
                {
                    return ParagraphIsAHeadingParagraphForTypedLists(precedingFirstParagraphThatIsNotNumbering);
                }
                return ParagraphIsAHeadingParagraphForTypedLists(paragraph);
            }
            return ParagraphIsAHeadingParagraphForTypedLists(paragraph);
        }

        /// <summary>
        /// Walks back past paragraphs that are whitespace-only or flagged NumberingPattern. It
        /// returns the first one that is neither, or null at the start of the document.
        /// </summary>
        private static ParagraphIQ GetPrecedingFirstNonEmptyNonNumberingParagraph(ParagraphIQ paragraph)
        {
            ParagraphIQ previousParagraph = paragraph.PreviousParagraph;
            while (previousParagraph != null && (string.IsNullOrEmpty(previousParagraph.Text.Trim()) || previousParagraph.NumberingPattern))
            {
                if (!previousParagraph.NumberingPattern && !string.IsNullOrEmpty(previousParagraph.Text.Trim()))
                {
                    break;
                }
                previousParagraph = previousParagraph.PreviousParagraph;
            }
            return previousParagraph;
        }

        /// <summary>
        /// A null paragraph, or one without a first sentence, is never a heading.
        /// </summary>
        private static bool ParagraphIsAHeadingParagraphForTypedLists(ParagraphIQ paragraph)
        {
            if (paragraph == null)
            {
                return false;
            }
            SentenceIQ sentenceFirst = paragraph.FirstSentence;
            if (sentenceFirst != null) //the beginning or of a sentence
            {
                if (ParagraphIsAPreDefinedHeading(paragraph))
                {
                    return true;
                }
            }
            return false;
        }

        private static bool ParagraphIsAPreDefinedHeading(ParagraphIQ paragraph)
        {
            if (paragraph != null)
            {
                // Triggers come from the global setting as comma-separated text, with
                // HeadingTriggers as the fallback when the setting is null or empty. Blank entries
                // are dropped and each trigger is trimmed.
                string headingTriggers = DataObjectIQ.GetGlobalSettingParameter_String(eGlobalSettingsParameters.SchedulesEtc_Titles);
                if (string.IsNullOrEmpty(headingTriggers))
                {
                    headingTriggers = HeadingTriggers;
                }
                var headingTriggerList = headingTriggers.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var headingTrigger in headingTriggerList)
                {
                    // Only the paragraph text is lower-cased before matching, so a trigger matches
                    // only when it is written in lower case.
                    if (ParagraphIsAHeadingParagraphForTypedLists(headingTrigger.Trim(), paragraph))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Matches either when the trimmed lower-cased text starts with the trigger, or when the
        /// first "list" comes before the first "of" and that comes before the first trigger. With
        /// trigger "schedule", "a list of schedules" has "list" at 2, "of" at 7 and "schedule" at
        /// 10, so it matches.
        /// </summary>
        private static bool ParagraphIsAHeadingParagraphForTypedLists(string headingTrigger, ParagraphIQ paragraph)
        {
            if (paragraph.Text.Trim().ToLower().StartsWith(headingTrigger))
            {
                return true;
            }
            // The three tests are substring matches, so "of" can also be found inside a longer
            // word such as "office".
            if (paragraph.Text.ToLower().Contains(headingTrigger) && paragraph.Text.ToLower().Contains("list") && paragraph.Text.ToLower().Contains("of")) //SCHEDULE A  LIST OF HARM, SC 
            {
                var indexOfScheduleName = paragraph.Text.ToLower().IndexOf(headingTrigger, StringComparison.Ordinal);
                var indexOfList = paragraph.Text.ToLower().IndexOf("list", StringComparison.Ordinal);
                var indexOfOf = paragraph.Text.ToLower().IndexOf("of", StringComparison.Ordinal);
                if (indexOfList < indexOfOf && indexOfOf < indexOfScheduleName)
                {
                    return true;
                }
            }
            return false;
        }

        //ie. 185934
        private static bool PatternIsInTheMainStory(List<WordIQ> pattern)
        {
            if (pattern == null || pattern.Count == 0)
            {
                return false;
            }
            WordIQ wordIQFrist = pattern[0];
            // Only the story of the first word's sentence is checked.
            return wordIQFrist.Sentence.Position.StoryType == StoryType.Main;
        }

        //ie. (c) - to Communications
        private static bool WordThatFollowPatternIsAnExcludedOne(List<WordIQ> pattern)
        {
            if (pattern == null || pattern.Count == 0)
            {
                return false;
            }
            // Exactly one whitespace-only word must follow the run. The word after it is then
            // looked up by normalized text in ParagraphExclusionsOfFollowingWords, and a run with
            // no space after it returns false.
            WordIQ lastWordIQInPattern = pattern[pattern.Count - 1];
            var wordNext = lastWordIQInPattern.NextWord;
            if (wordNext != null && String.IsNullOrEmpty(wordNext.Text.Trim()))
            {
                wordNext = wordNext.NextWord;
                if (wordNext != null && ParagraphExclusionsOfFollowingWords.Contains(wordNext.TextNormalized))
                {
                    return true;
                }
            }
            return false;
        }

        //ie. 244a
        private static bool FirstWordOfPatternIsAnExcludedOne(List<WordIQ> pattern)
        {
            if (pattern == null || pattern.Count == 0)
            {
                return false;
            }
            WordIQ currentWord = pattern[0];
            // Only the first word's normalized text is looked up in
            // ParagraphExclusionsOfCurrentWords.
            if (currentWord != null && ParagraphExclusionsOfCurrentWords.Contains(currentWord.TextNormalized))
            {
                return true;
            }
            return false;
        }

        //ie. (\xf0\xae)
        private static bool PatternIsAWingdingBullet(List<WordIQ> pattern)
        {
            // Requires exactly three words: punctuation, a bullet symbol word and punctuation. Any
            // other count returns false at once.
            if (pattern == null || pattern.Count != 3)
            {
                return false;
            }
            if (pattern[0].WordType == eWordType.Punctuation && pattern[2].WordType == eWordType.Punctuation && ItIsAWingdingBullet(pattern[1]))
            {
                return true;
            }
            return false;
        }

        //ie. a.b.
        private static bool PatternIsLetterDotLetterDot(IEnumerable<WordIQ> pattern)
        {
            if (pattern == null)
            {
                return false;
            }
            // The characters of all words are joined, so the test ignores word boundaries.
            List<CharacterIQ> fullPattern = new List<CharacterIQ>();
            foreach (WordIQ word in pattern)
            {
                fullPattern.AddRange(word.CharactersList);
            }
            if (fullPattern.Count != 4)
            {
                return false;
            }
            // Matches exactly four characters in the order letter, '.', letter, '.'. "a.b."
            // matches, while "ab.." and "a.b" do not. char.IsLetter also accepts non-ASCII
            // letters.
            if (char.IsLetter(fullPattern[0].Character) && fullPattern[1].Character == '.' && char.IsLetter(fullPattern[2].Character) && fullPattern[3].Character == '.')
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sets every word of the run to the same value. A null run is a no-op.
        /// </summary>
        private static void SetNumberingPattern(IEnumerable<WordIQ> pattern, bool turnOnOrOff)
        {
            if (pattern == null)
            {
                return;
            }
            foreach (WordIQ wordIQ in pattern)
            {
                wordIQ.NumberingPattern = turnOnOrOff;
            }
        }

        private static void SetReferencePattern(IEnumerable<WordIQ> pattern, bool turnOnOrOff)
        {
            if (pattern == null)
            {
                return;
            }
            foreach (WordIQ wordIQ in pattern)
            {
                wordIQ.ReferencePattern = turnOnOrOff;
            }
        }

        /// <summary>
        /// Copies the indent of the first character's paragraph and the first character's font onto
        /// the element. Centered paragraphs get NAME_LIST_TYPED_CENTERED as NumId. When the group's
        /// first word is in the static HashtableNumberingKeyWords, that word's original text is
        /// appended, so a centered "Schedule 1:" gets the constant followed by "Schedule".
        /// Non-centered elements keep their NumId unchanged.
        /// </summary>
        public static void UpdateNumberingElement(NumberingElement numberingElement, GroupWordsIQ groupWordsIQPattern)
        {
            var firstCharacter = numberingElement.FirstWord.CharactersList[0];
            numberingElement.Indent = firstCharacter.Word.Sentence.Paragraph.Indent;
            numberingElement.Font = firstCharacter.Font;
            if (firstCharacter.Word.Sentence.Paragraph.Justification == eJustfication.Center)
            {
                numberingElement.NumId = NumberingFactory.NAME_LIST_TYPED_CENTERED;
                if (HashtableNumberingKeyWords.ContainsKey(groupWordsIQPattern.FirstWord.TextNormalized)) //Make it 'Schedule1:' for ie.
                {
                    numberingElement.NumId += groupWordsIQPattern.FirstWord.Text;
                }
            }
        }
        #endregion
    }
}
