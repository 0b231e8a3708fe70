/*
 * Decides, one added character at a time, whether a word belongs to a reference pattern, for
 * example a numbering keyword, a space and a number, and sets or clears the ReferencePattern flags
 * on that word and its neighbours. DetectIfPartOfReferencePattern first sorts the added character
 * by kind: left-to-right mark, excluded character, space, control, letter or digit, symbol, then
 * punctuation. Within each kind it branches on the word's type and on whether the word is already
 * flagged. It walks back through PreviousParagraphWord and PreviousWord links, looks words up in
 * numbering, reference and linking keyword tables, and uses DocumentIQ.SlideToWord and temporary
 * GroupWordsIQ groups to compare the word with flagged runs to its left. The flags are stored on
 * the WordIQ objects, so each call builds on what earlier calls left, and each call reports two
 * results: the return value and the boolContinueCheck ref parameter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Windows.Threading;
using System.Xml.Serialization;
using Symenex.Logging;
using Symenex.Helpers;

namespace Symenex.IQ.Build.Numbering
{
    public partial class NumberingEngine
    {

        #region NumberingEngine
        /// <summary>
        /// Called after charAdded has been added to wordIQ. Returns true only in branches that
        /// treat the character as carrying a flagged pattern forward, and sets boolContinueCheck to
        /// tell the caller whether to keep checking; branches that set neither return false and
        /// leave boolContinueCheck as passed in. The character-kind branches are tested in order,
        /// so an excluded character is handled by the exclusions branch even if it is also
        /// punctuation. A non-empty symbolCodeHex sends the character to the symbol branch even
        /// when Char.IsSymbol is false for it.
        /// </summary>
        public static bool DetectIfPartOfReferencePattern(WordIQ wordIQ, char charAdded, ref bool boolContinueCheck, Hashtable hashtableNumberingKeyWords, Hashtable hashtableReferenceKeyWords, Dispatcher dispatcher, string symbolCodeHex)
        {

            // Starts false and changes only where a branch sets it, so the early returns that
            // occur before any assignment return false.
            bool returnValue = false;

            WordIQ word = null;

            WordIQ leftWord = null;

            // Replaced with a new list wherever it is used; in the exclusions branch it ends up
            // holding the contiguous flagged run that ends at word.
            List<WordIQ> checkWordsList = new List<WordIQ>();


            word = wordIQ;

            // When wordIQ has no characters, the tests run against the previous word in the
            // paragraph instead; if there is no previous word, word stays the empty wordIQ.
            if (wordIQ.CharactersList.Count == 0)
            {
                if (word.PreviousParagraphWord != null)
                {
                    word = word.PreviousParagraphWord;
                }
            }

            #region LRM

            // A left-to-right mark on a word that is already flagged keeps the pattern going,
            // giving true and continue. A mark on an unflagged word moves on to the later branch
            // tests.
            if (charAdded == DocumentIQ.LEFT_TO_RIGHT_MARK && word.ReferencePattern == true)
            {

                returnValue = true;

                boolContinueCheck = true;

            }
            #endregion
            #region Exclusions list
            else if (NumberingFactory.CharactersExcluded.ContainsKey(charAdded) &&
                     (word.WordType != eWordType.Space || word.PreviousWord == null ||
                     !hashtableNumberingKeyWords.ContainsKey(word.PreviousWord.TextNormalized)))
            {
                // abbreviations made up of single characters, sometimes capitalized sometimes not..mostly initials

                if (word.ReferencePattern == true && charAdded == ';')  // end at
                {
                    // Excluded characters reach this branch unless word is a space whose previous
                    // word is a numbering keyword; that case drops through to the space, control
                    // and later tests. A semicolon added to a flagged word ends the pattern with
                    // both results false and no flag changes.
                    returnValue = false;
                    boolContinueCheck = false;
                }
                else
                {
                    //
                    // if numeric is apart of a definition reference 
                    //
                    if (word.Numeric == true && word.PreviousParagraphWord != null)
                    {
                        //
                        // check to see if there is a section before
                        //
                        if (word.PreviousParagraphWord.WordType == eWordType.Space ||
                             word.PreviousParagraphWord.WordType == eWordType.Control)
                        {
                            // The numeric word must be preceded by a space or control word, which
                            // must in turn be preceded by a content word whose normalized text is
                            // a numbering keyword. When that holds, all three words are flagged
                            // and the method returns at once. For example, keyword, space, then a
                            // number followed by an excluded character flags the keyword, the
                            // space and the number.
                            if (word.PreviousParagraphWord.PreviousParagraphWord != null)
                            {
                                if (word.PreviousParagraphWord.PreviousParagraphWord.WordType == eWordType.Content &&
                                     hashtableNumberingKeyWords.ContainsKey(word.PreviousParagraphWord.PreviousParagraphWord.TextNormalized))
                                {
                                    word.ReferencePattern = true;

                                    word.PreviousParagraphWord.ReferencePattern = true;

                                    word.PreviousParagraphWord.PreviousParagraphWord.ReferencePattern = true;

                                    // "accreditation standards.d "
                                    returnValue = false;

                                    boolContinueCheck = false;

                                    // This early return skips TryMarkSReferencePattern, the run
                                    // checks and TryMarkRuleReferencePattern below, and returns
                                    // false.
                                    return returnValue;

                                }
                            }
                        }
                    }
                    // we do not think we want to do this because we only set a reference at the character level!!!
                    // paragraph level or higher would be more logical
                    if (TryMarkSReferencePattern(word))
                    {
                        // When TryMarkSReferencePattern succeeds, checking stops and the method
                        // returns returnValue, which is still false at this point, so the run
                        // checks below are skipped.
                        boolContinueCheck = false;

                        return returnValue;
                    }

                    // A punctuation character added to a word whose PatternNumbering is exactly
                    // "N" flags the word when the word before it is a flagged space and the word
                    // before that is a flagged numbering keyword. This test follows PreviousWord
                    // links, but the re-flagging below follows PreviousParagraphWord links and
                    // flags the space and keyword again only when those links also lead to a space
                    // or control and a keyword. No result is set here, so control goes on to the
                    // run checks.
                    if (Char.IsPunctuation(charAdded) && word.PatternNumbering == "N"
                         && word.PreviousWord != null && word.PreviousWord.WordType == eWordType.Space && word.PreviousWord.ReferencePattern == true
                         && word.PreviousWord.PreviousWord != null && word.PreviousWord.PreviousWord.WordType == eWordType.Content
                         && word.PreviousWord.PreviousWord.ReferencePattern == true
                         && hashtableNumberingKeyWords.ContainsKey(word.PreviousWord.PreviousWord.TextNormalized))
                    {
                        // number. at the end of the sentence such as a form to be filled out
                        word.ReferencePattern = true;

                        if (word.PreviousParagraphWord != null)
                        {
                            //
                            // check to see if the stuff before this is part of a reference pattern
                            //
                            if (word.PreviousParagraphWord.WordType == eWordType.Space ||
                                 word.PreviousParagraphWord.WordType == eWordType.Control)
                            {
                                if (word.PreviousParagraphWord.PreviousParagraphWord != null)
                                {
                                    if (word.PreviousParagraphWord.PreviousParagraphWord.WordType == eWordType.Content &&
                                         hashtableNumberingKeyWords.ContainsKey(word.PreviousParagraphWord.PreviousParagraphWord.TextNormalized))
                                    {
                                        word.PreviousParagraphWord.ReferencePattern = true;

                                        word.PreviousParagraphWord.PreviousParagraphWord.ReferencePattern = true;
                                    }
                                }
                            }
                        }
                    }

                    // See if this is apart of a definition reference
                    checkWordsList = new List<WordIQ>();

                    // we have to have the trigger word in the left hand side pattern
                    leftWord = word;

                    // Collects the contiguous flagged run that ends at word, inserting at index 0
                    // so the list reads left to right with word last. If word itself is unflagged
                    // the list stays empty. For example, a flagged keyword, a flagged space and a
                    // flagged number give [keyword, space, number].
                    while (leftWord != null && leftWord.ReferencePattern == true)
                    {
                        checkWordsList.Insert(0, leftWord);

                        leftWord = leftWord.PreviousParagraphWord;
                    }

                    if (checkWordsList.Count > 0)
                    {
                        // A count of one means only word is flagged and its left neighbour is not.
                        // Its flag is dropped when any of three tests holds: it is numeric and its
                        // Pattern has no "."; its text is longer than three characters and it is
                        // not a numbering candidate; or it is a non-numeric content word whose
                        // characters are not all the same and whose first character is not a
                        // section character.
                        if (checkWordsList.Count == 1)
                        {
                            //
                            // ?.  Never set Reference Pattern unless there is a Difinition Keyword to the left of the
                            // question mark
                            //
                            if ((word.ReferencePattern == true && word.Numeric == true && word.Pattern.Contains(".") == false)
                                || (word.Text.Length > 3 && word.NumberingCandidate == false)
                                || (word.WordType == eWordType.Content && word.Numeric == false && word.AllCharactersIdentical == false && FirstCharacterIsASectionCharacter(word) == false)
                                )
                            {
                                // Because the run has length one, this loop clears only word and
                                // stops at its unflagged predecessor. Neither result is set, so
                                // the branch returns false with boolContinueCheck unchanged.
                                leftWord = word;

                                while (leftWord != null && leftWord.ReferencePattern == true)
                                {
                                    leftWord.ReferencePattern = false;

                                    leftWord = leftWord.PreviousParagraphWord;
                                }
                            }
                        }
                        else
                        {
                            // The Hashtable is keyed by normalized text, as elsewhere in this method,
                            // so the word's normalized text is looked up. Whatever it matches,
                            // the other three tests must also fail before the run is cleared.
                            if (hashtableNumberingKeyWords.ContainsKey(word.TextNormalized) == false
                                && word.AllCharactersIdentical == false
                                && word.NumberingCandidate == false
                                && word.Numeric == false)
                            {
                                // Clears word and every contiguous flagged word before it through
                                // PreviousParagraphWord. Neither result is set here.
                                leftWord = word;
                                //
                                // turn them off top the beginning
                                //
                                while (leftWord != null && leftWord.ReferencePattern == true)
                                {
                                    leftWord.ReferencePattern = false;

                                    leftWord = leftWord.PreviousParagraphWord;
                                }
                            }
                            else if ((checkWordsList[checkWordsList.Count - 1].Text == "-")
                                || (checkWordsList[checkWordsList.Count - 1].Text == "+"))
                            {
                                // word is the last entry, so Count - 2 is the flagged word just
                                // before it, and the run has at least two entries on this path, so
                                // the index is valid. A trailing "-" or "+" after an uppercase
                                // word unflags every word in the run; for example, for the run
                                // [ABC, -] both entries lose their flags. Either way, both results
                                // become false.
                                if (checkWordsList[checkWordsList.Count - 2].Uppercase == true)
                                {
                                    foreach (WordIQ checkWord in checkWordsList)
                                    {
                                        checkWord.ReferencePattern = false;
                                    }
                                }

                                returnValue = false;

                                boolContinueCheck = false;

                            }
                            else
                            {

                                // Any other run of two or more keeps its flags but stops checking.
                                returnValue = false;

                                boolContinueCheck = false;

                            }
                        }
                    }
                    else
                    {
                        // see if there is a definition keyword to the left that would make this a reference pattern element
                        leftWord = word.PreviousParagraphWord;

                        // word is unflagged, so this looks further left for a flagged word. It
                        // walks back over unflagged spaces, unflagged punctuation and unflagged
                        // content words that are reference linking words, and stops at the first
                        // word that is flagged or is of any other kind.
                        while (leftWord != null && ((leftWord.WordType == eWordType.Content &&
                             Symenex.Helpers.Numbering.HashtableReferenceLinkingWords.ContainsKey(leftWord.TextNormalized))
                             || (leftWord.WordType == eWordType.Space || leftWord.WordType == eWordType.Punctuation)) && leftWord.ReferencePattern == false)
                        {
                            leftWord = leftWord.PreviousParagraphWord;
                        }

                        // Only a flagged stopping point is used; a null, or an unflagged word of
                        // another kind, leaves word as it is.
                        if (leftWord != null && leftWord.ReferencePattern == true)
                        {
                            // The group starts with the flagged word that was found and grows
                            // leftwards. InsertWord at index 0 keeps the words in reading order
                            // while the loop adds every contiguous flagged predecessor.
                            GroupWordsIQ wordsIQ = new GroupWordsIQ(leftWord, eGroupWordsIQType.Other, dispatcher);

                            try
                            {
                                leftWord = leftWord.PreviousParagraphWord;

                                while (leftWord != null && leftWord.ReferencePattern == true)
                                {
                                    wordsIQ.InsertWord(leftWord, 0);

                                    leftWord = leftWord.PreviousParagraphWord;

                                }

                                // This is a suffix test: word joins the pattern only when the
                                // group's PatternNumbering ends with word's own PatternNumbering.
                                // For example, a group pattern ending in "N" matches a word
                                // pattern of "N".
                                if (wordsIQ.PatternNumbering.EndsWith(word.PatternNumbering) == true)
                                {

                                    word.ReferencePattern = true;

                                }
                            }
                            finally
                            {
                                // Dispose is in a finally block so that the group is released even
                                // if building it or comparing patterns throws.
                                if (wordsIQ != null)
                                {
                                    wordsIQ.Dispose();
                                }
                            }

                        }
                    }

                    // TryMarkRuleReferencePattern runs on every path that reaches the end of this
                    // branch, and its result is ignored. No path in the exclusions branch sets
                    // returnValue to true, so the branch always returns false.
                    TryMarkRuleReferencePattern(word);
                }
            }
            #endregion
            #region Space add
            else if ((charAdded == DocumentIQ.SPACE) || (charAdded == DocumentIQ.SPACE_NONBREAKING))
            {

                // For a space or non-breaking space, a flagged content word is tested against
                // keyword, abbreviation and word-shape rules. A flagged punctuation word is tested
                // against the numbering shape to its left, and an unflagged word is handled by its
                // type.
                if (word.ReferencePattern == true)
                {
                    if (word.WordType == eWordType.Content)
                    {
                        string text = word.TextNormalized;


                        // This uses the class-level HashtableNumberingKeyWords rather than the
                        // parameter. A flagged keyword followed by a space keeps the pattern open,
                        // with true and continue.
                        if (HashtableNumberingKeyWords.ContainsKey(text) == true)
                        {
                            returnValue = true;

                            boolContinueCheck = true;

                            // there needs to be a test if the keyword is preceded by ( since these are references to external documents
                            // which would have been modified out.
                            if ((word.PreviousParagraphWord != null) &&
                                (IsOpeningBracket(word.PreviousParagraphWord) == true))
                            {
                                // When the keyword follows an opening bracket, the bracket loses
                                // its flag, and SlideToWord is called from word to find the
                                // neighbouring content word.
                                word.PreviousParagraphWord.ReferencePattern = false;

                                WordIQ wordIQKeyWord = DocumentIQ.SlideToWord(word, new List<WordIQ>(), eWordType.Content, 1, false);

                                //
                                // see if the next word is also a keyword and if so turn that and the whole pattern off to the beginning
                                //
                                if (wordIQKeyWord != null)
                                {
                                    // If that content word is also a keyword in the same paragraph
                                    // and sentence, flags are cleared from it forward through
                                    // NextWord until an unflagged word is reached. Both results
                                    // then become false, overriding the true set above; otherwise
                                    // the true results stand.
                                    if (hashtableNumberingKeyWords.ContainsKey(wordIQKeyWord.TextNormalized) == true)
                                    {
                                        if ((wordIQKeyWord.Position.ParagraphIndex == word.Position.ParagraphIndex) &&
                                            (wordIQKeyWord.Position.SentenceIndex == word.Position.SentenceIndex))
                                        {
                                            leftWord = wordIQKeyWord;

                                            while ((leftWord != null) && (leftWord.ReferencePattern == true))
                                            {
                                                leftWord.ReferencePattern = false;

                                                leftWord = leftWord.NextWord;
                                            }

                                            returnValue = false;

                                            boolContinueCheck = false;
                                        }
                                    }
                                }
                            }
                        }
                        else if (DocumentIQ.Abbreviations.ContainsKey(text) == true)
                        {
                            // A known abbreviation loses its own flag; the flags on the words
                            // before it are not touched.
                            word.ReferencePattern = false;

                            returnValue = false;

                            boolContinueCheck = false;

                        }
                        else if ((text.Length > 3) && 
                            (IsPartOfSectionReference(word) == false) &&
                            (Char.IsSymbol(word.CharactersList[0].Character) == false) &&
                            (((CheckIfRomanCandidate(text) == false) && (word.Numeric == false)
                            && (word.PatternNumbering.ToLower() != "na") 
                            && (word.PatternNumbering.ToLower() != "an")
                            && (word.PatternNumbering.ToLower() != "n-n")
                            && (word.PatternNumbering.ToLower() != "na-n"))
                            || ((word.PatternNumbering.ToLower() == "na-na")
                            || (word.PatternNumbering.ToLower() == "n-na"))))
                        {
                            // Reached for text longer than three characters that is not part of a
                            // section reference and does not start with a symbol, when either of
                            // two things holds. Either it is not a Roman-numeral candidate, not
                            // numeric, and its lowercased PatternNumbering is none of na, an, n-n
                            // and na-n; or its PatternNumbering is na-na or n-na. Because of
                            // ToLower, "NA-N" is compared as "na-n".
                            returnValue = false;

                            boolContinueCheck = false;

                            // Clearing starts at the previous paragraph word and then follows
                            // PreviousWord links, so word itself keeps its flag while the flagged
                            // words before it are cleared.
                            leftWord = word.PreviousParagraphWord;

                            while ((leftWord != null) && (leftWord.ReferencePattern == true))
                            {
                                leftWord.ReferencePattern = false;

                                leftWord = leftWord.PreviousWord;
                            }
                        }
                        else if ((text.Length <= 3 && text.Length > 1
                                    && (word.Capitalized == true || word.CapitalizedMixed == true))
                                    || (String.CompareOrdinal(text, "the") == 0) || (String.CompareOrdinal(text, "and") == 0)
                                    || (String.CompareOrdinal(text, "or") == 0) || (String.CompareOrdinal(text, "if") == 0)
                                    || (String.CompareOrdinal(text, "to") == 0) || (String.CompareOrdinal(text, "on") == 0) || (String.CompareOrdinal(text, "of") == 0)
                                    || ((text.Length <= 3) && (word.PreviousParagraphWord != null)
                                    && (IsOpeningBracket(word.PreviousParagraphWord) == true)))
                        {
                            // Short capitalized words of two or three characters, the listed
                            // function words, and words of up to three characters that follow an
                            // opening bracket all end the pattern. As in the branch above, the
                            // flags to the left are cleared and word keeps its own.
                            returnValue = false;

                            boolContinueCheck = false;

                            leftWord = word.PreviousParagraphWord;

                            while ((leftWord != null) && (leftWord.ReferencePattern == true))
                            {
                                leftWord.ReferencePattern = false;

                                leftWord = leftWord.PreviousWord;
                            }
                        }
                    }
                    else if (word.WordType == eWordType.Punctuation)
                    {
                        // For a flagged punctuation word, SlideToWord looks for a space word
                        // starting from word and fills checkWordsList, which
                        // WordIQ.IsNumberingCandidate then tests.
                        leftWord = word.PreviousParagraphWord;

                        checkWordsList = new List<WordIQ>();

                        WordIQ wordIQLeft = DocumentIQ.SlideToWord(word, checkWordsList, eWordType.Space, 1, false);

                        //
                        // check to see if the string to the left of the space is a numbering candidate..
                        // if not the whole thing is not valid as a reference pattter so turn it off
                        // check to see if this was not preceeced by a Definition keyword, again if not turn it off
                        //
                        if (wordIQLeft == null 
                            || (WordIQ.IsNumberingCandidate(checkWordsList) == false)
                            || ((wordIQLeft.PreviousWord != null) && (!hashtableNumberingKeyWords.ContainsKey(wordIQLeft.PreviousWord.TextNormalized))
                                        && (WordIQ.IsNumberingCandidate(checkWordsList) == false)))
                        {
                            // When no space word is found or the collected words are not a
                            // numbering candidate, word and every contiguous flagged word before
                            // it through PreviousWord are cleared.
                            leftWord = word;

                            while ((leftWord != null) && (leftWord.ReferencePattern == true))
                            {
                                leftWord.ReferencePattern = false;

                                leftWord = leftWord.PreviousWord;
                            }
                        }
                        else if (leftWord != null)
                        {
                            // A flagged "-" or "+" whose previous paragraph word is an uppercase
                            // content word clears the same run, from word leftwards.
                            if ((word.Text == "-") || (word.Text == "+"))
                            {
                                if ((leftWord.WordType == eWordType.Content) && (leftWord.Uppercase == true))
                                {
                                    leftWord = word;

                                    while ((leftWord != null) && (leftWord.ReferencePattern == true))
                                    {
                                        leftWord.ReferencePattern = false;

                                        leftWord = leftWord.PreviousWord;
                                    }

                                }
                            }

                        }

                        // Whatever happened above, a flagged punctuation word followed by a space
                        // stops checking and returns false.
                        returnValue = false;

                        boolContinueCheck = false;

                    }
                }
                else
                {
                    // For an unflagged word, a space after a content word flags that content word
                    // and stops. A space with no content word before it keeps checking.
                    if (word.WordType == eWordType.Space)
                    {
                        if ((word.PreviousParagraphWord != null) && (word.PreviousParagraphWord.WordType == eWordType.Content))
                        {
                            word.PreviousParagraphWord.ReferencePattern = true;

                            returnValue = false;

                            boolContinueCheck = false;
                        }
                        else
                        {
                            returnValue = false;

                            boolContinueCheck = true;
                        }
                    }
                    else if (word.WordType == eWordType.Control || word.WordType == eWordType.FieldCode || word.WordType == eWordType.TCCode)
                    {
                        // Control, field code and TC code words set no flags here, and checking
                        // continues.
                        returnValue = false;

                        boolContinueCheck = true;
                    }
                    else if (word.WordType == eWordType.Content)
                    {
                        // For an unflagged content word, the rule-based marker is tried first.
                        // Success only sets continue, and returnValue stays false.
                        if (TryMarkRuleReferencePattern(word) == true)
                        {
                            boolContinueCheck = true;
                        }
                        else
                        {
                            if (word.Numeric == false)
                            {
                                // The next two tests split non-numeric words longer than one
                                // character that are capitalized, mixed-capitalized or uppercase.
                                // One that is not a keyword stops at once with false; one that is
                                // a keyword is flagged and returns true. Lowercase words and
                                // single-character words pass both tests.
                                if ((word.Capitalized == true || word.CapitalizedMixed == true || word.Uppercase == true)
                                    && (word.Text.Length > 1 && !hashtableNumberingKeyWords.ContainsKey(word.TextNormalized)))
                                {
                                    returnValue = false;

                                    boolContinueCheck = false;

                                    return returnValue;
                                }
                            }

                            if (word.Numeric == false)
                            {
                                if ((word.Capitalized == true || word.CapitalizedMixed == true || word.Uppercase == true)
                                    && (word.Text.Length > 1 && hashtableNumberingKeyWords.ContainsKey(word.TextNormalized)))
                                {
                                    word.ReferencePattern = true;

                                    returnValue = true;

                                    boolContinueCheck = true;

                                    return returnValue;
                                }

                            }


                            // A number whose previous word is a space, and whose word before that
                            // is a keyword, is found through PreviousWord links. All three are
                            // flagged and checking continues, while returnValue stays false.
                            if ((word.Numeric == true)
                                && (word.PreviousWord != null) && (word.PreviousWord.WordType == eWordType.Space)
                                && (word.PreviousWord.PreviousWord != null) && (hashtableNumberingKeyWords.ContainsKey(word.PreviousWord.PreviousWord.TextNormalized)))
                            {
                                word.ReferencePattern = true;

                                word.PreviousWord.ReferencePattern = true;

                                word.PreviousWord.PreviousWord.ReferencePattern = true;

                                boolContinueCheck = true;
                            }
                            else if (TryMarkSReferencePattern(word))
                            {
                                boolContinueCheck = true;
                            }
                            else if ((!Symenex.Helpers.Numbering.HashtableReferenceLinkingWords.ContainsKey(word.TextNormalized))
                                && (WordIQ.CheckIfAllCharactersIdentical(word.Text) == true))
                            {
                                // A word made of one repeated character that is not a linking word
                                // is compared with the flagged group to its left. The group is
                                // found with the same leftward walk as in the exclusions branch.
                                leftWord = word.PreviousParagraphWord;

                                while (leftWord != null && ((leftWord.WordType == eWordType.Content &&
                                    Symenex.Helpers.Numbering.HashtableReferenceLinkingWords.ContainsKey(leftWord.TextNormalized))
                                        || (leftWord.WordType == eWordType.Space || leftWord.WordType == eWordType.Punctuation)) && leftWord.ReferencePattern == false)
                                {

                                    leftWord = leftWord.PreviousParagraphWord;
                                }

                                if (leftWord != null && leftWord.ReferencePattern == true)
                                {
                                    GroupWordsIQ wordsIQ = new GroupWordsIQ(leftWord, eGroupWordsIQType.Other, dispatcher);

                                    try
                                    {
                                        leftWord = leftWord.PreviousParagraphWord;

                                        while (leftWord != null && leftWord.ReferencePattern == true)
                                        {
                                            wordsIQ.InsertWord(leftWord, 0);

                                            leftWord = leftWord.PreviousParagraphWord;

                                        }

                                        // Unlike the suffix test in the exclusions branch, this
                                        // accepts word's PatternNumbering appearing anywhere in
                                        // the group's PatternNumbering. It also accepts the case
                                        // where the group's lowercased, trimmed text is itself a
                                        // keyword.
                                        if (wordsIQ.PatternNumbering.Contains(word.PatternNumbering) || hashtableNumberingKeyWords.ContainsKey(wordsIQ.Text.ToLower().Trim()))
                                        {
                                            word.ReferencePattern = true;

                                        }
                                    }
                                    finally
                                    {
                                        if (wordsIQ != null)
                                        {
                                            wordsIQ.Dispose();
                                        }
                                    }
                                }

                                // If word is still unflagged after the group check, the result is
                                // false and checking continues.
                                if (word.ReferencePattern == false)
                                {
                                    returnValue = false;

                                    boolContinueCheck = true;
                                }
                            }
                            else if (word.Numeric == true)
                            {
                                // For a numeric word, SlideToWord finds a content word, wordMatch,
                                // and a second slide from wordMatch finds another,
                                // wordDefinedKeywordmatch; both must be in word's paragraph. If
                                // wordMatch is not numeric, word is flagged only when the second
                                // match is numeric, flagged and has the same Pattern as word. If
                                // wordMatch is numeric and flagged, the second match only has to
                                // be flagged. The results are left unset.
                                List<WordIQ> checkWords = new List<WordIQ>();

                                WordIQ wordMatch = DocumentIQ.SlideToWord(word, checkWords, eWordType.Content, 1, false);
                                //
                                // anything preceeded by a Defined Keyword gets set
                                //
                                if (wordMatch != null)
                                {
                                    if (wordMatch.Position.ParagraphIndex == word.Position.ParagraphIndex)
                                    {
                                        WordIQ wordDefinedKeywordmatch = DocumentIQ.SlideToWord(wordMatch, new List<WordIQ>(), eWordType.Content, 1, false);

                                        if (wordMatch.Numeric == false)
                                        {
                                            if (wordDefinedKeywordmatch != null)
                                            {
                                                if ((wordDefinedKeywordmatch.Position.ParagraphIndex == word.Position.ParagraphIndex) &&
                                                    (wordDefinedKeywordmatch.Numeric == true) && (wordDefinedKeywordmatch.ReferencePattern == true)
                                                    && wordDefinedKeywordmatch.Pattern == word.Pattern)
                                                {
                                                    word.ReferencePattern = true;
                                                }
                                            }
                                        }
                                        else if (wordMatch.Numeric == true && wordMatch.ReferencePattern == true)
                                        {
                                            if ((wordDefinedKeywordmatch != null) && (wordDefinedKeywordmatch.Position.ParagraphIndex == word.Position.ParagraphIndex))
                                            {

                                                if (wordDefinedKeywordmatch.ReferencePattern == true)
                                                {
                                                    word.ReferencePattern = true;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else if (word.WordType == eWordType.Punctuation)
                    {
                        // An unflagged punctuation word followed by a space stops checking; any
                        // other word type keeps checking.
                        returnValue = false;

                        boolContinueCheck = false;
                    }
                    else
                    {
                        returnValue = false;

                        boolContinueCheck = true;
                    }

                }

            }
            #endregion
            #region Control add
            else if (char.IsControl(charAdded) == true)
            {
                // For a control character, a flagged word ends the pattern and both results become
                // false.
                if (word.ReferencePattern == true)
                {
                    returnValue = false;

                    boolContinueCheck = false;
                }
                else
                {
                    // This is the same keyword, space-or-control and word triple as in the
                    // exclusions branch, but for any content word rather than only numeric ones.
                    // It flags all three and returns false.
                    if ((word.WordType == eWordType.Content)
                        && (word.PreviousParagraphWord != null))
                    {
                        if ((word.PreviousParagraphWord.WordType == eWordType.Space) ||
                             (word.PreviousParagraphWord.WordType == eWordType.Control))
                        {
                            if (word.PreviousParagraphWord.PreviousParagraphWord != null)
                            {
                                if ((word.PreviousParagraphWord.PreviousParagraphWord.WordType == eWordType.Content) &&
                                     (hashtableNumberingKeyWords.ContainsKey(word.PreviousParagraphWord.PreviousParagraphWord.TextNormalized)))
                                {
                                    word.ReferencePattern = true;

                                    word.PreviousParagraphWord.ReferencePattern = true;

                                    word.PreviousParagraphWord.PreviousParagraphWord.ReferencePattern = true;

                                    returnValue = false;

                                    boolContinueCheck = false;

                                    return returnValue;
                                }
                            }
                        }
                    }

                    // When TryMarkSReferencePattern succeeds, only continue is set.
                    if (TryMarkSReferencePattern(word) == true)
                    {
                        boolContinueCheck = true;
                    }
                    else if (word.WordType == eWordType.Space)
                    {
                        // A space word of more than one character flags the previous content word
                        // when that word is neither capitalized nor mixed-capitalized, then stops;
                        // otherwise checking continues. A single-character space word always keeps
                        // checking.
                        if (word.CharactersList.Count > 1)
                        {
                            if ((word.PreviousParagraphWord != null) && (word.PreviousParagraphWord.WordType == eWordType.Content) &&
                                (word.PreviousParagraphWord.Capitalized == false && word.PreviousParagraphWord.CapitalizedMixed == false))
                            {
                                word.PreviousParagraphWord.ReferencePattern = true;

                                returnValue = false;

                                boolContinueCheck = false;

                            }
                            else
                            {

                                returnValue = false;

                                boolContinueCheck = true;

                            }
                        }
                        else
                        {

                            returnValue = false;

                            boolContinueCheck = true;
                        }
                    }
                    else if (word.WordType == eWordType.Content)
                    {
                        // A keyword followed by a control character keeps checking without being
                        // flagged.
                        if (hashtableNumberingKeyWords.ContainsKey(word.TextNormalized))
                        {
                            returnValue = false;

                            boolContinueCheck = true;

                        }
                        else if (charAdded == DocumentIQ.TAB)
                        {
                            // A tab after a lowercase content word flags that word when it is
                            // shorter than four characters and not in a table cell, or when its
                            // text is a Roman-numeral candidate. Since && binds tighter than ||,
                            // the Roman test does not depend on length or table cell. For example,
                            // "a" followed by a tab outside a table is flagged. The tab ends
                            // checking in every case.
                            if ((word.Capitalized == false) && (word.CapitalizedMixed == false))
                            {
                                //
                                // no controls will follew the first one, so if we are short and not capitalized, then we will assume this is a heading of some kind
                                if (word.Length < 4 && word.Sentence.Paragraph.TableCell == null
                                    || CheckIfRomanCandidate(word.Text))
                                {
                                    word.ReferencePattern = true;
                                }
                            }

                            returnValue = false;

                            boolContinueCheck = false;
                        }
                        else
                        {
                            // Any other control character after an unflagged content word keeps
                            // checking only if the rule-based marker flags the word.
                            if (TryMarkRuleReferencePattern(word) == true)
                            {
                                boolContinueCheck = true;
                            }
                            else
                            {
                                returnValue = false;

                                boolContinueCheck = false;
                            }
                        }
                    }

                    else
                    {
                        returnValue = false;

                        boolContinueCheck = true;
                    }
                }
            }
            #endregion
            #region Letter or Digit add
            else if (Char.IsLetterOrDigit(charAdded) == true)
            {

                // A letter or digit added to a flagged word extends it, with true and continue.
                if (word.ReferencePattern == true)
                {
                    returnValue = true;

                    boolContinueCheck = true;
                }
                else if ((word.WordType != eWordType.Space) && (word.PreviousWord != null)
                    && (word.PreviousWord.ReferencePattern == true) && (word.Pattern != "N/"))
                {
                    // A non-space word joins the pattern when its PreviousWord is flagged, unless
                    // its Pattern is exactly "N/".
                    word.ReferencePattern = true;

                    returnValue = true;

                    boolContinueCheck = true;
                }
                else if ((word.WordType == eWordType.Space) ||
                    (word.WordType == eWordType.Control &&
                     word.PreviousParagraphWord != null && word.PreviousParagraphWord.WordType == eWordType.Content &&
                     (hashtableNumberingKeyWords.ContainsKey(word.PreviousParagraphWord.TextNormalized))))
                {
                    // A space word, or a control word that follows a keyword, waits for more
                    // characters, with false and continue.
                    returnValue = false;

                    boolContinueCheck = true;
                }

                else if ((word.WordType == eWordType.Punctuation)
                    && (NumberingFactory.CharactersExcluded.ContainsKey(word.CharactersList[0].Character) == false))
                {
                    // This handles a punctuation word whose first character is not excluded. If
                    // the content word that SlideToWord finds is in the same paragraph, is not
                    // itself a numbering pattern, and is a keyword in either table, every word
                    // SlideToWord collected is flagged, as long as none of them ends or breaks the
                    // sentence.
                    List<WordIQ> checkWordIQ = new List<WordIQ>();

                    WordIQ wordFound = DocumentIQ.SlideToWord(word, checkWordIQ, eWordType.Content, 1, false);

                    if ((wordFound != null) && (wordFound.Position.ParagraphIndex == word.Position.ParagraphIndex))
                    {
                        if (wordFound.NumberingPattern == false)
                        {

                            if ((hashtableNumberingKeyWords.ContainsKey(wordFound.TextNormalized) == true) || (HashtableReferenceKeyWords.ContainsKey(wordFound.TextNormalized) == true))
                            {
                                if (!OneOfWordsIsEndOrBreakInSentence(checkWordIQ, HashtableSentenceEndingOrBreakingCharacters))
                                {
                                    foreach (WordIQ wordCheck in checkWordIQ)
                                    {
                                        wordCheck.ReferencePattern = true;
                                    }
                                }
                            }
                        }
                    }

                    // The punctuation word itself is flagged and true is returned whether or not
                    // the collected words were flagged.
                    word.ReferencePattern = true;

                    returnValue = true;

                    boolContinueCheck = true;
                }
                else
                {
                    // Any other unflagged word gives false and keeps checking.
                    returnValue = false;

                    boolContinueCheck = true;
                }
            }
            #endregion
            #region Symbol add
            else if ((Char.IsSymbol(charAdded) == true) || (String.IsNullOrEmpty(symbolCodeHex) == false))
            {
                // Symbols, including characters given with a symbol code, keep a flagged word
                // going.
                if (word.ReferencePattern == true)
                {
                    returnValue = true;

                    boolContinueCheck = true;
                }
                else
                {
                    // Here the original wordIQ is tested rather than word. The two differ only
                    // when wordIQ had no characters and word was moved to the previous paragraph
                    // word at the start. A symbol in a space word continues with true; in any
                    // other unflagged word it stops with false.
                    if (wordIQ.WordType == eWordType.Space)
                    {
                        returnValue = true;

                        boolContinueCheck = true;
                    }
                    else
                    {
                        returnValue = false;

                        boolContinueCheck = false;
                    }
                }
            }
            #endregion
            #region Punctuation add
            else if (Char.IsPunctuation(charAdded) == true)
            {
                // Punctuation on a flagged content word runs a chain of tests whose order matters:
                // comma, keyword, abbreviation, long word, short or function word, plural suffix,
                // leading plus sign, closing paired punctuation, and finally a default that keeps
                // the pattern.
                if (word.ReferencePattern == true)
                {
                    if (word.WordType == eWordType.Content)
                    {
                        string wordOriginal = word.TextNormalized;

                        if (charAdded == ',')
                        {
                            // A comma after a flagged word that is not a numbering candidate
                            // removes the word's flag. If the word follows a space and a keyword,
                            // those two are cleared as well. A numbering candidate keeps its flag,
                            // and the comma ends checking either way.
                            if (word.NumberingCandidate == false)
                            {
                                word.ReferencePattern = false;

                                if ((word.PreviousParagraphWord != null) && (word.PreviousParagraphWord.WordType == eWordType.Space) &&
                                    (word.PreviousParagraphWord.PreviousParagraphWord != null) &&
                                    (word.PreviousParagraphWord.PreviousParagraphWord.WordType == eWordType.Content) &&
                                     (HashtableNumberingKeyWords.ContainsKey(word.PreviousParagraphWord.PreviousParagraphWord.TextNormalized)))
                                {
                                    word.PreviousParagraphWord.ReferencePattern = false;

                                    word.PreviousParagraphWord.PreviousParagraphWord.ReferencePattern = false;
                                }

                            }

                            returnValue = false;

                            boolContinueCheck = false;
                        }
                        else if (HashtableNumberingKeyWords.ContainsKey(wordOriginal) == true)
                        {
                            // A flagged keyword followed by punctuation keeps its flag but stops
                            // checking.
                            returnValue = false;

                            boolContinueCheck = false;
                        }
                        else if (DocumentIQ.Abbreviations.ContainsKey(wordOriginal) == true)
                        {
                            word.ReferencePattern = false;

                            returnValue = false;

                            boolContinueCheck = false;
                        }
                        else if ((wordOriginal.Length > 3) &&
                            ((CheckIfRomanCandidate(wordOriginal) == false) && (word.Numeric == false)) &&
                            (IsPartOfSectionReference(word) == false) &&
                            (word.PatternNumbering.ToLower().Contains("a")))
                        {
                            // Text longer than three characters that is not a Roman candidate, not
                            // numeric, not in a section reference, and whose lowercased
                            // PatternNumbering contains "a" ends the pattern. The words before it
                            // are cleared, and word keeps its flag.
                            returnValue = false;

                            boolContinueCheck = false;

                            leftWord = word.PreviousParagraphWord;

                            while ((leftWord != null) && (leftWord.ReferencePattern == true))
                            {
                                leftWord.ReferencePattern = false;

                                leftWord = leftWord.PreviousParagraphWord;
                            }
                        }
                        else if ((wordOriginal.Length <= 3 && wordOriginal.Length > 1
                                    && (word.Capitalized == true || word.CapitalizedMixed == true))
                                    || (String.CompareOrdinal(wordOriginal, "the") == 0) || (String.CompareOrdinal(wordOriginal, "and") == 0)
                                    || (String.CompareOrdinal(wordOriginal, "or") == 0) || (String.CompareOrdinal(wordOriginal, "if") == 0)
                                    || (String.CompareOrdinal(wordOriginal, "to") == 0) || (String.CompareOrdinal(wordOriginal, "on") == 0) || (String.CompareOrdinal(wordOriginal, "of") == 0)
                                    || ((wordOriginal.Length <= 3) && (word.PreviousParagraphWord != null) && (word.PreviousParagraphWord.WordType == eWordType.Punctuation) &&
                                    ((word.PreviousParagraphWord.CharactersList[0].Character == '(' && charAdded != ')')
                                    || (word.PreviousParagraphWord.CharactersList[0].Character == '[' && charAdded != ']')
                                    || (word.PreviousParagraphWord.CharactersList[0].Character == '{' && charAdded != '}')
                                    || (word.PreviousParagraphWord.CharactersList[0].Character == '<' && charAdded != '>')))
                                    || (ItIsAThreeLetterNumericText(wordOriginal) == true))
                        {
                            // The run to the left is cleared for short capitalized words, function
                            // words, three-letter numeric text, and words of up to three
                            // characters that follow an opening bracket which charAdded does not
                            // close. For example, "(", "ab" and then "," matches, because "," is
                            // not ")"; but "(", "ab" and then ")" does not pass the bracket test.
                            returnValue = false;

                            boolContinueCheck = false;


                            leftWord = word.PreviousParagraphWord;

                            while ((leftWord != null) && (leftWord.ReferencePattern == true))
                            {
                                leftWord.ReferencePattern = false;

                                leftWord = leftWord.PreviousParagraphWord;
                            }
                        }
                        else if ((word.PreviousParagraphWord != null) && (word.PreviousParagraphWord.WordType == eWordType.Punctuation) &&
                            (word.PreviousParagraphWord.PreviousParagraphWord != null) &&
                            (word.PreviousParagraphWord.PreviousParagraphWord.WordType == eWordType.Content) &&
                            (DataObjectIQ.GetPlurlalizeService().IsSingular(word.PreviousParagraphWord.PreviousParagraphWord.Text)) &&
                            (DataObjectIQ.GetPlurlalizeService().IsPlural(word.PreviousParagraphWord.PreviousParagraphWord.Text) == false) &&
                            (DataObjectIQ.GetPlurlalizeService().Pluralize(word.PreviousParagraphWord.PreviousParagraphWord.Text).EndsWith(word.Text)))
                        {

                            // This catches a plural suffix written after a noun, as in "form(s)".
                            // The word two back, "form", is singular and not plural, and if the
                            // service pluralizes it to "forms", the result ends with "s", the word
                            // being tested. The whole run, word included, is cleared.
                            returnValue = false;

                            boolContinueCheck = false;

                            leftWord = word;

                            while ((leftWord != null) && (leftWord.ReferencePattern == true))
                            {
                                leftWord.ReferencePattern = false;

                                leftWord = leftWord.PreviousParagraphWord;
                            }


                        }
                        else if (ReferencePatternStartsWithPlusSign(word))
                        {
                            // When ReferencePatternStartsWithPlusSign reports true, the run from
                            // word leftwards is cleared. No result is set, so the method returns
                            // false and leaves boolContinueCheck as passed in.
                            leftWord = word;

                            while ((leftWord != null) && (leftWord.ReferencePattern == true))
                            {
                                leftWord.ReferencePattern = false;

                                leftWord = leftWord.PreviousParagraphWord;
                            }
                        }
                        else if (PairedPunctuationReversed.ContainsKey(charAdded.ToString(System.Globalization.CultureInfo.InvariantCulture)))
                        {
                            // A character listed in PairedPunctuationReversed keeps the pattern
                            // only when word's PreviousWord is punctuation starting with the first
                            // character of the string that the table maps charAdded to. Otherwise
                            // the pattern ends.
                            char reference = PairedPunctuationReversed[charAdded.ToString(System.Globalization.CultureInfo.InvariantCulture)][0];

                            if ((word.PreviousWord != null) && (word.PreviousWord.WordType == eWordType.Punctuation) && (word.PreviousWord.CharactersList[0].Character == reference))
                            {
                                returnValue = true;

                                boolContinueCheck = true;
                            }
                            else
                            {
                                returnValue = false;

                                boolContinueCheck = false;
                            }
                        }
                        else
                        {
                            //
                            // all links to an end phrase will be marked along the way so we should just have the end phrase left which ever it is. .
                            //
                            returnValue = true;

                            boolContinueCheck = true;
                        }
                    }
                    else
                    {

                        // A flagged word that is not content continues with true.
                        returnValue = true;

                        boolContinueCheck = true;
                    }
                }
                else if (word.WordType == eWordType.Content)
                {
                    string wordOriginal = word.TextNormalized;

                    // For an unflagged content word, the rule-based marker, the keyword table and
                    // the Roman-number test are tried in that order.
                    if (TryMarkRuleReferencePattern(word) == true)
                    {
                        word.ReferencePattern = true;

                        returnValue = true;

                        boolContinueCheck = true;
                    }

                    else if (HashtableNumberingKeyWords.ContainsKey(wordOriginal) == true)
                    {
                        returnValue = false;

                        boolContinueCheck = false;
                    }
                    else if (IsRomanNumber(word) == true)
                    {
                        // A Roman number that IsValidRomanNumberReferencePattern rejects sets
                        // nothing, so the method returns false with boolContinueCheck unchanged.
                        if (IsValidRomanNumberReferencePattern(word, charAdded) == true)
                        {
                            word.ReferencePattern = true;

                            returnValue = true;

                            boolContinueCheck = true;
                        }
                    }
                    else
                    {
                        //
                        // Capitalized anything up to 3 letter words followed by a punnctuation are not reference patterns
                        //
                        if (((word.PatternCapitalized.StartsWith("N") == true) && (wordOriginal.Length > 3) &&
                             (word.PreviousParagraphWord != null)) &&
                             ((word.PreviousParagraphWord.WordType == eWordType.Space) ||
                               (word.PreviousParagraphWord.WordType == eWordType.Control)))
                        {
                            // When the word two back is a keyword, the word, the space or control
                            // between them, and the keyword are all flagged, and the method
                            // returns false at once.
                            if ((word.PreviousParagraphWord.PreviousParagraphWord != null) &&
                                    (word.PreviousParagraphWord.PreviousParagraphWord.WordType == eWordType.Content &&
                                     (hashtableNumberingKeyWords.ContainsKey(word.PreviousParagraphWord.PreviousParagraphWord.TextNormalized))))
                            {
                                word.ReferencePattern = true;

                                word.PreviousParagraphWord.ReferencePattern = true;

                                word.PreviousParagraphWord.PreviousParagraphWord.ReferencePattern = true;

                                returnValue = false;

                                boolContinueCheck = false;

                                return returnValue;
                            }
                        }

                        if ((wordOriginal.Length > 3 && CheckIfRomanCandidate(wordOriginal) == false) ||
                            ((wordOriginal.Length <= 3 && wordOriginal.Length > 1
                                    && (word.Capitalized == true || word.CapitalizedMixed == true))
                                    || (String.CompareOrdinal(wordOriginal, "the") == 0) || (String.CompareOrdinal(wordOriginal, "and") == 0)
                                    || (String.CompareOrdinal(wordOriginal, "or") == 0) || (String.CompareOrdinal(wordOriginal, "if") == 0)
                                    || (String.CompareOrdinal(wordOriginal, "to") == 0) || (String.CompareOrdinal(wordOriginal, "on") == 0) || (String.CompareOrdinal(wordOriginal, "of") == 0)
                                    || ((wordOriginal.Length <= 3) && (word.PreviousParagraphWord != null) && (word.PreviousParagraphWord.WordType == eWordType.Punctuation) &&
                                    ((word.PreviousParagraphWord.CharactersList[0].Character == '(' && charAdded != ')')
                                    || (word.PreviousParagraphWord.CharactersList[0].Character == '[' && charAdded != ']')
                                    || (word.PreviousParagraphWord.CharactersList[0].Character == '{' && charAdded != '}')
                                    || (word.PreviousParagraphWord.CharactersList[0].Character == '<' && charAdded != '>')))))
                        {
                            // The long-word test here checks only length and the Roman candidate
                            // test, while the short, function and bracketed word tests match the
                            // flagged branch. Any match stops checking and clears the flagged run
                            // to the left, but not word.
                            returnValue = false;

                            boolContinueCheck = false;

                            leftWord = word.PreviousParagraphWord;

                            while ((leftWord != null) && (leftWord.ReferencePattern == true))
                            {
                                leftWord.ReferencePattern = false;

                                leftWord = leftWord.PreviousParagraphWord;
                            }
                        }
                        else
                        {

                            // Words that got past the test above get the keyword, space-or-control
                            // and word triple check again.
                            if ((word.PreviousParagraphWord != null) && (word.PreviousParagraphWord.WordType == eWordType.Space ||
                                  word.PreviousParagraphWord.WordType == eWordType.Control))
                            {
                                if (word.PreviousParagraphWord.PreviousParagraphWord != null)
                                {
                                    if ((word.PreviousParagraphWord.PreviousParagraphWord.WordType == eWordType.Content) &&
                                         (hashtableNumberingKeyWords.ContainsKey(word.PreviousParagraphWord.PreviousParagraphWord.TextNormalized)))
                                    {
                                        word.ReferencePattern = true;

                                        word.PreviousParagraphWord.ReferencePattern = true;

                                        word.PreviousParagraphWord.PreviousParagraphWord.ReferencePattern = true;

                                        returnValue = false;

                                        boolContinueCheck = false;

                                        return returnValue;
                                    }
                                }
                            }

                            if ((word.PreviousParagraphWord != null) && (word.PreviousParagraphWord.WordType == eWordType.Punctuation) &&
                                (word.PreviousParagraphWord.PreviousParagraphWord != null) &&
                                (word.PreviousParagraphWord.PreviousParagraphWord.WordType == eWordType.Content) &&
                                (DataObjectIQ.GetPlurlalizeService().IsSingular(word.PreviousParagraphWord.PreviousParagraphWord.Text)) &&
                                (DataObjectIQ.GetPlurlalizeService().IsPlural(word.PreviousParagraphWord.PreviousParagraphWord.Text) == false) &&
                                (DataObjectIQ.GetPlurlalizeService().Pluralize(word.PreviousParagraphWord.PreviousParagraphWord.Text).EndsWith(word.Text)))
                            {
                                // A plural suffix after a singular noun, found as in the flagged
                                // branch, stops checking but leaves all flags as they are.
                                returnValue = false;

                                boolContinueCheck = false;

                            }
                            else
                            {
                                // Words whose first character is a pound, euro, yen or dollar
                                // sign, and Wingdings bullets, skip the quick flagging that
                                // follows.
                                if (word.CharactersList[0].Character != DocumentIQ.PUND && word.CharactersList[0].Character != DocumentIQ.EURO && word.CharactersList[0].Character != DocumentIQ.YEN
                                    && word.CharactersList[0].Character != DocumentIQ.USDOLLAR && ItIsAWingdingBullet(word) == false)
                                {
                                    // A one-character word that does not follow a month name and
                                    // is not part of an ampersand phrase is flagged and returns
                                    // true. So is a lowercase word that is the only word in its
                                    // sentence. For example, "b" in "(b)" gets here when ")" is
                                    // added, unless an earlier test or one of these helpers
                                    // rejects it.
                                    if ((word.Text.Length == 1 && IsNumberAfterMonthName(word) == false && IsPartOfPhraseWithAmpersand(word) == false) ||
                                        (word.CapitalizedMixed == false && word.Capitalized == false && word.Sentence.Words.Count == 1))
                                    {
                                        word.ReferencePattern = true;

                                        returnValue = true;

                                        boolContinueCheck = true;

                                        return returnValue;
                                    }
                                }
                                //
                                // the content has already added, so let's look at it to determine if 
                                // it is apart of a definition reference
                                //
                                if (word.Numeric == true)
                                {

                                    // For a match in the same paragraph there are three outcomes.
                                    // A numeric match passes its flag to word only when both have
                                    // the same Pattern. A keyword match flags the whole stretch
                                    // and returns true. Any other match leads to one more slide,
                                    // which is judged like the numeric case. A match in another
                                    // paragraph, or no match, sets nothing.
                                    List<WordIQ> checkWords = new List<WordIQ>();

                                    // gets last content that was there before a continuous set of spaces and punctuation
                                    WordIQ wordMatch = DocumentIQ.SlideToWord(word, checkWords, eWordType.Content, 1, false);
                                    //
                                    // if it is within the same paragraph
                                    //

                                    if (wordMatch != null)
                                    {
                                        if (wordMatch.Position.ParagraphIndex == word.Position.ParagraphIndex)
                                        {
                                            //
                                            // look at the last match to see if it is a keyword or a reference pattern
                                            //
                                            if (wordMatch.Numeric == true)
                                            {
                                                //
                                                // if we are in the same paragraph and it is numeric and we are a reference pattern, then we need
                                                // to check the previous one to determine whther it is a refernec epatter and assume that we are as well
                                                //
                                                if (wordMatch.ReferencePattern == true)
                                                {
                                                    // Same-Pattern equality carries a series forward: if
                                                    // two numbers with the same Pattern are separated by
                                                    // punctuation and the first is already flagged, the
                                                    // second is flagged too.
                                                    if (wordMatch.Pattern == word.Pattern)
                                                    {
                                                        word.ReferencePattern = true;
                                                    }
                                                }

                                                returnValue = false;

                                                boolContinueCheck = false;
                                            }
                                            //
                                            // see if the last match is a defined keyoword
                                            //
                                            else if ((hashtableNumberingKeyWords.ContainsKey(wordMatch.TextNormalized) == true)
                                                    || (HashtableReferenceKeyWords.ContainsKey(wordMatch.TextNormalized) == true))
                                            {
                                                word.ReferencePattern = true;

                                                wordMatch.ReferencePattern = true;

                                                // This is the only place in the method that also
                                                // flags the sentence and the paragraph that contain
                                                // word.
                                                word.Sentence.ReferencePattern = true;

                                                word.Sentence.Paragraph.ReferencePattern = true;


                                                // checkWords holds the words SlideToWord collected
                                                // while sliding from word to the keyword, so those
                                                // words join the pattern as well.
                                                foreach (WordIQ checkWordMatch in checkWords)
                                                {
                                                    checkWordMatch.ReferencePattern = true;
                                                }

                                                returnValue = true;

                                                boolContinueCheck = true;
                                            }
                                            else
                                            {
                                                WordIQ keyword = DocumentIQ.SlideToWord(wordMatch, new List<WordIQ>(), eWordType.Content, 1, false);
                                                //
                                                // let's finally look at whether the word prior to this or the previous numeric is 
                                                // a part of a defined keyword pattern
                                                //
                                                if (keyword != null)
                                                {
                                                    if ((keyword.Position.ParagraphIndex == word.Position.ParagraphIndex)
                                                        && (keyword.Numeric == true))
                                                    {
                                                        if (keyword.ReferencePattern == true)
                                                        {
                                                            if (keyword.Pattern == word.Pattern)
                                                            {
                                                                word.ReferencePattern = true;
                                                            }
                                                        }

                                                        // A second numeric word further left in the same
                                                        // paragraph, flagged and with the same Pattern,
                                                        // flags word. Any numeric result in the same
                                                        // paragraph stops checking; other results leave both
                                                        // results unset.
                                                        returnValue = false;

                                                        boolContinueCheck = false;

                                                    }
                                                }
                                            }

                                        }

                                    }
                                }
                                else
                                {
                                    // Non-numeric words that reach this point stop checking
                                    // without any change to the flags.
                                    returnValue = false;

                                    boolContinueCheck = false;
                                }
                            }
                        }
                    }
                }
                else if (word.ReferencePattern == true)
                {
                    returnValue = true;

                    boolContinueCheck = true;
                }
                else
                {
                    // An unflagged word that is not content keeps checking, with false.
                    returnValue = false;

                    boolContinueCheck = true;
                }
            }
            #endregion

            // Branches without an early return end here, and returnValue is false unless the
            // branch set it.
            return returnValue;
        }
        #endregion
    }
}
