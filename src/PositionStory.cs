namespace Symenex.IQ.Build
{
    /// <summary>
    /// Represents the story a paragraph belongs to
    /// </summary>
    public class PositionStory
    {
        public PositionStory(StoryType storyType)
        {
            StoryType = storyType;
        }

        public StoryType StoryType { get; private set; }
    }
}
