/*
 * Makes the chosen word possessive without changing its number. Plain words go through
 * CreatePossesive; words with symbols get characters appended directly.
 */
using System.Linq;

namespace Symenex.IQ.Build.Pluralization
{
    public class ToPossessiveChange : BaseFormChange
    {
        private readonly char _apostrophe;

        public ToPossessiveChange(char aphostrophe)
        {
            _apostrophe = aphostrophe;
        }

        protected override Words ChangeForm(TextExtendedIQ word, int wordIndex, Words originalWords, Words processedForPluralTokensWords)
        {
            if (!word.HasSymbols)
            {
                var stringText = word.Text;

                string stringWordPlural = stringText;

                // An empty result means the word already ends in a quote or a quote plus s, so the
                // change returns null.
                var stringResult = CreatePossesive(_apostrophe, stringWordPlural);
                if (!string.IsNullOrEmpty(stringResult))
                {
                    return CopyAndRepleaceStringElement(processedForPluralTokensWords, TextExtendedIQ.FromStringWithSampleFormatting(stringResult, word.CharacterList[0]), wordIndex);
                }
            }
            else
            {
                // Symbol words always get the apostrophe and a lowercase 's', with no check for an
                // existing possessive ending.
                var newCharacterList = word.CharacterList.ToList();
                newCharacterList.Add(new CharacterIQ(_apostrophe));
                newCharacterList.Add(new CharacterIQ('s'));
                return CopyAndRepleaceStringElement(processedForPluralTokensWords, new TextExtendedIQ(newCharacterList, eCompareTypeSpacesHyphenes.Normalized), wordIndex);
            }

            return null;
        }
    }
}
