/*
 * Holds one abstract list definition, identified by the id passed to the constructor. Its
 * descriptive strings start empty rather than null, and its levels are kept keyed by Ilvl.
 */
using System;
using System.Collections.Generic;

namespace Symenex.IQ.Build.Numbering
{
    public class ListDef
    {
        public ListDef(string abstractNumId)
        {
            this.Lsid = string.Empty;
            this.Plt = string.Empty;
            this.Tmpl = string.Empty;
            this.StyleLink = String.Empty;
            this.ListStyleLink = string.Empty;
            this.Name = string.Empty;
            this.Levels = new System.Collections.Generic.Dictionary<string, ListLevel>();
            this.ListDefId = abstractNumId;
        }

        public string ListDefId { get; private set; }

        public string Lsid { get; set; }

        public string Plt { get; set; }

        public string Tmpl { get; set; }

        public string StyleLink { get; set; }

        public string ListStyleLink { get; set; }

        public string Name { get; set; }

        public System.Collections.Generic.Dictionary<string, ListLevel> Levels { get; private set; }

        /// <summary>
        /// Adds a level or replaces one by Ilvl, so a later level with the same Ilvl wins and at
        /// most one level exists per key. A level whose Ilvl is null makes the dictionary throw.
        /// </summary>
        public void AddLevel(ListLevel listLevel)
        {
            if(!this.Levels.ContainsKey(listLevel.Ilvl))	
            {
                this.Levels.Add(listLevel.Ilvl, listLevel);
            }
            else
            {
                this.Levels[listLevel.Ilvl] = listLevel;
            }
        }
    }
}
