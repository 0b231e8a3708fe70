/*
 * Describes one numbering instance by its NumId, the abstract definition it points to through
 * AbstractNumId, and its level start overrides keyed by string.
 */
using Symenex.IQ.Build.Numbering;
using System.Collections.Generic;

namespace Symenex.IQ.Build.Numbering
{
    public class List
    {
        public List(string numId)
        {
            this.AbstractNumId = string.Empty;
            this.NumId = numId;
            this.LevelStartOverride = new System.Collections.Generic.Dictionary<string, string>();
        }

        public string NumId { get; private set; }

        public string AbstractNumId { get; set; }

        public System.Collections.Generic.Dictionary<string, string> LevelStartOverride { get; set; }

        /// <summary>
        /// True once LevelStartOverride has any entry; assigning null to that property makes this
        /// check throw.
        /// </summary>
        public bool Override
        {
            get { if(LevelStartOverride.Count > 0) return true; else return false; }
        }
    }
}
