/*
 * Builds small WordprocessingML packages in memory from string fragments and checks how the
 * numbering layer reads them: style and list lookups, computed list labels, LISTNUM fields,
 * numbering typed as plain text, and references resolved to numbered paragraphs. The fixtures
 * Numbering, Styles and Theme define two lists, a chain of based-on styles and theme colors and
 * fonts. ListDoc and Contract assemble document bodies from the Item, Styled and ListNum paragraph
 * builders plus TestDocs helpers. Each test builds fresh TextIQ or DocumentIQ objects from these
 * strings, so paragraph indices in the assertions follow the order in which the builders are
 * concatenated.
 */
using System.Collections.Generic;
using System.Linq;
using Symenex.IQ.Build.Numbering;
using Xunit;

namespace Symenex.IQ.Build.Tests
{
    public class NumberingTests
    {
        // numId 1: 1. / 1.1 / (a) / (i); numId 2: style-linked ("ListHeading"), starts at 5.
        static string Ind(int left)
        {
            // Level n of abstract list 0 gets a left indent of 720 × (n + 1), from 720 at level 0
            // up to 2880 at level 3, and every level gets the same hanging indent.
            return "<w:pPr><w:ind w:left=\"" + left + "\" w:hanging=\"360\"/></w:pPr>";
        }

        /// <summary>
        /// Abstract list 0 has four levels. Abstract list 1 has one "Schedule %1" level linked to
        /// the ListHeading style. Num 2 applies a startOverride of 2 to level 0, which is why J10
        /// expects the first ListHeading paragraph to read "Schedule 2".
        /// </summary>
        static readonly string Numbering =
            "<w:abstractNum w:abstractNumId=\"0\">" +
            Lvl(0, "decimal", "%1.", Ind(720)) + Lvl(1, "decimal", "%1.%2", Ind(1440)) + Lvl(2, "lowerLetter", "(%3)", Ind(2160)) + Lvl(3, "lowerRoman", "(%4)", Ind(2880)) + "</w:abstractNum>" +
            "<w:abstractNum w:abstractNumId=\"1\"><w:lvl w:ilvl=\"0\"><w:start w:val=\"1\"/><w:numFmt w:val=\"decimal\"/><w:lvlText w:val=\"Schedule %1\"/><w:pStyle w:val=\"ListHeading\"/></w:lvl></w:abstractNum>" +
            "<w:num w:numId=\"1\"><w:abstractNumId w:val=\"0\"/></w:num>" +
            "<w:num w:numId=\"2\"><w:abstractNumId w:val=\"1\"/><w:lvlOverride w:ilvl=\"0\"><w:startOverride w:val=\"2\"/></w:lvlOverride></w:num>";

        /// <summary>
        /// Heading1 is centered and bold. ListHeading is based on Heading1 and adds numId 2, so its
        /// paragraphs are numbered by the style alone. Boxed takes its font and color from the
        /// theme. Note has no properties of its own, so anything read for it must come through
        /// basedOn.
        /// </summary>
        const string Styles =
            "<w:style w:type=\"paragraph\" w:styleId=\"Heading1\"><w:basedOn w:val=\"Normal\"/><w:pPr><w:jc w:val=\"center\"/></w:pPr><w:rPr><w:b/></w:rPr></w:style>" +
            "<w:style w:type=\"paragraph\" w:styleId=\"ListHeading\"><w:basedOn w:val=\"Heading1\"/><w:pPr><w:numPr><w:numId w:val=\"2\"/></w:numPr></w:pPr></w:style>" +
            "<w:style w:type=\"paragraph\" w:styleId=\"Boxed\"><w:pPr><w:jc w:val=\"center\"/></w:pPr><w:rPr><w:rFonts w:asciiTheme=\"majorHAnsi\"/><w:color w:themeColor=\"text2\" w:themeShade=\"80\"/></w:rPr></w:style>" +
            "<w:style w:type=\"paragraph\" w:styleId=\"Note\"><w:basedOn w:val=\"Boxed\"/></w:style>";

        /// <summary>
        /// The theme part is not passed to TestDocs.Package. ListDoc splices it in before the
        /// closing package tag, so only ListDoc can resolve the theme font and color that Boxed
        /// asks for.
        /// </summary>
        const string Theme =
            "<pkg:part pkg:name=\"/word/theme/theme1.xml\"><pkg:xmlData><a:theme xmlns:a=\"A\"><a:themeElements><a:clrScheme name=\"Office\"><a:dk2><a:srgbClr val=\"44546A\"/></a:dk2></a:clrScheme>" +
            "<a:fontScheme name=\"Office\"><a:majorFont><a:latin typeface=\"Calibri Light\"/></a:majorFont><a:minorFont><a:latin typeface=\"Calibri\"/></a:minorFont></a:fontScheme></a:themeElements></a:theme></pkg:xmlData></pkg:part>";

        static string Item(int numId, int ilvl, string text)
        {
            // The paragraph is numbered directly by numId and ilvl, with its text in a single run
            // that keeps spaces.
            return "<w:p><w:pPr><w:numPr><w:ilvl w:val=\"" + ilvl + "\"/><w:numId w:val=\"" + numId + "\"/></w:numPr></w:pPr><w:r><w:t xml:space=\"preserve\">" + text + "</w:t></w:r></w:p>";
        }

        static string Styled(string style, string text)
        {
            // The paragraph's numbering, justification and fonts can only come from the named
            // style.
            return "<w:p><w:pPr><w:pStyle w:val=\"" + style + "\"/></w:pPr><w:r><w:t xml:space=\"preserve\">" + text + "</w:t></w:r></w:p>";
        }

        static string ListNum(string before, string code, string after)
        {
            // The paragraph contains a complex field: begin, instruction text padded by a space on
            // each side, separate, a cached result "x", then end. The text before and after the
            // field sits in separate runs. The assertions read the label the engine computes, not
            // the cached "x".
            return "<w:p><w:r><w:t xml:space=\"preserve\">" + before + "</w:t></w:r><w:r><w:fldChar w:fldCharType=\"begin\"/></w:r><w:r><w:instrText xml:space=\"preserve\"> " + code +
                " </w:instrText></w:r><w:r><w:fldChar w:fldCharType=\"separate\"/></w:r><w:r><w:t>x</w:t></w:r><w:r><w:fldChar w:fldCharType=\"end\"/></w:r><w:r><w:t xml:space=\"preserve\">" + after + "</w:t></w:r></w:p>";
        }

        static string ListDoc
        {
            get
            {
                // The paragraph order fixes the indices used by J10. Indices 0–3 are list 1 at
                // levels 0–3. Indices 4–5 go back to level 0 and then level 1. Index 6 is the
                // ListHeading paragraph and index 7 holds the LISTNUM field. The theme is spliced
                // in by string replacement after Package returns.
                return TestDocs.Package(
                    Item(1, 0, "Definitions") + Item(1, 1, "Terms") + Item(1, 2, "first") + Item(1, 3, "inner") +
                    Item(1, 0, "Payment") + Item(1, 1, "Price") + Styled("ListHeading", "Prices") +
                    ListNum("The parties ", "LISTNUM \"LegalDefault\" \\l 2", " agree."), Numbering, Styles).Replace("</pkg:package>", Theme + "</pkg:package>");
            }
        }

        static SortedList<string, string[]> Levels(params int[] seen)
        {
            // The keys are strings, so SortedList orders them by string comparison, which matches
            // numeric order only while there are fewer than ten levels.
            var levels = new SortedList<string, string[]>();
            // Each level's value array holds the current count in slot 0, followed by two empty
            // slots. For example, Levels(2, 0) gives {"0": ["2", "", ""], "1": ["0", "", ""]},
            // from which J10 expects "3.1.".
            for (int i = 0; i < seen.Length; i++) levels.Add(i.ToString(), new[] { seen[i].ToString(), "", "" });
            return levels;
        }

        [Fact]
        public void J9_StylesAndListLookups()
        {
            // The model is built from ListDoc, and its NumberingFactory holds the parsed
            // numbering, styles and theme.
            NumberingFactory f = new TextIQ(ListDoc, false, false, NumberingEngine.HashtableNumberingKeyWords).NumberingFactory;
            Assert.Equal(2 + 3, f.ListsDef.Count);
            Assert.Equal("1", f.Lists["2"].LevelStartOverride["0"]);
            // Heading1 sets its justification directly. ListHeading and Note get theirs only
            // through their basedOn chain.
            Assert.Equal(eJustfication.Center, f.GetJustification("Heading1", NumberingFactory.eStyleType.paragraph));
            Assert.Equal(eJustfication.Center, f.GetJustification("ListHeading", NumberingFactory.eStyleType.paragraph));
            Assert.Equal(eFontStyle.Bold, f.GetFontStyle("ListHeading", NumberingFactory.eStyleType.paragraph));
            Assert.Equal(eJustfication.Center, f.GetJustification("Note", NumberingFactory.eStyleType.paragraph));
            // Boxed names a theme font and a shaded theme color, so these two values only resolve
            // because ListDoc carries the theme part.
            Assert.Equal("Calibri Light", f.GetFont("Boxed", NumberingFactory.eStyleType.paragraph).Ascii);
            Assert.Equal("222A35", f.GetFontColor("Boxed", NumberingFactory.eStyleType.paragraph));
            // The style-linked lookups read ListHeading's numPr: numId 2, level 0 because the
            // style gives no ilvl, and abstract list 1 behind num 2.
            Assert.Equal("2", f.GetNumIdByStyleId("ListHeading"));
            Assert.Equal("0", f.GetLevelByStyleId("ListHeading"));
            Assert.Equal("1", f.GetListIdByStyleId("ListHeading"));
            Assert.Equal("0", f.GetAbstractNumIdByNumId("1"));

            // with no default paragraph style, lookups fall back to the document defaults
            f = new TextIQ(ListDoc.Replace(" w:default=\"1\"", ""), false, false, NumberingEngine.HashtableNumberingKeyWords).NumberingFactory;
            // When a style has no value and there is no default to fall back on, the lookups
            // return null, an empty string, zero or Unknown instead of throwing.
            Assert.Null(f.GetFont("Heading1", NumberingFactory.eStyleType.paragraph).Ascii);
            Assert.Equal("", f.GetFontHighlight("Heading1", NumberingFactory.eStyleType.paragraph));
            Assert.Equal(0f, f.GetIndent("Heading1", NumberingFactory.eStyleType.paragraph));
            // Normal is referenced by Heading1's basedOn but is never defined in Styles.
            Assert.Equal(eJustfication.Unknown, f.GetJustification("Normal", NumberingFactory.eStyleType.paragraph));
        }

        [Fact]
        public void J10_ListLabels()
        {
            TextIQ t = new TextIQ(ListDoc, false, false, NumberingEngine.HashtableNumberingKeyWords);
            // Level 3 renders as lower roman "(i)". When "Payment" advances level 0 to "2.", level
            // 1 restarts at "2.1". "Schedule 2" comes from the start override on num 2.
            Assert.Equal(new[] { "1.", "1.1", "(a)", "(i)", "2.", "2.1", "Schedule 2" }, Enumerable.Range(0, 7).Select(i => t.MapNumbering[i].T));
            // MapListNums is keyed by paragraph index, here 7, and holds one element per LISTNUM
            // field in that paragraph.
            NumberingElement listNum = t.MapListNums[7].Values.Single();
            // The field's \l 2 switch is stored as level "1", which puts the stored level one
            // below the switch value.
            Assert.Equal("1", listNum.ListNumLevel);
            Assert.Equal("1.1.", listNum.T);
            // style-linked items whose numId equals their abstractNumId count on; word-number formats
            string annex = "<w:abstractNum w:abstractNumId=\"3\">" + Lvl(0, "decimal", "Annex %1") + Lvl(1, "cardinalText", "%2") + Lvl(2, "ordinalText", "%3") + "</w:abstractNum><w:num w:numId=\"3\"><w:abstractNumId w:val=\"3\"/></w:num>";
            t = new TextIQ(TestDocs.Package(Styled("Annex", "A") + Styled("Annex", "B") + Item(3, 1, "c") + Item(3, 2, "d"), annex,
                "<w:style w:type=\"paragraph\" w:styleId=\"Annex\"><w:pPr><w:numPr><w:numId w:val=\"3\"/></w:numPr></w:pPr></w:style>"), false, false, NumberingEngine.HashtableNumberingKeyWords);
            // Both Annex paragraphs are numbered through the style alone, yet they count on from 1
            // to 2 instead of each starting over.
            Assert.Equal(new[] { "Annex 1", "Annex 2" }, new[] { t.MapNumbering[0].T, t.MapNumbering[1].T });
            // cardinalText and ordinalText render level values as capitalized words, not digits.
            Assert.Equal(new[] { "One", "First" }, new[] { t.MapNumbering[2].T, t.MapNumbering[3].T });

            // A bare factory with no document still resolves the built-in LegalDefault pattern.
            NumberingFactory f = new NumberingFactory();
            Assert.Equal("3.1.", f.GetTextPatternByAbstractNumId("LegalDefault", Levels(2, 0)));
            NumberingElement typed = new NumberingElement(eNumberingType.NumberingTyped);
            // AddPattern parses a label typed as text, here a keyword followed by a number path.
            typed.AddPattern("Section 5.2(a)", NumberingEngine.HashtableNumberingKeyWords);
            // The key keeps only the path parts, joined by dashes, and drops the keyword and
            // punctuation.
            Assert.Equal("5-2-a", typed.KeyBasedOnPattern);
            // The raw variant keeps the keyword in lower case and joins every part with dashes.
            Assert.Equal("section-5-2-a", typed.KeyBasedOnPatternRawNoPunctuation);
        }

        static string Lvl(int i, string fmt, string text, string extra = "")
        {
            // Every level starts at 1. The extra markup goes inside w:lvl after lvlText, for
            // indentation or a lvlRestart.
            return "<w:lvl w:ilvl=\"" + i + "\"><w:start w:val=\"1\"/><w:numFmt w:val=\"" + fmt + "\"/><w:lvlText w:val=\"" + text + "\"/>" + extra + "</w:lvl>";
        }

        [Fact]
        public void PatternTypesRestartsAndListNumSwitches()
        {
            // Abstract list 5 mixes formats: upper roman, zero-padded decimal, upper letter
            // restarting only after level 0, and ordinal. Num 7 maps to it.
            string numbering = "<w:abstractNum w:abstractNumId=\"5\">" + Lvl(0, "upperRoman", "Article %1") + Lvl(1, "decimalZero", "%1.%2") +
                Lvl(2, "upperLetter", "%3.", "<w:lvlRestart w:val=\"1\"/>") + Lvl(3, "ordinal", "%4") + "</w:abstractNum><w:num w:numId=\"7\"><w:abstractNumId w:val=\"5\"/></w:num>";
            // Paragraphs 0–8 are list items and paragraphs 9–11 each hold one LISTNUM field. The
            // last field has no list name and follows two fields that name lists.
            string body = Item(7, 0, "a") + Item(7, 1, "b") + Item(7, 2, "c") + Item(7, 1, "d") + Item(7, 2, "e") + Item(7, 0, "f") + Item(7, 2, "g") + Item(7, 3, "h") + Item(7, 3, "i") +
                ListNum("A ", "LISTNUM \"Unknown\" \\l 1", "") + ListNum("A ", "LISTNUM NumberDefault \\l 1 \\s 4", "") + ListNum("A ", "LISTNUM \\l 2", "");
            // In the expected labels, "d" advances level 1 to 1.02 while "e" carries level 2 on to
            // "B.". "g" after "Article II" goes back to "A." even though level 1 was skipped. "h"
            // and "i" at level 3 give "1st" and "2nd".
            TextIQ t = new TextIQ(TestDocs.Package(body, numbering), false, false, NumberingEngine.HashtableNumberingKeyWords);
            // level 2 restarts only after level 0 (lvlRestart 1); the roman parent is rendered in the child's numerals.
            Assert.Equal(new[] { "Article I", "1.01", "A.", "1.02", "B.", "Article II", "A.", "1st", "2nd" }, Enumerable.Range(0, 9).Select(i => t.MapNumbering[i].T));
            // an unknown list name numbers in NumberDefault; \s sets the start; a LISTNUM without name continues the last list.
            Assert.Equal(new[] { "1)", "4)", "a)" }, Enumerable.Range(9, 3).Select(i => t.MapListNums[i].Values.Single().T));
        }

        // Lists (indented by level), typed numbering, in-text items, references and a legislation name.
        static DocumentIQ Contract(out List<ParagraphIQ> paras)
        {
            // The paragraph indices are fixed by this order. 0 is "1.", 1 is "1.1" with the
            // written numbers, 2–3 are "(a)" and "(b)", 4 is "2.", and 5 is "(a)" directly under
            // level 0. 6–9 are plain paragraphs: 6 starts with the typed "2.1", 7 with "2.3", 8
            // holds in-text items, and 9 holds references only. 10 is the ListHeading paragraph.
            string body = Item(1, 0, "Definitions") + Item(1, 1, "The Price is due twenty one (21) days after the first invoice and by the twenty-first day.") +
                Item(1, 2, "the Buyer shall pay; and") + Item(1, 2, "the Seller shall deliver.") + Item(1, 0, "Payment") + Item(1, 2, "interest accrues daily.") +
                TestDocs.Paragraphs("2.1 The Buyer shall pay the Price in accordance with clause 1.1.", "2.3 Payment is subject to clauses 1.1 and 2(a) and Schedule 2.",
                    "The Seller may: (a) terminate; (b) suspend; (d) claim damages.", "See clause 9.4 and section 5 of the Companies Act 2006.") + Styled("ListHeading", "Prices");
            // The package is built without the theme part, so Contract-based tests cannot rely on
            // theme fonts or colors.
            return TestDocs.Model(TestDocs.Package(body, Numbering, Styles), out paras);
        }

        static List<WordIQ> Words(ParagraphIQ p)
        {
            // Sentences are flattened into one word list that includes space tokens, as the
            // collected words in J11 show.
            return p.Sentences.SelectMany(s => s.Words).ToList();
        }

        [Fact]
        public void J11_WrittenNumbers()
        {
            List<ParagraphIQ> paras;
            Contract(out paras);
            List<WordIQ> words = Words(paras[1]);
            var collected = new List<WordIQ>();
            // the walk starts at the word after the one given
            Assert.Equal("twenty one", NumberingFactory.DetectWrittenNumberCardinal(words.First(w => w.Text == "due"), collected, true));
            // The space between the number words is collected, but the space before "twenty" is
            // not.
            Assert.Equal(new[] { "twenty", " ", "one" }, collected.Select(w => w.Text));
            // Each ordinal call is given the word two places before the number, following the same
            // starting convention as the cardinal call.
            Assert.Equal("first", NumberingFactory.DetectWrittenNumberOrdinal(words[words.FindIndex(w => w.Text == "first") - 2], new List<WordIQ>(), true));
            Assert.Equal("twenty-first", NumberingFactory.DetectWrittenNumberOrdinal(words[words.FindIndex(w => w.Text == "twenty-first") - 2], new List<WordIQ>(), true));
            // the spaced and the dashed ordinal tables are separate
            Assert.Equal(21, NumberingFactory.DictionaryCardinal["twenty first"]);
            // Both spellings map to 21, but each is looked up in its own dictionary.
            Assert.Equal(21, NumberingFactory.DictionaryCardinalDashed["twenty-first"]);
        }

        [Fact]
        public void J12_ModelInDocumentOrderAndInconsistentNumbering()
        {
            List<ParagraphIQ> paras;
            // AllNumberingElements maps each numbering element to its paragraph, in document
            // order.
            NumberingEngine e = Contract(out paras).NumberingEngine;
            var all = e.AllNumberingElements;
            // Paragraph-based labels, typed labels and in-text items all appear together in one
            // sequence. Paragraph 9 contributes nothing because its "clause 9.4" is a reference,
            // not a label.
            Assert.Equal(new[] { "1.", "1.1", "(a)", "(b)", "2.", "(a)", "2.1", "2.3", "(a)", "(b)", "(d)", "Schedule 2" }, all.Keys.Select(k => k.T));
            // Index 8 appears three times because the three in-text items share paragraph 8. Index
            // 9 is absent.
            Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 8, 8, 10 }, all.Values.Select(p => paras.IndexOf(p)));
            // The first "(a)" is at element 2, under "1.1". The second "(a)" is at element 5,
            // directly after "2.".
            NumberingElement a = all.Keys.ElementAt(2), a2 = all.Keys.ElementAt(5);
            Assert.Equal("1.1", a.Parent.T);
            // Level 1 was skipped under "Payment", so the parent is the nearest shallower element,
            // "2.".
            Assert.Equal("2.", a2.Parent.T);
            Assert.True(a.IlvlGUI > a.Parent.IlvlGUI);
            // "(d)" follows "(b)" with no "(c)", and "2.3" follows "2.1" with no "2.2". OrderBy
            // makes the comparison independent of the order in which problems are reported.
            Assert.Equal(new[] { "(d)", "2.3" }, e.GetNumberingElementsWithNumberingProblems(false).Select(k => k.T).OrderBy(x => x));
            // a dash bullet has only unknown pattern types, so it leaves the model
            string dash = "<w:abstractNum w:abstractNumId=\"4\">" + Lvl(0, "bullet", "\u2013") + "</w:abstractNum><w:num w:numId=\"4\"><w:abstractNumId w:val=\"4\"/></w:num>";
            // The bullet paragraph sits between two items of list 1, and list 1 still counts 1
            // then 2 across it.
            e = TestDocs.Model(TestDocs.Package(Item(1, 0, "One") + Item(4, 0, "dash item") + Item(1, 0, "Two"), Numbering + dash), out paras).NumberingEngine;
            Assert.Equal(new[] { "1.", "2." }, e.AllNumberingElements.Keys.Select(k => k.T));
            // the collapsed shape and the plain shape are kept apart, whichever is read first
            NumberingElement label = new NumberingElement(eNumberingType.NumberingTyped);
            label.AddPattern("12.b)", NumberingEngine.HashtableNumberingKeyWords);
            // Going by this label, a run of digits collapses to a single N in
            // PatternNumberingElement, while Pattern keeps one N per digit. The letter appears as
            // "a" in both.
            Assert.Equal("N.a)", label.PatternNumberingElement);
            Assert.Equal("NN.a)", label.Pattern);
        }

        [Fact]
        public void J13_TypedNumberingAndInTextItems()
        {
            List<ParagraphIQ> paras;
            NumberingEngine e = Contract(out paras).NumberingEngine;
            // Paragraph 6 has no numPr, so its "2.1" is detected from the text itself.
            Assert.Equal(eNumberingType.NumberingTyped, e.GetNumberingElement(paras[6]).Type);
            Assert.Equal("2.1", e.GetNumberingElement(paras[6]).T);
            // The in-text items are keyed by their character offset within the paragraph text.
            Dictionary<int, NumberingElement> items = e.GetListNums(paras[8]);
            Assert.Equal(new[] { "(a)", "(b)", "(d)" }, items.Values.Select(v => v.T));
            Assert.All(items.Values, v => Assert.Equal(eNumberingType.ListNumTyped, v.Type));
            // The first key is the offset of "(a)" in paragraph 8's text.
            Assert.Equal("(a)", paras[8].Text.Substring(items.Keys.First(), 3));
            // A paragraph that only cites "clause 9.4" has no numbering element of its own.
            Assert.Null(e.GetNumberingElement(paras[9]));
        }

        // J14's caller chain: ProcessHelpers' public steps in the order JOBS.md gives.
        static Dictionary<string, string> Resolve(DocumentIQ doc, List<ParagraphIQ> paras, Dictionary<GroupWordsIQ, GroupWordsIQ> refs)
        {
            // The shared step sequence used by J14 resolves each reference to
            // "paragraphIndex:label" entries, or to null when filtering leaves no result.
            NumberingEngine e = doc.NumberingEngine;
            var result = new Dictionary<string, string>();
            GroupWordsIQ previous = null;
            // References are visited in the order the dictionary enumerates its keys, and each one
            // uses the previous one as context.
            foreach (GroupWordsIQ r in refs.Keys)
            {
                // This must run before CheckReferences. It lets a bare reference such as "2(a)"
                // take the keyword of the one before it. Without this step, J14's "2(a)" assertion
                // would not hold.
                if (previous != null) ProcessHelpers.ProcessReferenceForPreceedingKeyWord(previous, r, NumberingEngine.HashtableNumberingKeyWords);
                previous = r;
                List<NumberingElement> hits = ProcessHelpers.CheckReferences(r, e.NumberingElementsByRawPatternNoPunctuation, e.NumberingElementsByPattern,
                    e.AllNumberingElementsIndexByNumberingElement, e.AllNumberingElements.Keys.ToList(), null);
                // The exclusion map is empty, so no paragraph is filtered out on that ground.
                hits = ProcessHelpers.FilterByParagraphExclusions(hits, e, new Dictionary<int, bool>());
                hits = ProcessHelpers.FilterByLocatorTrigger(hits, r, e);
                // FilterByLocatorTrigger can return null, and a null list is reported as null in
                // the result.
                if (hits != null) ProcessHelpers.RemoveElementsWhoseEndPathDoNotMatch(hits, r);
                // For example, the entry "1:1.1" means paragraph 1, labelled "1.1". A later
                // reference with the same text overwrites an earlier entry.
                result[r.Text] = hits == null ? null : string.Join(",", hits.Select(h => paras.IndexOf(e.AllNumberingElements[h]) + ":" + h.T));
            }
            return result;
        }

        [Fact]
        public void J14_ReferencesResolvedToNumberedParagraphs()
        {
            List<ParagraphIQ> paras;
            DocumentIQ doc = Contract(out paras);
            // References are collected with no paragraph exclusions and no extra word groups.
            var refs = ProcessHelpers.GetReferences(paras, new Dictionary<int, bool>(), null, new List<GroupWordsIQ>());
            Dictionary<string, string> hits = Resolve(doc, paras, refs);
            Assert.Equal("1:1.1", hits["clause 1.1"]);
            Assert.Equal("1:1.1", hits["clauses 1.1"]);
            Assert.Equal("5:(a)", hits["2(a)"]);   // "clause" carried over from "clauses 1.1"
            // "Schedule 2" resolves to the style-numbered ListHeading paragraph at index 10.
            Assert.Equal("10:Schedule 2", hits["Schedule 2"]);
            // Neither "9.4" nor a "5" section exists among the numbering elements, so both stay
            // null.
            Assert.Null(hits["clause 9.4"]);
            Assert.Null(hits["section 5"]);
        }

        [Fact]
        public void J15_ReferencesWithoutTarget()
        {
            List<ParagraphIQ> paras;
            NumberingEngine e = Contract(out paras).NumberingEngine;
            var refs = ProcessHelpers.GetReferences(paras, new Dictionary<int, bool>(), null, new List<GroupWordsIQ>());
            GroupWordsIQ previous = null;
            foreach (GroupWordsIQ r in refs.Keys)
            {
                // This is the same carry-over step Resolve applies, run here without any lookup.
                if (previous != null) ProcessHelpers.ProcessReferenceForPreceedingKeyWord(previous, r, NumberingEngine.HashtableNumberingKeyWords);
                previous = r;
            }
            // The dictionary is changed in place, and only references with no matching numbering
            // element remain.
            ProcessHelpers.RemoveReferencesThatExists(refs, e.AllNumberingElements.Keys.ToList());
            Assert.Equal(new[] { "clause 9.4", "section 5" }, refs.Keys.Select(r => r.Text));
        }

        [Fact]
        public void J16_LegislationReferenceMerged()
        {
            List<ParagraphIQ> paras;
            Contract(out paras);
            // Paragraph 9 contains the legislation name.
            List<WordIQ> words = Words(paras[9]);
            // The five words are the three text words of the legislation name and the two spaces
            // between them.
            var act = new GroupWordsIQ(words.GetRange(words.FindIndex(w => w.Text == "Companies"), 5), eGroupWordsIQType.Other, null);
            Assert.Equal("Companies Act 2006", act.Text);
            // Passing the legislation group makes the section reference before it absorb "of the"
            // and the name, forming one reference.
            var refs = ProcessHelpers.GetReferences(paras, new Dictionary<int, bool>(), null, new List<GroupWordsIQ> { act });
            Assert.Contains("section 5 of the Companies Act 2006", refs.Keys.Select(r => r.Text));
            Assert.DoesNotContain("section 5", refs.Keys.Select(r => r.Text));
            // The other reference in the same paragraph is unaffected by the merge.
            Assert.Contains("clause 9.4", refs.Keys.Select(r => r.Text));
            // only a whole "and" or "or" joins rule numbers, not "for"
            TestDocs.Model(TestDocs.Package(TestDocs.Paragraphs("Rule 5 and 6 for costs.")), out paras);
            words = Words(paras[0]);
            // "6" follows "Rule 5 and", so it counts as a continuation of the rule.
            Assert.True(LegislationRulePattern.IsFollowingAfterRule(words.First(w => w.Text == "6")));
            // "costs" follows "for", which is not a joining word.
            Assert.False(LegislationRulePattern.IsFollowingAfterRule(words.First(w => w.Text == "costs")));
        }
    }
}
