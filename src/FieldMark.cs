namespace Symenex.IQ.Build
{
    /// <summary>
    /// One TOC or TOA field boundary of a paragraph; a start mark and its end mark share an Id.
    /// </summary>
    public class FieldMark
    {
        public FieldMark(int id, FieldMarkType type)
        {
            Id = id;
            Type = type;
        }

        public int Id { get; private set; }

        public FieldMarkType Type { get; private set; }
    }
}
