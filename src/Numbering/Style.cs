/*
 * Plain data holder for one style, identified by StyleId, which other code fills and reads through
 * public properties. The constructor sets the string properties to empty, Tabs to an empty list
 * and both reset tables to empty Hashtables, so readers need no null checks for them. FirstLine is
 * not initialised and stays null, as do Color and Font.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace Symenex.IQ.Build.Numbering
{
    /// <summary>
    /// Style class.
    /// </summary>
    public class Style
    {
        #region "Constructors"
        public Style(String styleId)
        {
            this.Tabs = new List<Tab>();
            this.OutlineLvl = String.Empty;
            this.Ilvl = String.Empty;
            this.Ilfo = String.Empty;
            this.BasedOn = String.Empty;
            this.Default = String.Empty;
            this.Type = String.Empty;
            this.SpacingAfter = String.Empty;
            this.IndHanging = String.Empty;
            this.IndRight = String.Empty;
            this.IndLeft = String.Empty;
            this.StyleId = styleId;
            // Starts as regular, with no effects and an undefined underline, rather than any
            // inherited value.
            this.FontStyle = eFontStyle.Regular;
            this.FontEffect = eFontEffect.None;
            this.FontUnderlineStyle = eFontUnderlineStyle.Undefined;
            this.FontEffectResetToOff = new Hashtable();
            this.FontStyleResetToOff = new Hashtable();
            this.Color = null;
            this.Highlight = String.Empty;
            this.Font = null;
            this.Justification = String.Empty;
        }
        #endregion "Constructors"
        #region "Properties"
        #region "Tabs"
        /// <summary>
        /// The setter is private, so the list built in the constructor is the only one. AddTab
        /// appends to it without checking for duplicates or order.
        /// </summary>
        public List<Tab> Tabs { get; private set; }

        public void AddTab(Tab tab)
        {
            this.Tabs.Add(tab);
        }
        #endregion "Tabs"
        public bool KeepLines { get; set; }
        public String IndLeft { get; set; }
        public String IndRight { get; set; }
        public String IndHanging { get; set; }
        public String SpacingAfter { get; set; }
        public String Type { get; set; }
        public String Default { get; set; }
        public String StyleId { get; set; }
        public String BasedOn { get; set; }
        public String Ilfo { get; set; }
        public String Ilvl { get; set; }
        public String OutlineLvl { get; set; }
        public String FirstLine { get; set; }
        public eFontEffect FontEffect { get; set; }
        public eFontStyle FontStyle { get; set; }
        public eFontUnderlineStyle FontUnderlineStyle { get; set; }
        /// <summary>
        /// These are untyped Hashtables: keys and values are whatever callers store, and nothing
        /// here checks them.
        /// </summary>
        public Hashtable FontEffectResetToOff { get; set; }
        public Hashtable FontStyleResetToOff { get; set; }
        public ColorIQ Color { get; set; }
        public string Highlight { get; set; }
        public FontIQ Font { get; set; }
        public String Justification { get; set; }
        #endregion "Properties"
    }
}
