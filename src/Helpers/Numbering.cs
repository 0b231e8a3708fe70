using System.Collections;

namespace Symenex.Helpers
{
    /// <summary>
    /// Words that link the parts of a reference, as in "Sections 4.2 and 4.3" or "clauses 4.2 to 4.5".
    /// </summary>
    public static class Numbering
    {
        private static Hashtable _hashtableReferenceLinkingWords = null;

        /// <summary>
        /// Keys are lower-case, to match WordIQ.TextNormalized, and only their presence matters.
        /// Callers test content words only, and punctuation words such as "," "/" or a spaced "-"
        /// are never looked up, so they are not listed. "&amp;" is listed because the document
        /// parser makes it a content word. "and/or" is parsed as "and", "/" and "or".
        /// </summary>
        public static Hashtable HashtableReferenceLinkingWords
        {
            get
            {
                // Built lazily without locking, like NumberingEngine.HashtableNumberingKeyWords.
                if (_hashtableReferenceLinkingWords == null)
                {
                    _hashtableReferenceLinkingWords = new Hashtable();
                    _hashtableReferenceLinkingWords.Add("and", null);
                    _hashtableReferenceLinkingWords.Add("or", null);
                    _hashtableReferenceLinkingWords.Add("nor", null);
                    _hashtableReferenceLinkingWords.Add("&", null);
                    _hashtableReferenceLinkingWords.Add("to", null);
                    _hashtableReferenceLinkingWords.Add("through", null);
                    _hashtableReferenceLinkingWords.Add("thru", null);
                }
                return _hashtableReferenceLinkingWords;
            }
        }
    }
}
