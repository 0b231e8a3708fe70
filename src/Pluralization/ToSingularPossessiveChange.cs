/*
 * Makes the chosen word a singular possessive, but only for words the pluralize service reports as
 * plural. Symbol words and non-plurals give null.
 */
namespace Symenex.IQ.Build.Pluralization
{
    public class ToSingularPossessiveChange : BaseToSingularChange
    {
        private readonly char _apostrophe;

        public ToSingularPossessiveChange(char apostrophe)
        {
            _apostrophe = apostrophe;
        }

        protected override Words ChangeForm(TextExtendedIQ word, int wordIndex, Words originalWords, Words processedForPluralTokensWords)
        {
            if (!word.HasSymbols)
            {
                var stringText = word.Text;

                string stringWordPlural;
                string stringWordResult;
                if (DataObjectIQ.GetPlurlalizeService().IsPlural(stringText))
                {
                    // Singularize drops just the final letter of words ending in "ses". The
                    // singular then goes through CreatePossesive, which adds only the apostrophe
                    // if the word still counts as plural.
                    stringWordPlural = this.Singularize(stringText);

                    stringWordResult = CreatePossesive(_apostrophe, stringWordPlural);
                    if (!string.IsNullOrEmpty(stringWordResult))
                    {
                        return CopyAndRepleaceStringElement(processedForPluralTokensWords, TextExtendedIQ.FromStringWithSampleFormatting(stringWordResult, word.CharacterList[0]), wordIndex);
                    }
                }
            }

            return null;
        }
    }
}
