namespace Symenex.IQ.Build
{
    /// <summary>
    /// Represents the position of a sentence in its paragraph
    /// </summary>
    public class PositionSentence
    {
        PositionParagraph _positionParagraph;

        /// <summary>
        /// The paragraph position is kept by reference, so a later shift of its index is seen here.
        /// </summary>
        public PositionSentence(PositionParagraph paragraphPosition, int sentenceIndex)
        {
            _positionParagraph = paragraphPosition;
            SentenceIndex = sentenceIndex;
        }

        public PositionParagraph ParagraphPosition
        {
            get { return _positionParagraph; }
        }

        /// <summary>
        /// Gets the index in ParagraphIQ.Sentences; it changes only through SentenceIndexMove
        /// </summary>
        public int SentenceIndex { get; private set; }

        public int ParagraphIndex
        {
            get { return _positionParagraph.ParagraphIndex; }
        }

        public PositionStory StoryPosition
        {
            get { return _positionParagraph.StoryPosition; }
        }

        public StoryType StoryType
        {
            get { return _positionParagraph.StoryType; }
        }

        /// <summary>
        /// Shifts this sentence's index by intDelta when it is in the story and at or after intIndexStart
        /// </summary>
        public void SentenceIndexMove(StoryType storyType, int intIndexStart, int intDelta)
        {
            if (storyType == StoryType && SentenceIndex >= intIndexStart)
            {
                SentenceIndex += intDelta;
            }
        }
    }
}
