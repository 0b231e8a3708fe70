/*
 * Strips a trailing sign from every word in a Words sequence and returns the results as a new
 * Words.
 */
using System.Collections.Generic;

namespace Symenex.IQ.Build.Pluralization
{
    public class ToWithoutSignsChange : IFormChange
    {
        /// <summary>
        /// Ignores wordIndex and processes every word; words without a sign are passed through as
        /// the same objects.
        /// </summary>
        public Words Change(Words wordsToChange, int wordIndex)
        {
            List<TextExtendedIQ> normalizedWords = new List<TextExtendedIQ>();
            for (int i = 0; i < wordsToChange.Count; i++)
            {
                normalizedWords.Add(RemoveSigns(wordsToChange[i]));
            }
            return new Words(normalizedWords);
        }

        /// <summary>
        /// Returns the first key of Pluralizer.Signs, in its enumeration order, that the text ends
        /// with. When one key is itself the ending of another, that order decides which sign is
        /// stripped.
        /// </summary>
        private string TryGetSign(string word)
        {
            foreach (KeyValuePair<string, string> sign in Pluralizer.Signs)
            {
                if (word.EndsWith(sign.Key))
                {
                    return sign.Key;
                }
            }
            return null;
        }

        private TextExtendedIQ RemoveSigns(TextExtendedIQ word)
        {
            string sign = TryGetSign(word.Text);
            if (string.IsNullOrEmpty(sign))
            {
                return word;
            }
            // Assumes one CharacterIQ for each character of Text. A word made only of the sign is
            // left whole; a five-character word ending in a two-character sign keeps its first
            // three characters.
            int charactesWithoutSigns = word.Text.Length - sign.Length;
            if (charactesWithoutSigns <= 0)
            {
                return word;
            }
            return new TextExtendedIQ(word.CharacterList.GetRange(0, charactesWithoutSigns), eCompareTypeSpacesHyphenes.Normalized);
        }

    }
}
