/*
 * Returns an unchanged copy of the word list and ignores the index; Pluralizer uses it for the
 * original form.
 */
using System;

namespace Symenex.IQ.Build.Pluralization
{
    public class IdentityChange : IFormChange
    {
        public Words Change(Words wordsToChange, int wordIndex)
        {
            if (wordsToChange == null)
            {
                throw new ArgumentNullException("wordsToChange");
            }

            return new Words(wordsToChange);
        }
    }
}
