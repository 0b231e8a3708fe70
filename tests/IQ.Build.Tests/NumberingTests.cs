using System.Collections.Generic;
using System.Linq;
using Symenex.IQ.Build.Numbering;
using Xunit;

namespace Symenex.IQ.Build.Tests
{
    public class NumberingTests
    {
        // numId 1: 1. / 1.1 / (a) / (i); numId 2: style-linked ("ListHeading"), starts at 5.
        const string Numbering =
            "<w:abstractNum w:abstractNumId=\"0\">" +
            "<w:lvl w:ilvl=\"0\"><w:start w:val=\"1\"/><w:numFmt w:val=\"decimal\"/><w:lvlText w:val=\"%1.\"/></w:lvl>" +
            "<w:lvl w:ilvl=\"1\"><w:start w:val=\"1\"/><w:numFmt w:val=\"decimal\"/><w:lvlText w:val=\"%1.%2\"/></w:lvl>" +
            "<w:lvl w:ilvl=\"2\"><w:start w:val=\"1\"/><w:numFmt w:val=\"lowerLetter\"/><w:lvlText w:val=\"(%3)\"/></w:lvl>" +
            "<w:lvl w:ilvl=\"3\"><w:start w:val=\"1\"/><w:numFmt w:val=\"lowerRoman\"/><w:lvlText w:val=\"(%4)\"/></w:lvl></w:abstractNum>" +
            "<w:abstractNum w:abstractNumId=\"1\"><w:lvl w:ilvl=\"0\"><w:start w:val=\"1\"/><w:numFmt w:val=\"decimal\"/><w:lvlText w:val=\"Schedule %1\"/><w:pStyle w:val=\"ListHeading\"/></w:lvl></w:abstractNum>" +
            "<w:num w:numId=\"1\"><w:abstractNumId w:val=\"0\"/></w:num>" +
            "<w:num w:numId=\"2\"><w:abstractNumId w:val=\"1\"/><w:lvlOverride w:ilvl=\"0\"><w:startOverride w:val=\"2\"/></w:lvlOverride></w:num>";

        const string Styles =
            "<w:style w:type=\"paragraph\" w:styleId=\"Heading1\"><w:basedOn w:val=\"Normal\"/><w:pPr><w:jc w:val=\"center\"/></w:pPr><w:rPr><w:b/></w:rPr></w:style>" +
            "<w:style w:type=\"paragraph\" w:styleId=\"ListHeading\"><w:basedOn w:val=\"Heading1\"/><w:pPr><w:numPr><w:numId w:val=\"2\"/></w:numPr></w:pPr></w:style>";

        static string Item(int numId, int ilvl, string text)
        {
            return "<w:p><w:pPr><w:numPr><w:ilvl w:val=\"" + ilvl + "\"/><w:numId w:val=\"" + numId + "\"/></w:numPr></w:pPr><w:r><w:t xml:space=\"preserve\">" + text + "</w:t></w:r></w:p>";
        }

        static string Styled(string style, string text)
        {
            return "<w:p><w:pPr><w:pStyle w:val=\"" + style + "\"/></w:pPr><w:r><w:t xml:space=\"preserve\">" + text + "</w:t></w:r></w:p>";
        }

        static string ListNum(string before, string code, string after)
        {
            return "<w:p><w:r><w:t xml:space=\"preserve\">" + before + "</w:t></w:r><w:r><w:fldChar w:fldCharType=\"begin\"/></w:r><w:r><w:instrText xml:space=\"preserve\"> " + code +
                " </w:instrText></w:r><w:r><w:fldChar w:fldCharType=\"separate\"/></w:r><w:r><w:t>x</w:t></w:r><w:r><w:fldChar w:fldCharType=\"end\"/></w:r><w:r><w:t xml:space=\"preserve\">" + after + "</w:t></w:r></w:p>";
        }

        static string ListDoc
        {
            get
            {
                return TestDocs.Package(
                    Item(1, 0, "Definitions") + Item(1, 1, "Terms") + Item(1, 2, "first") + Item(1, 3, "inner") +
                    Item(1, 0, "Payment") + Item(1, 1, "Price") + Styled("ListHeading", "Prices") +
                    ListNum("The parties ", "LISTNUM \"LegalDefault\" \\l 2", " agree."), Numbering, Styles);
            }
        }

        static SortedList<string, string[]> Levels(params int[] seen)
        {
            var levels = new SortedList<string, string[]>();
            for (int i = 0; i < seen.Length; i++) levels.Add(i.ToString(), new[] { seen[i].ToString(), "", "" });
            return levels;
        }

        [Fact]
        public void J9_StylesAndListLookups()
        {
            NumberingFactory f = new TextIQ(ListDoc, false, false, NumberingEngine.HashtableNumberingKeyWords).NumberingFactory;
            Assert.Equal(2 + 3, f.ListsDef.Count);
            Assert.Equal("1", f.Lists["2"].LevelStartOverride["0"]);
            Assert.Equal(eJustfication.Center, f.GetJustification("Heading1", NumberingFactory.eStyleType.paragraph));
            Assert.Equal(eJustfication.Center, f.GetJustification("ListHeading", NumberingFactory.eStyleType.paragraph));
            Assert.Equal(eFontStyle.Bold, f.GetFontStyle("ListHeading", NumberingFactory.eStyleType.paragraph));
            Assert.Equal("2", f.GetNumIdByStyleId("ListHeading"));
            Assert.Equal("0", f.GetLevelByStyleId("ListHeading"));
            Assert.Equal("1", f.GetListIdByStyleId("ListHeading"));
            Assert.Equal("0", f.GetAbstractNumIdByNumId("1"));
        }

        [Fact]
        public void J10_ListLabels()
        {
            TextIQ t = new TextIQ(ListDoc, false, false, NumberingEngine.HashtableNumberingKeyWords);
            Assert.Equal(new[] { "1.", "1.1", "(a)", "(i)", "2.", "2.1", "Schedule 2" }, Enumerable.Range(0, 7).Select(i => t.MapNumbering[i].T));
            NumberingElement listNum = t.MapListNums[7].Values.Single();
            Assert.Equal("1", listNum.ListNumLevel);
            Assert.Equal("1.1.", listNum.T);

            NumberingFactory f = new NumberingFactory();
            Assert.Equal("3.1.", f.GetTextPatternByAbstractNumId("LegalDefault", Levels(2, 0)));
            NumberingElement typed = new NumberingElement(eNumberingType.NumberingTyped);
            typed.AddPattern("Section 5.2(a)", NumberingEngine.HashtableNumberingKeyWords);
            Assert.Equal("5-2-a", typed.KeyBasedOnPattern);
            Assert.Equal("section-5-2-a", typed.KeyBasedOnPatternRawNoPunctuation);
        }

        static string Lvl(int i, string fmt, string text, string extra = "")
        {
            return "<w:lvl w:ilvl=\"" + i + "\"><w:start w:val=\"1\"/><w:numFmt w:val=\"" + fmt + "\"/><w:lvlText w:val=\"" + text + "\"/>" + extra + "</w:lvl>";
        }

        [Fact]
        public void PatternTypesRestartsAndListNumSwitches()
        {
            string numbering = "<w:abstractNum w:abstractNumId=\"5\">" + Lvl(0, "upperRoman", "Article %1") + Lvl(1, "decimalZero", "%1.%2") +
                Lvl(2, "upperLetter", "%3.", "<w:lvlRestart w:val=\"1\"/>") + Lvl(3, "ordinal", "%4") + "</w:abstractNum><w:num w:numId=\"7\"><w:abstractNumId w:val=\"5\"/></w:num>";
            string body = Item(7, 0, "a") + Item(7, 1, "b") + Item(7, 2, "c") + Item(7, 1, "d") + Item(7, 2, "e") + Item(7, 0, "f") + Item(7, 2, "g") + Item(7, 3, "h") + Item(7, 3, "i") +
                ListNum("A ", "LISTNUM \"Unknown\" \\l 1", "") + ListNum("A ", "LISTNUM NumberDefault \\l 1 \\s 4", "") + ListNum("A ", "LISTNUM \\l 2", "");
            TextIQ t = new TextIQ(TestDocs.Package(body, numbering), false, false, NumberingEngine.HashtableNumberingKeyWords);
            // level 2 restarts only after level 0 (lvlRestart 1); the roman parent is rendered in the child's numerals.
            Assert.Equal(new[] { "Article I", "1.01", "A.", "1.02", "B.", "Article II", "A.", "first", "second" }, Enumerable.Range(0, 9).Select(i => t.MapNumbering[i].T));
            // an unknown list name numbers in NumberDefault; \s sets the start; a LISTNUM without name continues the last list.
            Assert.Equal(new[] { "1)", "4)", "a)" }, Enumerable.Range(9, 3).Select(i => t.MapListNums[i].Values.Single().T));
        }
    }
}
