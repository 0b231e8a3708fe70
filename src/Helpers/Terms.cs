using System.Collections.Generic;
using Symenex.IQ.Build;

namespace Symenex.Helpers
{
    /// <summary>
    /// Trademark, registered and copyright marks that are cut off the end of a term before it is pluralized.
    /// </summary>
    public static class Terms
    {
        private static List<string> _listPluralTokens = null;

        /// <summary>
        /// BaseFormChange matches these with EndsWith(OrdinalIgnoreCase) and cuts the first one
        /// that matches. A bare "TM" is left out, as it would also cut words such as "ATM".
        /// </summary>
        public static List<string> ListPluralTokens
        {
            get
            {
                if (_listPluralTokens == null)
                {
                    _listPluralTokens = new List<string>();
                    // As typed, before or without Word's AutoCorrect.
                    _listPluralTokens.Add("(TM)");
                    _listPluralTokens.Add("(R)");
                    _listPluralTokens.Add("(C)");
                    // As characters: the Unicode sign, then its two Symbol font forms.
                    _listPluralTokens.Add(DocumentIQ.TM_Special.ToString());
                    _listPluralTokens.Add(DocumentIQ.TM_Symbol1.ToString());
                    _listPluralTokens.Add(DocumentIQ.TM_Symbol2.ToString());
                    _listPluralTokens.Add(DocumentIQ.R_Special.ToString());
                    _listPluralTokens.Add(DocumentIQ.R_Symbol1.ToString());
                    _listPluralTokens.Add(DocumentIQ.R_Symbol2.ToString());
                    _listPluralTokens.Add(DocumentIQ.C_Special.ToString());
                    _listPluralTokens.Add(DocumentIQ.C_Symbol1.ToString());
                    _listPluralTokens.Add(DocumentIQ.C_Symbol2.ToString());
                }
                return _listPluralTokens;
            }
        }
    }
}
