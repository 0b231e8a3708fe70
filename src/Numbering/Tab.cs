/*
 * Holds three string values for one tab as plain get/set properties. Each backing field starts as
 * an empty string, so an unset value reads as empty, while assigning null stores null.
 */
using System;

namespace Symenex.IQ.Build.Numbering
{
    /// <summary>
    /// Tab class.
    /// </summary>
    public class Tab
    {
        private String _adjustment = String.Empty;
        private String _leader = String.Empty;
        private String _pos = String.Empty;

        public Tab()
        {

        }
        public String Adjustment
        {
            get
            {
                return this._adjustment;
            }
            set
            {
                this._adjustment = value;
            }
        }

        public String Leader
        {
            get
            {
                return this._leader;
            }
            set
            {
                this._leader = value;
            }
        }

        /// <summary>
        /// Pos is kept as text; nothing here parses or validates it.
        /// </summary>
        public String Pos
        {
            get
            {
                return this._pos;
            }
            set
            {
                this._pos = value;
            }
        }
    }
}
