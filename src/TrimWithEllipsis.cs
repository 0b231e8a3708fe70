using System;
using System.Collections.Generic;

namespace Symenex.IQ.Build
{
    /// <summary>
    /// Both overloads keep 150 characters before the ellipsis.
    /// </summary>
    internal static class TrimWithEllipsis
    {
        private const int MaxLength = 150;

        /// <summary>
        /// Returns the text shortened on the right with ellipsis.
        /// </summary>
        /// <param name="text"> The text to shorten and finish with ellipsis.</param>
        /// <returns> The string (maximum 153 characters including '...').</returns>
        public static string TrimRight(string text)
        {
            if (text.Length > MaxLength)
            {
                // Trailing whitespace is removed before the ellipsis is added, so the result is at
                // most 153 characters and can be shorter.
                return text.Substring(0, MaxLength).TrimEnd() + "...";
            }
            return text;
        }

        /// <summary>
        /// Produces a <see cref="IEnumerable{T}"/> of <see cref="CharacterIQ"/> consisting of the first 150 characters (may contain more white spaces) and ellipsis.
        /// The ellipsis never follows a white space.
        /// </summary>
        /// <param name="characters"> The sequence of characters to trim on the right with ellipsis.</param>
        /// <returns> The first 150 characters from input (more when the last of them is a white space), followed by ellipsis when the input is longer.</returns>
        public static IEnumerable<CharacterIQ> TrimRight(IEnumerable<CharacterIQ> characters)
        {
            int countOfCharacters = 0;
            bool wasLastAddedWhitespace = false;
            foreach (CharacterIQ character in characters)
            {
                // Once 150 characters have been output, a run of trailing whitespace is still
                // passed through, and the ellipsis is added only before the next non-space
                // character. The 151st character triggers it only when the input is longer.
                if (countOfCharacters >= MaxLength && !wasLastAddedWhitespace)
                {
                    foreach (CharacterIQ ellipsisCharacter in TextExtendedIQ.FromStringWithNoFormatting("...").CharacterList)
                    {
                        yield return ellipsisCharacter;
                    }
                    yield break;
                }
                // Only the last character output decides whether the cut is delayed.
                wasLastAddedWhitespace = CharacterIQ.IsSpace(character.Character);

                yield return character;
                ++countOfCharacters;
            }
        }
    }
}
