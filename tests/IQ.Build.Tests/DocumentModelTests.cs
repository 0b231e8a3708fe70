using System.IO;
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
    }
}
