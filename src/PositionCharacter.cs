using Symenex.Logging;

namespace Symenex.IQ.Build
{
    /// <summary>
    /// Represents the position of character
    /// </summary>
    public class PositionCharacter
    {
        int _intPosition;
        PositionWord _positionWord;

        /// <summary>
        /// The word position is kept by reference, so the word, sentence and paragraph indexes read
        /// through it follow any later change to that object.
        /// </summary>
        public PositionCharacter(PositionWord positionWord, int characterIndex)
        {
            _intPosition = characterIndex;
            _positionWord = positionWord;
        }

        /// <summary>
        /// Gets or sets the position of character in word
        /// </summary>
        public int CharacterIndex
        {
            get { return _intPosition; }
            // Only the character index is held here; changing it moves this position within the
            // same word.
            set { _intPosition = value; }
        }

        /// <summary>
        /// Gets position word
        /// </summary>
        public PositionWord WordPosition
        {
            get { return _positionWord; }
        }

        public int WordIndex
        {
            get { return _positionWord.WordIndex; }
        }

        public int SentenceIndex
        {
            get { return _positionWord.SentenceIndex; }
        }

        public int ParagraphIndex
        {
            get { return _positionWord.ParagraphIndex; }
        }

        /// <summary>
        /// Id is stored on the shared PositionWord, so setting it here changes the Id seen by every
        /// character position built on that word.
        /// </summary>
        public string Id
        {
            get { return _positionWord.Id; }
            set { _positionWord.Id = value; }
        }

        /// <summary>
        /// Gets position story
        /// </summary>
        public PositionStory StoryPosition
        {
            get { return _positionWord.StoryPosition; }
        }

        public StoryType StoryType
        {
            get { return _positionWord.StoryPosition.StoryType; }
        }

        /// <summary>
        /// Runs logical comparison on two positioncharacters
        /// </summary>
        /// <returns>Returns true if A is less or equal than B</returns>
        public static bool operator <=(PositionCharacter a, PositionCharacter b)
        {
            //check paragraphindex
            if (a.ParagraphIndex == b.ParagraphIndex && a.SentenceIndex == b.SentenceIndex && a.WordIndex == b.WordIndex && a.CharacterIndex == b.CharacterIndex)
                return true;

            // Ordering is lexicographic: paragraph, then sentence, then word, then character, so a
            // higher level decides before any lower one is looked at. For example, paragraph 1,
            // character 50 comes before paragraph 2, character 0.
            if (a.ParagraphIndex < b.ParagraphIndex)
                return true;
            if (a.ParagraphIndex > b.ParagraphIndex)
                return false;

            //check sentence index
            if (a.SentenceIndex < b.SentenceIndex)
                return true;
            if (a.SentenceIndex > b.SentenceIndex)
                return false;

            //check word index
            if (a.WordIndex < b.WordIndex)
                return true;
            if (a.WordIndex > b.WordIndex)
                return false;

            //check character index
            if (a.CharacterIndex < b.CharacterIndex)
                return true;

            // Reached only when all higher indexes match and a's character index is greater,
            // because the equal case returned true earlier.
            return false;
        }


        /// <summary>
        /// Runs logical comparison on two positioncharacters
        /// </summary>
        /// <returns>Returns true if A is greater or equal than B</returns>
        public static bool operator >=(PositionCharacter a, PositionCharacter b)
        {
            //check paragraphindex
            if (a.ParagraphIndex == b.ParagraphIndex && a.SentenceIndex == b.SentenceIndex && a.WordIndex == b.WordIndex && a.CharacterIndex == b.CharacterIndex)
                return true;
            // Mirror of <= with each comparison reversed; a change to the ordering must be made in
            // both operators to keep them consistent.
            if (a.ParagraphIndex > b.ParagraphIndex)
                return true;
            if (a.ParagraphIndex < b.ParagraphIndex)
                return false;

            //check sentence index
            if (a.SentenceIndex > b.SentenceIndex)
                return true;
            if (a.SentenceIndex < b.SentenceIndex)
                return false;

            //check word index
            if (a.WordIndex > b.WordIndex)
                return true;
            if (a.WordIndex < b.WordIndex)
                return false;

            //check character index
            if (a.CharacterIndex > b.CharacterIndex)
                return true;

            // Reached only when all higher indexes match and a's character index is smaller;
            // equality was handled at the top.
            return false;
        }


    }
}
