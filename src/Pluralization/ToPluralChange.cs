/*
 * Pluralizes the chosen word and returns a copy of the processed list with that word replaced, or
 * null when no plural comes out. BaseFormChange.Change has already checked the index, cut any
 * trailing plural token and rejected empty words or a lone DocumentIQ.COMA. Pluralizer treats null
 * as a change that does not apply.
 */
using System;
using System.Linq;

namespace Symenex.IQ.Build.Pluralization
{
    public class ToPluralChange : BaseFormChange
    {
        private readonly PluralizationType _pluralizationType;

        public ToPluralChange(PluralizationType pluralizationType)
        {
            _pluralizationType = pluralizationType;
        }

        protected override Words ChangeForm(TextExtendedIQ word, int wordIndex, Words originalWords, Words processedForPluralTokensWords)
        {
            if (!word.HasSymbols)
            {
                var stringText = word.Text;

                string stringResult;
                // Abbreviation mode adds a lowercase s to an all-uppercase word, so "RCS" becomes
                // "RCSs". Any other word, and every other mode, goes through the pluralize
                // service.
                switch (_pluralizationType)
                {
                    case PluralizationType.Abbreviation:
                        if (stringText.All(char.IsUpper))
                        {
                            stringResult = stringText + 's';
                        }
                        else
                        {
                            stringResult = DataObjectIQ.GetPlurlalizeService().Pluralize(stringText);
                        }
                        break;
                    case PluralizationType.PluralizeService:
                        stringResult = DataObjectIQ.GetPlurlalizeService().Pluralize(stringText);
                        break;
                    default:
                        stringResult = DataObjectIQ.GetPlurlalizeService().Pluralize(stringText);
                        break;
                }

                if (!string.IsNullOrEmpty(stringResult))
                {
                    // If the service hands back an all-uppercase word unchanged, an s is still
                    // appended, so the result differs from the input.
                    if (stringResult.Equals(stringText) && stringText.All(char.IsUpper))
                    {
                        stringResult = stringResult + 's';
                    }
                    return CopyAndRepleaceStringElement(processedForPluralTokensWords, TextExtendedIQ.FromStringWithSampleFormatting(stringResult, word.CharacterList[0]), wordIndex);
                }
            }
            else
            {
                // Words with symbols skip the service. Their existing characters are reused as
                // they are, and one plain 's' character is added after them.
                var newCharacterList = word.CharacterList.ToList();
                newCharacterList.Add(new CharacterIQ('s'));
                return CopyAndRepleaceStringElement(processedForPluralTokensWords, new TextExtendedIQ(newCharacterList, eCompareTypeSpacesHyphenes.Normalized), wordIndex);
            }

            return null;
        }
    }
}
