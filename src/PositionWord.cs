namespace Symenex.IQ.Build
{
    /// <summary>
    /// Represents the position of a word in its sentence
    /// </summary>
    public class PositionWord
    {
        int _intPosition;
        PositionSentence _positionSentence;

        /// <summary>
        /// The sentence position is kept by reference, so later shifts of the sentence and paragraph
        /// indexes are seen here.
        /// </summary>
        public PositionWord(PositionSentence sentencePosition, int wordIndex)
        {
            _positionSentence = sentencePosition;
            _intPosition = wordIndex;
        }

        public PositionSentence SentencePosition
        {
            get { return _positionSentence; }
        }

        /// <summary>
        /// Gets the index among the sentence's words; it changes only through WordIndexMove
        /// </summary>
        public int WordIndex
        {
            get { return _intPosition; }
        }

        public int SentenceIndex
        {
            get { return _positionSentence.SentenceIndex; }
        }

        public int ParagraphIndex
        {
            get { return _positionSentence.ParagraphIndex; }
        }

        string _id;

        /// <summary>
        /// The word's id; unless set, its paragraph's id, as the readers compare it with paragraph ids
        /// </summary>
        public string Id { get { return _id ?? _positionSentence.ParagraphPosition.Id; } set { _id = value; } }

        public PositionStory StoryPosition
        {
            get { return _positionSentence.StoryPosition; }
        }

        public StoryType StoryType
        {
            get { return _positionSentence.StoryType; }
        }

        /// <summary>
        /// Shifts the word index by intDelta when it is at or after intIndexStart
        /// </summary>
        public void WordIndexMove(int intIndexStart, int intDelta)
        {
            if (_intPosition >= intIndexStart)
            {
                _intPosition += intDelta;
            }
        }

        /// <summary>
        /// Compares paragraph, then sentence, then word index
        /// </summary>
        static int Compare(PositionWord a, PositionWord b)
        {
            if (a.ParagraphIndex != b.ParagraphIndex)
                return a.ParagraphIndex.CompareTo(b.ParagraphIndex);
            if (a.SentenceIndex != b.SentenceIndex)
                return a.SentenceIndex.CompareTo(b.SentenceIndex);
            return a.WordIndex.CompareTo(b.WordIndex);
        }

        public static bool operator <(PositionWord a, PositionWord b) { return Compare(a, b) < 0; }

        public static bool operator >(PositionWord a, PositionWord b) { return Compare(a, b) > 0; }

        public static bool operator <=(PositionWord a, PositionWord b) { return Compare(a, b) <= 0; }

        public static bool operator >=(PositionWord a, PositionWord b) { return Compare(a, b) >= 0; }
    }
}
