/*
 * Turns one word of a Words sequence into a form with a sign appended. It returns a new Words in
 * which that word is rebuilt and the other words are carried over.
 */
using System.Linq;
using System.Collections.Generic;

namespace Symenex.IQ.Build.Pluralization
{
    public class ToSignChange : IFormChange
    {
        private readonly string _symbol;
        private readonly string _stringSymbolCodeHex;

        public ToSignChange(string symbol, string stringSymbolCodeHex)
        {
            _symbol = symbol;
            _stringSymbolCodeHex = stringSymbolCodeHex;
        }

        /// <summary>
        /// Copies the characters of the target word and appends one unformatted character for each
        /// character of the symbol, each tagged with the same hex code string; a two-character
        /// symbol adds two characters. It then rebuilds the word with normalized spaces and
        /// hyphens. wordIndex must be a valid position.
        /// </summary>
        public Words Change(Words wordsToChange, int wordIndex)
        {
            List<CharacterIQ> characterIQs = wordsToChange[wordIndex].CharacterList.ToList();

            foreach (char character in _symbol)
            {
                characterIQs.Add(new CharacterIQ(character, _stringSymbolCodeHex, string.Empty, string.Empty,
                                                 string.Empty, eFontEffect.None, eFontStyle.Regular,
                                                 eFontUnderlineStyle.None, eTrackChanges.None,
                                                 eFieldCode.None));
            }
            Words result = new Words(wordsToChange.ToList());
            result[wordIndex] = new TextExtendedIQ(characterIQs,eCompareTypeSpacesHyphenes.Normalized);
            return result;
        }
    }
}
