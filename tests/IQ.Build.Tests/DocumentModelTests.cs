/*
 * Tests for the document model. TextIQ reads a WordML package one paragraph at a time, and
 * TestDocs.Model builds a DocumentIQ of stories, paragraphs, sentences, words and characters from
 * such a package. The tests check parsing, search filters, grouping of hits, edits, word
 * navigation, paragraph identification and host requests. Several tests read the shared Sample
 * document, and the edit tests call AssertIndexes after each change to confirm that every stored
 * position still matches the object's place in its list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Symenex.IQ.Build.Numbering;
using Xunit;

namespace Symenex.IQ.Build.Tests
{
    public class DocumentModelTests
    {
        /// <summary>
        /// Each read loads the sample again through TestDocs.Data, so a test that needs a changed
        /// document edits its own copy of the string.
        /// </summary>
        internal static string Sample
        {
            get { return TestDocs.Data("sample.xml"); }
        }

        [Fact]
        public void J1_ParsesParagraphsStoriesAndListLabel()
        {
            // TextIQ works like a cursor: ParagraphText and the formatting properties describe
            // whichever paragraph SetParagraphIndex chose last, so the loop sets the index before
            // each read.
            TextIQ t = new TextIQ(Sample, false, false, NumberingEngine.HashtableNumberingKeyWords);

            string[] texts = new string[7];
            for (int i = 0; i < 7; i++)
            {
                t.SetParagraphIndex(i);
                texts[i] = t.ParagraphText;
            }
            // Each paragraph text ends with its "\r" mark, and paragraph 5 is empty apart from
            // that mark. The same control character ends paragraph 1 and begins paragraph 6, the
            // footnote that J2 shows is anchored to paragraph 1.
            Assert.Equal(new[] { "Agreement\r", "The Buyer shall pay.\x02\r", "See 1.2\r", "A1\r", "B1\r", "\r", "\x02 See clause 2.\r" }, texts);
            Assert.Equal(StoryType.Main, t.MapStoryType[1]);
            Assert.Equal(StoryType.Footnote, t.MapStoryType[6]);
            // MapNumbering is keyed by paragraph index. The label "1." is kept apart from
            // ParagraphText, which starts at "The Buyer".
            Assert.Equal("1.", t.MapNumbering[1].T);
            t.SetParagraphIndex(0);
            Assert.Equal(eJustfication.Center, t.ParagraphJustification);
            t.SetParagraphIndex(1);
            // CharIndex picks the character whose style is read. In "The Buyer" index 5 is the
            // 'u', inside the bold word.
            t.CharIndex = 5;
            Assert.Equal(eFontStyle.Bold, t.FontStyle);
            // the previous formatting kept by a tracked change is not the run's own
            t = new TextIQ(TestDocs.Package("<w:p><w:r><w:rPr><w:i/><w:rPrChange w:id=\"1\" w:author=\"A\"><w:rPr><w:b/></w:rPr></w:rPrChange></w:rPr><w:t>x</w:t></w:r></w:p>"), false, false, NumberingEngine.HashtableNumberingKeyWords);
            // The run's own properties mark it italic. The bold inside rPrChange is the formatting
            // from before the tracked change, so FontStyle reports only Italic.
            t.SetParagraphIndex(0);
            t.CharIndex = 0;
            Assert.Equal(eFontStyle.Italic, t.FontStyle);
        }
    
        [Fact]
        public void J6_FormattedFragmentsRunsAndTokens()
        {
            // A run fragment gives one CharacterIQ per character, each carrying the run's
            // formatting: five bold characters for "Buyer".
            TextExtendedIQ bold = new TextExtendedIQ("<w:r><w:rPr><w:b/></w:rPr><w:t>Buyer</w:t></w:r>");
            Assert.Equal(5, bold.CharacterList.Count);
            Assert.True(bold.CharacterList.All(c => c.FontStyle == eFontStyle.Bold));
            Assert.Equal("Buyer", bold.Text);
            // Plain text splits into word tokens, and the space between words is a token of its
            // own.
            Assert.Equal(new[] { "the", " ", "Buyer" }, new TextExtendedIQ("the Buyer").WordsStrings);
            // Plain text input is not parsed as markup, so the '<' stays a literal character.
            Assert.Equal("a<b", new TextExtendedIQ("a<b").Text);

            Assert.Equal(new[] { "the", " ", "Buyer" }, WordIQ.ParseStringIntoWordStrings("the Buyer"));
            // By default the list label stays together up to the last character, so "5.2(a" is one
            // token and ")" another. Passing true splits every digit, letter and punctuation mark
            // apart.
            Assert.Equal(new[] { "5.2(a", ")" }, WordIQ.ParseStringIntoWordStrings("5.2(a)"));
            Assert.Equal(new[] { "5", ".", "2", "(", "a", ")" }, WordIQ.ParseStringIntoWordStrings("5.2(a)", true));

            // A run written from plain text reads back as the same characters; runs written from the
            // characters give the same WordML, so the two texts are equal.
            string run = GroupWordsIQ.GetWordMLRuns("a<b");
            // The run writer escapes '<' as "&lt;" inside w:t.
            Assert.Equal("<w:r><w:t>a&lt;b</w:t></w:r>", run);
            Assert.Equal(new TextExtendedIQ("a<b"), new TextExtendedIQ(run));
            // Equality takes formatting into account: bold "Buyer" differs from the same letters
            // without formatting.
            Assert.NotEqual(bold, new TextExtendedIQ("Buyer"));
            Assert.Equal("a‑b", XmlHelper.ProcessInvalidXmlCharacters("ab"));
        }

        [Fact]
        public void TextExtendedIQ_KeepsItsCompareType()
        {
            // Normalized, a no-break space reads as a space; not normalized, the raw character counts.
            Assert.Equal(new TextExtendedIQ("a\u00A0b"), new TextExtendedIQ("a b"));
            // The NotNormalized compare type must reach the comparison from each constructor: a
            // plain string, a list of strings and a character list.
            eCompareTypeSpacesHyphenes raw = eCompareTypeSpacesHyphenes.NotNormalized;
            Assert.NotEqual(new TextExtendedIQ("a\u00A0b", raw), new TextExtendedIQ("a b", raw));
            Assert.NotEqual(new TextExtendedIQ(new List<string> { "a\u00A0b" }, raw), new TextExtendedIQ("a b", raw));
            Assert.NotEqual(new TextExtendedIQ(TextExtendedIQ.FromStringWithNoFormatting("a\u00A0b").CharacterList, raw), new TextExtendedIQ("a b", raw));
        }

        [Fact]
        public void J2_BuildsStoriesParagraphsSentencesWordsCharacters()
        {
            List<ParagraphIQ> paras;
            // TestDocs.Model returns the built document and, through the out parameter, the
            // paragraphs of all stories together.
            DocumentIQ doc = TestDocs.Model(Sample, out paras);

            Assert.Equal(7, paras.Count);
            Assert.Equal(6, doc.StoriesParagraphs[StoryType.Main].Count);
            Assert.Single(doc.StoriesParagraphs[StoryType.Footnote]);
            // Ids are strings shared across stories, so the footnote takes id "6". The keys are
            // sorted because the test does not depend on dictionary order.
            Assert.Equal(new[] { "0", "1", "2", "3", "4", "5", "6" }, doc.DictionaryParagraphId.Keys.OrderBy(k => k).ToArray());
            ParagraphIQ p1 = doc.StoriesParagraphs[StoryType.Main][1];
            // Unlike TextIQ.ParagraphText, ParagraphIQ.Text starts with the list label and a
            // space. The sentence text on the next line does not include the label.
            Assert.StartsWith("1. ", p1.Text);
            Assert.Equal("The Buyer shall pay.", p1.Sentences[0].Text);
            Assert.Equal("1.", doc.NumberingEngine.GetNumberingElement(p1).T);
            ParagraphIQ note = doc.StoriesParagraphs[StoryType.Footnote][0];
            // The note records its anchor as main story paragraph 1, and that paragraph lists the
            // note's id in AnchoredParagraphsIds.
            Assert.Equal(1, note.Position.AnchorPosition.ParagraphIndex);
            Assert.Equal(StoryType.Main, note.Position.AnchorPosition.StoryType);
            Assert.Equal(new List<string> { "6" }, p1.AnchoredParagraphsIds);
            WordIQ buyer = p1.Sentences[0].Words.First(w => w.Text == "Buyer");
            Assert.Equal(5, buyer.CharactersList.Count);
            Assert.True(buyer.CharactersList.All(c => c.FontStyle == eFontStyle.Bold));
            Assert.True(doc.StoriesParagraphs[StoryType.Main][3].InsideTable);
            // AssertIndexes runs on the paragraphs of both stories.
            foreach (ParagraphIQ p in paras)
                AssertIndexes(p);
        }

        [Fact]
        public void J3_FindsTextWordListPatternAndGroupsHits()
        {
            List<ParagraphIQ> paras;
            TestDocs.Model(TestDocs.Package(TestDocs.Paragraphs("The Buyer shall pay the Seller.", "The buyer agrees.")), out paras);

            // Normalized matching ignores case, so "Buyer" and "buyer" give 2 hits. NotNormalized
            // keeps only the exact "Buyer".
            List<WordIQ> text = DocumentIQ.ApplyFilters(paras, "Buyer", eCompareType.Normalized);
            Assert.Equal(2, text.Count);
            Assert.Single(DocumentIQ.ApplyFilters(paras, "Buyer", eCompareType.NotNormalized));
            // A list of token strings matches a run of consecutive words and returns those words
            // in order.
            List<WordIQ> list = DocumentIQ.ApplyFilters(paras, new List<string> { "shall", " ", "pay" }, eCompareType.NotNormalized);
            Assert.Equal(new[] { "shall", " ", "pay" }, list.Select(w => w.Text).ToArray());
            // A character pattern can span several words. The words returned join back into "the
            // Seller".
            List<WordIQ> pattern = DocumentIQ.ApplyFilters(paras, TextExtendedIQ.FromStringWithNoFormatting("the Seller").CharacterList, eCompareType.Normalized, false);
            Assert.Equal("the Seller", string.Concat(pattern.Select(w => w.Text)));
            // The cache dictionary is shared by both calls to cached. This overload returns
            // character lists, and Assert.Single requires exactly one match for each pattern.
            Dictionary<string, List<List<CharacterIQ>>> cache = new Dictionary<string, List<List<CharacterIQ>>>();
            Func<string, string> cached = s => string.Concat(Assert.Single(DocumentIQ.ApplyFilters(cache, paras, new List<List<CharacterIQ>> { TextExtendedIQ.FromStringWithNoFormatting(s).CharacterList }, eCompareType.Normalized, false)).Select(c => c.Character));
            Assert.Equal("pay", cached("pay"));
            Assert.Equal("Seller", cached("Seller"));
            // patterns sharing a first character in one call; a match at the story's end has no next character
            Func<string[], int> count = s => DocumentIQ.ApplyFilters(new Dictionary<string, List<List<CharacterIQ>>>(), paras, s.Select(x => TextExtendedIQ.FromStringWithNoFormatting(x).CharacterList).ToList(), eCompareType.Normalized, false).Count();
            // One call with two patterns, each matching once: "seller" matches "Seller" because
            // the comparison is Normalized.
            Assert.Equal(2, count(new[] { "shall", "seller" }));
            Assert.Equal(0, count(new[] { "\rx" }));

            TestDocs.Model(TestDocs.Package(TestDocs.Paragraphs("Pay now. Go! Then Buyer signs.")), out paras);
            // Only Content words are kept, so spaces and punctuation take no part in the position
            // checks.
            List<WordIQ> content = paras[0].Sentences.SelectMany(s => s.Words).Where(w => w.WordType == eWordType.Content).ToList();
            // With placement Irrelevant and case AsIs, the sentence position is the only filter
            // applied.
            Func<eWordSentencePosition, string> placed = p => string.Join(" ", DocumentIQ.ApplyFilters(content, eWordParagraphPlacement.Irrelevant, eCase.AsIs, p).Select(w => w.Text));
            // The sentences are "Pay now.", "Go!" and "Then Buyer signs.". The one-word sentence
            // "Go" counts as both Beginning and End, and only "Buyer" sits in a Middle.
            Assert.Equal("Pay Go Then", placed(eWordSentencePosition.Beginning));
            Assert.Equal("now Go signs", placed(eWordSentencePosition.End));
            Assert.Equal("Buyer", placed(eWordSentencePosition.Middle));

            // Hits in different paragraphs stay in separate groups, one for each hit.
            List<GroupWordsIQ> groups = DocumentIQ.GetGroupWords(text, null);
            Assert.Equal(new[] { "Buyer", "buyer" }, groups.Select(g => g.Text).ToArray());
            // The consecutive words "shall", " ", "pay" from one filter merge into a single group
            // "shall pay", and the pattern hit forms "the Seller".
            Assert.Equal(new[] { "shall pay", "the Seller" }, DocumentIQ.GetGroupWords(list.Concat(pattern).ToList(), null).Select(g => g.Text).ToArray());
        }

        [Fact]
        public void J4_EditsKeepEveryIndexConsistent()
        {
            List<ParagraphIQ> paras;
            // Paragraph 1 holds three sentences, so the tests can insert and delete inside it and
            // between its neighbours.
            DocumentIQ doc = TestDocs.Model(TestDocs.Package(TestDocs.Paragraphs("Zero.", "One here. Two here. Three.", "Four.", "Five.")), out paras);
            List<ParagraphIQ> main = doc.StoriesParagraphs[StoryType.Main];
            ParagraphIQ p1 = main[1];
            // Built by J2: a sentence's trimmed words leave out its leading space.
            Assert.Equal(new[] { " ", "Two", " ", "here", "." }, p1.Sentences[1].Words.Select(w => w.Text).ToArray());
            // WordsTrimmed is Words without the leading space.
            Assert.Equal(p1.Sentences[1].Words.Skip(1), p1.Sentences[1].WordsTrimmed);

            WordIQ one = p1.Sentences[0].Words[0];
            Assert.Equal(" ", one.NextWord.Text);
            // InsertWord places an empty word at index 1 of sentence 0 in paragraph 1, and
            // InsertCharacter fills it with 'b'. The sentence starts "One", "b", " ", and One's
            // NextWord is relinked to the new word.
            doc.InsertWord(null, StoryType.Main, 1, 0, 1, 0);
            doc.InsertCharacter(StoryType.Main, 1, 0, 1, 0, 'b', "", "", "", "", eFontEffect.None, eFontStyle.Regular, eFontUnderlineStyle.None, eTrackChanges.None, eFieldCode.None);
            AssertIndexes(p1);
            // Sentence 0 starts with a word, so trimming removes nothing.
            Assert.Equal(p1.Sentences[0].Words, p1.Sentences[0].WordsTrimmed);
            Assert.Equal("b", p1.Sentences[0].Words[2].PreviousWord.Text);
            Assert.Equal("b", one.NextWord.Text);
            // The hash is taken before the delete to show that GetHashCode follows the sentence's
            // content.
            int hash = p1.Sentences[0].GetHashCode();
            // Removing the 'b' word relinks One.NextWord to the word that now sits at index 1.
            p1.Sentences[0].DeleteWord(1);
            AssertIndexes(p1);
            Assert.NotEqual(hash, p1.Sentences[0].GetHashCode());
            Assert.Same(p1.Sentences[0].Words[1], one.NextWord);
            Assert.Empty(DocumentIQ.ApplyFilters(paras, "b", eCompareType.Normalized));
            // Count - 1 inserts an empty word just before the sentence's last word.
            doc.InsertWord(null, StoryType.Main, 1, 0, p1.Sentences[0].Words.Count - 1, 0);
            AssertIndexes(p1);
            // A new sentence at index 1 shifts the later sentences, and AssertIndexes confirms
            // they were renumbered.
            doc.InsertSentence(StoryType.Main, 1, 1);
            AssertIndexes(p1);
            // a partial word moves no word
            p1.Sentences[0].AddPartialWord(0, 0);
            p1.Sentences[0].DeletePartialWord(0);
            AssertIndexes(p1);

            TextIQ fresh = new TextIQ(TestDocs.Package(TestDocs.Paragraphs("New text. And more.")), false, false, NumberingEngine.HashtableNumberingKeyWords, true, StoryType.Main);
            fresh.SetParagraphIndex(0, StoryType.Main);
            // Word links cross paragraph borders: the first word of a paragraph points back to the
            // last word of the paragraph before it.
            WordIQ oneStart = p1.FirstSentence.FirstWord;
            Assert.Same(main[0].LastSentence.LastWord, oneStart.PreviousWord);
            // InsertParagraph returns the new paragraph at index 1, which is then filled from
            // fresh. Paragraph "One" moves to index 2, and its first word now links back to the
            // inserted text.
            doc.InsertTextIQ(doc.InsertParagraph(StoryType.Main, 1), fresh, null, null, null);
            Assert.Same(main[1].LastSentence.LastWord, oneStart.PreviousWord);
            main.ForEach(AssertIndexes);
            // Deleting the inserted paragraph restores the link to paragraph 0.
            doc.DeleteParagraph(StoryType.Main, 1);
            Assert.Same(main[0].LastSentence.LastWord, oneStart.PreviousWord);
            main.ForEach(AssertIndexes);
            // Moving index 0 to 2 leaves "Zero." at index 1, ahead of the paragraph that held
            // index 2, so p1 becomes main[0].
            doc.MoveParagraph(StoryType.Main, 0, 2);
            Assert.Equal("Zero.", main[1].Text);
            main.ForEach(AssertIndexes);

            WordIQ zeroStart = main[1].FirstSentence.FirstWord;
            Assert.Same(p1.LastSentence.LastWord, zeroStart.PreviousWord);
            Assert.True(p1.TextIQ != fresh);
            // The paragraph's sentences are rebuilt from fresh paragraph 0, while the link from
            // the next paragraph's first word still reaches p1's new last word.
            doc.ChangeParagraphTextIQ(p1, fresh, null);
            Assert.Equal("New text.", p1.Sentences[0].Text);
            // a body paragraph takes no note marker
            Assert.Equal("New", p1.FirstSentence.FirstWord.Text);
            Assert.Same(p1.LastSentence.LastWord, zeroStart.PreviousWord);
            main.ForEach(AssertIndexes);
        }

        [Fact]
        public void J5_NavigatesAndClassifiesWordsInContext()
        {
            List<ParagraphIQ> paras;
            TestDocs.Model(TestDocs.Package(TestDocs.Paragraphs("The Buyer shall pay. Then it ends.", "Next.")), out paras);
            List<WordIQ> words = paras[0].Sentences[0].Words;
            // Word 1 is the space, so "Buyer" is words[2].
            WordIQ the = words[0], buyer = words[2];

            // Only the first word of a sentence passes CheckIfFirstWord.
            Assert.True(WordIQ.CheckIfFirstWord("t", 0, the, "f", "c"));
            Assert.False(WordIQ.CheckIfFirstWord("t", 0, buyer, "f", "c"));
            // "2.1" is accepted as a possible numbering label, while the plain number "12" is not.
            Assert.True(WordIQ.IsNumberingCandidate("2.1"));
            Assert.False(WordIQ.IsNumberingCandidate("12"));
            Assert.Same(buyer, the.NextWord.NextWord);
            Assert.Same(the, buyer.PreviousWord.PreviousWord);
            // A word with no tracked change reports the single flag None.
            Assert.Equal(eTrackChanges.None, Assert.Single(buyer.GetFlagTrackChanges()));

            List<WordIQ> passed = new List<WordIQ>();
            // Stepping one Content word from "Buyer" skips the space and lands on "shall".
            Assert.Equal("shall", DocumentIQ.SlideToWord(buyer, passed, eWordType.Content, 1, true).Text);
            // Sentence covers the whole sentence. SentenceAfter starts just after the word, with
            // its space, and SentenceBefore stops just before it.
            Assert.Equal("The Buyer shall pay.", DocumentIQ.GetTextForProcessing(buyer, eSideFilterRegexProcessingScope.Sentence));
            Assert.Equal(" shall pay.", DocumentIQ.GetTextForProcessing(buyer, eSideFilterRegexProcessingScope.SentenceAfter));
            Assert.Equal("The ", DocumentIQ.GetTextForProcessing(buyer, eSideFilterRegexProcessingScope.SentenceBefore));
            // Only the start is checked, because the paragraph scope covers both sentences and may
            // hold more after them.
            Assert.StartsWith("The Buyer shall pay. Then it ends.", DocumentIQ.GetTextForProcessing(buyer, eSideFilterRegexProcessingScope.Paragraph));
            // "ends" lies in the sentence after "Buyer", so only the ParagraphAfter words contain
            // it.
            Assert.True(DocumentIQ.CheckIfContains(DocumentIQ.GetWordsForProcessing(buyer, eSideFilterRegexProcessingScope.ParagraphAfter), "ends"));
            Assert.False(DocumentIQ.CheckIfContains(DocumentIQ.GetWordsForProcessing(buyer, eSideFilterRegexProcessingScope.ParagraphBefore), "ends"));

            // with logging on, braces in a logged group are written as they are
            bool logging = DataObjectIQ.LoggingEnabled;
            // LoggingEnabled is static, so the earlier value is restored in finally and no other
            // test sees the change.
            DataObjectIQ.LoggingEnabled = true;
            try
            {
                // This part has no assertion: the test passes if the call returns without
                // throwing.
                WordIQ.LogStatus("t", 0, new GroupWordsIQ("{Buyer}", "{Buyer}", null), buyer, "f", true, "f", "c");
            }
            finally
            {
                DataObjectIQ.LoggingEnabled = logging;
            }
        }

        [Fact]
        public void J7_IdentifiesParagraphAndFindsItInChangedCopy()
        {
            // The first paragraph holds one exact-case "Seller", so found has one group. The id is
            // then serialized at that group's position and read back as the base list.
            List<GroupWordsIQ> found = Seller("The Buyer shall pay the Seller the agreed price within thirty days.", "End.");
            string stored = ParagraphIdIQ.GetParagraphIdIQPositionedSerialized(found, found[0]);
            List<ParagraphIdIQ> baseList = ParagraphIdIQ.GetParagraphIdIQPositioned(stored);
            int idx;

            // The live copy moves the clause to the second paragraph and changes "shall" to
            // "must". MatchQty still finds it, and idx 0 is its index in the live list.
            Assert.True(ParagraphIdIQ.ValidateObject(Live(Seller("Other words first.", "The Buyer must pay the Seller the agreed price within thirty days.")), baseList, ParagraphIdIQ.eMatchOption.MatchQty, out idx));
            Assert.Equal(0, idx);
            // A clause whose other words differ does not match, and idx is set to -1.
            Assert.False(ParagraphIdIQ.ValidateObject(Live(Seller("A different Seller clause about delivery of goods to the port.", "End.")), baseList, ParagraphIdIQ.eMatchOption.MatchQty, out idx));
            Assert.Equal(-1, idx);
        }

        /// <summary>
        /// Builds a fresh model from the given paragraph texts and groups its exact-case "Seller"
        /// hits.
        /// </summary>
        static List<GroupWordsIQ> Seller(params string[] texts)
        {
            List<ParagraphIQ> paras;
            TestDocs.Model(TestDocs.Package(TestDocs.Paragraphs(texts)), out paras);
            return DocumentIQ.GetGroupWords(DocumentIQ.ApplyFilters(paras, "Seller", eCompareType.NotNormalized), null);
        }

        static List<ParagraphIdIQ> Live(List<GroupWordsIQ> groups)
        {
            // Each group becomes a copy of its paragraph's ParagraphId carrying that group's
            // detail, which is the form ValidateObject compares with the base list.
            return groups.Select(g => g.FirstWord.Sentence.Paragraph.ParagraphId.CopyWithDetail(g)).ToList();
        }

        [Fact]
        public void J8_InformationRequestReachesHandlerWithoutDispatcher()
        {
            List<ParagraphIQ> paras;
            DocumentIQ doc = TestDocs.Model(TestDocs.Package(TestDocs.Paragraphs("Text.")), out paras);
            // The handler fills Data only for GetText requests.
            doc.IQActionRequest += (sender, e) => { if (e.DocumentOperation == eDocumentOperation.GetText) e.Data = "host text"; };
            IQEventArgs args = new IQEventArgs("doc", eDocumentObject.Paragraph, eDocumentOperation.GetText, null, null, null);

            // InformationRequest hands back the same args object, and the handler has already
            // filled it.
            Assert.Same(args, doc.InformationRequest(args));
            Assert.Equal("host text", args.Data);
        }

        [Fact]
        public void ChangeParagraphTextIQ_RebuildsAnchoredNotes()
        {
            // A second footnote reference follows the first in paragraph 1, and a second footnote
            // with the text " Second." is added to the footnotes part.
            string twoNotes = Sample.Replace("<w:r><w:footnoteReference w:id=\"1\"/></w:r>", "<w:r><w:footnoteReference w:id=\"1\"/></w:r><w:r><w:footnoteReference w:id=\"2\"/></w:r>")
                .Replace("</w:footnote></w:footnotes>", "</w:footnote><w:footnote w:id=\"2\"><w:p><w:r><w:footnoteRef/></w:r><w:r><w:t xml:space=\"preserve\"> Second.</w:t></w:r></w:p></w:footnote></w:footnotes>");
            List<ParagraphIQ> paras;
            DocumentIQ doc = TestDocs.Model(twoNotes, out paras);
            ParagraphIQ p1 = doc.StoriesParagraphs[StoryType.Main][1];
            // The replacement keeps both references and changes only the sentence wording.
            TextIQ fresh = new TextIQ(twoNotes.Replace("shall pay.", "must pay."), false, false, NumberingEngine.HashtableNumberingKeyWords);
            fresh.SetParagraphIndex(1, StoryType.Main);

            doc.ChangeParagraphTextIQ(p1, fresh, null);

            Assert.StartsWith("The Buyer must pay.", p1.Sentences[0].Text);
            // The change keeps exactly two notes. Note "6" is the same object as before, and note
            // "7" is anchored to paragraph 1.
            Assert.Equal(2, doc.StoriesParagraphs[StoryType.Footnote].Count);
            Assert.Same(doc.StoriesParagraphs[StoryType.Footnote][0], doc.DictionaryParagraphId["6"]);
            Assert.EndsWith("Second.", doc.DictionaryParagraphId["7"].Text);
            Assert.Equal(1, doc.DictionaryParagraphId["7"].Position.AnchorPosition.ParagraphIndex);

            // Note 1 in P1, note 2 in P3, the last paragraph: a change keeps each note once, with its id and anchor.
            string apart = TestDocs.Package(TestDocs.Paragraphs("Zero.", "Pay.", "Two.", "Sign.")).Replace("</pkg:package>", twoNotes.Substring(twoNotes.IndexOf("<pkg:part pkg:name=\"/word/footnotes.xml\"")))
                .Replace("Pay.</w:t></w:r>", "Pay.</w:t></w:r><w:r><w:footnoteReference w:id=\"1\"/></w:r>").Replace("Sign.</w:t></w:r>", "Sign.</w:t></w:r><w:r><w:footnoteReference w:id=\"2\"/></w:r>");
            // Sums up the notes as id@anchor index followed by the text, ordered by id, so the
            // states before and after a change compare as one string.
            Func<DocumentIQ, string> notes = d => string.Join(", ", d.StoriesParagraphs[StoryType.Footnote].OrderBy(p => p.Position.Id).Select(p => p.Position.Id + "@" + p.Position.AnchorPosition?.ParagraphIndex + p.Text));
            // Index 1 is the paragraph with note 1 and index 3, the last paragraph, carries note
            // 2. The model is rebuilt on each pass so the passes do not affect each other.
            foreach (int changed in new[] { 1, 3 })
            {
                doc = TestDocs.Model(apart, out paras);
                string before = notes(doc);
                fresh = new TextIQ(apart.Replace("Pay.", "Paid.").Replace("Sign.", "Signed."), false, false, NumberingEngine.HashtableNumberingKeyWords);
                fresh.SetParagraphIndex(changed, StoryType.Main);
                doc.ChangeParagraphTextIQ(doc.StoriesParagraphs[StoryType.Main][changed], fresh, null);
                Assert.Equal(before, notes(doc));
            }
        }

        /// <summary>
        /// Checks that the paragraph is found at its own story and index, that each sentence's
        /// stored indexes match its place and its paragraph, and that each word's stored indexes
        /// match its place and its sentence.
        /// </summary>
        static void AssertIndexes(ParagraphIQ p)
        {
            Assert.Same(p, p.Document.StoriesParagraphs[p.Position.StoryType][p.Position.ParagraphIndex]);
            for (int s = 0; s < p.Sentences.Count; s++)
            {
                Assert.Equal(s, p.Sentences[s].Position.SentenceIndex);
                Assert.Equal(p.Position.ParagraphIndex, p.Sentences[s].Position.ParagraphIndex);
                for (int w = 0; w < p.Sentences[s].Words.Count; w++)
                {
                    Assert.Equal(w, p.Sentences[s].Words[w].Position.WordIndex);
                    Assert.Equal(s, p.Sentences[s].Words[w].Position.SentenceIndex);
                }
            }
        }
}
}
