namespace Symenex.IQ.Build
{
    /// <summary>
    /// Represents the position of a paragraph in its story
    /// </summary>
    public class PositionParagraph
    {
        PositionStory _positionStory;

        public PositionParagraph(PositionStory storyPosition, int paragraphIndex)
        {
            _positionStory = storyPosition;
            ParagraphIndex = paragraphIndex;
        }

        /// <summary>
        /// Gets or sets the index in DocumentIQ.StoriesParagraphs of the story
        /// </summary>
        public int ParagraphIndex { get; set; }

        public string Id { get; set; }

        /// <summary>
        /// The character a floating paragraph is anchored to; null when not anchored
        /// </summary>
        public PositionCharacter AnchorPosition { get; set; }

        public PositionStory StoryPosition
        {
            get { return _positionStory; }
        }

        public StoryType StoryType
        {
            get { return _positionStory.StoryType; }
        }

        /// <summary>
        /// Key of the paragraph-exclusion maps: the story in the high byte, the paragraph index below it
        /// </summary>
        public int ParagraphPositionHash
        {
            get { return unchecked(((int)StoryType << 24) + ParagraphIndex); }
        }

        /// <summary>
        /// Shifts this paragraph's index by intDelta when it is in the story and at or after intIndexStart
        /// </summary>
        public void ParagraphIndexMove(StoryType storyType, int intIndexStart, int intDelta)
        {
            if (storyType == StoryType && ParagraphIndex >= intIndexStart)
            {
                ParagraphIndex += intDelta;
            }
        }

        public static bool operator <(PositionParagraph a, PositionParagraph b)
        {
            return a.ParagraphIndex < b.ParagraphIndex;
        }

        public static bool operator >(PositionParagraph a, PositionParagraph b)
        {
            return a.ParagraphIndex > b.ParagraphIndex;
        }
    }
}
