using System.Collections.Generic;
using System.IO;
using System.Linq;
using Symenex.IQ.Build.Numbering;
using Xunit;

namespace Symenex.IQ.Build.Tests
{
    public class DocumentModelTests
    {
        internal static string Sample
        {
            get { return TestDocs.Data("sample.xml"); }
        }

        [Fact]
        public void J1_ParsesParagraphsStoriesAndListLabel()
        {
            TextIQ t = new TextIQ(Sample, false, false, NumberingEngine.HashtableNumberingKeyWords);

            string[] texts = new string[7];
            for (int i = 0; i < 7; i++)
            {
                t.SetParagraphIndex(i);
                texts[i] = t.ParagraphText;
            }
            Assert.Equal(new[] { "Agreement\r", "The Buyer shall pay.\x02\r", "See 1.2\r", "A1\r", "B1\r", "\r", "\x02 See clause 2.\r" }, texts);
            Assert.Equal(StoryType.Main, t.MapStoryType[1]);
            Assert.Equal(StoryType.Footnote, t.MapStoryType[6]);
            Assert.Equal("1.", t.MapNumbering[1].T);
            t.SetParagraphIndex(0);
            Assert.Equal(eJustfication.Center, t.ParagraphJustification);
            t.SetParagraphIndex(1);
            t.CharIndex = 5;
            Assert.Equal(eFontStyle.Bold, t.FontStyle);
        }
    
        [Fact]
        public void J6_FormattedFragmentsRunsAndTokens()
        {
            TextExtendedIQ bold = new TextExtendedIQ("<w:r><w:rPr><w:b/></w:rPr><w:t>Buyer</w:t></w:r>");
            Assert.Equal(5, bold.CharacterList.Count);
            Assert.True(bold.CharacterList.All(c => c.FontStyle == eFontStyle.Bold));
            Assert.Equal("Buyer", bold.Text);
            Assert.Equal(new[] { "the", " ", "Buyer" }, new TextExtendedIQ("the Buyer").WordsStrings);
            Assert.Equal("a<b", new TextExtendedIQ("a<b").Text);

            Assert.Equal(new[] { "the", " ", "Buyer" }, WordIQ.ParseStringIntoWordStrings("the Buyer"));
            Assert.Equal(new[] { "5.2(a", ")" }, WordIQ.ParseStringIntoWordStrings("5.2(a)"));
            Assert.Equal(new[] { "5", ".", "2", "(", "a", ")" }, WordIQ.ParseStringIntoWordStrings("5.2(a)", true));

            // A run written from plain text reads back as the same characters; runs written from the
            // characters give the same WordML, so the two texts are equal.
            string run = GroupWordsIQ.GetWordMLRuns("a<b");
            Assert.Equal("<w:r><w:t>a&lt;b</w:t></w:r>", run);
            Assert.Equal(new TextExtendedIQ("a<b"), new TextExtendedIQ(run));
            Assert.NotEqual(bold, new TextExtendedIQ("Buyer"));
            Assert.Equal("a‑b", XmlHelper.ProcessInvalidXmlCharacters("ab"));
        }

        [Fact]
        public void TextExtendedIQ_KeepsItsCompareType()
        {
            // Normalized, a no-break space reads as a space; not normalized, the raw character counts.
            Assert.Equal(new TextExtendedIQ("a\u00A0b"), new TextExtendedIQ("a b"));
            eCompareTypeSpacesHyphenes raw = eCompareTypeSpacesHyphenes.NotNormalized;
            Assert.NotEqual(new TextExtendedIQ("a\u00A0b", raw), new TextExtendedIQ("a b", raw));
            Assert.NotEqual(new TextExtendedIQ(new List<string> { "a\u00A0b" }, raw), new TextExtendedIQ("a b", raw));
            Assert.NotEqual(new TextExtendedIQ(TextExtendedIQ.FromStringWithNoFormatting("a\u00A0b").CharacterList, raw), new TextExtendedIQ("a b", raw));
        }
}
}
