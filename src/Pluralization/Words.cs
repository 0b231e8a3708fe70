/*
 * A list of words whose string form joins each word's Text with no separator. Pluralizer and
 * ToSingularChange compare forms by this string.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Symenex.IQ.Build.Pluralization
{
    public class Words : List<TextExtendedIQ>
    {
        public Words(IEnumerable<TextExtendedIQ> collection) : base(collection)
        {
        }

        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();

            for (int i = 0; i < this.Count; i++)
            {
                stringBuilder.Append(this[i].Text);
            }

            return stringBuilder.ToString();
        }
    }
}
