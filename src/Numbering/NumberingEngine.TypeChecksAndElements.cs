/*
 * Decides whether a numbering label follows the previous label of the same style, holds lazily
 * built keyword and punctuation tables, and stores numbering data for each paragraph.
 * CheckSameTypes compares two labels through the NumberingFactory lookup dictionaries and returns
 * true when the pair is not an accepted step. Its ref flag carries a pending restart from one call
 * into the next. The add methods register a paragraph once, subscribe to its OnDispose and
 * Restarted events, and then call ResetNumberingData so the derived caches are dropped.
 * ResetNumberingElement undoes one paragraph's registration and event subscriptions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Symenex.IQ.Build.Numbering
{
    public partial class NumberingEngine
    {
        /// <summary>
        /// Returns true when stringPattern is not an accepted successor of stringPatternPrevious
        /// for the given pattern type, and false when it is. boolForceRestart is read and written:
        /// several branches set it after a step of one, and while it is set the Numeric, Alpha and
        /// Roman branches accept only a restart label. The caller must therefore pass the same
        /// variable across consecutive calls. Labels are read by their last character or looked up
        /// after ToLower, so they are expected to be non-empty.
        /// </summary>
        private static bool CheckSameTypes(eNumberingPatternType numberingPatternType, string stringPatternPrevious, string stringPattern, ref bool boolForceRestart, bool boolOneParagraph, bool boolIgnoreWXYZInListnums)
        {

            // Stays false for any pattern type not listed in a case, such as a flag combination
            // not spelled out below.
            bool retVal = false;

            // Cases match exact flag values, so Alpha with one case flag and Alpha with none are
            // listed separately and share one body.
            switch (numberingPatternType)
            {
                case eNumberingPatternType.AlphaNumeric:
                case eNumberingPatternType.AlphaNumeric | eNumberingPatternType.Mixedcase:
                case eNumberingPatternType.AlphaNumeric | eNumberingPatternType.Lowercase:
                case eNumberingPatternType.AlphaNumeric | eNumberingPatternType.Uppercase:

                    // Both labels must be keys of DictionaryCardinalNumeric in lowercase. If
                    // either is absent, the pair is rejected outright.
                    if (NumberingFactory.DictionaryCardinalNumeric.ContainsKey(stringPattern.ToLower()) && NumberingFactory.DictionaryCardinalNumeric.ContainsKey(stringPatternPrevious.ToLower()))
                    {
                        int patternAlphaNumericNumber = NumberingFactory.DictionaryCardinalNumeric[stringPattern.ToLower()];
                        int patternAlphaNumericPreviousNumber = NumberingFactory.DictionaryCardinalNumeric[stringPatternPrevious.ToLower()];

                        // Accepts a step of exactly one, or a restart at value 1. Previous 2 and
                        // current 3 give a difference of 1, which is accepted; previous 2 and
                        // current 5 are rejected.
                        if ((patternAlphaNumericNumber - patternAlphaNumericPreviousNumber == 1) || patternAlphaNumericNumber == 1)
                        {
                            break;
                        }
                        else
                        {
                            retVal = true;
                            break;
                        }

                    }
                    else
                    {
                        retVal = true;
                        break;
                    }

                // Plain integers go through Int32.TryParse. Any label that fails to parse is
                // rejected.
                case eNumberingPatternType.Numeric:

                    int patternNumeric;

                    if (Int32.TryParse(stringPattern, out patternNumeric))
                    {
                        // A restart is pending from an earlier step, so only "1" is accepted here.
                        // "2" or any other number returns true.
                        if (boolForceRestart)
                        {
                            if (patternNumeric != 1)
                            {
                                retVal = true;
                            }
                        }
                        else
                        {
                            int patternNumericPrevious;

                            // The previous label must parse too; otherwise the pair is rejected.
                            if (Int32.TryParse(stringPatternPrevious, out patternNumericPrevious))
                            {
                                // A repeated number, such as 4 after 4, is rejected.
                                if (patternNumericPrevious == patternNumeric)
                                {
                                    retVal = true;
                                }
                                else if ((patternNumeric - patternNumericPrevious != 1) && (patternNumeric != 1))
                                {
                                    // Neither a step of one nor a restart at 1: 3 after 1, or 2
                                    // after 5, is rejected.
                                    retVal = true;
                                }
                                else if (patternNumeric - patternNumericPrevious == 1)
                                {
                                    // Previous 3 and current 4 are accepted, and the flag is
                                    // raised, so a later call with the same variable accepts only
                                    // "1".
                                    boolForceRestart = true;
                                }
                                else if (patternNumeric - patternNumericPrevious < 0)
                                {
                                    // Reached only when the current value is 1 and the previous
                                    // one was larger, since every other negative difference was
                                    // rejected above. Previous 7 and current 1 give -6, which is
                                    // accepted and raises the flag.
                                    boolForceRestart = true;
                                }
                            }
                            else
                            {
                                retVal = true;
                            }
                        }
                    }
                    else
                    {
                        retVal = true;
                    }
                    break;

                case eNumberingPatternType.Alpha:
                case eNumberingPatternType.Alpha | eNumberingPatternType.Mixedcase:
                case eNumberingPatternType.Alpha | eNumberingPatternType.Lowercase:
                case eNumberingPatternType.Alpha | eNumberingPatternType.Uppercase:

                    // With boolIgnoreWXYZInListnums set, the letters 'w' and 'x' are treated like
                    // 'a' as valid starting letters. Otherwise only 'a' is.
                    if (boolIgnoreWXYZInListnums)
                    {
                        if (boolForceRestart)
                        {
                            // During a pending restart, only a label whose last character is 'a',
                            // 'w' or 'x' (case-insensitive) is accepted.
                            if ((Char.ToLower(stringPattern[stringPattern.Length - 1]) == 'a') || (Char.ToLower(stringPattern[stringPattern.Length - 1]) == 'w') || (Char.ToLower(stringPattern[stringPattern.Length - 1]) == 'x'))
                            {
                                retVal = false;
                                break;
                            }

                            retVal = true;
                            break;
                        }
                        else
                        {
                            // Only the last character of each label is indexed in
                            // DictionaryAlphaCharacters, so a doubled label such as "aa" is
                            // compared by its final letter.
                            int thisPatternAlphaIndex = NumberingFactory.DictionaryAlphaCharacters[stringPattern.ToLower()[stringPattern.Length - 1]];
                            int thisPatternAlphaPreviousIndex = NumberingFactory.DictionaryAlphaCharacters[stringPatternPrevious.ToLower()[stringPatternPrevious.Length - 1]];

                            // Rejects a jump of more than one index, a repeated or backward letter
                            // unless the current letter is 'a', 'w' or 'x'. The third clause
                            // already falls under the second, so boolOneParagraph does not change
                            // this test. With indices 4 and 6, the jump of 2 is rejected.
                            if ((thisPatternAlphaIndex - thisPatternAlphaPreviousIndex > 1) || (((thisPatternAlphaIndex - thisPatternAlphaPreviousIndex == 0) && (Char.ToLower(stringPattern[stringPattern.Length - 1]) != 'a') && (Char.ToLower(stringPattern[stringPattern.Length - 1]) != 'w') && (Char.ToLower(stringPattern[stringPattern.Length - 1]) != 'x')) || ((thisPatternAlphaIndex - thisPatternAlphaPreviousIndex == 0) && (Char.ToLower(stringPattern[stringPattern.Length - 1]) != 'a') && (Char.ToLower(stringPattern[stringPattern.Length - 1]) != 'w') && (Char.ToLower(stringPattern[stringPattern.Length - 1]) != 'x') && boolOneParagraph != false)) || ((thisPatternAlphaIndex - thisPatternAlphaPreviousIndex < 0) && (Char.ToLower(stringPattern[stringPattern.Length - 1]) != 'a') && (Char.ToLower(stringPattern[stringPattern.Length - 1]) != 'w') && (Char.ToLower(stringPattern[stringPattern.Length - 1]) != 'x')))
                            {
                                retVal = true;
                                break;
                            }
                            else
                            {
                                // A step of exactly one index, such as indices 4 then 5, is
                                // accepted and raises the restart flag for the next call.
                                if (((thisPatternAlphaIndex - thisPatternAlphaPreviousIndex) == 1))
                                {
                                    boolForceRestart = true;
                                    break;
                                }
                                else if ((String.CompareOrdinal(stringPattern, stringPatternPrevious) == 0) && (boolOneParagraph == true))
                                {
                                    // An identical label, compared ordinally, is rejected when
                                    // both belong to one paragraph. Reaching this point means the
                                    // letter is 'a', 'w' or 'x', because other repeats were
                                    // rejected above.
                                    retVal = true;
                                    break;
                                }
                            }
                        }

                    }
                    else
                    {

                        if (boolForceRestart)
                        {
                            // Without the WXYZ option, only a final 'a' (case-insensitive) is
                            // accepted during a pending restart.
                            if (Char.ToLower(stringPattern[stringPattern.Length - 1]) == 'a')
                            {
                                retVal = false;
                                break;
                            }

                            retVal = true;
                            break;
                        }
                        else
                        {
                            // Same last-character indexing as the branch above, here with only 'a'
                            // exempt from the repeat and backward rules.
                            int thisPatternAlphaIndex = NumberingFactory.DictionaryAlphaCharacters[stringPattern.ToLower()[stringPattern.Length - 1]];
                            int thisPatternAlphaPreviousIndex = NumberingFactory.DictionaryAlphaCharacters[stringPatternPrevious.ToLower()[stringPatternPrevious.Length - 1]];

                            // A jump over one index, or a repeat or backward move whose current
                            // letter is not 'a', is rejected. The boolOneParagraph clause is
                            // covered by the second clause.
                            if ((thisPatternAlphaIndex - thisPatternAlphaPreviousIndex > 1) || (((thisPatternAlphaIndex - thisPatternAlphaPreviousIndex == 0) && (Char.ToLower(stringPattern[stringPattern.Length - 1]) != 'a'))) || ((thisPatternAlphaIndex - thisPatternAlphaPreviousIndex == 0) && (Char.ToLower(stringPattern[stringPattern.Length - 1]) != 'a') && boolOneParagraph != false) || ((thisPatternAlphaIndex - thisPatternAlphaPreviousIndex < 0) && (Char.ToLower(stringPattern[stringPattern.Length - 1]) != 'a')))
                            {
                                retVal = true;
                                break;
                            }
                            else
                            {
                                if (((thisPatternAlphaIndex - thisPatternAlphaPreviousIndex) == 1))
                                {
                                    // A step of one index is accepted and raises the restart flag
                                    // for the next call.
                                    boolForceRestart = true;
                                    break;
                                }
                                else if ((String.CompareOrdinal(stringPattern, stringPatternPrevious) == 0) && (boolOneParagraph == true))
                                {
                                    // An identical 'a' label is rejected only when
                                    // boolOneParagraph is true. Otherwise it falls through as
                                    // accepted.
                                    retVal = true;
                                    break;
                                }
                            }
                        }
                    }

                    break;

                case eNumberingPatternType.Ordinal:

                    int patternIntPrevious;
                    int patternInt;

                    // Both labels are looked up in lowercase in DictionaryOrdinal, with no
                    // presence check, so each label must already be a key there.
                    patternInt = NumberingFactory.DictionaryOrdinal[stringPattern.ToLower()];
                    patternIntPrevious = NumberingFactory.DictionaryOrdinal[stringPatternPrevious.ToLower()];

                    // Accepts a step of one, or a current value of 0 as a restart. Here the
                    // restart value is 0, while the AlphaNumeric case uses 1.
                    if (((patternInt - patternIntPrevious) == 1) || patternInt == 0)
                    {
                        break;
                    }
                    else
                    {
                        retVal = true;
                    }
                    break;

                case eNumberingPatternType.Cardinal:

                    // If either label contains DocumentIQ.HYPHEN, both are looked up in the dashed
                    // dictionary. Mixing a hyphenated label with a plain one therefore needs the
                    // plain one to be a key there as well.
                    if (stringPattern.Contains(DocumentIQ.HYPHEN) || stringPatternPrevious.Contains(DocumentIQ.HYPHEN))
                    {
                        int patternDashedPrevious = NumberingFactory.DictionaryCardinalDashed[stringPatternPrevious.ToLower()];
                        int patternDashed = NumberingFactory.DictionaryCardinalDashed[stringPattern.ToLower()];

                        // Accepts a step of one or a restart at 0. Previous 20 and current 21
                        // pass; previous 20 and current 25 are rejected.
                        if ((patternDashed - patternDashedPrevious == 1) || patternDashed == 0)
                        {
                            break;
                        }

                        retVal = true;
                        break;
                    }
                    else
                    {
                        int patternCardinalPrevious;
                        int patternCardinal;

                        // Plain cardinal words use DictionaryCardinal, with the same step-of-one
                        // or restart-at-0 rule applied below.
                        patternCardinal = NumberingFactory.DictionaryCardinal[stringPattern.ToLower()];
                        patternCardinalPrevious = NumberingFactory.DictionaryCardinal[stringPatternPrevious.ToLower()];

                        if (((patternCardinal - patternCardinalPrevious) == 1) || patternCardinal == 0)
                        {
                            break;
                        }

                        retVal = true;

                    }

                    break;

                case eNumberingPatternType.Roman:
                case eNumberingPatternType.Roman | eNumberingPatternType.Mixedcase:
                case eNumberingPatternType.Roman | eNumberingPatternType.Lowercase:
                case eNumberingPatternType.Roman | eNumberingPatternType.Uppercase:


                    // During a pending restart, && binds tighter than ||. A single 'i' (any case)
                    // whose previous label is one character longer is accepted, as "i" after "ii".
                    // So is any pair whose first characters are both a lowercase 'i', as "iv"
                    // after "iii". Everything else is rejected.
                    if (boolForceRestart)
                    {
                        // as soon as 'i' restart is found, since 'i' follows 'h'
                        if (stringPattern.Length == 1 && Char.ToLower(stringPattern[0]) == 'i' && (stringPatternPrevious.Length - stringPattern.Length) == 1 ||
                            stringPattern[0] == 'i' && stringPatternPrevious[0] == 'i')
                        {
                            retVal = false;
                            break;
                        }
                        else
                        {
                            retVal = true;
                            break;
                        }
                    }
                    else
                    {
                        // Both numerals are converted through DictionaryRomanNumbers in lowercase,
                        // and the check works on the difference of their values.
                        int valuePattern = NumberingFactory.DictionaryRomanNumbers[stringPattern.ToLower()];
                        int valuePatternPrevious = NumberingFactory.DictionaryRomanNumbers[stringPatternPrevious.ToLower()];

                        int value = valuePattern - valuePatternPrevious;

                        // Every difference other than 1 yields true through the branches below.
                        // This includes 0 for a repeated numeral and a negative value such as "i"
                        // (1) after "v" (5).
                        if (value != 1)
                        {
                            // if the difference is less than zero, it's a new list so consider sequential
                            if (value < 0)
                            {
                                retVal = true;
                                break;
                            }
                            else if ((value != 0) && (stringPattern[0] == 'i') && (value <= 1) && (stringPattern.Length - stringPattern.Length) == 1 && stringPattern[0] == 'i' && stringPatternPrevious[0] == 'i')
                            {
                                retVal = false;
                                break;
                            }
                            else
                            {
                                retVal = true;
                                break;
                            }
                        }
                        else if (value == 1)
                        {
                            // "iv" (4) after "iii" (3) gives a difference of 1, which is accepted
                            // and raises the restart flag.
                            boolForceRestart = true;
                            break;
                        }
                    }

                    break;
            }

            return retVal;
        }

        /// <summary>
        /// Takes its result only from CheckFirstLevel on the current type and label. The previous
        /// type and previous label do not affect the outcome.
        /// </summary>
        private static bool CheckDifferentTypes(eNumberingPatternType numberingPatternType, eNumberingPatternType numberingPatternPreviousType, string stringPatternPrevious, string stringPattern, bool boolIgnoreWxyzInListnums)
        {

            bool retVal = CheckFirstLevel(numberingPatternType, stringPattern, boolIgnoreWxyzInListnums);

            return retVal;
        }

        /// <summary>
        /// Built on first access and cached in a static field. Every key maps to null, so the table
        /// acts as a set of lowercase words plus the SectionChar symbol. Hashtable keys compare
        /// case-sensitively by default, so callers must look up lowercase text.
        /// </summary>
        public static Hashtable HashtableNumberingKeyWords
        {
            get
            {
                // Hashtable.Add throws on a duplicate key, so any word added to this list must not
                // already be present.
                if (_hashtableNumberingKeyWords == null)
                {
                    _hashtableNumberingKeyWords = new Hashtable();
                    _hashtableNumberingKeyWords.Add("article", null);
                    _hashtableNumberingKeyWords.Add("paragraph", null);
                    _hashtableNumberingKeyWords.Add("para", null);
                    _hashtableNumberingKeyWords.Add("part", null);
                    _hashtableNumberingKeyWords.Add("pt", null);
                    _hashtableNumberingKeyWords.Add("subpart", null);
                    _hashtableNumberingKeyWords.Add("section", null);
                    _hashtableNumberingKeyWords.Add("clause", null);
                    _hashtableNumberingKeyWords.Add("subparagraph", null);
                    _hashtableNumberingKeyWords.Add("schedule", null);
                    _hashtableNumberingKeyWords.Add("sch", null);
                    _hashtableNumberingKeyWords.Add("appendix", null);
                    _hashtableNumberingKeyWords.Add("annex", null);
                    _hashtableNumberingKeyWords.Add("table", null);
                    _hashtableNumberingKeyWords.Add("figure", null);
                    _hashtableNumberingKeyWords.Add("addendum", null);
                    _hashtableNumberingKeyWords.Add("equation", null);
                    _hashtableNumberingKeyWords.Add("exhibit", null);
                    _hashtableNumberingKeyWords.Add("phase", null);
                    _hashtableNumberingKeyWords.Add("title", null);
                    _hashtableNumberingKeyWords.Add("subtitle", null);
                    _hashtableNumberingKeyWords.Add("articles", null);
                    _hashtableNumberingKeyWords.Add("paragraphs", null);
                    _hashtableNumberingKeyWords.Add("paras", null);
                    _hashtableNumberingKeyWords.Add("parts", null);
                    _hashtableNumberingKeyWords.Add("sections", null);
                    _hashtableNumberingKeyWords.Add("clauses", null);
                    _hashtableNumberingKeyWords.Add("subparagraphs", null);
                    _hashtableNumberingKeyWords.Add("schedules", null);
                    _hashtableNumberingKeyWords.Add("appendixes", null);
                    _hashtableNumberingKeyWords.Add("annexes", null);
                    _hashtableNumberingKeyWords.Add("tables", null);
                    _hashtableNumberingKeyWords.Add("figures", null);
                    _hashtableNumberingKeyWords.Add("addendums", null);
                    _hashtableNumberingKeyWords.Add("equations", null);
                    _hashtableNumberingKeyWords.Add("exhibits", null);
                    _hashtableNumberingKeyWords.Add("phases", null);
                    _hashtableNumberingKeyWords.Add("titles", null);
                    _hashtableNumberingKeyWords.Add("subclause", null);
                    _hashtableNumberingKeyWords.Add("subclauses", null);
                    _hashtableNumberingKeyWords.Add("appendices", null);
                    _hashtableNumberingKeyWords.Add("subsection", null);
                    _hashtableNumberingKeyWords.Add("subsections", null);
                    _hashtableNumberingKeyWords.Add("condition", null);
                    _hashtableNumberingKeyWords.Add("conditions", null);
                    _hashtableNumberingKeyWords.Add("defined", null);
                    _hashtableNumberingKeyWords.Add("referenced ", null);
                    _hashtableNumberingKeyWords.Add("forth", null);
                    _hashtableNumberingKeyWords.Add("sub-paragraph", null);
                    _hashtableNumberingKeyWords.Add("sub-paragraphs", null);
                    _hashtableNumberingKeyWords.Add("sub-clause", null);
                    _hashtableNumberingKeyWords.Add("sub-clauses", null);
                    _hashtableNumberingKeyWords.Add("sub-section", null);
                    _hashtableNumberingKeyWords.Add("sub-sections", null);
                    _hashtableNumberingKeyWords.Add("chapter", null);
                    _hashtableNumberingKeyWords.Add("subchapter", null);
                    _hashtableNumberingKeyWords.Add("ch", null);
                    _hashtableNumberingKeyWords.Add("sub", null);
                    _hashtableNumberingKeyWords.Add("regulation", null);
                    _hashtableNumberingKeyWords.Add("book", null);
                    _hashtableNumberingKeyWords.Add("ss", null);
                    // The SectionChar symbol is stored as a string, so a lookup with a char value
                    // would not match it.
                    _hashtableNumberingKeyWords.Add(SectionChar.ToString(CultureInfo.InvariantCulture), null);

                }
                return _hashtableNumberingKeyWords;
            }
        }

        /// <summary>
        /// Keys are the DocumentIQ punctuation constants as stored, and each maps to true. A lookup
        /// matches only a key of the same type and value.
        /// </summary>
        private static Hashtable HashtableSentenceEndingOrBreakingCharacters
        {
            get
            {
                if (_hashtableSentenceEndingOrBreakingCharacters == null)
                {
                    _hashtableSentenceEndingOrBreakingCharacters = new Hashtable();
                    _hashtableSentenceEndingOrBreakingCharacters.Add(DocumentIQ.CharPeriod, true);
                    _hashtableSentenceEndingOrBreakingCharacters.Add(DocumentIQ.COMA, true);
                    _hashtableSentenceEndingOrBreakingCharacters.Add(DocumentIQ.CharColon, true);
                    _hashtableSentenceEndingOrBreakingCharacters.Add(DocumentIQ.CharExclamation, true);
                    _hashtableSentenceEndingOrBreakingCharacters.Add(DocumentIQ.CharQuestion, true);
                    _hashtableSentenceEndingOrBreakingCharacters.Add(DocumentIQ.CharSemiColon, true);

                }
                return _hashtableSentenceEndingOrBreakingCharacters;
            }
        }

        /// <summary>
        /// Lazily built set of lowercase words, plus SectionChar as a string, with null values.
        /// Some entries, such as "regulation" and "ss", also appear in HashtableNumberingKeyWords,
        /// but the two tables are independent.
        /// </summary>
        public static Hashtable HashtableReferenceKeyWords
        {
            get
            {
                if (_hashtableReferenceKeyWords == null)
                {
                    _hashtableReferenceKeyWords = new Hashtable();
                    _hashtableReferenceKeyWords.Add("order", null);
                    _hashtableReferenceKeyWords.Add("orders", null);
                    _hashtableReferenceKeyWords.Add("code", null);
                    _hashtableReferenceKeyWords.Add("codes", null);
                    _hashtableReferenceKeyWords.Add("form", null);
                    _hashtableReferenceKeyWords.Add("forms", null);
                    _hashtableReferenceKeyWords.Add("class", null);
                    _hashtableReferenceKeyWords.Add("classes", null);
                    _hashtableReferenceKeyWords.Add("rule", null);
                    _hashtableReferenceKeyWords.Add("rules", null);
                    _hashtableReferenceKeyWords.Add("directive", null);
                    _hashtableReferenceKeyWords.Add("directives", null);
                    _hashtableReferenceKeyWords.Add("treas", null);
                    _hashtableReferenceKeyWords.Add("reg", null);
                    _hashtableReferenceKeyWords.Add("regulation", null);
                    _hashtableReferenceKeyWords.Add("regulations", null);
                    _hashtableReferenceKeyWords.Add("draft", null);
                    _hashtableReferenceKeyWords.Add("drafts", null);
                    _hashtableReferenceKeyWords.Add("ss", null);
                    _hashtableReferenceKeyWords.Add("s", null);
                    _hashtableReferenceKeyWords.Add(SectionChar.ToString(CultureInfo.InvariantCulture), null);

                }
                return _hashtableReferenceKeyWords;
            }
        }

        /// <summary>
        /// Single-entry lazy set holding "above". It is kept as a Hashtable so callers can use the
        /// same ContainsKey lookups as the larger tables.
        /// </summary>
        public static Hashtable HashtableReferenceTriggerLocatorAbove
        {
            get
            {
                if (_hashtableReferenceTriggerLocatorAbove == null)
                {
                    _hashtableReferenceTriggerLocatorAbove = new Hashtable();
                    _hashtableReferenceTriggerLocatorAbove.Add("above", null);
                }
                return _hashtableReferenceTriggerLocatorAbove;
            }
        }

        /// <summary>
        /// Single-entry lazy set holding "below", the counterpart of
        /// HashtableReferenceTriggerLocatorAbove.
        /// </summary>
        public static Hashtable HashtableReferenceTriggerLocatorBelow
        {
            get
            {
                if (_hashtableReferenceTriggerLocatorBelow == null)
                {
                    _hashtableReferenceTriggerLocatorBelow = new Hashtable();
                    _hashtableReferenceTriggerLocatorBelow.Add("below", null);
                }
                return _hashtableReferenceTriggerLocatorBelow;
            }
        }

        /// <summary>
        /// Maps each opening bracket string to its closing bracket. Looking up "(" yields ")", so a
        /// caller holding the opener can find the matching closer.
        /// </summary>
        public static Hashtable HashtableNumberingDoublePunctuation
        {
            get
            {
                if (_hashtableNumberingDoublePunctuation == null)
                {
                    _hashtableNumberingDoublePunctuation = new Hashtable();
                    _hashtableNumberingDoublePunctuation.Add("<", ">");
                    _hashtableNumberingDoublePunctuation.Add("(", ")");
                    _hashtableNumberingDoublePunctuation.Add("[", "]");
                    _hashtableNumberingDoublePunctuation.Add("{", "}");
                }
                return _hashtableNumberingDoublePunctuation;
            }
        }

        /// <summary>
        /// Lazy set whose only key is the comma string.
        /// </summary>
        public static Hashtable HashtableNumberingDoubleSpaceRequired
        {
            get
            {
                if (_hashtableNumberingDoubleSpaceRequired == null)
                {
                    _hashtableNumberingDoubleSpaceRequired = new Hashtable();
                    _hashtableNumberingDoubleSpaceRequired.Add(",", null);
                }
                return _hashtableNumberingDoubleSpaceRequired;
            }
        }

        /// <summary>
        /// Stores or replaces the numbering element for a paragraph. It ignores a null element and
        /// an element whose PatternArrayRawNoPunctuation is null.
        /// </summary>
        public void AddNumberingElement(ParagraphIQ paragraphIQ, NumberingElement numberingElement)
        {
            if ((numberingElement != null) && (numberingElement.PatternArrayRawNoPunctuation != null))
            {
                // Event handlers are attached only the first time a paragraph is added. A
                // replacement therefore never subscribes the same handlers twice.
                if (!NumberingElements.ContainsKey(paragraphIQ))
                {
                    NumberingElements.Add(paragraphIQ, numberingElement);
                    paragraphIQ.OnDispose += NumberingElement_paragraphIQ_OnDispose;
                    paragraphIQ.Restarted += NumberingElement_paragraphIQ_Restarted;
                }
                else
                {
                    // Replacing keeps the existing subscriptions and only swaps the stored
                    // element.
                    NumberingElements[paragraphIQ] = numberingElement;
                }

                // Counts how often each Pattern has been added. The count rises on every accepted
                // call, including one that replaces the element of an already-registered
                // paragraph.
                if (!_dictionaryNumberingElementsPatterns.ContainsKey(numberingElement.Pattern))
                {
                    _dictionaryNumberingElementsPatterns.Add(numberingElement.Pattern, 1);
                }
                else
                {
                    _dictionaryNumberingElementsPatterns[numberingElement.Pattern] = _dictionaryNumberingElementsPatterns[numberingElement.Pattern] + 1;
                }

                // Drops the derived collections so that no lookup still reflects the state before
                // this change.
                ResetNumberingData();
            }
        }

        /// <summary>
        /// Stores or replaces the list-number map for a paragraph. A null or empty map is ignored
        /// and leaves any earlier map in place.
        /// </summary>
        public void AddListNums(ParagraphIQ paragraphIQ, Dictionary<int, NumberingElement> listNums)
        {
            if ((listNums != null) && (listNums.Count > 0))
            {
                if (!_dictionaryListNums.ContainsKey(paragraphIQ))
                {
                    _dictionaryListNums.Add(paragraphIQ, listNums);
                    paragraphIQ.OnDispose += ListNums_paragraphIQ_OnDispose;
                    paragraphIQ.Restarted += ListNums_paragraphIQ_Restarted;
                }
                else
                {
                    // As with numbering elements, a repeat call swaps the map without subscribing
                    // again.
                    _dictionaryListNums[paragraphIQ] = listNums;
                }

                ResetNumberingData();
            }
        }

        /// <summary>
        /// Returns true when every character is one of i, v, x, l, c, d, m in any case. "XIV" gives
        /// true, "xa" gives false, and an empty string gives true because the loop never runs.
        /// </summary>
        public static bool CheckIfRomanCandidate(string stringToCheck)
        {

            bool boo = true;

            // The continue and break statements have the same effect here. Both move on to the
            // next character, and the loop keeps running after a mismatch.
            foreach (char c in stringToCheck)
            {
                switch (Char.ToLower(c))
                {
                    case 'i':
                        continue;
                    case 'v':
                        continue;
                    case 'x':
                        continue;
                    case 'l':
                        break;
                    case 'c':
                        break;
                    case 'd':
                        break;
                    case 'm':
                        break;
                    // Any other character marks the string as not a candidate. A later valid
                    // character cannot reset the flag.
                    default:
                        boo = false;
                        break;
                }
            }

            return boo;
        }

        /// <summary>
        /// Returns null when no element is registered for the paragraph.
        /// </summary>
        public NumberingElement GetNumberingElement(ParagraphIQ paragraphIQ)
        {
            NumberingElement numberingElement = null;

            if (NumberingElements.ContainsKey(paragraphIQ))
            {
                numberingElement = NumberingElements[paragraphIQ];
            }

            return numberingElement;
        }

        /// <summary>
        /// Returns null when no list-number map is registered for the paragraph.
        /// </summary>
        public Dictionary<int, NumberingElement> GetListNums(ParagraphIQ paragraphIQ)
        {
            Dictionary<int, NumberingElement> listNums = null;

            if (_dictionaryListNums.ContainsKey(paragraphIQ))
            {
                listNums = _dictionaryListNums[paragraphIQ];
            }

            return listNums;
        }

        /// <summary>
        /// Detaches both event handlers before removing the entry. This method leaves the
        /// per-pattern counts and the derived caches as they are, and it does not call
        /// ResetNumberingData.
        /// </summary>
        public void ResetNumberingElement(ParagraphIQ paragraphIQ)
        {
            if (NumberingElements.ContainsKey(paragraphIQ))
            {
                paragraphIQ.OnDispose -= NumberingElement_paragraphIQ_OnDispose;
                paragraphIQ.Restarted -= NumberingElement_paragraphIQ_Restarted;
                NumberingElements.Remove(paragraphIQ);
            }
        }

        /// <summary>
        /// Empties and then nulls the four derived collections. Calling it with all four already
        /// null does nothing.
        /// </summary>
        public void ResetNumberingData()
        {
            if (_allNumberingElements != null)
            {
                _allNumberingElements.Clear();
                _allNumberingElements = null;
            }

            if (_allNumberingElementsIndexByNumberingElement != null)
            {
                _allNumberingElementsIndexByNumberingElement.Clear();
                _allNumberingElementsIndexByNumberingElement = null;
            }

            if (_numberingElementsByPattern != null)
            {
                // Each inner list is cleared as well, so any caller still holding one of these
                // lists sees it emptied.
                foreach (KeyValuePair<string, List<NumberingElement>> kvp in _numberingElementsByPattern)
                {
                    if (kvp.Value != null)
                    {
                        kvp.Value.Clear();
                    }
                }
                _numberingElementsByPattern.Clear();
                _numberingElementsByPattern = null;
            }

            if (_numberingElementsByRawPatternNoPunctuation != null)
            {
                foreach (KeyValuePair<string, List<NumberingElement>> kvp in _numberingElementsByRawPatternNoPunctuation)
                {
                    if (kvp.Value != null)
                    {
                        kvp.Value.Clear();
                    }
                }
                _numberingElementsByRawPatternNoPunctuation.Clear();
                _numberingElementsByRawPatternNoPunctuation = null;
            }
        }
    }
}
