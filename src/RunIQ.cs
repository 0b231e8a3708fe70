using System;
using System.Security;
using System.Windows.Media;
using Symenex.IQ.Build.Properties;

namespace Symenex.IQ.Build
{
    /// <summary>
    /// Class purpouse: group run info for look up purpouse and preview creation. It's immutable.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute()]
    public class RunIQ : IRunIQ
    {
        /// <summary>
        /// Run text, containing both type: string and GroupWordsIQ
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public object Text { get; private set; }
        /// <summary>
        /// Font family of the run
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public FontFamily Font { get; private set; }
        /// <summary>
        /// Font effect of the run
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public eFontEffect FontEffect { get; private set; }
        /// <summary>
        /// Font style of the run
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public eFontStyle FontStyle { get; private set; }
        /// <summary>
        /// Font underline style of the run
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public eFontUnderlineStyle FontUnderlineStyle { get; private set; }
        /// <summary>
        /// Symbol font hex value of the run
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public String SymbolHex { get; private set; }
        /// <summary>
        /// RunIQ constructor
        /// </summary>
        /// <param name="objectText">string or GroupWordsIQ value for run text</param>
        /// <param name="symbolHex">Symbol hex for run symbol font</param>
        /// <param name="font">Font for run font</param>
        /// <param name="fontEffect">Font effect for run font</param>
        /// <param name="fontStyle">Font effect for run font</param>
        /// <param name="fontUnderlineStyle">Font underline style for run font</param>
        public RunIQ(object objectText, string symbolHex, FontFamily font, eFontEffect fontEffect, eFontStyle fontStyle, eFontUnderlineStyle fontUnderlineStyle)
        {
            // Text holds either a string or a GroupWordsIQ and is stored as given, with no type
            // check. Every property has a private setter and is assigned only here, so a run's
            // text and formatting stay fixed once it is built. SymbolHex and Font are kept as
            // passed, and either may be null or empty.
            this.Text = objectText;
            this.SymbolHex = symbolHex;
            this.Font = font;
            this.FontEffect = fontEffect;
            this.FontStyle = fontStyle;
            this.FontUnderlineStyle = fontUnderlineStyle;
        }
    }
}
