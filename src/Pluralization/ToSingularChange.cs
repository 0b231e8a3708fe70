using System;

namespace Symenex.IQ.Build.Pluralization
{
    /// <summary>
    /// Adds singularization that leaves abbreviation plurals intact: any word ending in "ses", in
    /// any case, just loses its last letter, so "RCSs" gives "RCS".
    /// </summary>
    public abstract class BaseToSingularChange: BaseFormChange
    {
        protected string Singularize(string word)
        {
            // exception for how singularize handles words that end in "ses", since the plueralize service handles things differently than us,
            // where we handle capitalized abbrevationed words using an "s" appended to it, eg. RCSs
            // singularize does not produce the results we expect but follows the rules of english words which transform words
            // ending in s to words ending in ss, examples: plural to singular  problems to problemss  address to addresss
            // this problem is avoided using this extra check and just removing the appended letter "s".

            if (!word.ToLower().EndsWith("ses"))
            {
                return DataObjectIQ.GetPlurlalizeService().Singularize(word);
            }
            
            return word.Substring(0, word.Length - 1);
        }
    }

    public class ToSingularChange : BaseToSingularChange
    {
        protected override Words ChangeForm(TextExtendedIQ word, int wordIndex, Words originalWords, Words processedForPluralTokensWords)
        {
            // When a plural token was stripped, the stripped words are the singular form and are
            // returned unchanged.
            if (originalWords.ToString() != processedForPluralTokensWords.ToString())
            {
                return new Words(processedForPluralTokensWords);
            }
            else
            {
                if (!word.HasSymbols)
                {
                    var stringText = word.Text;

                    // Only words the service reports as plural are singularized; otherwise the
                    // change does not apply.
                    if (DataObjectIQ.GetPlurlalizeService().IsPlural(stringText))
                    {
                        var stringResult = this.Singularize(stringText);

                        if (!string.IsNullOrEmpty(stringResult))
                        {
                            return CopyAndRepleaceStringElement(processedForPluralTokensWords, TextExtendedIQ.FromStringWithSampleFormatting(stringResult, word.CharacterList[0]), wordIndex);
                        }
                    }
                }

                return null;
            }
        }
    }
}
