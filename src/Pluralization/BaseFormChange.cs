using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Symenex.IQ.Build.Pluralization
{
    /// <summary>
    /// Template for a single form change: validates input, strips any trailing plural token, then
    /// hands one word to ChangeForm. A null result means this change does not apply.
    /// </summary>
    public abstract class BaseFormChange : IFormChange
    {
        /// <summary>
        /// wordIndex must be within the original list; the index is then clamped against the
        /// processed list, which can be shorter.
        /// </summary>
        public Words Change(Words wordsToChange, int wordIndex)
        {
            if (wordsToChange == null)
            {
                throw new ArgumentNullException("wordsToChange");
            }

            if (wordIndex < 0 || wordIndex >= wordsToChange.Count)
            {
                throw new ArgumentOutOfRangeException("wordIndex", wordIndex, "word index is out of range");
            }

            Words words = ProcessForPluralTokens(wordsToChange);

            // string processing can append an extra empty string at the end, this is to discard those
            // (a lone empty word is kept, so the length check below skips it)
            if (words.Count > 1 && words[words.Count - 1].Text == string.Empty)
            {
                words.RemoveAt(words.Count - 1);
            }

            // math additions and possibily zero length string additions can change the number of words 
            // this additions were made to take care of an existing word split by a newly introduced space
            // in which case the index of a word to change needs to be decremented, or in the case of an extra appended 
            // zero length string
            wordIndex = Math.Min(wordIndex, words.Count - 1);

            TextExtendedIQ wordToChange = words[wordIndex];

            int length = wordToChange.Text.Trim().Length;

            // Skips empty words, whitespace-only words and a lone comma, so for example a
            // one-letter "A" is still changed but "," is not.
            if (length <= 1 && (length != 1 || wordToChange.CharacterList[0].Character == DocumentIQ.COMA))
            {
                return null;
            }

            // Both lists are passed so a subclass can tell whether a plural token was stripped.
            return ChangeForm(wordToChange, wordIndex, wordsToChange, words);
        }

        protected abstract Words ChangeForm(TextExtendedIQ word, int wordIndex, Words originalWords, Words processedForPluralTokensWords);

        /// <summary>
        /// Returns a new list; the input list is not modified.
        /// </summary>
        protected Words CopyAndRepleaceStringElement(List<TextExtendedIQ> listStrings, TextExtendedIQ stringToRepleace, int indexToRepleace)
        {
            Words words = new Words(listStrings);
            words[indexToRepleace] = stringToRepleace;

            return words;
        }

        private Words ProcessForPluralTokens(Words listWords)
        {
            // When a term ends with a plural token, the characters of that token are cut off the
            // end and the rest is re-split into words, so the caller works on the base object.
            List<string> listPluralTokens = Symenex.Helpers.Terms.ListPluralTokens;

            // plural tokens are implemented because registered trademarks and copyrights are produced from a
            // plural form of an object, for example "Roller Bands(TM) universal rubber band", in defining these objects
            // to avoid writing a new plural form, special plural tokens were identified and a way of remembering the original
            // object is provided using this code

            if (listPluralTokens != null && listPluralTokens.Count > 0)
            {
                // convert word list to string
                string stringWords = listWords.ToString();

                //' iterate through plural tokens to see if the word list has a plural token at the end
                foreach (string stringPluralToken in listPluralTokens)
                {
                    //' does it have a plural token at the end
                    if (stringWords.EndsWith(stringPluralToken, StringComparison.OrdinalIgnoreCase))
                    {
                        //' delete the plural form to pluralize and use the resulting word list
                        List<CharacterIQ> mixedList = Flatten(listWords);

                        List<CharacterIQ> characterList = new List<CharacterIQ>();
                        // Removes exactly as many characters as the token has, counted on the
                        // flattened characters; this assumes Words.ToString and the flattened list
                        // have the same length.
                        for (int i = 0; i < mixedList.Count - stringPluralToken.Length; i++)
                        {
                            characterList.Add(mixedList[i]);
                        }

                        List<TextExtendedIQ> listStrings = WordIQ.ParseStringIntoWordStrings(new TextExtendedIQ(characterList, eCompareTypeSpacesHyphenes.Normalized));

                        return new Words(listStrings);
                    }
                }
            }

            // A copy is always returned so later replacements never touch the caller's list.
            return new Words(listWords);
        }

        private List<CharacterIQ> Flatten(Words words)
        {
            return words.SelectMany(word => word.CharacterList).ToList();
        }

        public static string CreatePossesive(char apostrophe, string stringText)
        {
            return CreatePossesive(apostrophe, stringText, true, new StringBuilder());
        }

        public static string CreatePossesive(char apostrophe, string stringText, StringBuilder sb)
        {
            return CreatePossesive(apostrophe, stringText, true, sb);
        }

        /// <summary>
        /// Returns an empty string when the text already ends in a quote or quote plus s, which
        /// callers treat as "no form". A null or empty input is returned unchanged. When sb is
        /// given it is cleared and reused.
        /// </summary>
        private static string CreatePossesive(char apostrophe, string stringText, bool boolForceLowercase, StringBuilder sb)
        {
            if (sb == null)
            {
                sb = new StringBuilder();
            }
            else
            {
                sb.Clear();
            }

            if (!string.IsNullOrEmpty(stringText))
            {
                if (stringText.EndsWith(DocumentIQ.QUOTE.ToString()) ||
                    stringText.EndsWith(DocumentIQ.QUOTE_H.ToString()) ||
                    stringText.EndsWith(_Qs) ||
                    stringText.EndsWith(_QHs) ||
                    stringText.EndsWith(_QS) ||
                    stringText.EndsWith(_QHS))
                {
                    return string.Empty;
                } 

                sb.Append(stringText);
                if (stringText.EndsWith("s") || stringText.EndsWith("S"))
                {
                    //added check to see if the string text is a plural word 
                    //if it is a plural word, then put just the apostrophe
                    if (DataObjectIQ.GetPlurlalizeService().IsPlural(stringText))
                    {
                        // A plural already ending in s only takes the apostrophe: "Bands" gives
                        // "Bands'" and not "Bands's".
                        return sb.Append(apostrophe).ToString();
                    }
                    else
                    {
                        sb.Append(apostrophe);

                        // boolForceLowercase is true from both public overloads, so the added
                        // letter is always a lowercase "s" there.
                        if (boolForceLowercase || char.IsLower(stringText[stringText.Length-1]))
                        {
                            return sb.Append("s").ToString();
                        }
                        else
                        {
                            return sb.Append("S").ToString();
                        }
                    }
                }
                else
                {
                    sb.Append(apostrophe);

                    if (boolForceLowercase || char.IsLower(stringText[stringText.Length - 1]))
                    {
                        return sb.Append("s").ToString();
                    }
                    else
                    {
                        return sb.Append("S").ToString();
                    }
                }
            }

            return stringText;
        }

        public static string CreatePossesiveWhenEndsWithS(char apostrophe, string stringText)
        {
            return CreatePossesiveWhenEndsWithS(apostrophe, stringText, true, new StringBuilder());
        }
        
        public static string CreatePossesiveWhenEndsWithS(char apostrophe, string stringText, StringBuilder sb)
        {
            return CreatePossesiveWhenEndsWithS(apostrophe, stringText, true, sb);
        }

        /// <summary>
        /// Like CreatePossesive but only for text ending in s or S; any other text yields an empty
        /// string. For example "Boss" gives "Boss's" and "Box" gives "".
        /// </summary>
        private static string CreatePossesiveWhenEndsWithS(char apostrophe, string stringText, bool boolForceLowercase, StringBuilder sb)
        {
            if (sb == null)
            {
                sb = new StringBuilder();
            }
            else
            {
                sb.Clear();
            }

            if (!string.IsNullOrEmpty(stringText))
            {
                if (stringText.EndsWith(DocumentIQ.QUOTE.ToString()) ||
                    stringText.EndsWith(DocumentIQ.QUOTE_H.ToString()) ||
                    stringText.EndsWith(_Qs) ||
                    stringText.EndsWith(_QHs) ||
                    stringText.EndsWith(_QS) ||
                    stringText.EndsWith(_QHS))
                {
                    return string.Empty;
                } 
                else 
		        {
			        if (stringText.EndsWith("s") || stringText.EndsWith("S"))
			        {
				        sb.Append(stringText);
				        sb.Append(apostrophe);
        				
                        if (boolForceLowercase || char.IsLower(stringText[stringText.Length-1]))
				        {
					        return sb.Append("s").ToString();
				        }
				        else
				        {
					        return sb.Append("S").ToString();
				        }
			        }
			        else
			        {
				        return string.Empty;
			        }
		        }
            }

            return stringText;
        }

        /// <summary>
        /// Text ending in a quote followed by s is treated as already possessive.
        /// </summary>
        private static string _Qs = DocumentIQ.QUOTE.ToString() + "s";
        private static string _QHs = DocumentIQ.QUOTE_H.ToString() + "s";
        private static string _QS = DocumentIQ.QUOTE.ToString() + "S";
        private static string _QHS = DocumentIQ.QUOTE_H.ToString() + "S";
    }
}
