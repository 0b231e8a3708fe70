/*
 * Turns a WordML string into XML-ready text by mapping the document's hyphen marker to a
 * non-breaking hyphen and deleting four other document marker characters.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

namespace Symenex.IQ.Build
{
    public static class XmlHelper
    {
        private const char NonBreakingHyphen = '‑';

        public static string ProcessInvalidXmlCharacters(string strWordML)
        {
            // Null input throws at the first Replace. Each removed marker shortens the result by
            // one character per occurrence.
            return strWordML
                .Replace(DocumentIQ.HYPHEN_H, NonBreakingHyphen)
                .Replace(DocumentIQ.LINE_BRAKE.ToString(CultureInfo.InvariantCulture), string.Empty)
                .Replace(DocumentIQ.NAK.ToString(CultureInfo.InvariantCulture), string.Empty)
                .Replace(DocumentIQ.FOOTNOTE.ToString(CultureInfo.InvariantCulture), string.Empty)
                .Replace(DocumentIQ.PARAGRAPH_INSIDE_TABLE.ToString(CultureInfo.InvariantCulture), string.Empty);
        }
    }
}
