/*
 * Exercises the results layer of the document model through xUnit facts. Each fact builds a small
 * WordprocessingML package with TestDocs and models it into paragraphs, then drives one or more
 * of: term descriptions, name detection, phrase groups and their tree, run and preview rendering,
 * or the plug-in pipeline. It then asserts on their outputs. Span is the shared helper that cuts
 * word ranges out of a modelled paragraph by word text. The probe plug-ins at the end are found by
 * reflection in the test assembly and append each call to the static Log, which the plug-in tests
 * clear and then read back to check which runs happened and in what order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Threading;
using Symenex.Helpers;
using Xunit;

namespace Symenex.IQ.Build.Tests
{
    /// <summary>
    /// J19–J23: the defined-terms registry, name detection, phrases and the results tree, WordML
    /// runs and previews, plug-in discovery and runs.
    /// </summary>
    public class ResultsTests
    {
        /// <summary>
        /// Returns the words from the first word whose Text equals first through the first word at
        /// or after it whose Text equals last, both included; words at indices 1 and 3 give count 3
        /// - 1 + 1 = 3. Matching is on exact Text, so a repeated word always resolves to its first
        /// occurrence.
        /// </summary>
        static List<WordIQ> Span(ParagraphIQ paragraph, string first, string last)
        {
            List<WordIQ> words = paragraph.WordsAll;
            int start = words.FindIndex(w => w.Text == first);
            // The search for last starts at start itself, so Span(p, "shall", "shall") yields that
            // one word. A missing first word makes start -1 and GetRange throws.
            return words.GetRange(start, words.FindIndex(start, w => w.Text == last) - start + 1);
        }

        /// <summary>
        /// Paragraph 0 defines a quoted term, paragraph 1 uses it, and paragraph 2 defines a second
        /// term that is later deleted along with its paragraph.
        /// </summary>
        [Fact]
        public void J19_RegistersDefinedTermsAndFindsTheirDefinition()
        {
            List<ParagraphIQ> p;
            DocumentIQ doc = TestDocs.Model(TestDocs.Package(TestDocs.Paragraphs("\u201cPurchase Price\u201d means the sum of 5 dollars.", "The Purchase Price shall be paid.", "\u201cGoods\u201d means the items sold.")), out p);
            DataObjectIQ data = new DataObjectIQ();
            List<List<string>> requests = new List<List<string>>();
            // Each request's Data is cast to a list of ids and copied into a new list, so requests
            // holds one entry per raised event for the count and id checks further down.
            doc.IQActionRequest += (sender, e) => requests.Add(new List<string>((List<string>)e.Data));

            DescriptionIQ d = data.GetRunDescriptions(eDescriptionType.Term)[0];
            // The defining group is tagged TERM_INLINE; the test later expects
            // FindDefinitionsForDefinedTerms to widen it to the whole defining sentence.
            GroupWordsIQ def = new GroupWordsIQ(Span(p[0], "Purchase", "Price"), eGroupWordsIQType.Other, null) { Identifier = ProcessHelpers.TERM_INLINE };
            GroupWordsIQ use = new GroupWordsIQ(Span(p[1], "Purchase", "Price"), eGroupWordsIQType.Other, null);
            GroupWordsIQ off = new GroupWordsIQ(Span(p[1], "shall", "shall"), eGroupWordsIQType.Other, null);
            // The flags start true so the asserts show the calls writing them: a new definition is
            // expected to set dup false, a repeat to set it true, and new instances to leave
            // dupUse and dupOff false.
            bool dup = true, dupUse = true, dupOff = true;
            Assert.Same(def, d.AddDefinitionLock(def, ref dup));
            Assert.False(dup);
            d.AddDefinitionInstance(def, ref dup, use, ref dupUse);
            d.AddDefinitionInstanceOff(def, ref dup, off, ref dupOff);
            Assert.True(dup);
            Assert.False(dupUse || dupOff);
            Assert.Same(use, d.Instances[def][use]);
            Assert.Same(off, d.InstancesOff[def][off]);
            // With false, the Term descriptions are expected to map each definition to the same
            // Instances map held by d; with true, nothing is expected.
            Assert.Same(d.Instances[def], data.GetDescriptions(eDescriptionType.Term, false)[def]);
            Assert.Empty(data.GetDescriptions(eDescriptionType.Term, true));

            ProcessHelpers.FindDefinitionsForDefinedTerms(new List<GroupWordsIQ> { def });
            Assert.Equal("\u201cPurchase Price\u201d means the sum of 5 dollars.", def.TextAll);

            // Removing the definition is expected to clear Instances and to have raised three
            // action requests by now, the last naming only the defining paragraph's id.
            d.RemoveDefinition(def);
            Assert.Empty(d.Instances);
            Assert.Equal(3, requests.Count);
            Assert.Equal(p[0].Position.Id, requests[2].Single());
            // The id is read before deletion; deleting the paragraph that holds a locked
            // TermDefinition group is expected to raise a request naming that id alone.
            string goodsId = p[2].Position.Id;
            d.AddDefinitionLock(new GroupWordsIQ(Span(p[2], "Goods", "means"), eGroupWordsIQType.TermDefinition, null), ref dup);
            doc.DeleteParagraph(StoryType.Main, 2);
            Assert.Equal(goodsId, requests.Last().Single());
        }

        /// <summary>
        /// Covers two more ways of finding a definition: a term in a table cell takes the text of
        /// the next cell, and a term whose paragraph ends in a colon takes the paragraph that
        /// follows.
        /// </summary>
        [Fact]
        public void Definitions_ComeFromTheNextCellOrTheParagraphsAfterAColon()
        {
            List<ParagraphIQ> p;
            string cell = "<w:tc><w:p><w:r><w:t>{0}</w:t></w:r></w:p></w:tc>";
            TestDocs.Model(TestDocs.Package("<w:tbl><w:tr>" + string.Format(cell, "Price") + string.Format(cell, "The sum paid.") + "</w:tr></w:tbl>" + TestDocs.Paragraphs("Seller:", "The person selling.", "Buyer:", "", "The person buying.")), out p);
            DescriptionIQ d = new DataObjectIQ().GetRunDescriptions(eDescriptionType.Term)[0];
            // TERM_TABLE marks a term that sits in a cell; ParentDescription links each term to
            // the description it belongs to.
            GroupWordsIQ price = new GroupWordsIQ(Span(p[0], "Price", "Price"), eGroupWordsIQType.Other, null) { Identifier = ProcessHelpers.TERM_TABLE, ParentDescription = d };
            GroupWordsIQ seller = new GroupWordsIQ(Span(p[3], "Seller", "Seller"), eGroupWordsIQType.Other, null) { Identifier = ProcessHelpers.TERM_INLINE, ParentDescription = d };
            // Buyer's colon paragraph is followed by an empty paragraph, yet the expected
            // definition is the next paragraph with text, so empty paragraphs are expected to be
            // passed over.
            GroupWordsIQ buyer = new GroupWordsIQ(Span(p[5], "Buyer", "Buyer"), eGroupWordsIQType.Other, null) { Identifier = ProcessHelpers.TERM_INLINE, ParentDescription = d };
            ProcessHelpers.FindDefinitionsForDefinedTerms(new List<GroupWordsIQ> { price, seller, buyer });
            Assert.Equal(new[] { "The sum paid.", "The person selling.", "The person buying." }, new[] { price.TextAll, seller.TextAll, buyer.TextAll });
        }

        /// <summary>
        /// Runs the list form of DetectName over each paragraph, collecting found names into sided
        /// under the given heading. A title such as Mr is expected to stay part of the name.
        /// </summary>
        [Fact]
        public void J20_DetectsPersonNamesUnderTheNamesHeading()
        {
            List<ParagraphIQ> paragraphs;
            TestDocs.Model(TestDocs.Package(TestDocs.Paragraphs("Mr John Smith shall sign.", "Jane Doe agrees.")), out paragraphs);
            SortedList<string, List<GroupWordsIQ>> sided = new SortedList<string, List<GroupWordsIQ>>();
            foreach (ParagraphIQ paragraph in paragraphs)
            {
                CommonFunctions.DetectName(paragraph.WordsAll, sided, "Names", null);
            }
            Assert.Equal(new[] { "Names" }, sided.Keys);
            Assert.Equal(new[] { "Mr John Smith", "Jane Doe" }, sided["Names"].Select(g => g.Text));
            // The single-word form slides Forward from John and looks only for the FirstName_M
            // part, so only that one word is expected back.
            Assert.Equal("John", CommonFunctions.DetectName(Span(paragraphs[0], "John", "John")[0], CommonFunctions.eNameDetectionSlideDirection.Forward, CommonFunctions.eNamePart.FirstName_M, null).Text);
        }

        /// <summary>
        /// a covers "Buyer shall pay", b is "shall" inside it, c overlaps a's tail at "pay", and e
        /// lies in the second paragraph; these fix each intersection kind and the sort order.
        /// </summary>
        [Fact]
        public void J21_HoldsPhrasesTheirOverlapOrderAndTheResultsTree()
        {
            List<ParagraphIQ> p;
            TestDocs.Model(TestDocs.Package(TestDocs.Paragraphs("The Buyer shall pay the Seller.", "The Seller shall deliver. Rent is due.")), out p);
            GroupWordsIQ a = new GroupWordsIQ(Span(p[0], "Buyer", "pay"), eGroupWordsIQType.Other, null);
            GroupWordsIQ b = new GroupWordsIQ(Span(p[0], "shall", "shall"), eGroupWordsIQType.Other, null);
            GroupWordsIQ c = new GroupWordsIQ(Span(p[0], "pay", "Seller"), eGroupWordsIQType.Other, null);
            GroupWordsIQ e = new GroupWordsIQ(Span(p[1], "Seller", "deliver"), eGroupWordsIQType.Other, null);
            Assert.Equal("pay the Seller", c.Text);
            Assert.Equal(new[] { 1, 0, 2 }, new[] { e.Position1, e.Position2, e.Position3 });
            Assert.Equal(GroupWordsIQ.eGroupWordIntersection.Includes, GroupWordsIQ.GetGroupWordIntersection(a, b));
            Assert.Equal(GroupWordsIQ.eGroupWordIntersection.Included, GroupWordsIQ.GetGroupWordIntersection(b, a));
            // IntersectsRight is the case where the second group starts inside the first and runs
            // past its end; swapping the arguments gives IntersectsLeft.
            Assert.Equal(GroupWordsIQ.eGroupWordIntersection.IntersectsRight, GroupWordsIQ.GetGroupWordIntersection(a, c));
            Assert.Equal(GroupWordsIQ.eGroupWordIntersection.IntersectsLeft, GroupWordsIQ.GetGroupWordIntersection(c, a));
            Assert.Equal(GroupWordsIQ.eGroupWordIntersection.Excludes, GroupWordsIQ.GetGroupWordIntersection(a, e));
            Assert.Equal(GroupWordsIQ.eGroupWordIntersection.Equal, GroupWordsIQ.GetGroupWordIntersection(a, new GroupWordsIQ(a.Words, eGroupWordsIQType.Other, null)));
            List<GroupWordsIQ> sorted = new List<GroupWordsIQ> { b, e, c, a };
            sorted.Sort();
            // b starts inside a, yet it is expected after e from the next paragraph, so the order
            // is not by start position alone.
            Assert.Equal(new[] { a, c, e, b }, sorted);
            // A group spanning two paragraphs is expected to split into one group per sentence,
            // each keeping only its own words.
            Assert.Equal(new[] { "Buyer", "Rent is due" }, new GroupWordsIQ(Span(p[0], "Buyer", "Buyer").Concat(Span(p[1], "Rent", "due")).ToList(), eGroupWordsIQType.Other, null).GroupsBySentence.Select(g => g.Text));

            GroupWordsIQ parent = new GroupWordsIQ("Seller", "Seller", Dispatcher.CurrentDispatcher);
            parent.AddGroupWordsIQ(c);
            parent.AddGroupWordsIQ(e);
            // Adding a group with the same words as e is expected to be ignored, so only c and e
            // remain as children.
            parent.AddGroupWordsIQ(new GroupWordsIQ(e.Words, eGroupWordsIQType.Other, null));
            Assert.Equal(new[] { c, e }, parent.ChildrenWatch);
            Assert.Same(parent, e.Parent);
            // Groups in the listed paragraph (p[1]) are expected to be marked as absent from the
            // current result. The release step then drops e from both ChildrenWatch and Children
            // and returns false, because c in p[0] remains.
            parent.RunReset_ExistsInCurrentResults(new System.Collections.Hashtable { { p[1].Position.Id, true } });
            Assert.False(e.ExistsInCurrentResult);
            Assert.False(parent.RunReleaseFromGui_BasedOn_ExistsInCurrentResults());
            Assert.Equal(new[] { c }, parent.ChildrenWatch);
            Assert.Equal(new[] { c }, parent.Children.Keys);

            DataResult result = new DataResult("Probe", Dispatcher.CurrentDispatcher);
            result.Results.Add(parent, parent);
            DataObjectIQ data = new DataObjectIQ();
            // Only p[0] is to be processed, so the reset marks c as absent. With no children left,
            // the release step removes parent from Results.
            data.SetRunData(DataObjectIQ.RD_LIST_PARAGRAPHS_TO_PROCESS, new List<ParagraphIQ> { p[0] });
            result.RunReset_ExistsInCurrentResults(data);
            result.RunReleaseFromGui_BasedOn_ExistsInCurrentResults();
            Assert.Empty(result.Results);
        }

        [Fact]
        public void J22_RendersRunsAndNeighbourPreviews()
        {
            // The raw-text form wraps the text in a single run and escapes the markup character.
            Assert.Equal("<w:r><w:t>a&lt;b</w:t></w:r>", GroupWordsIQ.GetWordMLRuns("a<b"));
            List<ParagraphIQ> p;
            TestDocs.Model(DocumentModelTests.Sample, out p);
            GroupWordsIQ buyer = new GroupWordsIQ(Span(p[1], "Buyer", "Buyer"), eGroupWordsIQType.Other, null);
            Assert.Equal("<w:r><w:t>Buyer</w:t></w:r>", buyer.RunsWordML);
            // Rendering buyer.Runs is expected to carry the sample's bold plus an explicit
            // no-underline, which RunsWordML leaves out here.
            Assert.Equal("<w:r><w:rPr><w:b/><w:u w:val=\"none\"/></w:rPr><w:t>Buyer</w:t></w:r>", GroupWordsIQ.GetWordMLRuns(buyer.Runs));
            // The preview is expected to gather the paragraph's words before and after the phrase.
            // GetCharacters is expected to give the full preview text in order: before, phrase,
            // after.
            PhraseWithNeighbors phrase = PhraseWithNeighbors.Find(buyer, -1);
            Assert.Equal("The ", phrase.GetWordsBeforeText());
            Assert.Equal(" shall pay", phrase.GetWordsAfterText());
            Assert.Equal("The Buyer shall pay", new string(phrase.GetCharacters().Select(ch => ch.Character).ToArray()));
            // TextRenderer needs a display: the tests run under Xvfb.
            GroupWordsIQ pay = new GroupWordsIQ(Span(p[1], "pay", "pay"), eGroupWordsIQType.Other, null);
            // The width limit is measured in this font: a limit of 1 is expected to leave only the
            // single space before pay, while 1000 admits every earlier word.
            System.Drawing.Font font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 10);
            Assert.Equal(" ", PhraseWithNeighbors.FindByAllowedTextWidth(pay, -1, 1, font).GetWordsBeforeText());
            Assert.Equal("The Buyer shall ", PhraseWithNeighbors.FindByAllowedTextWidth(pay, -1, 1000, font).GetWordsBeforeText());
            TestDocs.Model(TestDocs.Package(TestDocs.Paragraphs("Signed by the Tenant")), out p);
            // The paragraph's last word has Text "\r", and a phrase ending on it is expected to
            // bring that mark into the preview characters.
            Assert.Equal("Signed by the Tenant\r", new string(PhraseWithNeighbors.Find(new GroupWordsIQ(Span(p[0], "Tenant", "\r"), eGroupWordsIQType.Other, null), -1).GetCharacters().Select(ch => ch.Character).ToArray()));
        }

        /// <summary>
        /// Checks that the test assembly itself is loaded as a plug-in source, and that Filters
        /// finds the probe filter there and hands it the document objects.
        /// </summary>
        [Fact]
        public void J23_DiscoversPluginsInTheProgramFolderAndRunsThem()
        {
            Assert.Contains(typeof(ResultsTests).Assembly.Location, new ReflectionHelper().LoadAssemblies().Select(a => a.Location));
            List<ParagraphIQ> paragraphs;
            DocumentIQ doc = TestDocs.Model(TestDocs.Package(TestDocs.Paragraphs("The Buyer shall pay.")), out paragraphs);
            DataObjectIQ data = new DataObjectIQ();
            ResultsProbeFilter.Log.Clear();

            Filters filters = new Filters("host", doc, "tmp");
            ResultsProbeFilter filter = (ResultsProbeFilter)filters.FilteringObjects["ResultsTests.T"];
            Assert.Same(doc, filter.DocumentIQ);
            Assert.Equal("host", filter.Document);
            Dictionary<string, DataResultDated> cache = new Dictionary<string, DataResultDated>();
            // The new result is expected to be cached under the filter id, wrapped in a
            // DataResultDated.
            DataResult result = filters.CreateDataResult(cache, "ResultsTests.T", "Probe", null);
            Assert.Same(result, cache["ResultsTests.T"].DataResultData);

            data.SetRunData(DataObjectIQ.RD_LIST_PARAGRAPHS_TO_PROCESS, paragraphs);
            PreProcess preProcess = new PreProcess("tmp");
            // P appears twice in the filter's PreProcessors and Process is called twice, yet P and
            // Q are each expected to log once. The count 1 is the single paragraph in the list.
            preProcess.Process(cache, filters.FilteringObjects, doc, data, "host", null);
            preProcess.Process(cache, filters.FilteringObjects, doc, data, "host", null);
            filters.Process(cache, doc, data, null);
            Assert.Equal(new[] { "ResultsTests.P:host:tmp:1", "ResultsTests.Q:host:tmp:1", "T:Probe" }, ResultsProbeFilter.Log);
        }

        /// <summary>
        /// Covers run control: a second CreateDataResult for a cached id, ids with no plug-in,
        /// first-load and empty-paragraph runs, DoNotReload scopes, cycle resets and the static
        /// Abort flag.
        /// </summary>
        [Fact]
        public void PluginRuns_FollowRunScopesCyclesAndAbort()
        {
            List<ParagraphIQ> paragraphs;
            DocumentIQ doc = TestDocs.Model(TestDocs.Package(TestDocs.Paragraphs("The Buyer shall pay.")), out paragraphs);
            DataObjectIQ data = new DataObjectIQ();
            Filters filters = new Filters(null, doc, "tmp");
            Dictionary<string, DataResultDated> cache = new Dictionary<string, DataResultDated>();
            DataResult result = filters.CreateDataResult(cache, "ResultsTests.T", "Probe", null);
            // A second request for an id already in the cache is expected to return null rather
            // than a new result.
            Assert.Null(filters.CreateDataResult(cache, "ResultsTests.T", "Probe", null));
            DataResult unknown = filters.CreateDataResult(cache, "Nope", "X", null);
            // An id with no plug-in still yields a result with a labelled header, but that result
            // is not cached.
            Assert.Equal("Unknown Nope - X", unknown.Header);
            Assert.False(cache.ContainsKey("Nope"));
            ResultsProbeFilter.Log.Clear();

            // After the first load, nothing runs without paragraphs to process.
            result.FirstLoad = false;
            PreProcess preProcess = new PreProcess("tmp") { EnforceDoNotReload = true };
            preProcess.Process(cache, filters.FilteringObjects, doc, data, null, null);
            filters.Process(cache, doc, data, null);
            Assert.Empty(ResultsProbeFilter.Log);

            // A DoNotReload pre-processor is marked as run without running; a new cycle runs P again.
            data.SetRunData(DataObjectIQ.RD_LIST_PARAGRAPHS_TO_PROCESS, paragraphs);
            preProcess.Process(cache, filters.FilteringObjects, doc, data, null, null);
            preProcess.ResetCycle();
            preProcess.Process(cache, filters.FilteringObjects, doc, data, null, null);
            // P logs once per cycle; Q, being DoNotReload, is expected never to log while
            // EnforceDoNotReload is set. Document is null here, so its field in the entry is
            // empty.
            Assert.Equal(new[] { "ResultsTests.P::tmp:1", "ResultsTests.P::tmp:1" }, ResultsProbeFilter.Log);

            // A DoNotReload filter whose result holds groups is not run again; an emptied one is.
            ResultsProbeFilter.Log.Clear();
            // Scope is static and is read by RunScope, so this switches the probe filter to
            // DoNotReload; the finally block restores both statics for the tests that follow.
            ResultsProbeFilter.Scope = eRunScope.DoNotReload;
            try
            {
                GroupWordsIQ held = new GroupWordsIQ("x", "x", null);
                result.Results.Add(held, held);
                filters.Process(cache, doc, data, null);
                Assert.Empty(ResultsProbeFilter.Log);
                result.Results.Clear();
                // While Abort is set, neither the filter run nor a fresh pre-processing cycle is
                // expected to log anything.
                ProcessHelpers.Abort = true;
                filters.Process(cache, doc, data, null);
                preProcess.ResetCycle();
                preProcess.Process(cache, filters.FilteringObjects, doc, data, null, null);
                Assert.Empty(ResultsProbeFilter.Log);
                ProcessHelpers.Abort = false;
                filters.Process(cache, doc, data, null);
                Assert.Equal(new[] { "T:Probe" }, ResultsProbeFilter.Log);
            }
            finally
            {
                ResultsProbeFilter.Scope = eRunScope.ChangedParagraphs;
                ProcessHelpers.Abort = false;
            }
        }

        /// <summary>
        /// Words from two paragraphs are passed as one list, yet "Mary" and "Smith" are not
        /// expected to join across the paragraph break. The comma after Smith is expected to block
        /// "Smith, John" as a name.
        /// </summary>
        [Fact]
        public void Names_StayInTheirParagraphAndStopAtACommaOrAnUnknownWord()
        {
            List<ParagraphIQ> p;
            TestDocs.Model(TestDocs.Package(TestDocs.Paragraphs("It was signed by Mary", "Smith, John agrees with Jane Doe and Robert Brown.")), out p);
            SortedList<string, List<GroupWordsIQ>> sided = new SortedList<string, List<GroupWordsIQ>>();
            CommonFunctions.DetectName(p[0].WordsAll.Concat(p[1].WordsAll).ToList(), sided, "Names", null);
            // The expected order puts the later name first.
            Assert.Equal(new[] { "Robert Brown", "Jane Doe" }, sided["Names"].Select(g => g.Text));
            // Sliding Backward from John meets the comma after Smith and is expected to return
            // null.
            Assert.Null(CommonFunctions.DetectName(Span(p[1], "John", "John")[0], CommonFunctions.eNameDetectionSlideDirection.Backward, CommonFunctions.eNamePart.FirstName_M | CommonFunctions.eNamePart.LastName, null));
            Assert.Equal("Robert Brown", CommonFunctions.DetectName(Span(p[1], "Robert", "Robert")[0], CommonFunctions.eNameDetectionSlideDirection.Forward, CommonFunctions.eNamePart.FirstName_M | CommonFunctions.eNamePart.LastName, null).Text);
        }

        /// <summary>
        /// A symbol element is expected to get a run of its own between text runs. Previews are
        /// expected to stop at paragraph ends in both directions.
        /// </summary>
        [Fact]
        public void Runs_SymbolsTakeTheirOwnRunAndPreviewsStopAtTheParagraph()
        {
            List<ParagraphIQ> p;
            TestDocs.Model(TestDocs.Package("<w:p><w:r><w:t xml:space=\"preserve\">Tick </w:t></w:r><w:r><w:sym w:font=\"Wingdings\" w:char=\"F0FC\"/></w:r><w:r><w:rPr><w:i/></w:rPr><w:t xml:space=\"preserve\"> done</w:t></w:r></w:p>" + TestDocs.Paragraphs("Next one.")), out p);
            // Control words are left out so that only the text runs and the symbol are rendered.
            GroupWordsIQ all = new GroupWordsIQ(p[0].WordsAll.Where(w => w.WordType != eWordType.Control).ToList(), eGroupWordsIQType.Other, null);
            // Each run is expected to gain an explicit no-underline while keeping its own
            // properties, such as italic on the last run.
            Assert.Equal("<w:r><w:rPr><w:u w:val=\"none\"/></w:rPr><w:t xml:space=\"preserve\">Tick </w:t></w:r><w:r><w:rPr><w:u w:val=\"none\"/></w:rPr><w:sym w:font=\"Wingdings\" w:char=\"F0FC\"/></w:r><w:r><w:rPr><w:i/><w:u w:val=\"none\"/></w:rPr><w:t xml:space=\"preserve\"> done</w:t></w:r>", all.RunsWordML);
            PhraseWithNeighbors atEnd = PhraseWithNeighbors.Find(new GroupWordsIQ(Span(p[0], "done", "done"), eGroupWordsIQType.Other, null), -1);
            PhraseWithNeighbors atStart = PhraseWithNeighbors.Find(new GroupWordsIQ(Span(p[1], "Next", "Next"), eGroupWordsIQType.Other, null), 1);
            // The phrase at the end of its paragraph has nothing after it, and the phrase at the
            // start of the next paragraph has nothing before it.
            Assert.Equal(new[] { "Tick \uF0FC ", "", "", " one" }, new[] { atEnd.GetWordsBeforeText(), atEnd.GetWordsAfterText(), atStart.GetWordsBeforeText(), atStart.GetWordsAfterText() });
        }
    }

    /// <summary>
    /// A caller's filter plug-in, found by reflection in the program folder.
    /// </summary>
    public class ResultsProbeFilter : IFilter
    {
        /// <summary>
        /// Shared by all three probe classes and by every test that reads it, so the plug-in tests
        /// clear it before they assert on it.
        /// </summary>
        public static List<string> Log = new List<string>();
        public string Id { get { return "ResultsTests.T"; } }
        /// <summary>
        /// P is listed twice; J23 expects it to run once per cycle all the same.
        /// </summary>
        public string[] PreProcessors { get { return new[] { "ResultsTests.P", "ResultsTests.Q", "ResultsTests.P" }; } }
        /// <summary>
        /// Reads the static Scope so a test can change the filter's scope at runtime; PluginRuns
        /// sets it back to ChangedParagraphs.
        /// </summary>
        public eRunScope RunScope { get { return Scope; } }
        public static eRunScope Scope = eRunScope.ChangedParagraphs;
        public DocumentIQ DocumentIQ { get; set; }
        public object Document { get; set; }
        /// <summary>
        /// The caption becomes the Header, which Process logs, giving "T:Probe" in the tests.
        /// </summary>
        public DataResult CreateDataResult(string caption, Dispatcher dispatcher) { return new DataResult(Id, dispatcher) { Header = caption }; }
        public void Process(DataResult dataResult, DocumentIQ documentIQ, DataObjectIQ data, Dispatcher dispatcher) { Log.Add("T:" + dataResult.Header); }
        public void LoadResults(DataResult dataResult, bool loadAll) { }
        public DataResult CachedDataResult { get { return null; } }
    }

    /// <summary>
    /// A caller's pre-processor plug-in.
    /// </summary>
    public class ResultsProbePreProcessor : IPreProcessor
    {
        /// <summary>
        /// Virtual so the subclass reuses Process and logs under its own id.
        /// </summary>
        public virtual string Id { get { return "ResultsTests.P"; } }
        public string[] PreProcessors { get { return new string[0]; } }
        public virtual eRunScope RunScope { get { return eRunScope.ChangedParagraphs; } }
        public object Document { get; set; }
        public string DiagnosticPath { get; set; }
        public void Process(DocumentIQ documentIQ, List<ParagraphIQ> paragraphsIQ, DataObjectIQ data, Dispatcher dispatcher)
        {
            // Logs id, document, diagnostic path and paragraph count, using -1 when no paragraph
            // list is passed; with Document "host" and path "tmp" this gives
            // "ResultsTests.P:host:tmp:1".
            ResultsProbeFilter.Log.Add(Id + ":" + Document + ":" + DiagnosticPath + ":" + (paragraphsIQ == null ? -1 : paragraphsIQ.Count));
        }
    }

    /// <summary>
    /// A pre-processor that runs once only after saving results.
    /// </summary>
    public class ResultsProbeOncePreProcessor : ResultsProbePreProcessor
    {
        public override string Id { get { return "ResultsTests.Q"; } }
        /// <summary>
        /// DoNotReload keeps this pre-processor from running in PluginRuns while EnforceDoNotReload
        /// is set.
        /// </summary>
        public override eRunScope RunScope { get { return eRunScope.DoNotReload; } }
    }
}
