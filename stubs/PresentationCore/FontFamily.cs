// Stand-in for System.Windows.Media.FontFamily of WPF's PresentationCore, which Mono lacks.
// IQ.Build uses a FontFamily only as a font name: the two constructors and ToString, which gives the name.
namespace System.Windows.Media
{
    public class FontFamily
    {
        private readonly string _familyName;

        public FontFamily() { }

        public FontFamily(string familyName) { _familyName = familyName; }

        public override string ToString() { return _familyName ?? string.Empty; }
    }
}
