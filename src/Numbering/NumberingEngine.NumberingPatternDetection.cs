/*
 * Decides, one added character at a time, whether the words of a paragraph form a numbering
 * marker, and records the result in each word's NumberingPattern flag. The main detector branches
 * on the kind of character just added and on the type and flags of the current word. It can also
 * look back through PreviousParagraphWord links to flag or clear a run of earlier words. The
 * caller keeps a continue flag that is passed by ref between calls; once it is set false, every
 * later call returns false and changes nothing. A separate check marks words whose normalized text
 * is "s" followed by digits as reference patterns.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;

namespace Symenex.IQ.Build.Numbering
{
    public partial class NumberingEngine
    {
        /// <summary>
        /// Returns true when charAdded is taken as extending a numbering pattern, and sets
        /// boolContinueCheck false when detection for the paragraph should stop. The first test
        /// sends excluded characters to an early stop. The rest is one else-if chain on charAdded:
        /// space or non-breaking space, control character (which includes tab), letter or digit,
        /// symbol, punctuation. A character in none of these categories returns false and leaves
        /// boolContinueCheck unchanged.
        /// </summary>
        public static bool DetectIfPartOfNumberingPattern(WordIQ wordIQ, char charAdded,
         ref bool boolContinueCheck, Hashtable hashtableNumberingKeyWords)
        {
            bool boolReturnValue = false;

            // When an earlier call has already stopped detection, this returns false with no side
            // effects.
            if (boolContinueCheck)
            {
                WordIQ wordToCheck = wordIQ;

                // An empty current word has nothing to judge, so the decision is made on the
                // preceding word in the paragraph instead.
                if (wordIQ.CharactersList.Count == 0 && wordToCheck.PreviousParagraphWord != null)
                {
                    wordToCheck = wordToCheck.PreviousParagraphWord;
                }
                // An excluded character ends detection, with one exception: the word is a space
                // and the word before it is a numbering keyword. In that case control falls
                // through to the category branches below.
                if (NumberingFactory.CharactersExcluded.ContainsKey(charAdded))
                {
                    if (wordToCheck.WordType != eWordType.Space || wordToCheck.PreviousWord == null ||
                        !hashtableNumberingKeyWords.ContainsKey(wordToCheck.PreviousWord.TextNormalized))
                    {
                        // Because && binds tighter than ||, this reads as (flagged and numeric) or
                        // text longer than 3 or (non-numeric content whose characters are not all
                        // identical). For example, "abcd" qualifies on length alone.
                        if ((wordToCheck.NumberingPattern) && wordToCheck.Numeric || wordToCheck.Text.Length > 3 ||
                            wordToCheck.WordType == eWordType.Content && !wordToCheck.Numeric &&
                            !wordToCheck.AllCharactersIdentical)
                        {
                            // Once we hit a meaty piece, we start turning off the numbering pattern flag
                            for (var wordThatNeedsToBeFalse = wordToCheck; wordThatNeedsToBeFalse != null && wordThatNeedsToBeFalse.NumberingPattern;
                                 wordThatNeedsToBeFalse = wordThatNeedsToBeFalse.PreviousParagraphWord)
                            {
                                // The loop stops at the first unflagged word, so only the
                                // contiguous flagged run ending at wordToCheck is cleared.
                                wordThatNeedsToBeFalse.NumberingPattern = false;
                            }
                        }
                        boolReturnValue = false;
                        boolContinueCheck = false;
                        return boolReturnValue;
                    }
                }


                // A space or non-breaking space closes the word, so the flagged word is judged
                // here as a whole.
                if ((charAdded == DocumentIQ.SPACE || charAdded == DocumentIQ.SPACE_NONBREAKING))
                {
                    if (wordToCheck.NumberingPattern)
                    {
                        string textNormalized = wordToCheck.TextNormalized;
                        // Grouping: unbalanced brackets (a '(' with no ')', or more '(' than ')')
                        // or a word of 4 or more characters that is neither a Roman candidate nor
                        // a cardinal or ordinal atom. It also matches a capitalized or
                        // mixed-capital word of 2 or 3 characters, one of the listed short words,
                        // or a word of up to 3 characters directly after an opening bracket. Any
                        // of these clears the whole paragraph's flags.
                        if (wordToCheck.Sentence.Paragraph.CharacterDictionary.ContainsKey('(') &&
                            !wordToCheck.Sentence.Paragraph.CharacterDictionary.ContainsKey(')') ||
                            (wordToCheck.Sentence.Paragraph.CharacterDictionary.ContainsKey('(') &&
                             wordToCheck.Sentence.Paragraph.CharacterDictionary.ContainsKey(')') &&
                             wordToCheck.Sentence.Paragraph.CharacterDictionary['('].Count >
                             wordToCheck.Sentence.Paragraph.CharacterDictionary[')'].Count ||
                             (textNormalized.Length > 3 && !CheckIfRomanCandidate(textNormalized) &&
                              (!NumberingFactory.CardinalAtoms.ContainsKey(textNormalized) &&
                               !NumberingFactory.CardinalNumericAtoms.ContainsKey(textNormalized) &&
                               !NumberingFactory.OrdinalAtoms.ContainsKey(textNormalized))) ||
                             (textNormalized.Length <= 3 && textNormalized.Length > 1 &&
                              (wordToCheck.Capitalized || wordToCheck.CapitalizedMixed) ||
                              (String.CompareOrdinal(textNormalized, "the") == 0 ||
                               String.CompareOrdinal(textNormalized, "and") == 0 ||
                               String.CompareOrdinal(textNormalized, "or") == 0 ||
                               String.CompareOrdinal(textNormalized, "if") == 0 ||
                               String.CompareOrdinal(textNormalized, "to") == 0 ||
                               String.CompareOrdinal(textNormalized, "on") == 0 ||
                               String.CompareOrdinal(textNormalized, "of") == 0 ||
                               (textNormalized.Length <= 3 && 
                               wordToCheck.PreviousParagraphWord != null && 
                               wordToCheck.PreviousParagraphWord.WordType == eWordType.Punctuation && (wordToCheck.PreviousParagraphWord.CharactersList[0].Character == '(' || 
                               wordToCheck.PreviousParagraphWord.CharactersList[0].Character == '[' || 
                               wordToCheck.PreviousParagraphWord.CharactersList[0].Character == '{' || 
                               wordToCheck.PreviousParagraphWord.CharactersList[0].Character == '<'))))))
                        {
                            // We are not allowed to number, so turn this off, if not already
                            for (int i = 0; i < wordToCheck.Sentence.Paragraph.Sentences.Count; i++)
                            {
                                // Every word of every sentence in the paragraph is cleared, not
                                // just the run ending at wordToCheck.
                                SentenceIQ sentenceIQ = wordToCheck.Sentence.Paragraph.Sentences[i];
                                for (int j = 0; j < sentenceIQ.Words.Count; j++)
                                {
                                    sentenceIQ.Words[j].NumberingPattern = false;
                                }
                            }
                            // The paragraph-level flag is cleared too, so the paragraph as a whole
                            // is no longer treated as numbered.
                            wordToCheck.Sentence.Paragraph.NumberingPattern = false;
                        }

                        // This outcome does not depend on the clearing above: a word found in the
                        // cardinal, cardinal numeric or ordinal tables still returns true and
                        // keeps checking.
                        if (NumberingFactory.CardinalAtoms.ContainsKey(textNormalized) ||
                            NumberingFactory.CardinalNumericAtoms.ContainsKey(textNormalized) ||
                            NumberingFactory.OrdinalAtoms.ContainsKey(textNormalized))

                        {
                            boolReturnValue = true;
                            boolContinueCheck = true;
                        }
                        else if (FirstCharacterIsASectionCharacter(wordToCheck))
                        {
                            boolReturnValue = true;
                            boolContinueCheck = true;
                        }
                        else
                        {
                            // Any other flagged word ends detection with false.
                            boolReturnValue = false;
                            boolContinueCheck = false;
                        }
                    }
                    else if (wordToCheck.WordType == eWordType.Space)
                    {
                        // Content right before the space is flagged as the marker, and detection
                        // stops. Without content there, the space is skipped and checking
                        // continues.
                        if (wordToCheck.PreviousParagraphWord != null &&
                            wordToCheck.PreviousParagraphWord.WordType == eWordType.Content)
                        {
                            wordToCheck.PreviousParagraphWord.NumberingPattern = true;
                            boolReturnValue = false;
                            boolContinueCheck = false;
                        }
                        else
                        {
                            boolReturnValue = false;
                            boolContinueCheck = true;
                        }
                    }
                    else if (wordToCheck.WordType == eWordType.Control ||
                             wordToCheck.WordType == eWordType.FieldCode ||
                             wordToCheck.WordType == eWordType.TCCode)
                    {
                        boolReturnValue = false;
                        boolContinueCheck = true;
                    }
                    else if (wordToCheck.WordType == eWordType.Content)
                    {
                        // A capitalized or uppercase word longer than one character that is not a
                        // numbering keyword ends detection. For example, "Hello" stops here.
                        if (wordToCheck.Capitalized || wordToCheck.CapitalizedMixed || wordToCheck.Uppercase)
                        {
                            if (wordToCheck.Text.Length > 1 &&
                                !hashtableNumberingKeyWords.ContainsKey(wordToCheck.TextNormalized))
                            {
                                boolReturnValue = false;
                                boolContinueCheck = false;
                                return boolReturnValue;
                            }
                        }
                        // A capitalized keyword longer than one character is flagged and keeps the
                        // pattern open, so the number that follows can still join it.
                        if (wordToCheck.Capitalized || wordToCheck.CapitalizedMixed || wordToCheck.Uppercase)
                        {
                            if (wordToCheck.Text.Length > 1 &&
                                hashtableNumberingKeyWords.ContainsKey(wordToCheck.TextNormalized))
                            {
                                wordToCheck.NumberingPattern = true;
                                boolReturnValue = true;
                                boolContinueCheck = true;
                                return boolReturnValue;
                            }
                        }
                        // Lowercase content, or single-letter capitalized content, ends detection
                        // without a flag.
                        boolReturnValue = false;
                        boolContinueCheck = false;
                    }
                    else if (wordToCheck.WordType == eWordType.Punctuation)
                    {
                        boolReturnValue = false;
                        boolContinueCheck = false;
                    }
                    else
                    {
                        boolReturnValue = false;
                        boolContinueCheck = true;
                    }
                }

                else if (Char.IsControl(charAdded))
                {
                    if (wordToCheck.NumberingPattern)
                    {
                        boolReturnValue = false;
                        boolContinueCheck = false;
                    }
                    else
                    {
                        // Matches a keyword, then a space or control word, then content, such as a
                        // keyword, a space and "5" followed by a tab. All three words are flagged
                        // and detection stops.
                        if (wordToCheck.WordType == eWordType.Content && wordToCheck.PreviousParagraphWord != null)
                        {
                            if (wordToCheck.PreviousParagraphWord.WordType == eWordType.Space ||
                                wordToCheck.PreviousParagraphWord.WordType == eWordType.Control)
                            {
                                if (wordToCheck.PreviousParagraphWord.PreviousParagraphWord != null &&
                                    wordToCheck.PreviousParagraphWord.PreviousParagraphWord.WordType ==
                                    eWordType.Content &&
                                    hashtableNumberingKeyWords.ContainsKey(
                                        wordToCheck.PreviousParagraphWord.PreviousParagraphWord.TextNormalized))
                                {
                                    wordToCheck.NumberingPattern = true;
                                    wordToCheck.PreviousParagraphWord.NumberingPattern = true;
                                    wordToCheck.PreviousParagraphWord.PreviousParagraphWord.NumberingPattern = true;
                                    boolReturnValue = false;
                                    boolContinueCheck = false;
                                    return boolReturnValue;
                                }
                            }
                        }

                        // A space word of more than one character following non-capitalized
                        // content flags that content as the marker. Any other space is skipped.
                        if (wordToCheck.WordType == eWordType.Space)
                        {
                            if (wordToCheck.CharactersList.Count > 1 && wordToCheck.PreviousParagraphWord != null &&
                                wordToCheck.PreviousParagraphWord.WordType == eWordType.Content &&
                                !wordToCheck.PreviousParagraphWord.Capitalized &&
                                !wordToCheck.PreviousParagraphWord.CapitalizedMixed)
                            {
                                wordToCheck.PreviousParagraphWord.NumberingPattern = true;
                                boolReturnValue = false;
                                boolContinueCheck = false;
                            }
                            else
                            {
                                boolReturnValue = false;
                                boolContinueCheck = true;
                            }
                        }
                        else if (wordToCheck.WordType == eWordType.Content)
                        {
                            // A keyword followed by a control character is left undecided, so the
                            // word after it can still complete the pattern.
                            if (hashtableNumberingKeyWords.ContainsKey(wordToCheck.TextNormalized))
                            {
                                boolReturnValue = false;
                                boolContinueCheck = true;
                            }
                            else if (charAdded == DocumentIQ.TAB)
                            {
                                // Only a tab can flag unkeyed content in this branch. The word
                                // must be a single character or not capitalized.
                                if (wordToCheck.CharactersList.Count == 1 || (!wordToCheck.Capitalized && !wordToCheck.CapitalizedMixed))
                                {
                                    // This reads as (shorter than 4 and outside a table cell) or a
                                    // Roman candidate. For example, "iv" followed by a tab is
                                    // flagged even inside a table cell.
                                    if (wordToCheck.Length < 4 &&
                                        wordToCheck.Sentence.Paragraph.TableCell == null ||
                                        CheckIfRomanCandidate(wordToCheck.Text))
                                    {
                                        wordToCheck.NumberingPattern = true;
                                    }
                                }
                                boolReturnValue = false;
                                boolContinueCheck = false;
                            }
                            else
                            {
                                boolReturnValue = false;
                                boolContinueCheck = false;
                            }
                        }
                        else
                        {
                            // Other word types are skipped and checking continues.
                            boolReturnValue = false;
                            boolContinueCheck = true;
                        }
                    }
                }

                else if (Char.IsLetterOrDigit(charAdded))
                {
                    if (wordToCheck.NumberingPattern)
                    {
                        boolReturnValue = true;
                        boolContinueCheck = true;
                    }
                    else if (wordToCheck.WordType == eWordType.Space ||
                             (wordToCheck.WordType == eWordType.Control &&
                              (wordToCheck.PreviousParagraphWord != null &&
                               wordToCheck.PreviousParagraphWord.WordType == eWordType.Content &&
                               hashtableNumberingKeyWords.ContainsKey(
                                   wordToCheck.PreviousParagraphWord.TextNormalized))))
                    {
                        boolReturnValue = false;
                        boolContinueCheck = true;
                    }
                    else if (wordToCheck.WordType == eWordType.Punctuation)
                    {
                        wordToCheck.NumberingPattern = true;
                        boolReturnValue = true;
                        boolContinueCheck = true;
                    }
                    else
                    {
                        boolReturnValue = false;
                        boolContinueCheck = true;
                    }
                }

                else if (Char.IsSymbol(charAdded))
                {
                    if (wordToCheck.NumberingPattern)
                    {
                        boolReturnValue = true;
                        boolContinueCheck = true;
                    }
                    else
                    {
                        boolReturnValue = true;
                        boolContinueCheck = true;
                    }
                }

                else if (Char.IsPunctuation(charAdded))
                {
                    // A flagged word that appears in WordsExcluded loses its flag, and detection
                    // stops at this punctuation.
                    if (wordToCheck.NumberingPattern)
                    {
                        if (NumberingFactory.WordsExcluded.ContainsKey(wordToCheck.TextNormalized))
                        {
                            wordToCheck.NumberingPattern = false;
                            boolReturnValue = false;
                            boolContinueCheck = false;
                        }
                        else
                        {
                            boolReturnValue = true;
                            boolContinueCheck = true;
                        }
                    }
                    else if (wordToCheck.WordType == eWordType.Content)
                    {
                        if (wordToCheck.PreviousParagraphWord != null)
                        {
                            if (wordToCheck.PreviousParagraphWord.WordType == eWordType.Space ||
                                wordToCheck.PreviousParagraphWord.WordType == eWordType.Control)
                            {
                                // This is the same keyword, separator, content triple as in the
                                // control branch. Here it is flagged when the content is closed by
                                // punctuation.
                                if (wordToCheck.PreviousParagraphWord.PreviousParagraphWord != null &&
                                    wordToCheck.PreviousParagraphWord.PreviousParagraphWord.WordType ==
                                    eWordType.Content &&
                                    hashtableNumberingKeyWords.ContainsKey(
                                        wordToCheck.PreviousParagraphWord.PreviousParagraphWord.TextNormalized))
                                {
                                    wordToCheck.NumberingPattern = true;
                                    wordToCheck.PreviousParagraphWord.NumberingPattern = true;
                                    wordToCheck.PreviousParagraphWord.PreviousParagraphWord.NumberingPattern = true;
                                    boolReturnValue = false;
                                    boolContinueCheck = false;
                                    return boolReturnValue;
                                }
                            }
                        }

                        // Currency-led words are rejected first. Otherwise the word qualifies when
                        // its text is one character long. It also qualifies when it is not
                        // capitalized, is at most 3 long, and is either numeric or the only word
                        // in its sentence. For example, "12" followed by "." or "a" followed by
                        // ")" is flagged.
                        if (wordToCheck.CharactersList[0].Character != DocumentIQ.PUND &&
                            wordToCheck.CharactersList[0].Character != DocumentIQ.EURO &&
                            wordToCheck.CharactersList[0].Character != DocumentIQ.YEN &&
                            wordToCheck.CharactersList[0].Character != DocumentIQ.USDOLLAR &&
                            (wordToCheck.Text.Length == 1 || (!wordToCheck.CapitalizedMixed &&
                                                               !wordToCheck.Capitalized &&
                                                               (wordToCheck.Sentence.Words.Count == 1 ||
                                                                wordToCheck.Numeric) && wordToCheck.Length <= 3)))
                        {
                            wordToCheck.NumberingPattern = true;
                            boolReturnValue = true;
                            boolContinueCheck = true;
                        }
                        else if (IsRomanNumber(wordToCheck))
                        {
                            wordToCheck.NumberingPattern = true;
                            boolReturnValue = true;
                            boolContinueCheck = true;
                        }
                        else
                        {
                            boolReturnValue = false;
                            boolContinueCheck = false;
                        }
                    }
                    else if (wordToCheck.NumberingPattern)
                    {
                        boolReturnValue = true;
                        boolContinueCheck = true;
                    }
                    else
                    {
                        // Punctuation after a non-content, unflagged word triggers a backward
                        // walk. The walk starts at the previous word and continues through the
                        // paragraph while words are flagged.
                        WordIQ wordToCheck1 = wordToCheck.PreviousWord;

                        bool boolFoundNumericMarker = false;
                        bool boolFoundOther = false;

                        for (; wordToCheck1 != null && wordToCheck1.NumberingPattern;
                             wordToCheck1 = wordToCheck1.PreviousParagraphWord)
                        {
                            // Among the content words in the flagged run, keywords are counted.
                            // The walk stops as soon as other content is met.
                            if (wordToCheck1.WordType == eWordType.Content)
                            {
                                if (hashtableNumberingKeyWords.ContainsKey(wordToCheck1.TextNormalized))
                                {
                                    boolFoundNumericMarker = true;
                                }
                                else
                                {
                                    boolFoundOther = true;
                                    break;
                                }
                            }
                        }
                        // A run whose only content is keywords has no number after it, so the
                        // whole run is unflagged. For example, a flagged keyword and space
                        // followed by ":" are cleared.
                        if (boolFoundNumericMarker && !boolFoundOther)
                        {
                            wordToCheck1 = wordToCheck.PreviousWord;
                            for (;
                                 wordToCheck1 != null && wordToCheck1.NumberingPattern;
                                 wordToCheck1 = wordToCheck1.PreviousParagraphWord)
                            {
                                wordToCheck1.NumberingPattern = false;
                            }
                        }

                        // The punctuation itself does not end detection, so later characters are
                        // still examined.
                        boolReturnValue = false;
                        boolContinueCheck = true;
                    }
                }
            }
            return boolReturnValue;
        }

        /// <summary>
        /// Compares only the word's first character with the section character.
        /// </summary>
        private static bool FirstCharacterIsASectionCharacter(WordIQ word)
        {
            bool boolFirstCharacterIsASectionCharacter = false;
            if (word.FirstCharacter.Character == DocumentIQ.SECTION_CHAR)
            {
                boolFirstCharacterIsASectionCharacter = true;
            }

            return (boolFirstCharacterIsASectionCharacter);
        }


        /// <summary>
        /// Returns false for a null word. A match sets ReferencePattern to true. This method never
        /// clears the flag.
        /// </summary>
        public static bool DetectIfPartOfPrimaryReferencePattern(WordIQ wordIQToProcess)
        {

            if (wordIQToProcess == null)
            {
                return false;
            }

            if (IsPrimaryReferencePatternCandidate(wordIQToProcess))
            {
                wordIQToProcess.ReferencePattern = true;
                return true;
            }
            return false;
        }

        private static bool IsPrimaryReferencePatternCandidate(WordIQ wordIQ)
        {

            string strCandidate = wordIQ.TextNormalized;

            // Requires the whole normalized text to be a lowercase "s" followed by one or more
            // digits. For example, "s12" matches, while "s" and "s1a" do not.
            return Regex.IsMatch(strCandidate, @"^s\d+$");
        }
    }

}
