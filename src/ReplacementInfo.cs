using System;

namespace Symenex.IQ.Build
{
    /// <summary>
    /// Class purpouse: group replacement info for doc children of the parent node
    /// </summary>
    public class ReplacementInfo
    {
        /// <summary>
        /// Replacement parent
        /// </summary>
        public GroupWordsIQ Parent { get; set; }
        /// <summary>
        /// Replacement child, to be replaced
        /// </summary>
        public GroupWordsIQ ReplaceThis { get; set; }
        /// <summary>
        /// Replacement child, to replace with
        /// </summary>
        public GroupWordsIQ ReplaceWith { get; set; }
        /// <summary>
        /// Older children count for the replacement parent, before the replace action
        /// </summary>
        public int OldChildrenCount { get; set; }
        /// <summary>
        /// Index of the replacement child, to be replaced
        /// </summary>
        public int ReplaceThisIndex { get; set; }
    }
}
