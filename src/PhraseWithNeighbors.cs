/*
 * Builds a display snippet around a group of words: the group, rebuilt when any of its words ends
 * in a hyphen, plus some paragraph words before and after it. Find chooses the context by where
 * the group sits in its paragraph. At the paragraph start it takes only the non-content words
 * before the group and a few content words after it. When the group reaches the last content word,
 * it takes words before (by count or by rendered width) and only non-content words after.
 * Otherwise it takes two content words on each side. GetCharacters joins the characters of all
 * three parts, skips leading plain spaces and tabs, and trims the right through TrimWithEllipsis.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Windows.Threading;

namespace Symenex.IQ.Build
{

    public class PhraseWithNeighbors
    {
        private PhraseWithNeighbors(IEnumerable<WordIQ> wordsBefore, GroupWordsIQ fullGroupWordsIQ, IEnumerable<WordIQ> wordsAfter)
        {
            // ToList copies the sequences, so later changes to them do not affect this object.
            WordsBefore = wordsBefore.ToList().AsReadOnly();

            FullGroupWordsIQ = fullGroupWordsIQ;
            WordsAfter = wordsAfter.ToList().AsReadOnly();
        }

        public ReadOnlyCollection<WordIQ> WordsBefore { get; private set; }
        public GroupWordsIQ FullGroupWordsIQ { get; private set; }
        public ReadOnlyCollection<WordIQ> WordsAfter { get; private set; }

        public string GetWordsAfterText()
        {
            // Joined with no separator because space words are themselves in the lists.
            return string.Join(string.Empty, WordsAfter.Select(x => x.Text));
        }

        public string GetWordsBeforeText()
        {
            return string.Join(string.Empty, WordsBefore.Select(x => x.Text));
        }

        /// <summary>
        /// A count of -1 means the default for the case Find picks: 4 after a group at the
        /// paragraph start, 2 after one in the middle; the count is not used when the group ends
        /// the paragraph's content.
        /// </summary>
        public static PhraseWithNeighbors Find(GroupWordsIQ groupWordsIQ, int desiredCountOfWordsAfter)
        {
            return Find(groupWordsIQ, desiredCountOfWordsAfter, false, Double.NaN, null);
        }

        /// <summary>
        /// Differs from Find only when the group ends the paragraph's content: then the words
        /// before it are chosen by rendered width in the given font, not by count.
        /// </summary>
        public static PhraseWithNeighbors FindByAllowedTextWidth(GroupWordsIQ groupWordsIQ, int desiredCountOfWordsAfter,
            double allowedTextWidth, Font font)
        {
            return Find(groupWordsIQ, desiredCountOfWordsAfter, true, allowedTextWidth, font);
        }

        private static PhraseWithNeighbors Find(GroupWordsIQ groupWordsIQ, int desiredCountOfWordsAfter, bool useTextWidth, double allowedTextWidth, Font font)
        {
            var groupWords = GetFullGroupWordsIQ(groupWordsIQ);

            if (groupWords.FirstWord != null && groupWords.FirstWord.PositionFromTheBeginningOfParagraph == 0)
            {
                var resultAfter = desiredCountOfWordsAfter == -1 ? 4 : desiredCountOfWordsAfter;
                return new PhraseWithNeighbors(GetNonContentParagraphWordsBeforePhrase(groupWords), groupWords,
                                    GetWordListAfterPhrase(groupWords, resultAfter));
            }
            // GetLastContentParagraphWordIndex returns the group's own last position when it is at
            // or past the last content word, and a different value otherwise, so this test holds
            // just when the group reaches the end of the content.
            if (groupWords.FirstWord != null && groupWords.LastWord.PositionFromTheBeginningOfParagraph == GetLastContentParagraphWordIndex(groupWords))
            {
                var beforeCount = 4;
                var wordsBefore = useTextWidth
                    ? GetWordsListBeforePhraseByWidth(groupWords, allowedTextWidth, font).ToList()
                    : GetWordsListBeforePhrase(groupWords, beforeCount).ToList();

                // When nothing fits, e.g. the group alone is already as wide as allowedTextWidth,
                // the non-content words directly before it are used instead.
                if (wordsBefore.Count == 0)
                {
                    wordsBefore = GetNonContentParagraphWordsBeforePhrase(groupWords).ToList();
                }

                var wordAfter = GetNonContentParagraphWordsAfterPhrase(groupWords).ToList();

                return new PhraseWithNeighbors(wordsBefore, groupWords, wordAfter);
            }
            if (groupWords.FirstWord != null)
            {
                var resultAfter = desiredCountOfWordsAfter == -1 ? 2 : desiredCountOfWordsAfter;
                var resultBefore = 2;
                return new PhraseWithNeighbors(GetWordsListBeforePhrase(groupWords, resultBefore), groupWords,
                                    GetWordListAfterPhrase(groupWords, resultAfter));
            }

            // A group without a first word gets empty context; HasCharacters then reports false.
            return new PhraseWithNeighbors(new WordIQ[0], groupWords, new WordIQ[0]);


        }

        /// <summary>
        /// If any word ends with a hyphen character, the group is rebuilt from each word as found
        /// in its sentence's Words list at that word's WordIndex; otherwise the group is returned
        /// unchanged.
        /// </summary>
        private static GroupWordsIQ GetFullGroupWordsIQ(GroupWordsIQ groupWordsIQ)
        {
            var result = groupWordsIQ;
            if (groupWordsIQ.Words != null && groupWordsIQ.Words.Count > 0)
            {
                foreach (var word in groupWordsIQ.Words)
                {
                    if (word != null && word.LastCharacter != null && CharacterIQ.IsHyphen(word.LastCharacter.Character))
                    {
                        var newGroupIQ = new GroupWordsIQ(string.Empty, string.Empty, Dispatcher.CurrentDispatcher);

                        foreach (var groupWord in groupWordsIQ.Words)
                        {
                            // Every word is fetched again, not just the hyphenated one, so the new
                            // group has the same number of words as the old one.
                            newGroupIQ.AddWord(groupWord.Sentence.Words[groupWord.Position.WordIndex]);
                        }

                        result = newGroupIQ;
                        break;
                    }
                }

            }

            return result;
        }

        private static IEnumerable<WordIQ> GetNonContentParagraphWordsBeforePhrase(GroupWordsIQ groupWordsIQ)
        {
            var listOfNonContentWords = new List<WordIQ>();

            // Walks back from the word before the group and stops at the first content or control
            // word; inserting at the front keeps the result in document order.
            var currentWord = groupWordsIQ.FirstWord.PreviousParagraphWord;
            while (currentWord != null && currentWord.WordType != eWordType.Content && currentWord.WordType != eWordType.Control)
            {
                listOfNonContentWords.Insert(0, currentWord);
                currentWord = currentWord.PreviousParagraphWord;
            }

            return listOfNonContentWords;
        }

        /// <summary>
        /// The first following word is added without being counted, and then up to max more content
        /// words; e.g. max 2 over " ", "a", " ", "b", " ", "c" gives " ", "a", " ", "b". Control
        /// words are skipped but do not stop the walk.
        /// </summary>
        private static IEnumerable<WordIQ> GetWordListAfterPhrase(GroupWordsIQ groupWordsIQ, int max)
        {
            var list = new List<WordIQ>();
            var curr = groupWordsIQ.LastWord.NextParagraphWord;
            if (curr != null)
            {
                if (curr.WordType != eWordType.Control)
                    list.Add(curr);

                while ((curr = curr.NextParagraphWord) != null && max > 0)
                {
                    if (curr.WordType != eWordType.Control)
                        list.Add(curr);

                    if (curr.WordType == eWordType.Content)
                        max--;
                }
            }

            return list;
        }

        /// <summary>
        /// Returns -1 when the paragraph has no last sentence or word, or when the content word
        /// DocumentIQ.SlideToWord finds from that word lies in another paragraph; otherwise returns
        /// the larger of that word's position and the group's last position.
        /// </summary>
        private static int GetLastContentParagraphWordIndex(GroupWordsIQ groupWordsIQ)
        {
            var lastSentenceInParagraph = groupWordsIQ.FirstWord.Sentence.Paragraph.LastSentence;
            if (lastSentenceInParagraph == null)
                return -1;

            var lastWordInSentece = lastSentenceInParagraph.LastWord;
            if (lastWordInSentece == null)
                return -1;

            var lastContentWordInParagraph = DocumentIQ.SlideToWord(lastWordInSentece, new List<WordIQ>(), eWordType.Content, 1, false);

            if (lastContentWordInParagraph == null ||
                groupWordsIQ.FirstWord.Position.ParagraphIndex != lastContentWordInParagraph.Position.ParagraphIndex)
                return -1;

            if (groupWordsIQ.LastWord.PositionFromTheBeginningOfParagraph <
                lastContentWordInParagraph.PositionFromTheBeginningOfParagraph)
                return lastContentWordInParagraph.PositionFromTheBeginningOfParagraph;

            return groupWordsIQ.LastWord.PositionFromTheBeginningOfParagraph;
        }

        /// <summary>
        /// Forward counterpart of GetNonContentParagraphWordsBeforePhrase: collects following words
        /// until the first content or control word.
        /// </summary>
        private static IEnumerable<WordIQ> GetNonContentParagraphWordsAfterPhrase(GroupWordsIQ groupWordsIQ)
        {
            var listOfNonContentWords = new List<WordIQ>();
            var currentWord = groupWordsIQ.LastWord.NextParagraphWord;

            while (currentWord != null && currentWord.WordType != eWordType.Content && currentWord.WordType != eWordType.Control)
            {

                listOfNonContentWords.Add(currentWord);
                currentWord = currentWord.NextParagraphWord;
            }

            return listOfNonContentWords;
        }

        /// <summary>
        /// Words are added going backwards until the measured width reaches allowedWidth. The last
        /// word, if it crossed the limit, is then dropped unless it is the only word. The list is
        /// reversed into reading order.
        /// </summary>
        private static IEnumerable<WordIQ> GetWordsListBeforePhraseByWidth(GroupWordsIQ groupWordsIQ, double allowedWidth, Font font)
        {
            // The builder holds the group text followed by the added words in backward order; only
            // its measured width is used, not its text.
            var stringBuilder = new StringBuilder(groupWordsIQ.Text);
            var wordsWithWidth = TextRenderer.MeasureText(stringBuilder.ToString(), font);
            var combinedWordsWidth = wordsWithWidth.Width;

            var addedWordsList = new List<WordIQ>();

            var currentWord = groupWordsIQ.FirstWord;
            while (combinedWordsWidth < allowedWidth)
            {
                currentWord = currentWord.PreviousParagraphWord;

                if (currentWord == null || currentWord.WordType == eWordType.Control)
                    break;

                stringBuilder.Append(currentWord.Text);
                addedWordsList.Add(currentWord);
                combinedWordsWidth = TextRenderer.MeasureText(stringBuilder.ToString(), font).Width;
            }

            // E.g. allowed 100, group 60, widths after adding 80 then 105: the word that pushed it
            // to 105 is dropped, leaving one. If the loop stopped at a null or control word while
            // still under the limit, nothing is dropped.
            if (addedWordsList.Count > 1 && combinedWordsWidth >= allowedWidth)
            {
                addedWordsList.RemoveAt(addedWordsList.Count - 1);
            }
            addedWordsList.Reverse();
            return addedWordsList;
        }

        /// <summary>
        /// Only content words count against max; spaces and punctuation between them come along.
        /// E.g. max 2 before "x" in "a", ",", " ", "b", " ", "x" gives "a", ",", " ", "b", " ".
        /// </summary>
        private static IEnumerable<WordIQ> GetWordsListBeforePhrase(GroupWordsIQ groupWordsIQ, int max)
        {
            var list = new List<WordIQ>();
            var reverseOrder = new List<WordIQ>();
            var curr = groupWordsIQ.FirstWord;

            while (max > 0)
            {
                curr = curr.PreviousParagraphWord;

                if (curr == null || curr.WordType == eWordType.Control)
                    break;

                reverseOrder.Add(curr);

                if (curr.WordType == eWordType.Content)
                    max--;
            }

            for (var index = reverseOrder.Count - 1; index >= 0; index--)
            {
                list.Add(reverseOrder[index]);
            }

            return list;
        }

        private static bool NeedToTrim(CharacterIQ characterIQ)
        {
            // Underlined spaces and tabs are kept, so underlining at the start of the snippet
            // stays visible.
            return (characterIQ.CharacterType == eCharacterType.Space ||
                    characterIQ.Character == '\t') && characterIQ.FontUnderlineStyle == eFontUnderlineStyle.None;
        }

        public IEnumerable<CharacterIQ> GetCharacters()
        {
            // Leading trimmable characters are skipped lazily, and trimming on the right is left
            // to TrimWithEllipsis.TrimRight.
            return TrimWithEllipsis.TrimRight(TrimLeft(GetAllCharacters()));
        }

        private IEnumerable<CharacterIQ> TrimLeft(IEnumerable<CharacterIQ> characters)
        {
            return characters.SkipWhile(NeedToTrim);
        }

        private IEnumerable<CharacterIQ> GetAllCharacters()
        {
            return
                WordsBefore.SelectMany(x => x.CharactersList)
                    .Concat(GetCharactersFromTheGroup(FullGroupWordsIQ))
                    .Concat(WordsAfter.SelectMany(x => x.CharactersList));
        }

        private static IEnumerable<CharacterIQ> GetCharactersFromTheGroup(GroupWordsIQ groupWordsIQ)
        {
            // With a null FirstWord the loop never runs, so the sequence is empty and LastWord is
            // not read.
            var word = groupWordsIQ.FirstWord;
            // Walks from FirstWord up to and including LastWord, or to the story's end when
            // LastWord is its last word; LastWord must follow FirstWord or the walk runs to that end.
            while (word != null && !word.Equals(groupWordsIQ.LastWord.NextWord))
            {
                foreach (var character in word.CharactersList)
                {
                    yield return character;
                }
                word = word.NextWord;
            }
        }

        public bool HasCharacters
        {
            // Tied to the case in Find where a group without a first word gets empty context.
            get
            {
                return FullGroupWordsIQ.FirstWord != null;
            }
        }

    }
}
