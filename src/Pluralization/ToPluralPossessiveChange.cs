/*
 * Builds the plural possessive of the chosen word. It pluralizes the word as ToPluralChange does,
 * then adds this instance's apostrophe through CreatePossesive. Pluralizer makes one instance for
 * each of its two quote characters.
 */
using System.Linq;

namespace Symenex.IQ.Build.Pluralization
{
    public class ToPluralPossessiveChange : BaseFormChange
    {
        private readonly char _apostrophe;
        private readonly PluralizationType _pluralizationType;

        public ToPluralPossessiveChange(char apostrophe, PluralizationType pluralizationType)
        {
            _apostrophe = apostrophe;
            _pluralizationType = pluralizationType;
        }

        protected override Words ChangeForm(TextExtendedIQ word, int wordIndex, Words originalWords, Words processedForPluralTokensWords)
        {
            if (!word.HasSymbols)
            {
                var stringText = word.Text;

                // Unlike ToPluralChange, an uppercase word that the service leaves unchanged gets
                // no extra s here.
                string stringWordPlural;
                switch (_pluralizationType)
                {
                    case PluralizationType.Abbreviation:
                        if (stringText.All(char.IsUpper))
                        {
                            stringWordPlural = stringText + 's';
                        }
                        else
                        {
                            stringWordPlural = DataObjectIQ.GetPlurlalizeService().Pluralize(stringText);
                        }
                        break;
                    case PluralizationType.PluralizeService:
                        stringWordPlural = DataObjectIQ.GetPlurlalizeService().Pluralize(stringText);
                        break;
                    default:
                        stringWordPlural = DataObjectIQ.GetPlurlalizeService().Pluralize(stringText);
                        break;
                }

                // CreatePossesive gives an empty string when the plural already ends in a quote or
                // a quote plus s. If the service calls an s-ending word plural, only the
                // apostrophe is added; otherwise the apostrophe and a lowercase s are added.
                var stringResult = CreatePossesive(_apostrophe, stringWordPlural);
                if (!string.IsNullOrEmpty(stringWordPlural) && !string.IsNullOrEmpty(stringResult))
                {
                    return CopyAndRepleaceStringElement(processedForPluralTokensWords, TextExtendedIQ.FromStringWithSampleFormatting(stringResult, word.CharacterList[0]), wordIndex);
                }
            }

            // Words with symbols are never changed here, so they always give null.
            return null;
        }
    }
}
