/*
 * Defines plain data carriers that travel with events. One records a document change: its name,
 * object kind, operation, character positions, an untyped payload and a dispatcher. Another
 * records a position at exactly one of four granularities plus an optional target string. Two
 * small wrappers hold an operation code, and a settable bag holds formatting and page attributes.
 * None of these types raise or handle events; they only hold values given to constructors or
 * setters, and the two disposable ones release references in Dispose by setting them to null.
 */
using System;
using System.Windows.Threading;

namespace Symenex.IQ.Build
{
    /// <summary>
    /// Describes one document event: which document, what kind of object and operation, where, and
    /// any extra payload. The Dispatcher comes from whoever raises the event, so a handler that
    /// must touch objects owned by that dispatcher's thread can go through it.
    /// </summary>
    public class IQEventArgs : EventArgs, IDisposable
    {
        /// <summary>
        /// Read-only; only the constructor sets it, and Dispose clears it to null.
        /// </summary>
        public Dispatcher Dispatcher
        {
            get { return _dispatcher; }
        }

        public String DocumentName
        {
            get { return _documentName; }
            set { _documentName = value; }
        }

        public eDocumentObject DocumentObject
        {
            get { return _documentObject; }
            set { _documentObject = value; }
        }

        public eDocumentOperation DocumentOperation
        {
            get { return _documentOperation; }
            set { _documentOperation = value; }
        }

        public PositionCharacter Position
        {
            get { return _position; }
            set { _position = value; }
        }

        /// <summary>
        /// The constructor does not take this value, so it stays null unless a caller sets it after
        /// construction; handlers should not assume it is present.
        /// </summary>
        public PositionCharacter PositionTo
        {
            get { return _positionTo; }
            set { _positionTo = value; }
        }

        /// <summary>
        /// Untyped payload that handlers must cast to whatever type the raiser stored; it reads
        /// null after Dispose.
        /// </summary>
        public object Data
        {
            get { return _objectData; }
            set { _objectData = value; }
        }

        public IQEventArgs(String documentName, eDocumentObject documentObject, eDocumentOperation documentOperation, 
            PositionCharacter position, object objectData, Dispatcher dispatcher)
        {
            _documentName = documentName;
            _documentObject = documentObject;
            _documentOperation = documentOperation;
            _position = position;
            _objectData = objectData;
            _dispatcher = dispatcher;
        }

        /// <summary>
        /// Clears only the payload and dispatcher references; the name, enum values and both
        /// positions keep their values. A second call changes nothing further.
        /// </summary>
        public void Dispose()
        {
            if (_objectData != null)
            {
                _objectData = null;
            }

            if (_dispatcher != null)
            {
                _dispatcher = null;
            }
        }

        private String _documentName;
        private eDocumentObject _documentObject;
        private eDocumentOperation _documentOperation;
        private PositionCharacter _position;
        private PositionCharacter _positionTo;
        private Object _objectData;

        private System.Windows.Threading.Dispatcher _dispatcher;
    }

    /// <summary>
    /// Each constructor fills exactly one of the paragraph, sentence, word or character fields and
    /// records which kind it was, leaving the other three null. For example, constructing with a
    /// PositionWord makes PositionWord return it, while PositionParagraph, PositionSentence and
    /// Position return null.
    /// </summary>
    public class IQEventArgsPosition : EventArgs, IDisposable
    {
        /// <summary>
        /// Empty string when built with a one-argument constructor; otherwise whatever the caller
        /// passed, which may be null.
        /// </summary>
        public String Target
        {
            get { return _target; }
        }

        public PositionParagraph PositionParagraph
        {
            get { return _positionParagraph; }
        }

        public PositionSentence PositionSentence
        {
            get { return _positionSentence; }
        }

        public PositionWord PositionWord
        {
            get { return _positionWord; }
        }

        public PositionCharacter Position
        {
            get { return _positionCharacter; }
        }

        /// <summary>
        /// Constructors come in pairs for each granularity: the single-argument form sets the
        /// target to String.Empty, and the two-argument form stores the given target unchanged.
        /// </summary>
        public IQEventArgsPosition(
            PositionParagraph position)
        {
            _positionParagraph = position;
            _positionType = ePositionType.Paragraph;
            _target = String.Empty;
        }

        public IQEventArgsPosition(
            PositionSentence position)
        {
            _positionSentence = position;
            _positionType = ePositionType.Sentence;
            _target = String.Empty;
        }

        public IQEventArgsPosition(
            PositionWord position)
        {
            _positionWord = position;
            _positionType = ePositionType.Word;
            _target = String.Empty;
        }

        public IQEventArgsPosition(
            PositionCharacter position)
        {

            _positionCharacter = position;
            _positionType = ePositionType.Character;
            _target = String.Empty;
        }

        public IQEventArgsPosition(
            PositionParagraph position, String target)
        {
            _positionParagraph = position;
            _positionType = ePositionType.Paragraph;
            _target = target;
        }
        public IQEventArgsPosition(
            PositionSentence position, String target)
        {

            _positionSentence = position;
            _positionType = ePositionType.Sentence;
            _target = target;
        }

        public IQEventArgsPosition(
            PositionWord position, String target)
        {
            _positionWord = position;
            _positionType = ePositionType.Word;
            _target = target;

        }

        public IQEventArgsPosition(
            PositionCharacter position, String target)
        {

            _positionCharacter = position;
            _positionType = ePositionType.Character;
            _target = target;
        }

        /// <summary>
        /// Nulls all four position references, so every position getter returns null afterwards;
        /// Target and the recorded kind are kept.
        /// </summary>
        public void Dispose()
        {
            if (_positionParagraph != null)
            {
                _positionParagraph = null;
            }

            if (_positionSentence != null)
            {
                _positionSentence = null;
            }

            if (_positionWord != null)
            {
                _positionWord = null;
            }

            if (_positionCharacter != null)
            {
                _positionCharacter = null;
            }
        } 

        private PositionParagraph _positionParagraph = null;
        private PositionSentence _positionSentence = null;
        private PositionWord _positionWord = null;
        private PositionCharacter _positionCharacter = null;

        /// <summary>
        /// Starts as Unknown but is overwritten by every constructor, so a constructed instance
        /// never holds Unknown here.
        /// </summary>
        private ePositionType _positionType = ePositionType.Unknown;
        private String _target;
    }

    /// <summary>
    /// Operation is fixed at construction while WillDelete stays settable. Because event args are
    /// passed by reference, a handler can change the flag on the shared instance and the raiser can
    /// read the new value back once the handlers return.
    /// </summary>
    public class IQEventOperation : EventArgs 
    {
        public bool WillDelete
        {
            get { return _boolWillDelete; }
            set { _boolWillDelete = value; }
        }


        public eOperation Operation
        {
            get { return _operation; }
        }

        public IQEventOperation( eOperation operation, bool boolWillDelete)
        {
            _operation = operation;
            _boolWillDelete = boolWillDelete;
        }

        private eOperation _operation = eOperation.Unknown;
        private bool _boolWillDelete;
     }

    /// <summary>
    /// Wraps a single data-request code that cannot change once the object is constructed.
    /// </summary>
    public class IQGuiOperation : EventArgs
    {
        public eActionDataRequest Operation
        {
            get { return _operation; }
        }

        public IQGuiOperation(eActionDataRequest operation)
        {
            _operation = operation;
        }

        private eActionDataRequest _operation;
    }

    /// <summary>
    /// Mutable record of formatting and placement attributes that callers fill through setters. A
    /// fresh instance reads false for every flag, zero for Section, PageRelative and Page, empty
    /// strings for FontColor and Highlight, and an asterisk for StyleName.
    /// </summary>
    public class MSWordInfoRequest
    {
        public bool BelongsToToc
        {
            set { _belongsToToc = value; }
            get { return _belongsToToc; }
        }

        public bool BelongsToToa
        {
            set { _belongsToToa = value; }
            get { return _belongsToToa; }
        }

        public int Section
        {
            set { _section = value; }
            get { return _section; }
        }

        public int PageRelative
        {
            set { _pageRelative = value; }
            get { return _pageRelative; }
        }

        public int Page
        {
            set { _page = value; }
            get { return _page; }
        }
        public bool Hidden
        {
            set { _hidden = value; }
            get { return _hidden; }
        }

        public String FontColor
        {
            set { _fontColor = value; }
            get { return _fontColor; }
        }

        public String Highlight
        {
            set { _highlight = value; }
            get { return _highlight; }
        }

        public bool Italic
        {
            set { _italic = value; }
            get { return _italic; }
        }

        public bool Capitalize
        {
            set { _capitalize = value; }
            get { return _capitalize; }
        }

        public bool Bold
        {
            set { _bold = value; }
            get { return _bold; }
        }

        public bool Underline
        {
            set { _underline = value; }
            get { return _underline; }
        }

        public String StyleName
        {
            set { _styleName = value; }
            get { return _styleName; }
        }

        public bool Uppercase
        {
            set { _uppercase = value; }
            get { return _uppercase; }
        }

        /// <summary>
        /// Kept apart from Bold with no logic tying the two together here, so whoever fills the
        /// object decides how the pair is combined when read.
        /// </summary>
        public bool InconclusiveBold
        {
            get { return _boolInconclusiveBold; }
            set { _boolInconclusiveBold = value; }
        }

        public bool InconclusiveItalic
        {
            get { return _boolInconclusiveItalic; }
            set { _boolInconclusiveItalic = value; }
        }

        /// <summary>
        /// Unlike the other string defaults this one is not empty, so code testing for an unset
        /// style has to compare against the asterisk rather than String.Empty.
        /// </summary>
        String _styleName = "*";   //All
        String _fontColor = String.Empty;
        String _highlight = String.Empty;

        bool _boolInconclusiveBold;
        bool _boolInconclusiveItalic;

        bool _capitalize;
        bool _uppercase;
        bool _bold;
        bool _underline;
        bool _italic;
        bool _hidden;
        int _section;
        int _pageRelative;
        int _page;
        bool _belongsToToc;
        bool _belongsToToa;

    }


}
