/*
 * Turns a flat-XML WordprocessingML package into paragraph texts plus side tables keyed by
 * paragraph index and character position, then serves them through a movable cursor. The package
 * is first split into parts; theme, styles and numbering are loaded into a NumberingFactory, and
 * then document.xml, endnotes.xml and footnotes.xml are walked with one forward XmlReader. While
 * walking, small stack-based followers track the run formatting, revision scope, content-control
 * properties and open fields in effect, and each finished paragraph's text, formatting, numbering,
 * table position and story type land in shared dictionaries under one paragraph index that keeps
 * counting across parts. Callers move the cursor with SetParagraphIndex and CharIndex and then
 * read properties such as FontEffect, Font or ListPattern, which fall back to defaults when a map
 * has no entry. The equality operator compares two instances at their current paragraphs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

using Symenex.Helpers;
using Symenex.IQ.Build.Numbering;

namespace Symenex.IQ.Build
{
    /// <summary>
    /// Encapsulates IQ rules for WordML content.
    /// </summary>
    public class TextIQ : IDisposable
    {
        /// <summary>
        /// Keeps a stack of the revision or comment scopes (w:ins, w:del, w:moveFrom, w:moveTo,
        /// w:comment) that enclose the node being read; the innermost scope decides how appended
        /// text is tagged and whether nodes are skipped. The parser pushes on a non-empty start tag
        /// and pops on the matching end tag, so empty elements never touch the stack and it stays
        /// balanced.
        /// </summary>
        private class TrackChangesFollower
        {
            /// <summary>
            /// Null means the reader is outside every revision scope; every caller tests for null
            /// before reading TrackChange or IsIgnore.
            /// </summary>
            public TrackChangeAttributes Attributes
            {
                get
                {
                    if (_stackAttributes.Count > 0)
                    {
                        return _stackAttributes.Peek();
                    }
                    return null;
                }
            }
            /// <summary>
            /// Opens a scope; with isIgnore true, IsSkipProcessByTrackChanges makes the parser drop
            /// every node inside the scope while it is the innermost one.
            /// </summary>
            public void NewAnnotation(eTrackChanges trackChanges, bool isIgnore)
            {
                this._stackAttributes.Push(new TrackChangeAttributes(trackChanges, isIgnore));
            }
            /// <summary>
            /// Popping an empty stack is a no-op, so an unmatched end tag does not throw.
            /// </summary>
            public void EndObject()
            {
                if (_stackAttributes.Count > 0)
                {
                    this._stackAttributes.Pop();
                }
            }
            /// <summary>
            /// The top of the stack is the innermost open scope.
            /// </summary>
            private Stack<TrackChangeAttributes> _stackAttributes = new Stack<TrackChangeAttributes>();
        }
        /// <summary>
        /// Same stack pattern for content-control property blocks (w:sdtPr and w:sdtEndPr). While
        /// the top entry is marked ignore, IsSkipProcessByContentControlProperties makes the parser
        /// skip every node except those two element names, so their end tags still reach the parser
        /// and pop the entry. The control's content never pushes anything, so its text is read
        /// normally.
        /// </summary>
        private class ContentControlPartsFollower
        {
            /// <summary>
            /// Null when no property block is open.
            /// </summary>
            public ContentControlAttributes Attributes
            {
                get
                {
                    if (_stackAttributes.Count > 0)
                    {
                        return _stackAttributes.Peek();
                    }
                    return null;
                }
            }
            public void NewObject(eControlControlParts controlControlParts, bool isIgnore)
            {
                this._stackAttributes.Push(new ContentControlAttributes(controlControlParts, isIgnore));
            }
            /// <summary>
            /// Like the revision follower, an unmatched pop is ignored instead of throwing.
            /// </summary>
            public void EndObject()
            {
                if (_stackAttributes.Count > 0)
                {
                    this._stackAttributes.Pop();
                }
            }
            private Stack<ContentControlAttributes> _stackAttributes = new Stack<ContentControlAttributes>();
        }
        /// <summary>
        /// Tracks the font effect, style and underline in force as the parser enters tables,
        /// paragraphs and runs. NewTable and NewParagraph push defaults, NewRun copies the
        /// enclosing entry so run formatting starts from the paragraph's, StyleOverride swaps the
        /// top entry for a named style's values, and EndObject pops when the element closes. The
        /// top entry is mutable, so run property children change it in place and the change
        /// disappears when the run's entry is popped.
        /// </summary>
        private class FontAttributesFollower
        {
            /// <summary>
            /// Returns the font attributes of the object being processed.
            /// </summary>
            public FontAttributes Attributes
            {
                // Null only before the first table or paragraph has been entered.
                get
                {
                    if (_stackAttributes.Count > 0)
                    {
                        return _stackAttributes.Peek();
                    }
                    return null;
                }
            }
            /// <summary>
            /// Source of the style lookups for the defaults and for StyleOverride; its styles must
            /// already be loaded when the follower is built.
            /// </summary>
            private NumberingFactory Numbering { get; set; }
            /// <summary>
            /// Read once in the constructor for the empty style id, so styles added to the factory
            /// afterwards do not change them.
            /// </summary>
            private FontAttributes FlagsParagraphDefault { get; set; }
            private FontAttributes FlagsTableDefault { get; set; }
            private Stack<FontAttributes> _stackAttributes = new Stack<FontAttributes>();
            /// <summary>
            /// Because the defaults are looked up here, the follower has to be created after
            /// styles.xml has been processed; Process_Document_Footnote_Endnote builds a fresh one
            /// for each call.
            /// </summary>
            public FontAttributesFollower(NumberingFactory numbering)
            {
                Numbering = numbering;
                // string.Empty is the style id this class uses throughout for the default
                // formatting of a style type; the next line does the same for the table style
                // type.
                FlagsParagraphDefault = new FontAttributes(Numbering.GetFontEffect(string.Empty, NumberingFactory.eStyleType.paragraph), Numbering.GetFontStyle(string.Empty, NumberingFactory.eStyleType.paragraph), Numbering.GetFontUnderlineStyle(string.Empty, NumberingFactory.eStyleType.paragraph));
                FlagsTableDefault = new FontAttributes(Numbering.GetFontEffect(string.Empty, NumberingFactory.eStyleType.table), Numbering.GetFontStyle(string.Empty, NumberingFactory.eStyleType.table), Numbering.GetFontUnderlineStyle(string.Empty, NumberingFactory.eStyleType.table));
            }
            /// <summary>
            /// A new object is pushed, copying the three values, so in-place edits to the top entry
            /// never reach FlagsTableDefault.
            /// </summary>
            public void NewTable()
            {
                //add the entry to the stack
                this._stackAttributes.Push(new FontAttributes(FlagsTableDefault.FontEffect, FlagsTableDefault.FontStyle, FlagsTableDefault.FontUnderlineStyle));
            }
            /// <summary>
            /// Copies the paragraph defaults into a new entry for the same reason, so edits made by
            /// run properties never change the stored defaults.
            /// </summary>
            public void NewParagraph()
            {
                //add the entry to the stack
                this._stackAttributes.Push(new FontAttributes(FlagsParagraphDefault.FontEffect, FlagsParagraphDefault.FontStyle, FlagsParagraphDefault.FontUnderlineStyle));
            }
            /// <summary>
            /// Copies the enclosing paragraph or table entry field by field; Peek throws on an
            /// empty stack, so a run has to appear inside a paragraph or table that pushed an
            /// entry.
            /// </summary>
            public void NewRun()
            {
                //add the entry to the stack
                this._stackAttributes.Push(new FontAttributes(this._stackAttributes.Peek().FontEffect, this._stackAttributes.Peek().FontStyle, this._stackAttributes.Peek().FontUnderlineStyle));
            }
            /// <summary>
            /// This pop does not check for an empty stack, so every NewTable, NewParagraph and
            /// NewRun needs exactly one matching EndObject.
            /// </summary>
            public void EndObject()
            {
                this._stackAttributes.Pop();
            }
            /// <summary>
            /// Replaces, rather than merges with, the top entry: direct formatting already applied
            /// to that entry is discarded and the style's effect, style and underline take its
            /// place. The lookup always uses the paragraph style type, also when the id comes from
            /// w:rStyle. The stack must not be empty.
            /// </summary>
            public void StyleOverride(string stringStyleId)
            {
                _stackAttributes.Pop();
                _stackAttributes.Push(new FontAttributes(Numbering.GetFontEffect(stringStyleId, NumberingFactory.eStyleType.paragraph), Numbering.GetFontStyle(stringStyleId, NumberingFactory.eStyleType.paragraph), Numbering.GetFontUnderlineStyle(stringStyleId, NumberingFactory.eStyleType.paragraph)));
            }
        }

        /// <summary>
        /// One open complex field as seen by TocToaFollower: the paragraph where its begin mark
        /// appeared, whether its instruction made it a TOC or a TOA, and the sequential id given to
        /// it.
        /// </summary>
        private class Field
        {
            public Field(int paragraphIndex)
            {
                ParagraphIndex = paragraphIndex;
            }

            public int ParagraphIndex { get; private set; }
            public bool IsToc { get; set; }
            public bool IsToa { get; set; }
            public int Id { get; set; }
        }

        /// <summary>
        /// Finds TOC and TOA fields among the complex fields and records where each starts and
        /// ends. StartFieldCode and EndFieldCode bracket every field on a stack so nesting is
        /// respected, and InstrText tags the innermost open field when an instruction text begins
        /// with TOC or TOA. Marks go into the dictionaries given to the constructor, keyed by
        /// paragraph index.
        /// </summary>
        private class TocToaFollower
        {
            /// <summary>
            /// Sequential id counters; the first TOC found gets 1, the next 2, and TOA fields are
            /// numbered separately from TOC fields.
            /// </summary>
            private int _currentTocId;
            private int _currentToaId;
            private readonly IDictionary<int, List<FieldMark>> _mapTocMarks;
            private readonly IDictionary<int, List<FieldMark>> _mapToaMarks;
            private readonly Stack<Field> _stack = new Stack<Field>();

            /// <summary>
            /// Keeps the references it is given, so marks appear directly in the caller's
            /// MapTocMarks and MapToaMarks.
            /// </summary>
            public TocToaFollower(IDictionary<int, List<FieldMark>> mapTocMarks, IDictionary<int, List<FieldMark>> mapToaMarks)
            {
                _mapTocMarks = mapTocMarks;
                _mapToaMarks = mapToaMarks;
            }

            /// <summary>
            /// Called for every fldChar begin, so fields that turn out to be neither TOC nor TOA
            /// still occupy a stack slot and keep begins and ends paired.
            /// </summary>
            public void StartFieldCode(int paragraphIndex)
            {
                _stack.Push(new Field(paragraphIndex));
            }

            /// <summary>
            /// Instruction text read while no field is open is ignored.
            /// </summary>
            public void InstrText(string text)
            {
                if (!_stack.Any()) return;

                var field = _stack.Peek();

                // Leading whitespace is trimmed before the prefix test because instruction text
                // may start with spaces. Example: the first text ' TOC ...' read while a field
                // begun in paragraph 4 is open gets id 1 and adds Start(1) to the list for
                // paragraph 4.
                if (text.TrimStart().StartsWith("TOC"))
                {
                    field.IsToc = true;
                    field.Id = ++_currentTocId;
                    AddTocMark(field.ParagraphIndex, new FieldMark(field.Id, FieldMarkType.Start));
                }

                if (text.TrimStart().StartsWith("TOA"))
                {
                    field.IsToa = true;
                    field.Id = ++_currentToaId;
                    AddToaMark(field.ParagraphIndex, new FieldMark(field.Id, FieldMarkType.Start));
                }
            }

            /// <summary>
            /// Records the End mark at the paragraph where the field closes, which may differ from
            /// where it began. Continuing the example, a field closing in paragraph 9 adds End(1)
            /// to paragraph 9's list. An end with no open field is ignored.
            /// </summary>
            public void EndFieldCode(int paragraphIndex)
            {
                if (_stack.Any())
                {
                    var field = _stack.Pop();

                    if (field.IsToc) AddTocMark(paragraphIndex, new FieldMark(field.Id, FieldMarkType.End));
                    if (field.IsToa) AddToaMark(paragraphIndex, new FieldMark(field.Id, FieldMarkType.End));
                }
            }

            private void AddTocMark(int paragraphIndex, FieldMark tocMark)
            {
                AddToDictionary(_mapTocMarks, paragraphIndex, tocMark);
            }

            private void AddToaMark(int paragraphIndex, FieldMark toaMark)
            {
                AddToDictionary(_mapToaMarks, paragraphIndex, toaMark);
            }

            /// <summary>
            /// Creates the list for a paragraph on first use; several marks can share a paragraph
            /// and keep the order in which they were found.
            /// </summary>
            private void AddToDictionary(IDictionary<int, List<FieldMark>> dictionary, int paragraphIndex, FieldMark fieldMark)
            {
                if (!dictionary.ContainsKey(paragraphIndex))
                {
                    dictionary.Add(paragraphIndex, new List<FieldMark>());
                }

                dictionary[paragraphIndex].Add(fieldMark);
            }
        }

        /// <summary>
        /// Mutable holder for one formatting stack entry; the update helpers combine effect and
        /// style values with | and remove them with &amp; and ~.
        /// </summary>
        private class FontAttributes
        {
            public eFontEffect FontEffect { get; set; }
            public eFontStyle FontStyle { get; set; }
            public eFontUnderlineStyle FontUnderlineStyle { get; set; }
            public FontAttributes(eFontEffect fontEffect, eFontStyle fontStyle, eFontUnderlineStyle fontUnderlineStyle)
            {
                FontEffect = fontEffect;
                FontStyle = fontStyle;
                FontUnderlineStyle = fontUnderlineStyle;
            }
        }
        /// <summary>
        /// Immutable description of one revision scope: the change kind applied to text inside it
        /// and whether nodes inside are skipped.
        /// </summary>
        private class TrackChangeAttributes
        {
            public eTrackChanges TrackChange { get; private set; }
            public bool IsIgnore { get; private set; }
            public TrackChangeAttributes(eTrackChanges trackChange, bool isIgnore)
            {
                TrackChange = trackChange;
                IsIgnore = isIgnore;
            }
        }
        /// <summary>
        /// Immutable description of one content-control property block and whether nodes inside it
        /// are skipped.
        /// </summary>
        private class ContentControlAttributes
        {
            public eControlControlParts ControlControlParts { get; private set; }
            public bool IsIgnore { get; private set; }
            public ContentControlAttributes(eControlControlParts controlControlParts, bool isIgnore)
            {
                ControlControlParts = controlControlParts;
                IsIgnore = isIgnore;
            }
        }
        /// <summary>
        /// The w:val text that switches a toggle property off; the update helpers compare against
        /// it ignoring case, and any other value, or no value, leaves the property on.
        /// </summary>
        private const string VALUE_OFF = "0";
        /// <summary>
        /// Values of w:vertAlign; run properties match them exactly, while styles match them
        /// ignoring case.
        /// </summary>
        private const string VALUE_SUPERSCRIPT = "superscript";
        private const string VALUE_SUBSCRIPT = "subscript";
        private const string VALUE_BASELINE = "baseline";

        /// <summary>
        /// The cursor every per-character and per-paragraph getter reads: _indexParagraph is a key
        /// of MapText and the other paragraph maps, and _indexCharacter is a position inside that
        /// paragraph's text. Neither is range-checked; a value with no entry just makes the getters
        /// return their defaults.
        /// </summary>
        private int _indexCharacter;
        private int _indexParagraph;

        /// <summary>
        /// Dictionary of paragraphs containing the text of each paragraph.
        /// </summary>
        public Dictionary<int, string> MapText { get; private set; }
        /// <summary>
        /// Dictionary of paragraphs containing a Dictionary of character indexes <-> MapSymbols.
        /// </summary>
        public Dictionary<int, Dictionary<int, string[]>> MapSymbols { get; private set; }
        /// <summary>
        /// Dictionary of paragraphs containing a Dictionary of character indexes <-> FontEffect.
        /// </summary>
        public Dictionary<int, Dictionary<int, eFontEffect>> MapFontEffect { get; private set; }
        /// <summary>
        /// Dictionary of paragraphs containing a Dictionary of character indexes <-> FontStyle.
        /// </summary>
        public Dictionary<int, Dictionary<int, eFontStyle>> MapFontStyle { get; private set; }
        /// <summary>
        /// Dictionary of paragraphs containing a Dictionary of character indexes <-> FontUnderlineStyle.
        /// </summary>
        public Dictionary<int, Dictionary<int, eFontUnderlineStyle>> MapFontUnderlineStyle { get; private set; }
        /// <summary>
        /// Dictionary of paragraphs containing a Dictionary of character indexes <-> TrackChanges.
        /// </summary>
        public Dictionary<int, Dictionary<int, eTrackChanges>> MapTrackChanges { get; private set; }
        /// <summary>
        /// Dictionary of paragraphs containing the style ids of each paragraph.
        /// </summary>
        public Dictionary<int, List<string>> StylesByParagraph
        {
            // The backing field is already created by its initializer, so this lazy creation only
            // matters after Dispose has set it to null. The parser fills it with each w:pStyle
            // found directly under a paragraph's w:pPr, keyed by paragraph index.
            get
            {
                if (_stylesByParagraph == null)
                {
                    _stylesByParagraph = new Dictionary<int, List<string>>();
                }
                return _stylesByParagraph;
            }
        }
        public Dictionary<int, List<Tab>> TabsByParagraph
        {
            // Tab stops read from each paragraph's w:pPr, kept in document order and keyed by
            // paragraph index; the lazy creation likewise only matters after Dispose.
            get
            {
                if (_tabsByParagraph == null)
                {
                    _tabsByParagraph = new Dictionary<int, List<Tab>>();
                }
                return _tabsByParagraph;
            }
        }
        /// <summary>
        /// Tab stops of the paragraph under the cursor; a paragraph without any gets a new empty
        /// list that is not stored, so adding to it changes nothing in the instance.
        /// </summary>
        public List<Tab> ParagraphTabs
        {
            get
            {
                if (!_tabsByParagraph.ContainsKey(_indexParagraph))
                {
                    return new List<Tab>();
                }
                return _tabsByParagraph[_indexParagraph];
            }
        }

        /// <summary>
        /// Dictionary of paragraphs containing the NumberingElement of each paragraph.
        /// </summary>
        public Dictionary<int, NumberingElement> MapNumbering { get; private set; }
        /// <summary>
        /// Dictionary of paragraphs containing the numbering definition of the ListNum field codes.
        /// </summary>
        public Dictionary<int, Dictionary<int, NumberingElement>> MapListNums { get; private set; }
        /// <summary>
        /// Dictionary of paragraphs containing a Dictionary of character indexes of the new words.
        /// </summary>
        public Dictionary<int, Hashtable> MapNewWords { get; private set; }
        /// <summary>
        /// Dictionary of paragraphs containing the TableCell information of each paragraph.
        /// </summary>
        public Dictionary<int, TableCell> MapTableCells { get; private set; }
        /// <summary>
        /// Dictionary of paragraphs containing the StoryType information of each paragraph.
        /// </summary>
        public Dictionary<int, StoryType> MapStoryType { get; set; }
        /// <summary>
        /// Key of paragraph with a key of character pointing to the story paragraphs.
        /// </summary>
        public Dictionary<int, Dictionary<int, List<int>>> MapStoryTypeElementIndex { get; set; }
        /// <summary>
        /// Dictionary of paragraphs containing a Dictionary of character indexes of field codes text.
        /// </summary>
        public Dictionary<int, Hashtable> MapFieldCodeText { get; private set; }
        /// <summary>
        /// Per-character font names keyed by paragraph, then by character position. Every ordinary
        /// text character outside fields gets an entry, while tabs, hyphens and w:sym characters do
        /// not, so Font falls back to MapSymbols or an empty string for them.
        /// </summary>
        public IDictionary<int, Dictionary<int, string>> MapFont { get; set; }
        /// <summary>
        /// Per-character colour text from w:color or from the style, stored for every character the
        /// parser places with formatting, tabs, hyphens and symbols included; field result text
        /// gets no entry.
        /// </summary>
        public IDictionary<int, Dictionary<int, string>> MapColor { get; set; }
        /// <summary>
        /// Same coverage as MapColor; values that come from w:highlight are first converted by
        /// ColorsHelper.ConvertST_HighlightColorToSimilarWdColorIndex.
        /// </summary>
        public IDictionary<int, Dictionary<int, string>> MapHighlight { get; set; }
        /// <summary>
        /// Written once per stored paragraph from the last justification seen, whether from w:jc or
        /// from a style. Paragraphs stored at a table row end or at the body end get no entry, so
        /// ParagraphJustification returns Unknown for them.
        /// </summary>
        public IDictionary<int, eJustfication> MapParagraphJustification { get; set; }
        /// <summary>
        /// Indent per stored paragraph, taken as left plus first line minus hanging; like
        /// justification, row-end and body-end paragraphs get no entry.
        /// </summary>
        public IDictionary<int, float> MapParagraphIndent { get; set; }

        /// <summary>
        /// Start and End marks of each TOC field, and in the next map of each TOA field, keyed by
        /// the paragraph where the mark fell; only the constructors that parse XML create these
        /// maps.
        /// </summary>
        public IDictionary<int, List<FieldMark>> MapTocMarks { get; set; }
        public IDictionary<int, List<FieldMark>> MapToaMarks { get; set; }

        /// <summary>
        /// Holds theme, style and numbering definitions loaded from the package. The parser both
        /// fills and queries it, which is why GetTextIQ processes the parts in a fixed order.
        /// </summary>
        public NumberingFactory NumberingFactory { get; set; }

        /// <summary>
        /// Contructor that builds an instance of the lazy loaded TextIQ class.
        /// </summary>
        /// <param name="mapText"></param>
        /// <param name="mapStoryType"></param>
        /// <param name="mapParagraphStoryTypeElementIndexes"></param>
        /// <param name="mapSymbols"></param>
        /// <param name="mapFontEffect"></param>
        /// <param name="mapFontStyle"></param>
        /// <param name="mapFontUnderlineStyle"></param>
        /// <param name="mapTrackChanges"></param>
        /// <param name="mapNumbering"></param>
        /// <param name="mapListNums"></param>
        /// <param name="mapNewWords"></param>
        /// <param name="mapFieldCodeText"></param>
        /// <param name="mapTableCells"></param>
        /// <param name="numberingFactory"></param>
        /// <param name="mapFont"></param>
        /// <param name="mapColor"></param>
        /// <param name="mapHighlight"></param>
        /// <param name="mapParagraphJustification"></param>
        /// <param name="mapParagraphIndent"></param>
        public TextIQ(Dictionary<int, string> mapText, Dictionary<int, StoryType> mapStoryType, Dictionary<int, Dictionary<int, List<int>>> mapParagraphStoryTypeElementIndexes, Dictionary<int, Dictionary<int, string[]>> mapSymbols, Dictionary<int, Dictionary<int, eFontEffect>> mapFontEffect, Dictionary<int, Dictionary<int, eFontStyle>> mapFontStyle, Dictionary<int, Dictionary<int, eFontUnderlineStyle>> mapFontUnderlineStyle, Dictionary<int, Dictionary<int, eTrackChanges>> mapTrackChanges, Dictionary<int, NumberingElement> mapNumbering, Dictionary<int, Dictionary<int, NumberingElement>> mapListNums, Dictionary<int, Hashtable> mapNewWords, Dictionary<int, Hashtable> mapFieldCodeText, Dictionary<int, TableCell> mapTableCells, NumberingFactory numberingFactory, Dictionary<int, Dictionary<int, string>> mapFont, Dictionary<int, Dictionary<int, string>> mapColor, Dictionary<int, Dictionary<int, string>> mapHighlight, Dictionary<int, eJustfication> mapParagraphJustification, Dictionary<int, float> mapParagraphIndent)
        {
            // Wraps maps that were built elsewhere without parsing anything; the instance keeps
            // the given dictionary references, so later changes through either side are visible to
            // both. MapTocMarks and MapToaMarks are not assigned here, and the style and tab maps
            // stay the empty ones created by the field initializers.
            MapText = mapText;
            MapSymbols = mapSymbols;
            MapNumbering = mapNumbering;
            MapNewWords = mapNewWords;
            MapTableCells = mapTableCells;
            MapListNums = mapListNums;
            NumberingFactory = numberingFactory;
            MapStoryType = mapStoryType;
            MapStoryTypeElementIndex = mapParagraphStoryTypeElementIndexes;
            MapFontEffect = mapFontEffect;
            MapFontStyle = mapFontStyle;
            MapFontUnderlineStyle = mapFontUnderlineStyle;
            MapTrackChanges = mapTrackChanges;
            MapFieldCodeText = mapFieldCodeText;
            MapFont = mapFont;
            MapColor = mapColor;
            MapHighlight = mapHighlight;
            MapParagraphJustification = mapParagraphJustification;
            MapParagraphIndent = mapParagraphIndent;
        }
        /// <summary>
        /// TextIQ constructor.
        /// </summary>
        /// <param name="stringXml">XML input string containing the document package.</param>
        public TextIQ(string stringXml, bool boolShowFieldCodes, bool boolShowHiddenText, Hashtable hashtableNumberingKeywords)
        {
            // Every map is created empty before parsing because GetTextIQ and the methods it calls
            // write into these same instances; only the paragraph text map is returned and
            // assigned afterwards.
            this.NumberingFactory = new NumberingFactory();
            this.MapStoryTypeElementIndex = new Dictionary<int, Dictionary<int, List<int>>>();
            this.MapStoryType = new Dictionary<int, StoryType>();
            this.MapTableCells = new Dictionary<int, TableCell>();
            this.MapNewWords = new Dictionary<int, Hashtable>();
            this.MapListNums = new Dictionary<int, Dictionary<int, NumberingElement>>();
            this.MapNumbering = new Dictionary<int, NumberingElement>();
            this.MapFontEffect = new Dictionary<int, Dictionary<int, eFontEffect>>();
            this.MapFontStyle = new Dictionary<int, Dictionary<int, eFontStyle>>();
            this.MapFontUnderlineStyle = new Dictionary<int, Dictionary<int, eFontUnderlineStyle>>();
            this.MapTrackChanges = new Dictionary<int, Dictionary<int, eTrackChanges>>();
            this.MapSymbols = new Dictionary<int, Dictionary<int, string[]>>();
            this.MapFieldCodeText = new Dictionary<int, Hashtable>();
            this.MapFont = new Dictionary<int, Dictionary<int, string>>();
            this.MapColor = new Dictionary<int, Dictionary<int, string>>();
            this.MapHighlight = new Dictionary<int, Dictionary<int, string>>();
            this.MapParagraphJustification = new Dictionary<int, eJustfication>();
            this.MapParagraphIndent = new Dictionary<int, float>();
            this.MapTocMarks = new Dictionary<int, List<FieldMark>>();
            this.MapToaMarks = new Dictionary<int, List<FieldMark>>();
            // The false and StoryType.Unknown arguments mean each paragraph is tagged with the
            // story type of the part it was read from: Main, Endnote or Footnote.
            this.MapText = TextIQ.GetTextIQ(
                stringXml,
                boolShowFieldCodes,
                boolShowHiddenText, 
                this.MapStoryType,
                this.MapStoryTypeElementIndex,
                false,
                StoryType.Unknown,
                this.MapNumbering,
                this.MapListNums,
                this.MapSymbols,
                this.MapFontEffect,
                this.MapFontStyle,
                this.MapFontUnderlineStyle,
                this.MapTrackChanges,
                this.MapNewWords,
                this.MapFieldCodeText,
                this.MapTableCells,
                hashtableNumberingKeywords,
                NumberingFactory,
                this._stylesByParagraph,
                _tabsByParagraph,
                this.MapFont,
                this.MapColor,
                this.MapHighlight,
                this.MapParagraphJustification,
                this.MapParagraphIndent,
                this.MapTocMarks,
                this.MapToaMarks);
        }
        /// <summary>
        /// TextIQ constructor.
        /// </summary>
        /// <param name="stringXml">XML input string containing the document package.</param>
        public TextIQ(string stringXml, bool boolShowFieldCodes, bool boolShowHiddenText, Hashtable hashtableNumberingKeywords, bool boolForceStoryType, StoryType forcedStoryType)
        {
            // Same as the previous constructor, except that when boolForceStoryType is true every
            // stored paragraph is tagged with forcedStoryType instead of the type of its part.
            this.NumberingFactory = new NumberingFactory();
            this.MapStoryTypeElementIndex = new Dictionary<int, Dictionary<int, List<int>>>();
            this.MapStoryType = new Dictionary<int, StoryType>();
            this.MapTableCells = new Dictionary<int, TableCell>();
            this.MapNewWords = new Dictionary<int, Hashtable>();
            this.MapListNums = new Dictionary<int, Dictionary<int, NumberingElement>>();
            this.MapNumbering = new Dictionary<int, NumberingElement>();
            this.MapFontEffect = new Dictionary<int, Dictionary<int, eFontEffect>>();
            this.MapFontStyle = new Dictionary<int, Dictionary<int, eFontStyle>>();
            this.MapFontUnderlineStyle = new Dictionary<int, Dictionary<int, eFontUnderlineStyle>>();
            this.MapTrackChanges = new Dictionary<int, Dictionary<int, eTrackChanges>>();
            this.MapSymbols = new Dictionary<int, Dictionary<int, string[]>>();
            this.MapFieldCodeText = new Dictionary<int, Hashtable>();
            this.MapFont = new Dictionary<int, Dictionary<int, string>>();
            this.MapColor = new Dictionary<int, Dictionary<int, string>>();
            this.MapHighlight = new Dictionary<int, Dictionary<int, string>>();
            this.MapParagraphJustification = new Dictionary<int, eJustfication>();
            this.MapParagraphIndent = new Dictionary<int, float>();
            this.MapTocMarks = new Dictionary<int, List<FieldMark>>();
            this.MapToaMarks = new Dictionary<int, List<FieldMark>>();
            this.MapText = TextIQ.GetTextIQ(
                stringXml,
                boolShowFieldCodes,
                boolShowHiddenText,
                this.MapStoryType,
                this.MapStoryTypeElementIndex,
                boolForceStoryType,
                forcedStoryType,
                this.MapNumbering,
                this.MapListNums,
                this.MapSymbols,
                this.MapFontEffect,
                this.MapFontStyle,
                this.MapFontUnderlineStyle,
                this.MapTrackChanges,
                this.MapNewWords,
                this.MapFieldCodeText,
                this.MapTableCells,
                hashtableNumberingKeywords,
                NumberingFactory,
                _stylesByParagraph,
                _tabsByParagraph,
                this.MapFont,
                this.MapColor,
                this.MapHighlight,
                this.MapParagraphJustification,
                this.MapParagraphIndent,
                this.MapTocMarks,
                this.MapToaMarks);
        }

        /// <summary>
        /// Client application wants to client application assumes that all the markup of type Insert are normal text (without track changes) and all the markup of type Delete is deleted text.
        /// </summary>
        public bool RevisionsViewIsSetToFinal
        {
            get;
            set;
        }
        /// <summary>
        /// Drives the whole parse: splits the flat package into parts, feeds them to ProcessPackage
        /// one at a time in a fixed order, and returns the paragraph texts keyed by paragraph
        /// index. Every map argument is filled in place. A package with no pkg:part elements yields
        /// an empty result and leaves all maps untouched.
        /// </summary>
        private static Dictionary<int, string> GetTextIQ(string stringXml, bool boolShowFieldCodes, bool boolShowHiddenText,
            IDictionary<int, StoryType> mapStoryType,
            IDictionary<int, Dictionary<int, List<int>>> mapParagraphStoryTypeElementIndexes,
            bool boolForceStoryType, StoryType forcedStoryType,
            IDictionary<int, NumberingElement> mapNumbering,
            IDictionary<int, Dictionary<int, NumberingElement>> mapListNums,
            IDictionary<int, Dictionary<int, string[]>> mapSymbols,
            IDictionary<int, Dictionary<int, eFontEffect>> mapFontEffect,
            IDictionary<int, Dictionary<int, eFontStyle>> mapFontStyle,
            IDictionary<int, Dictionary<int, eFontUnderlineStyle>> mapFontUnderlineStyle,
            IDictionary<int, Dictionary<int, eTrackChanges>> trackChanges,
            IDictionary<int, Hashtable> mapNewWords,
            IDictionary<int, Hashtable> mapFieldCodeText,
            IDictionary<int, TableCell> mapTableCells,
            Hashtable hashtableNumberingKeywords,
            NumberingFactory numberingData,
            IDictionary<int, List<string>> stylesByParagraph,
            IDictionary<int, List<Tab>> tabsByParagraph,
            IDictionary<int, Dictionary<int, string>> mapFont,
            IDictionary<int, Dictionary<int, string>> mapColor,
            IDictionary<int, Dictionary<int, string>> mapHighlight,
            IDictionary<int, eJustfication> mapParagraphJustification,
            IDictionary<int, float> mapParagraphIndent, 
            IDictionary<int, List<FieldMark>> mapTocMarks, 
            IDictionary<int, List<FieldMark>> mapToaMarks)
        {
            Dictionary<int, string> returnValue = new Dictionary<int, string>();
            // Where each footnote and endnote reference sits in the text, by story type and note
            // id, as (paragraph index, character position). It is shared across parts so
            // references found in document.xml are still available when the notes themselves are
            // read from later parts.
            Dictionary<StoryType, IDictionary<string, Tuple<int, int>>> mapAnchors = new Dictionary<StoryType, IDictionary<string, Tuple<int, int>>>();


            // Outer XML of each package part, keyed by its pkg:name attribute.
            Dictionary<string, StringBuilder> dictionaryContent = new Dictionary<string, StringBuilder>();
            SplitDocumentIntoProcessingChunks(stringXml, dictionaryContent);
            if (dictionaryContent != null && dictionaryContent.Count > 0)
            {
                // Theme, styles and numbering come first because they only fill the
                // NumberingFactory, which the story parsing queries for default fonts, style
                // effects and list definitions. document.xml must precede the note parts so that
                // note bodies can be linked to the anchors recorded from their references.
                // Paragraph indices keep increasing from part to part, so endnote and footnote
                // paragraphs follow the main text.
                string stringPkgName = @"/word/theme/theme1.xml";
                ProcessPackage(stringPkgName, boolShowFieldCodes, boolShowHiddenText, mapStoryType, mapParagraphStoryTypeElementIndexes, mapAnchors, boolForceStoryType, forcedStoryType, mapNumbering, mapListNums, mapSymbols, mapFontEffect, mapFontStyle, mapFontUnderlineStyle, trackChanges, mapNewWords, mapFieldCodeText, mapTableCells, hashtableNumberingKeywords, numberingData, stylesByParagraph, tabsByParagraph, mapFont, mapColor, mapHighlight, mapParagraphJustification, mapParagraphIndent, mapTocMarks, mapToaMarks, returnValue, dictionaryContent);
                stringPkgName = @"/word/styles.xml";
                ProcessPackage(stringPkgName, boolShowFieldCodes, boolShowHiddenText, mapStoryType, mapParagraphStoryTypeElementIndexes, mapAnchors, boolForceStoryType, forcedStoryType, mapNumbering, mapListNums, mapSymbols, mapFontEffect, mapFontStyle, mapFontUnderlineStyle, trackChanges, mapNewWords, mapFieldCodeText, mapTableCells, hashtableNumberingKeywords, numberingData, stylesByParagraph, tabsByParagraph, mapFont, mapColor, mapHighlight, mapParagraphJustification, mapParagraphIndent, mapTocMarks, mapToaMarks, returnValue, dictionaryContent);
                stringPkgName = @"/word/numbering.xml";
                ProcessPackage(stringPkgName, boolShowFieldCodes, boolShowHiddenText, mapStoryType, mapParagraphStoryTypeElementIndexes, mapAnchors, boolForceStoryType, forcedStoryType, mapNumbering, mapListNums, mapSymbols, mapFontEffect, mapFontStyle, mapFontUnderlineStyle, trackChanges, mapNewWords, mapFieldCodeText, mapTableCells, hashtableNumberingKeywords, numberingData, stylesByParagraph, tabsByParagraph, mapFont, mapColor, mapHighlight, mapParagraphJustification, mapParagraphIndent, mapTocMarks, mapToaMarks, returnValue, dictionaryContent);
                stringPkgName = @"/word/document.xml";
                ProcessPackage(stringPkgName, boolShowFieldCodes, boolShowHiddenText, mapStoryType, mapParagraphStoryTypeElementIndexes, mapAnchors, boolForceStoryType, forcedStoryType, mapNumbering, mapListNums, mapSymbols, mapFontEffect, mapFontStyle, mapFontUnderlineStyle, trackChanges, mapNewWords, mapFieldCodeText, mapTableCells, hashtableNumberingKeywords, numberingData, stylesByParagraph, tabsByParagraph, mapFont, mapColor, mapHighlight, mapParagraphJustification, mapParagraphIndent, mapTocMarks, mapToaMarks, returnValue, dictionaryContent);
                stringPkgName = @"/word/endnotes.xml";
                ProcessPackage(stringPkgName, boolShowFieldCodes, boolShowHiddenText, mapStoryType, mapParagraphStoryTypeElementIndexes, mapAnchors, boolForceStoryType, forcedStoryType, mapNumbering, mapListNums, mapSymbols, mapFontEffect, mapFontStyle, mapFontUnderlineStyle, trackChanges, mapNewWords, mapFieldCodeText, mapTableCells, hashtableNumberingKeywords, numberingData, stylesByParagraph, tabsByParagraph, mapFont, mapColor, mapHighlight, mapParagraphJustification, mapParagraphIndent, mapTocMarks, mapToaMarks, returnValue, dictionaryContent);
                stringPkgName = @"/word/footnotes.xml";
                ProcessPackage(stringPkgName, boolShowFieldCodes, boolShowHiddenText, mapStoryType, mapParagraphStoryTypeElementIndexes, mapAnchors, boolForceStoryType, forcedStoryType, mapNumbering, mapListNums, mapSymbols, mapFontEffect, mapFontStyle, mapFontUnderlineStyle, trackChanges, mapNewWords, mapFieldCodeText, mapTableCells, hashtableNumberingKeywords, numberingData, stylesByParagraph, tabsByParagraph, mapFont, mapColor, mapHighlight, mapParagraphJustification, mapParagraphIndent, mapTocMarks, mapToaMarks, returnValue, dictionaryContent);
                // The part texts are not needed once every part has been processed.
                dictionaryContent.Clear();
            }
            return returnValue;
        }
        /// <summary>
        /// Parses one part when the package contains it; a missing part is skipped without error.
        /// For each node its loop reads, the part's handler is called, and the handlers consume
        /// nodes from the same reader, so a handler that reads to the end of the part also ends
        /// this loop.
        /// </summary>
        private static void ProcessPackage(string stringPkgName, bool boolShowFieldCodes, bool boolShowHiddenText,
            IDictionary<int, StoryType> mapStoryType, 
            IDictionary<int, Dictionary<int, List<int>>> mapParagraphStoryTypeElementIndexes, 
            IDictionary<StoryType, IDictionary<string, Tuple<int, int>>> mapAnchors, 
            bool boolForceStoryType, StoryType forcedStoryType,
            IDictionary<int, NumberingElement> mapNumbering,
            IDictionary<int, Dictionary<int, NumberingElement>> mapListNums,
            IDictionary<int, Dictionary<int, string[]>> mapSymbols,
            IDictionary<int, Dictionary<int, eFontEffect>> mapFontEffect,
            IDictionary<int, Dictionary<int, eFontStyle>> mapFontStyle,
            IDictionary<int, Dictionary<int, eFontUnderlineStyle>> mapFontUnderlineStyle,
            IDictionary<int, Dictionary<int, eTrackChanges>> trackChanges,
            IDictionary<int, Hashtable> mapNewWords,
            IDictionary<int, Hashtable> mapFieldCodeText,
            IDictionary<int, TableCell> mapTableCells,
            Hashtable hashtableNumberingKeywords,
            NumberingFactory numberingData,
            IDictionary<int, List<string>> stylesByParagraph,
            IDictionary<int, List<Tab>> tabsByParagraph,
            IDictionary<int, Dictionary<int, string>> mapFont,
            IDictionary<int, Dictionary<int, string>> mapColor,
            IDictionary<int, Dictionary<int, string>> mapHighlight,
            IDictionary<int, eJustfication> mapParagraphJustification,
            IDictionary<int, float> mapParagraphIndent,
            IDictionary<int, List<FieldMark>> mapTocMarks,
            IDictionary<int, List<FieldMark>> mapToaMarks,
            Dictionary<int, string> returnValue, 
            Dictionary<string, StringBuilder> dictionaryContent)
        {
            if (dictionaryContent.ContainsKey(stringPkgName))
            {
                using (StringReader stringReader = new StringReader(dictionaryContent[stringPkgName].ToString()))
                {
                    using (XmlReader xmlReader = XmlReader.Create(stringReader))
                    {
                        while (xmlReader.Read())
                        {
                            StoryType storyTypeCurrent;
                            switch (stringPkgName)
                            {
                                case @"/word/document.xml":
                                case @"/word/endnotes.xml":
                                case @"/word/footnotes.xml":
                                    storyTypeCurrent = StoryType.Unknown;
                                    // document.xml maps to Main, endnotes.xml to Endnote and
                                    // footnotes.xml to Footnote; that type is tagged on each
                                    // stored paragraph unless a forced type was given.
                                    switch (stringPkgName)
                                    {
                                        case @"/word/document.xml":
                                            storyTypeCurrent = StoryType.Main;
                                            break;
                                        case @"/word/endnotes.xml":
                                            storyTypeCurrent = StoryType.Endnote;
                                            break;
                                        case @"/word/footnotes.xml":
                                            storyTypeCurrent = StoryType.Footnote;
                                            break;
                                    }
                                    // The handler only acts when called on an element; its first
                                    // call lands on the pkg:part element itself, whose depth
                                    // becomes the reference depth for the body end test.
                                    TextIQ.Process_Document_Footnote_Endnote(xmlReader, returnValue, storyTypeCurrent, boolShowFieldCodes, boolShowHiddenText, mapStoryType, mapParagraphStoryTypeElementIndexes, mapAnchors, boolForceStoryType, forcedStoryType, mapNumbering, mapListNums, mapSymbols, mapFontEffect, mapFontStyle, mapFontUnderlineStyle, trackChanges, mapNewWords, mapFieldCodeText, mapTableCells, hashtableNumberingKeywords, numberingData, stylesByParagraph, tabsByParagraph, mapFont, mapColor, mapHighlight, mapParagraphJustification, mapParagraphIndent, mapTocMarks, mapToaMarks);
                                    break;
                                case @"/word/styles.xml":
                                    TextIQ.ProcessStyles(xmlReader, numberingData);
                                    break;
                                case @"/word/numbering.xml":
                                    TextIQ.ProcessNumbering(xmlReader, numberingData);
                                    break;
                                case @"/word/theme/theme1.xml":
                                    TextIQ.ProcessTheme(xmlReader, numberingData);
                                    break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads the colour scheme and the font scheme of the theme into numberingData.Theme. It
        /// does nothing once a theme is loaded, so the repeated calls made by ProcessPackage after
        /// the first are harmless no-ops. It reads until the reader is exhausted, handling
        /// a:clrScheme and a:fontScheme blocks as it meets them and ignoring every other node.
        /// </summary>
        private static void ProcessTheme(XmlReader xmlReader, NumberingFactory numberingData)
        {
            if (numberingData.Theme == null && !xmlReader.IsEmptyElement)
            {
                bool boolBreak;
                while (xmlReader.Read())
                {
                    boolBreak = false;

                    switch (xmlReader.Name)
                    {
                        // Each child element of the colour scheme names one scheme slot; the text
                        // after the prefix becomes the colour's key, for example a:accent1 gives
                        // accent1.
                        case "a:clrScheme":
                            while (xmlReader.Read())
                            {
                                switch (xmlReader.Name)
                                {
                                    case "a:clrScheme":
                                        if (xmlReader.NodeType == XmlNodeType.EndElement)
                                        {
                                            boolBreak = true;
                                        }
                                        break;
                                    default:
                                        // Only start tags open a slot; the end tags of slots fall
                                        // through here and change nothing.
                                        if (xmlReader.NodeType == XmlNodeType.Element)
                                        {
                                            string stringPrefix = xmlReader.Prefix;
                                            string stringNameColor = xmlReader.Name.Substring(stringPrefix.Length + 1);
                                            // The slot's value comes from the single node read
                                            // right after the slot's start tag: a:sysClr supplies
                                            // val and lastClr, a:srgbClr supplies val only, and
                                            // any other node leaves both empty. One more Read then
                                            // steps past that node before this loop is left.
                                            while (xmlReader.Read())
                                            {
                                                var stringValue = string.Empty;
                                                var stringLastColor = string.Empty;
                                                switch (xmlReader.Name)
                                                {
                                                    case "a:sysClr":
                                                        stringValue = xmlReader.GetAttribute("val");
                                                        stringLastColor = xmlReader.GetAttribute("lastClr");
                                                        break;
                                                    case "a:srgbClr":
                                                        stringValue = xmlReader.GetAttribute("val");
                                                        break;
                                                }
                                                if (numberingData.Theme == null)
                                                {
                                                    numberingData.Theme = new ThemeIQ();
                                                }
                                                // The first definition of a slot name wins and later
                                                // ones are dropped; nothing is added when the theme
                                                // has no Colors dictionary.
                                                if (numberingData.Theme.Colors != null && !numberingData.Theme.Colors.ContainsKey(stringNameColor))
                                                {
                                                    numberingData.Theme.Colors.Add(stringNameColor, new ThemeColor(stringNameColor, stringValue, stringLastColor));
                                                }
                                                xmlReader.Read();
                                                break;
                                            }
                                        }
                                        break;
                                }
                                if (boolBreak)
                                {
                                    break;
                                }
                            }
                            break;
                        case "a:fontScheme":
                            // Font entries are grouped by font range, set by the a:majorFont and
                            // a:minorFont tags; entries read before either tag go under Unknown.
                            EFontRange eFontRange = EFontRange.Unknown;
                            while (xmlReader.Read())
                            {
                                // Whitespace nodes have an empty name and would otherwise reach
                                // the default branch and be stored as fonts.
                                if (xmlReader.NodeType == XmlNodeType.Whitespace)
                                {
                                    continue;
                                }
                                switch (xmlReader.Name)
                                {
                                    case "a:fontScheme":
                                        if (xmlReader.NodeType == XmlNodeType.EndElement)
                                        {
                                            boolBreak = true;
                                        }
                                        break;
                                    case "a:majorFont":
                                        eFontRange = EFontRange.Major;
                                        break;
                                    case "a:minorFont":
                                        eFontRange = EFontRange.Minor;
                                        break;
                                    default:
                                        // Every other node in the scheme is stored as a font whose
                                        // key is its local name followed by its script attribute,
                                        // so a:latin gives latin and a:font with script Jpan gives
                                        // fontJpan. The typeface attribute becomes the font name.
                                        if (numberingData.Theme == null)
                                        {
                                            numberingData.Theme = new ThemeIQ();
                                        }
                                        if (!numberingData.Theme.Fonts.ContainsKey(eFontRange))
                                        {
                                            numberingData.Theme.Fonts.Add(eFontRange, new Dictionary<string, ThemeFontIQ>());
                                        }
                                        string stringPrefix = xmlReader.Prefix;
                                        string stringName = xmlReader.Name.Substring(stringPrefix.Length + 1);
                                        string stringScript = xmlReader.GetAttribute("script");
                                        string stringTypeface = xmlReader.GetAttribute("typeface");
                                        numberingData.Theme.Fonts[eFontRange].Add(stringName + stringScript, new ThemeFontIQ(stringName, stringTypeface, stringScript));
                                        break;
                                }
                                // boolBreak is cleared here so the outer theme loop keeps reading
                                // after the font scheme ends.
                                if (boolBreak)
                                {
                                    boolBreak = false;
                                    break;
                                }
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Loads the values from document.xml or footnotes.xml or endnotes.xml.
        /// </summary>
        /// <param name="xmlReader"></param>
        /// <param name="storyTypeCurrent"></param>
        /// <param name="mapFont"></param>
        /// <param name="mapColor"></param>
        /// <param name="mapHighlight"></param>
        /// <param name="mapParagraphJustification"></param>
        /// <param name="mapParagraphIndent"></param>
        /// <param name="returnValue"></param>
        /// <param name="boolShowFieldCodes"></param>
        /// <param name="mapStoryType"></param>
        /// <param name="mapParagraphStoryTypeElementIndexes"></param>
        /// <param name="mapAnchors"></param>
        /// <param name="boolForceStoryType"></param>
        /// <param name="forcedStoryType"></param>
        /// <param name="mapNumbering"></param>
        /// <param name="mapListNums"></param>
        /// <param name="mapSymbols"></param>
        /// <param name="mapFontEffect"></param>
        /// <param name="mapFontStyle"></param>
        /// <param name="mapFontUnderlineStyle"></param>
        /// <param name="trackChanges"></param>
        /// <param name="mapNewWords"></param>
        /// <param name="mapFieldCodeText"></param>
        /// <param name="mapTableCells"></param>
        /// <param name="hashtableNumberingKeywords"></param>
        /// <param name="numberingData"></param>
        private static void Process_Document_Footnote_Endnote(XmlReader xmlReader, Dictionary<int, string> returnValue, StoryType storyTypeCurrent, bool boolShowFieldCodes, bool boolShowHiddenText, IDictionary<int, StoryType> mapStoryType, 
            IDictionary<int, Dictionary<int, List<int>>> mapParagraphStoryTypeElementIndexes, 
            IDictionary<StoryType, IDictionary<string, Tuple<int, int>>> mapAnchors,
            bool boolForceStoryType, StoryType forcedStoryType,
            IDictionary<int, NumberingElement> mapNumbering, IDictionary<int, Dictionary<int, NumberingElement>> mapListNums, 
            IDictionary<int, Dictionary<int, string[]>> mapSymbols, IDictionary<int, Dictionary<int, eFontEffect>> mapFontEffect, 
            IDictionary<int, Dictionary<int, eFontStyle>> mapFontStyle, IDictionary<int, Dictionary<int, eFontUnderlineStyle>> mapFontUnderlineStyle, 
            IDictionary<int, Dictionary<int, eTrackChanges>> trackChanges, IDictionary<int, Hashtable> mapNewWords, 
            IDictionary<int, Hashtable> mapFieldCodeText, IDictionary<int, TableCell> mapTableCells, 
            Hashtable hashtableNumberingKeywords, NumberingFactory numberingData, 
            IDictionary<int, List<string>> stylesByParagraph, IDictionary<int, List<Tab>> tabsByParagraph, 
            IDictionary<int, Dictionary<int, string>> mapFont, IDictionary<int, Dictionary<int, string>> mapColor, 
            IDictionary<int, Dictionary<int, string>> mapHighlight, IDictionary<int, eJustfication> mapParagraphJustification, 
            IDictionary<int, float> mapParagraphIndent, 
            IDictionary<int, List<FieldMark>> mapTocMarks, IDictionary<int, List<FieldMark>> mapToaMarks)
        {
            // Walks one story part with a single forward XmlReader, keeping element state in the
            // flags below instead of in a tree. Each node first passes the revision and
            // content-control skip tests, then the element switch updates state or appends special
            // characters, then text nodes are appended together with their formatting, and finally
            // the paragraph is stored when boolProcessParagraph was set. A stored paragraph goes
            // under intParagraphCount, which then moves to the next unused index.
            bool boolFieldCode = false;
            // Nesting depth of complex fields: each begin adds one and each end subtracts one;
            // only the outermost field marks word boundaries and switches between instruction and
            // result text.
            int intFieldDepth = 0;
            int intSymDepth = 0;
            // True between the tags of w:instrText or w:delInstrText, so the text read there is
            // treated as a field instruction.
            bool boolInstrText = false;
            // Set at the separate mark of the outermost field; text read after it is the field's
            // result rather than its instruction.
            bool boolShowInnerText = false;
            // Hidden state of the current run, from w:vanish or a hidden style; cleared at each
            // run end and cell end.
            bool boolHidden = false;
            // Hidden state of the current paragraph; at the paragraph end it decides whether the
            // paragraph is stored.
            bool boolHiddenParagraph = false;
            // True inside w:binData; no text is appended while it is set.
            bool boolVRoPrefix = false;
            // True inside w:fldData; text, tables, breaks, tabs and special characters are
            // suppressed while it is set.
            bool boolSkipFieldCode = false;
            // boolVhaPrefix is true inside w:hdr and boolVArtPrefix inside w:ftr; both suppress
            // text and table tracking in the same way as boolSkipFieldCode.
            bool boolVhaPrefix = false;
            bool boolVArtPrefix = false;
            // True between the tags of w:numPr, so the w:ilvl, w:numId and w:rFonts read there
            // update numberingElement.
            bool boolShowParaText = false;
            // Numbering built for the current paragraph; it is dropped after each stored
            // paragraph.
            NumberingElement numberingElement = null;
            // LISTNUM fields found in the current paragraph, keyed by character position; attached
            // to MapListNums when the paragraph is stored and then dropped.
            Dictionary<int, NumberingElement> listnumElement = null;
            // Running level counters per abstract list id, shared by every paragraph of the part
            // so list numbering continues from paragraph to paragraph.
            Dictionary<string, Dictionary<string, int>> listCounters = new Dictionary<string, Dictionary<string, int>>();
            // Numbering of the most recent numbered paragraph; LISTNUM fields without their own
            // list or level inherit from it, and intLastNumParagraphIndex tells whether that
            // paragraph is the current one.
            string stringLastNumId = string.Empty;
            string stringLastNumIllvl = string.Empty;
            int intLastNumParagraphIndex = -1;
            bool boolProcessParagraph = false;
            // Set when a hidden paragraph inside a table cell is dropped; the cell's end tag then
            // forces a paragraph to be stored so the cell still has one.
            bool emptyParagraph = false;
            // Indices of paragraphs stored since the current note began; at the note's end tag
            // they are linked to the note's reference character.
            List<int> listStoryParagraphs = new List<int>();
            // Paragraph indices continue after the paragraphs earlier parts stored; with 40
            // paragraphs from document.xml, the first note paragraph gets index 40 unless that key
            // is taken.
            int intParagraphCount = returnValue.Count;
            bool boolBreak = false;
            // A w:sym found inside run properties; it is applied to the next text node only when
            // that node is a single character, and any text node clears it.
            string stringSymFontName = string.Empty;
            string stringHexCharCode = string.Empty;
            // Table position stack: each table pushes a marker with row and column -1, each row an
            // entry with column -1, and each cell an entry with the next column. Rows and cells
            // are only popped when their table ends, so the top is always the innermost current
            // position.
            Stack<TableCell> stackTableCells = new Stack<TableCell>();
            // Nesting depth of tables, also used as the table id, so sibling tables at the same
            // depth get the same id.
            int intTableCounter = 0;
            // Set by w:tblHeader in a row's properties and cleared after that row's end paragraph
            // is stored.
            bool boolRepeatTableHeaderRow = false;
            // Font, colour and highlight applied to the next text appended; reset to the default
            // paragraph values at each paragraph start, run end and stored paragraph, and replaced
            // by styles and run properties in between.
            FontIQ fontParagraph = null;
            string stringParagraphFontColor = string.Empty;
            string stringParagraphHighlightColor = string.Empty;
            // float.MinValue marks an indent that neither a style nor w:ind has set yet.
            float intParagraphIndent = float.MinValue;
            eJustfication intParagraphJustification = eJustfication.Unknown;
            // Restart and override tables are fetched from the factory on first need and reused
            // for the rest of the part; GetLevelsRequested empties a list's overrides after using
            // them, so each is applied once.
            Dictionary<string, Dictionary<string, string>> levelRestartByNumId = null;
            Dictionary<string, Dictionary<string, string>> levelOverriteByNumId = null;
            // Text of the paragraph being built; positions in it are the character keys of every
            // per-character map.
            StringBuilder stringBuilder = new StringBuilder();
            // Last indent value set explicitly by w:ind or saved by a run style; a note or comment
            // reference copies it into the paragraph indent, and it goes back to 0 after every
            // stored paragraph.
            float flParagraphIndentLeft = float.MinValue;
            // Only a call positioned on an element does anything; ProcessPackage calls again for
            // every node it reads, and calls made on other node types return at once.
            if (xmlReader.NodeType == XmlNodeType.Element)
            {
                // The body end test compares against this depth.
                int intInitialDepth = xmlReader.Depth;
                boolBreak = false;
                // The followers are created per call, after styles are loaded, and live only while
                // this part is read.
                FontAttributesFollower fontAttributesFollower = new FontAttributesFollower(numberingData);
                TrackChangesFollower trackChangesFollower = new TrackChangesFollower();
                ContentControlPartsFollower contentControlPartsFollower = new ContentControlPartsFollower();
                var fieldFollower = new TocToaFollower(mapTocMarks, mapToaMarks);
                // Id of the note being read or of the last reference seen; at a note's end tag it
                // selects the anchor that the note's paragraphs are linked to.
                string stringFootnoteIdFootnote = string.Empty;
                string stringFootnoteIdEndnote = string.Empty;
                while (xmlReader.Read())
                {
                    boolBreak = false;
                    // Inside an ignored revision scope or a content-control property block, the
                    // node is skipped entirely, including its text and the paragraph store check
                    // below.
                    if (TextIQ.IsSkipProcessByTrackChanges(xmlReader.Name, trackChangesFollower) || TextIQ.IsSkipProcessByContentControlProperties(xmlReader.Name, contentControlPartsFollower))
                    {
                        continue;
                    }
                    switch (xmlReader.Name)
                    {
                        // This case list only filters which element names reach the inner switch;
                        // any other name goes straight to the text handling after the switch.
                        case "w:body":
                        case "w:footnote":
                        case "w:endnote":
                        case "w:endnoteReference":
                        case "w:footnoteReference":
                        case "w:commentReference":
                        case "w:hdr":
                        case "w:ftr":
                        case "w:ins":
                        case "w:del":
                        case "w:comment":
                        case "w:moveFrom":
                        case "w:moveTo":
                        case "w:pict":
                        case "mc:AlternateContent":
                        case "w:p":
                        case "w:pPr":
                        case "w:r":
                        case "w:rPr":
                        case "w:tbl":
                        case "w:tr":
                        case "w:trPr":
                        case "w:tc":
                        case "w:sym":
                        case "w:br":
                        case "w:tab":
                        case "w:fldChar":
                        case "w:fldData":
                        case "w:fldSimple":
                        case "w:instrText":
                        case "w:delInstrText":
                        case "w:vanish":
                        case "w:binData":
                        case "w:softHyphen":
                        case "w:noBreakHyphen":
                        case "w:sdt":
                        case "w:sdtContent":
                        case "w:sdtPr":
                        case "w:sdtEndPr":
                            switch (xmlReader.Name)
                            {
                                // The content control and its content need no state of their own;
                                // only the property blocks are tracked.
                                case "w:sdt":
                                case "w:sdtContent":
                                    break;
                                case "w:body":
                                    // The body's end tag at the starting depth ends the part. If
                                    // the builder's last character is the section break mark, that
                                    // character becomes a paragraph end and the text is stored as
                                    // one more paragraph; text not ending with that mark is not
                                    // stored here.
                                    if (xmlReader.NodeType == XmlNodeType.EndElement && xmlReader.Depth == intInitialDepth)
                                    {
                                        if (stringBuilder.Length > 0 && stringBuilder.ToString()[stringBuilder.Length - 1] == DocumentIQ.SECTION_BRAKE)
                                        {
                                            stringBuilder.Replace(DocumentIQ.SECTION_BRAKE.ToString(), string.Empty, stringBuilder.Length - 1, 1);
                                            stringBuilder.Append(DocumentIQ.PARAGRAPH_END);
                                            if (boolForceStoryType)
                                            {
                                                mapStoryType.Add(intParagraphCount, forcedStoryType);
                                            }
                                            else
                                            {
                                                mapStoryType.Add(intParagraphCount, storyTypeCurrent);
                                            }
                                            listStoryParagraphs.Add(intParagraphCount);
                                            returnValue.Add(intParagraphCount, stringBuilder.ToString());
                                            stringBuilder.Clear();
                                            intParagraphCount += 1;
                                        }
                                        // boolBreak makes the method return once the text handling
                                        // below has run for this node.
                                        boolBreak = true;
                                    }
                                    break;
                                case "w:footnote":
                                    if (xmlReader.NodeType == XmlNodeType.Element)
                                    {
                                        // A note starts a fresh builder whose first character is
                                        // the FOOTNOTE mark, and its paragraphs begin at the next
                                        // unused index.
                                        stringBuilder = new StringBuilder();
                                        string stringType = xmlReader.GetAttribute("w:type");
                                        // A missing w:type counts as a normal note and is read.
                                        if (!string.IsNullOrEmpty(stringType) && stringType != "normal")
                                        {
                                            //skip to the end of this footnote as it's a footnote for separator/continuationSeparator/continuationNotice
                                            while (xmlReader.Read())
                                            {
                                                if (xmlReader.Name == "w:footnote")
                                                {
                                                    break;
                                                }
                                            }
                                            break;
                                        }
                                        stringBuilder.Append(DocumentIQ.FOOTNOTE);
                                        // Advances past indices already in use so the note's first
                                        // paragraph never overwrites stored text.
                                        while (returnValue.ContainsKey(intParagraphCount))
                                        {
                                            intParagraphCount += 1;
                                        }
                                        // Clear empties the list that is current now; the previous
                                        // note's list was replaced by a new one at that note's
                                        // end, so the list linked to its anchor is left intact.
                                        listStoryParagraphs.Clear();
                                        stringFootnoteIdFootnote = xmlReader.GetAttribute("w:id");
                                    }
                                    else
                                    {
                                        // Links every paragraph stored for this note to the anchor
                                        // character of its reference, then starts a new list so
                                        // the linked one is not changed by the next note.
                                        AssignParagraphsToTheAnchorCharacter(storyTypeCurrent, stringFootnoteIdFootnote, mapParagraphStoryTypeElementIndexes, mapAnchors, listStoryParagraphs);
                                        listStoryParagraphs = new List<int>();
                                    }
                                    break;
                                case "w:endnote":
                                    if (xmlReader.NodeType == XmlNodeType.Element)
                                    {
                                        // Endnotes follow exactly the same steps as footnotes,
                                        // with their own id variable and the Endnote anchors.
                                        stringBuilder = new StringBuilder();
                                        string stringType = xmlReader.GetAttribute("w:type");
                                        if (!string.IsNullOrEmpty(stringType) && stringType != "normal")
                                        {
                                            //skip to the end of this endnote as it's a endnote for separator/continuationSeparator/continuationNotice
                                            while (xmlReader.Read())
                                            {
                                                if (xmlReader.Name == "w:endnote")
                                                {
                                                    break;
                                                }
                                            }
                                            break;
                                        }
                                        stringBuilder.Append(DocumentIQ.FOOTNOTE);
                                        while (returnValue.ContainsKey(intParagraphCount))
                                        {
                                            intParagraphCount += 1;
                                        }
                                        listStoryParagraphs.Clear();
                                        stringFootnoteIdEndnote = xmlReader.GetAttribute("w:id");
                                    }
                                    else
                                    {
                                        AssignParagraphsToTheAnchorCharacter(storyTypeCurrent, stringFootnoteIdEndnote, mapParagraphStoryTypeElementIndexes, mapAnchors, listStoryParagraphs);
                                        listStoryParagraphs = new List<int>();
                                    }
                                    break;
                                case "w:endnoteReference":
                                    // A hidden reference is dropped when hidden text is not shown;
                                    // continue skips the rest of this iteration.
                                    if (boolHidden && !boolShowHiddenText)
                                    {
                                        continue;
                                    }
                                    // A paragraph that holds a note reference has its indent
                                    // replaced by the last explicit left indent.
                                    intParagraphIndent = flParagraphIndentLeft;

                                    // The reference takes one FOOTNOTE character, and its
                                    // position, Length - 1 after appending, is recorded as the
                                    // anchor. Example: with 12 characters already in the builder,
                                    // the anchor is (current paragraph, 12).
                                    stringBuilder.Append(DocumentIQ.FOOTNOTE);
                                    stringFootnoteIdEndnote = xmlReader.GetAttribute("w:id");
                                    if (!mapAnchors.ContainsKey(StoryType.Endnote))
                                    {
                                        mapAnchors.Add(StoryType.Endnote, new Dictionary<string, Tuple<int, int>>());
                                    }
                                    mapAnchors[StoryType.Endnote].Add(stringFootnoteIdEndnote, new Tuple<int, int>(intParagraphCount, stringBuilder.Length - 1));
                                    break;
                                case "w:footnoteReference":
                                    if (boolHidden && !boolShowHiddenText)
                                    {
                                        continue;
                                    }
                                    intParagraphIndent = flParagraphIndentLeft;

                                    stringBuilder.Append(DocumentIQ.FOOTNOTE);
                                    stringFootnoteIdFootnote = xmlReader.GetAttribute("w:id");
                                    if (!mapAnchors.ContainsKey(StoryType.Footnote))
                                    {
                                        mapAnchors.Add(StoryType.Footnote, new Dictionary<string, Tuple<int, int>>());
                                    }
                                    mapAnchors[StoryType.Footnote].Add(stringFootnoteIdFootnote, new Tuple<int, int>(intParagraphCount, stringBuilder.Length - 1));
                                    break;
                                case "w:commentReference":
                                    // A comment reference adds no character; it only replaces the
                                    // indent as note references do.
                                    intParagraphIndent = flParagraphIndentLeft;
                                    break;
                                case "w:hdr":
                                    // True from the header's start tag until its end tag.
                                    boolVhaPrefix = xmlReader.NodeType == XmlNodeType.Element;
                                    break;
                                case "w:ftr":
                                    boolVArtPrefix = xmlReader.NodeType == XmlNodeType.Element;
                                    break;
                                case "w:ins":
                                case "w:del":
                                case "w:comment":
                                case "w:moveFrom":
                                case "w:moveTo":
                                    // Only non-empty start tags push and only end tags pop, which
                                    // keeps the follower balanced.
                                    if (xmlReader.NodeType == XmlNodeType.EndElement)
                                    {
                                        // Trackchanges object have ended.
                                        trackChangesFollower.EndObject();
                                    }
                                    else if (xmlReader.NodeType == XmlNodeType.Element && !xmlReader.IsEmptyElement)
                                    {
                                        string stringType = xmlReader.GetAttribute("w:type");
                                        bool boolIsAnnotationIgnored = !string.IsNullOrEmpty(stringType) && (string.Compare(xmlReader.Name, "w:del", StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(xmlReader.Name, "w:ins", StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(xmlReader.Name, "w:moveFrom", StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(xmlReader.Name, "w:moveTo", StringComparison.OrdinalIgnoreCase) == 0);
                                        // Deletions and moved-from text are tagged Delete and
                                        // insertions and moved-to text Insert; a comment is tagged
                                        // Comment and marked ignore, so the nodes inside it are
                                        // skipped.
                                        if (string.Compare(xmlReader.Name, "w:del", StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(xmlReader.Name, "w:moveFrom", StringComparison.OrdinalIgnoreCase) == 0)
                                        {
                                            trackChangesFollower.NewAnnotation(eTrackChanges.Delete, false);
                                        }
                                        else if (string.Compare(xmlReader.Name, "w:ins", StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(xmlReader.Name, "w:moveTo", StringComparison.OrdinalIgnoreCase) == 0)
                                        {
                                            trackChangesFollower.NewAnnotation(eTrackChanges.Insert, false);
                                        }
                                        else if (string.Compare(xmlReader.Name, "w:comment", StringComparison.OrdinalIgnoreCase) == 0)
                                        {
                                            trackChangesFollower.NewAnnotation(eTrackChanges.Comment, true);
                                        }
                                        else
                                        {
                                            trackChangesFollower.NewAnnotation(eTrackChanges.None, !boolIsAnnotationIgnored);
                                        }
                                    }
                                    break;
                                case "w:pict":
                                    // Skips the whole drawing subtree by counting nested w:pict
                                    // tags until the matching end tag, so no text inside it is
                                    // appended. Example: start gives 1, a nested start 2, the
                                    // nested end 1, and the outer end 0, which stops the loop.
                                    if (xmlReader.NodeType == XmlNodeType.Element && !xmlReader.IsEmptyElement)
                                    {
                                        int intNumLoopCountAux = 1;
                                        while (xmlReader.Read())
                                        {
                                            boolBreak = false;
                                            switch (xmlReader.Name)
                                            {
                                                case "w:pict":
                                                    if (xmlReader.NodeType == XmlNodeType.EndElement)
                                                    {
                                                        intNumLoopCountAux -= 1;
                                                        if (intNumLoopCountAux == 0)
                                                        {
                                                            boolBreak = true;
                                                        }
                                                    }
                                                    else if (xmlReader.NodeType == XmlNodeType.Element)
                                                    {
                                                        intNumLoopCountAux += 1;
                                                    }
                                                    break;
                                            }
                                            if (boolBreak)
                                            {
                                                break;
                                            }
                                        }
                                        boolBreak = false;
                                    }
                                    break;
                                case "mc:AlternateContent":
                                    // Same counting skip for mc:AlternateContent, so neither its
                                    // choice nor its fallback content is read.
                                    if (xmlReader.NodeType == XmlNodeType.Element && !xmlReader.IsEmptyElement)
                                    {
                                        int intNumLoopCountAux = 1;
                                        while (xmlReader.Read())
                                        {
                                            boolBreak = false;
                                            switch (xmlReader.Name)
                                            {
                                                case "mc:AlternateContent":
                                                    if (xmlReader.NodeType == XmlNodeType.EndElement)
                                                    {
                                                        intNumLoopCountAux -= 1;
                                                        if (intNumLoopCountAux == 0)
                                                        {
                                                            boolBreak = true;
                                                        }
                                                    }
                                                    else if (xmlReader.NodeType == XmlNodeType.Element)
                                                    {
                                                        intNumLoopCountAux += 1;
                                                    }
                                                    break;
                                            }
                                            if (boolBreak)
                                            {
                                                break;
                                            }
                                        }
                                        boolBreak = false;
                                    }
                                    break;
                                case "w:p":
                                    // A paragraph ends at its end tag or at an empty w:p element;
                                    // only a real end tag pops the font entry, because an empty
                                    // element never pushed one.
                                    if (xmlReader.NodeType == XmlNodeType.EndElement || (xmlReader.NodeType == XmlNodeType.Element && xmlReader.IsEmptyElement))
                                    {
                                        if (xmlReader.NodeType == XmlNodeType.EndElement)
                                        {
                                            fontAttributesFollower.EndObject();
                                        }
                                        // Inside a field the paragraph is stored only when field
                                        // codes are hidden and the result text is being read;
                                        // otherwise text keeps accumulating and the field's
                                        // paragraphs merge into one.
                                        if (boolFieldCode)
                                        {
                                            if (!boolShowFieldCodes && boolShowInnerText)
                                            {
                                                boolProcessParagraph = true;
                                            }
                                        }
                                        else if (!boolSkipFieldCode && !boolVhaPrefix && !boolVArtPrefix)
                                        {
                                            // A hidden paragraph is stored only when hidden text
                                            // is shown; inside a table cell the dropped paragraph
                                            // is remembered in emptyParagraph so the cell's end
                                            // can store one instead.
                                            if (boolHiddenParagraph)
                                            {
                                                boolHiddenParagraph = false;
                                                if (boolShowHiddenText)
                                                {
                                                    boolProcessParagraph = true;
                                                }
                                                else
                                                {
                                                    if (stackTableCells.Count > 0)
                                                    {
                                                        emptyParagraph = true;
                                                    }
                                                    boolProcessParagraph = false;
                                                }
                                            }
                                            else
                                            {
                                                boolProcessParagraph = true;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Paragraph start: push the default paragraph attributes
                                        // and load the default font, colours, justification and
                                        // indent, which w:pStyle, w:jc and w:ind may then replace.
                                        emptyParagraph = false;
                                        fontAttributesFollower.NewParagraph();
                                        fontParagraph = numberingData.GetFont(string.Empty, NumberingFactory.eStyleType.paragraph);
                                        stringParagraphFontColor = numberingData.GetFontColor(string.Empty, NumberingFactory.eStyleType.paragraph);
                                        stringParagraphHighlightColor = numberingData.GetFontHighlight(string.Empty, NumberingFactory.eStyleType.paragraph);
                                        intParagraphJustification = numberingData.GetJustification(string.Empty, NumberingFactory.eStyleType.paragraph);
                                        intParagraphIndent = numberingData.GetIndent(string.Empty, NumberingFactory.eStyleType.paragraph);
                                    }
                                    break;
                                case "w:pPr":
                                    if (xmlReader.NodeType == XmlNodeType.Element && !xmlReader.IsEmptyElement)
                                    {
                                        // The property block is read in an inner loop;
                                        // intNumLoopCount counts nested w:pPr tags, such as the
                                        // earlier properties kept by a property change, so the
                                        // loop ends only at the matching end tag.
                                        int intNumLoopCount = 1;
                                        string stringStyleId = string.Empty;
                                        while (xmlReader.Read())
                                        {
                                            boolBreak = false;
                                            switch (xmlReader.Name)
                                            {
                                                case "w:pPr":
                                                    if (xmlReader.NodeType == XmlNodeType.Element)
                                                    {
                                                        intNumLoopCount += 1;
                                                    }
                                                    else if (xmlReader.NodeType == XmlNodeType.EndElement)
                                                    {
                                                        intNumLoopCount -= 1;
                                                        if (intNumLoopCount == 0)
                                                        {
                                                            boolBreak = true;
                                                            // At the end of the block, a paragraph without
                                                            // numbering of its own but with a style gets the
                                                            // numbering its style defines, unless its index
                                                            // already has numbering. A style numId that is empty
                                                            // or 0 leaves the paragraph unnumbered.
                                                            if (numberingElement == null && !string.IsNullOrEmpty(stringStyleId) && !mapNumbering.ContainsKey(intParagraphCount))
                                                            {
                                                                string stringNumId = numberingData.GetNumIdByStyleId(stringStyleId);
                                                                if (!string.IsNullOrEmpty(stringNumId) && stringNumId != "0")
                                                                {
                                                                    string stringNumLevel = numberingData.GetLevelByStyleId(stringStyleId);
                                                                    stringLastNumId = stringNumId;
                                                                    stringLastNumIllvl = stringNumLevel;
                                                                    intLastNumParagraphIndex = intParagraphCount;
                                                                    numberingElement = new NumberingElement(eNumberingType.NumberingList);
                                                                    // Convert.ToInt32 turns a null level into 0.
                                                                    numberingElement.Ilvl = System.Convert.ToInt32(stringNumLevel);
                                                                    numberingElement.NumId = stringNumId;
                                                                    numberingElement.AbstractNumId = numberingData.GetAbstractNumIdByNumId(numberingElement.NumId);
                                                                    // Fetched once on first need and reused by every
                                                                    // later paragraph of the part.
                                                                    if (levelRestartByNumId == null)
                                                                    {
                                                                        levelRestartByNumId = numberingData.GetAllLevelRestart();
                                                                    }
                                                                    if (levelOverriteByNumId == null)
                                                                    {
                                                                        levelOverriteByNumId = numberingData.GetAllLevelOverrite();
                                                                    }
                                                                    if (string.IsNullOrEmpty(numberingElement.AbstractNumId))
                                                                    {
                                                                        numberingElement.AbstractNumId = numberingData.GetAbstractNumIdByNumId(numberingElement.NumId);
                                                                    }
                                                                    if (!string.IsNullOrEmpty(numberingElement.AbstractNumId))
                                                                    {
                                                                        // The pattern is built with the current builder
                                                                        // length as its position; building it advances the
                                                                        // list counters, so it happens once per numbered
                                                                        // paragraph.
                                                                        TextIQ.PopulateNumberingElementPattern(numberingElement, listCounters, levelRestartByNumId, levelOverriteByNumId, stringBuilder.Length, hashtableNumberingKeywords, numberingData);
                                                                    }
                                                                    else
                                                                    {
                                                                        // A list id that resolves to no abstract definition
                                                                        // is marked 0, which keeps it out of MapNumbering.
                                                                        numberingElement.NumId = "0";
                                                                    }
                                                                }
                                                                if (numberingElement != null && numberingElement.NumId != "0" && !mapNumbering.ContainsKey(intParagraphCount))
                                                                {
                                                                    //Check if AutoList is empty. 
                                                                    bool emptyLevel = false;
                                                                    // Stored when the level exists in the list's
                                                                    // definition, whatever its format, including none;
                                                                    // see NumberingElementIsAnAutoList.
                                                                    if (NumberingElementIsAnAutoList(stringNumId, numberingElement.Ilvl, numberingData, ref emptyLevel) || emptyLevel)
                                                                    {
                                                                        mapNumbering.Add(intParagraphCount, numberingElement);
                                                                    }
                                                                }
                                                            }
                                                            else
                                                            {
                                                                // When w:numPr already produced numbering, or no
                                                                // style was given, the working element is dropped
                                                                // here; w:numPr stored or discarded its element at
                                                                // its own end tag.
                                                                numberingElement = null;
                                                            }
                                                        }
                                                    }
                                                    break;
                                                case "w:pStyle":
                                                    // Only a w:pStyle directly inside this w:pPr is
                                                    // recorded as the paragraph's style; a nested one
                                                    // does not change stringStyleId.
                                                    if (intNumLoopCount == 1)
                                                    {
                                                        stringStyleId = xmlReader.GetAttribute("w:val");
                                                        if (!stylesByParagraph.ContainsKey(intParagraphCount))
                                                        {
                                                            stylesByParagraph.Add(intParagraphCount, new List<string>());
                                                        }
                                                        stylesByParagraph[intParagraphCount].Add(stringStyleId);
                                                    }
                                                    // Direct and nested w:pStyle tags both reapply the
                                                    // current style id, which replaces the top font
                                                    // entry with the style's values; a hidden style
                                                    // marks the whole paragraph hidden.
                                                    if (string.IsNullOrEmpty(stringStyleId))
                                                    {
                                                        break;
                                                    }
                                                    fontAttributesFollower.StyleOverride(stringStyleId);
                                                    if ((fontAttributesFollower.Attributes.FontEffect & eFontEffect.Hidden) == eFontEffect.Hidden)
                                                    {
                                                        boolHiddenParagraph = true;
                                                    }
                                                    fontParagraph = numberingData.GetFont(stringStyleId, NumberingFactory.eStyleType.paragraph);
                                                    stringParagraphFontColor = numberingData.GetFontColor(stringStyleId, NumberingFactory.eStyleType.paragraph);
                                                    stringParagraphHighlightColor = numberingData.GetFontHighlight(stringStyleId, NumberingFactory.eStyleType.paragraph);
                                                    intParagraphJustification = numberingData.GetJustification(stringStyleId, NumberingFactory.eStyleType.paragraph);
                                                    intParagraphIndent = numberingData.GetIndent(stringStyleId, NumberingFactory.eStyleType.paragraph);
                                                    break;
                                                case "w:rStyle":
                                                    // A character style on the paragraph mark changes
                                                    // the font, colour and highlight used for the text.
                                                    // Here the paragraph counts as hidden only when the
                                                    // style's effect equals Hidden exactly, not when
                                                    // Hidden is combined with other effects.
                                                    string stringValue = xmlReader.GetAttribute("w:val");
                                                    if (string.IsNullOrEmpty(stringValue))
                                                    {
                                                        break;
                                                    }
                                                    if (numberingData.GetFontEffect(stringValue, NumberingFactory.eStyleType.paragraph) == eFontEffect.Hidden)
                                                    {
                                                        boolHiddenParagraph = true;
                                                    }
                                                    fontParagraph = numberingData.GetFont(stringValue, NumberingFactory.eStyleType.paragraph);
                                                    stringParagraphFontColor = numberingData.GetFontColor(stringValue, NumberingFactory.eStyleType.paragraph);
                                                    stringParagraphHighlightColor = numberingData.GetFontHighlight(stringValue, NumberingFactory.eStyleType.paragraph);
                                                    break;
                                                case "w:numPr":
                                                    if (xmlReader.NodeType == XmlNodeType.Element)
                                                    {
                                                        // The element is created at the start tag so the
                                                        // w:ilvl, w:numId and w:rFonts children can fill it.
                                                        boolShowParaText = true;
                                                        numberingElement = new NumberingElement(eNumberingType.NumberingList);
                                                        if (string.IsNullOrEmpty(stringStyleId))
                                                        {
                                                            break;
                                                        }
                                                        numberingElement.PStyle = stringStyleId;
                                                    }
                                                    else
                                                    {
                                                        boolShowParaText = false;

                                                        // At the end tag a numId other than 0 becomes the
                                                        // last numbering for LISTNUM fields and its pattern
                                                        // is built; numId 0, or a list without an abstract
                                                        // definition, keeps the paragraph out of
                                                        // MapNumbering. An existing entry for this paragraph
                                                        // is never replaced.
                                                        string stringNumId = numberingElement.NumId;
                                                        int intIlvl = numberingElement.Ilvl;
                                                        if (stringNumId != "0")
                                                        {
                                                            //stringNumId can be overwritten after CPAR and we must store this information into the backup variable.
                                                            stringLastNumId = stringNumId;
                                                            stringLastNumIllvl = intIlvl.ToString(CultureInfo.InvariantCulture);
                                                            intLastNumParagraphIndex = intParagraphCount;
                                                            if (levelRestartByNumId == null)
                                                            {
                                                                levelRestartByNumId = numberingData.GetAllLevelRestart();
                                                            }
                                                            if (levelOverriteByNumId == null)
                                                            {
                                                                levelOverriteByNumId = numberingData.GetAllLevelOverrite();
                                                            }
                                                            if (string.IsNullOrEmpty(numberingElement.AbstractNumId))
                                                            {
                                                                numberingElement.AbstractNumId = numberingData.GetAbstractNumIdByNumId(numberingElement.NumId);
                                                            }
                                                            if (!string.IsNullOrEmpty(numberingElement.AbstractNumId))
                                                            {
                                                                TextIQ.PopulateNumberingElementPattern(numberingElement, listCounters, levelRestartByNumId, levelOverriteByNumId, stringBuilder.Length, hashtableNumberingKeywords, numberingData);
                                                            }
                                                            else
                                                            {
                                                                numberingElement.NumId = "0";
                                                            }
                                                        }
                                                        if (numberingElement != null && numberingElement.NumId != "0" && !mapNumbering.ContainsKey(intParagraphCount))
                                                        {
                                                            mapNumbering.Add(intParagraphCount, numberingElement);
                                                        }
                                                    }
                                                    break;
                                                case "w:ilvl":
                                                    if (!boolShowParaText)
                                                    {
                                                        break;
                                                    }
                                                    // Levels outside w:numPr are ignored; the value has
                                                    // to be an integer text for int.Parse.
                                                    numberingElement.Ilvl = int.Parse(xmlReader.GetAttribute("w:val"));
                                                    break;
                                                case "w:numId":
                                                    if (!boolShowParaText)
                                                    {
                                                        break;
                                                    }
                                                    // The abstract list is resolved at once; the end of
                                                    // w:numPr retries the lookup if it came back empty.
                                                    numberingElement.NumId = xmlReader.GetAttribute("w:val");
                                                    numberingElement.AbstractNumId = numberingData.GetAbstractNumIdByNumId(numberingElement.NumId);
                                                    break;
                                                case "w:rFonts":
                                                    if (!boolShowParaText)
                                                    {
                                                        break;
                                                    }
                                                    // Only w:rFonts inside w:numPr sets the numbering
                                                    // font, resolved as for the character 'a'.
                                                    numberingElement.Font = numberingData.GetFontName(TextIQ.GetFont(xmlReader), 'a');
                                                    break;
                                                case "w:tab":
                                                    // Inside w:pPr, w:tab is a tab stop definition
                                                    // rather than a tab character; its alignment, leader
                                                    // and position are kept as text.
                                                    Tab tab = new Tab
                                                    {
                                                        Adjustment = xmlReader.GetAttribute("w:val"),
                                                        Leader = xmlReader.GetAttribute("w:leader"),
                                                        Pos = xmlReader.GetAttribute("w:pos")
                                                    };
                                                    if (!tabsByParagraph.ContainsKey(intParagraphCount))
                                                    {
                                                        tabsByParagraph.Add(intParagraphCount, new List<Tab>());
                                                    }
                                                    tabsByParagraph[intParagraphCount].Add(tab);
                                                    break;
                                                case "w:vanish":
                                                    string stringValueVanish = xmlReader.GetAttribute("w:val");
                                                    // Any w:val other than 0, or none at all, hides the
                                                    // paragraph; a w:val of 0 clears an earlier hidden
                                                    // flag.
                                                    if (string.IsNullOrEmpty(stringValueVanish) || string.Compare(stringValueVanish, VALUE_OFF, StringComparison.OrdinalIgnoreCase) != 0)
                                                    {
                                                        boolHiddenParagraph = true;
                                                    }
                                                    else if (string.Compare(stringValueVanish, VALUE_OFF, StringComparison.OrdinalIgnoreCase) == 0)
                                                    {
                                                        boolHiddenParagraph = false;
                                                    }
                                                    break;
                                                case "w:jc":
                                                    // Parsed ignoring case into eJustfication; a value
                                                    // that is not an enum name makes Enum.Parse throw.
                                                    intParagraphJustification = (eJustfication)Enum.Parse(typeof(eJustfication), xmlReader.GetAttribute("w:val"), true);
                                                    break;
                                                case "w:ind":
                                                    float intBaseIndent = 0;
                                                    float flagIndLeft = 0f;
                                                    float flagIndFirstLine = 0f;
                                                    // A missing attribute parses as 0. Example: left 720
                                                    // and hanging 360 give 360, while left 720 and
                                                    // firstLine 360 give 1080.
                                                    bool conversion = float.TryParse(xmlReader.GetAttribute("w:left"), out flagIndLeft);
                                                    conversion = float.TryParse(xmlReader.GetAttribute("w:hanging"), out intBaseIndent);
                                                    conversion = float.TryParse(xmlReader.GetAttribute("w:firstLine"), out flagIndFirstLine);
                                                    // The paragraph indent is left indent including First Line indent plus either positive or negative Hanging (if present).
                                                    intParagraphIndent = flagIndLeft + flagIndFirstLine - intBaseIndent;
                                                    // Kept separately because note references and run
                                                    // styles reuse it.
                                                    flParagraphIndentLeft = intParagraphIndent;
                                                    break;
                                            }
                                            if (boolBreak)
                                            {
                                                break;
                                            }
                                        }
                                        boolBreak = false;
                                    }
                                    break;
                                case "w:r":
                                    if (xmlReader.NodeType == XmlNodeType.EndElement && !xmlReader.IsEmptyElement)
                                    {
                                        // Run end: pops the run's entry, returns font, colour and
                                        // highlight to the default paragraph values, and ends the
                                        // run's hidden state.
                                        fontAttributesFollower.EndObject();
                                        fontParagraph = numberingData.GetFont(string.Empty, NumberingFactory.eStyleType.paragraph);
                                        stringParagraphFontColor = numberingData.GetFontColor(string.Empty, NumberingFactory.eStyleType.paragraph);
                                        stringParagraphHighlightColor = numberingData.GetFontHighlight(string.Empty, NumberingFactory.eStyleType.paragraph);
                                        boolHidden = false;
                                    }
                                    else
                                    {
                                        // A new run copies the enclosing entry, so a hidden
                                        // paragraph style makes each run hidden from its start.
                                        fontAttributesFollower.NewRun();
                                        if ((fontAttributesFollower.Attributes.FontEffect & eFontEffect.Hidden) == eFontEffect.Hidden)
                                        {
                                            boolHidden = true;
                                        }
                                    }
                                    break;
                                case "w:rPr":
                                    if (xmlReader.NodeType == XmlNodeType.Element && !xmlReader.IsEmptyElement)
                                    {
                                        // Reads the run properties in an inner loop that ends at
                                        // the matching w:rPr end tag.
                                        int intNumLoopCount = 1;
                                        while (xmlReader.Read())
                                        {
                                            boolBreak = false;
                                            string stringValue = string.Empty;
                                            // A nested rPr holds the run's previous formatting
                                            // (w:rPrChange), which is not applied.
                                            if (intNumLoopCount > 1 && xmlReader.Name != "w:rPr")
                                            {
                                                continue;
                                            }
                                            switch (xmlReader.Name)
                                            {
                                                case "w:rPr":
                                                    if (xmlReader.NodeType == XmlNodeType.Element && !xmlReader.IsEmptyElement)
                                                    {
                                                        intNumLoopCount += 1;
                                                    }
                                                    else if (xmlReader.NodeType == XmlNodeType.EndElement)
                                                    {
                                                        intNumLoopCount -= 1;
                                                        if (intNumLoopCount == 0)
                                                        {
                                                            boolBreak = true;
                                                        }
                                                    }
                                                    break;
                                                case "w:rStyle":
                                                    stringValue = xmlReader.GetAttribute("w:val");
                                                    if (string.IsNullOrEmpty(stringValue))
                                                    {
                                                        break;
                                                    }
                                                    // A character style replaces the whole top entry, so
                                                    // effects set earlier in the same w:rPr no longer
                                                    // apply. It also replaces font, colour, highlight,
                                                    // justification and indent, saving the previous
                                                    // indent in flParagraphIndentLeft.
                                                    fontAttributesFollower.StyleOverride(stringValue);
                                                    if ((fontAttributesFollower.Attributes.FontEffect & eFontEffect.Hidden) == eFontEffect.Hidden)
                                                    {
                                                        boolHidden = true;
                                                    }
                                                    fontParagraph = numberingData.GetFont(stringValue, NumberingFactory.eStyleType.paragraph);
                                                    stringParagraphFontColor = numberingData.GetFontColor(stringValue, NumberingFactory.eStyleType.paragraph);
                                                    stringParagraphHighlightColor = numberingData.GetFontHighlight(stringValue, NumberingFactory.eStyleType.paragraph);
                                                    intParagraphJustification = numberingData.GetJustification(stringValue, NumberingFactory.eStyleType.paragraph);
                                                    flParagraphIndentLeft = intParagraphIndent;
                                                    intParagraphIndent = numberingData.GetIndent(stringValue, NumberingFactory.eStyleType.paragraph);
                                                    break;
                                                case "w:sym":
                                                    // Remembered for the next text node; see
                                                    // stringSymFontName.
                                                    stringSymFontName = xmlReader.GetAttribute("w:font");
                                                    stringHexCharCode = xmlReader.GetAttribute("w:char");
                                                    break;
                                                case "w:strike":
                                                    // Each toggle sets its bit and then clears it again
                                                    // when w:val is 0.
                                                    TextIQ.UpdateFontEffect(xmlReader, fontAttributesFollower.Attributes, eFontEffect.Striketrough, VALUE_OFF);
                                                    break;
                                                case "w:dstrike":
                                                    TextIQ.UpdateFontEffect(xmlReader, fontAttributesFollower.Attributes, eFontEffect.DoubleStrikethrough, VALUE_OFF);
                                                    break;
                                                case "w:vertAlign":
                                                    string stringValueAux2 = xmlReader.GetAttribute("w:val");
                                                    // Values are matched case-sensitively here, and any
                                                    // other value changes nothing.
                                                    switch (stringValueAux2)
                                                    {
                                                        case VALUE_SUPERSCRIPT:
                                                            fontAttributesFollower.Attributes.FontEffect |= eFontEffect.Superscript;
                                                            break;
                                                        case VALUE_SUBSCRIPT:
                                                            fontAttributesFollower.Attributes.FontEffect |= eFontEffect.Subscript;
                                                            break;
                                                        case VALUE_BASELINE:
                                                            //baseline removes the effects of the styles.
                                                            fontAttributesFollower.Attributes.FontEffect &= ~eFontEffect.Superscript;
                                                            fontAttributesFollower.Attributes.FontEffect &= ~eFontEffect.Subscript;
                                                            break;
                                                    }
                                                    break;
                                                case "w:smallCaps":
                                                    TextIQ.UpdateFontEffect(xmlReader, fontAttributesFollower.Attributes, eFontEffect.SmallCaps, VALUE_OFF);
                                                    break;
                                                case "w:caps":
                                                    TextIQ.UpdateFontEffect(xmlReader, fontAttributesFollower.Attributes, eFontEffect.AllCaps, VALUE_OFF);
                                                    break;
                                                case "w:vanish":
                                                    // Updates both the Hidden bit of the entry and
                                                    // boolHidden, which the text and special-character
                                                    // handlers check.
                                                    TextIQ.UpdateFontEffect(xmlReader, fontAttributesFollower.Attributes, eFontEffect.Hidden, VALUE_OFF);
                                                    string stringValueVanishRun = xmlReader.GetAttribute("w:val");
                                                    if (string.IsNullOrEmpty(stringValueVanishRun) || string.Compare(stringValueVanishRun, VALUE_OFF, StringComparison.OrdinalIgnoreCase) != 0)
                                                    {
                                                        boolHidden = true;
                                                    }
                                                    else if (string.Compare(stringValueVanishRun, VALUE_OFF, StringComparison.OrdinalIgnoreCase) == 0)
                                                    {
                                                        boolHidden = false;
                                                    }
                                                    break;
                                                case "w:i":
                                                    TextIQ.UpdateFontStyle(xmlReader, fontAttributesFollower.Attributes, eFontStyle.Italic, VALUE_OFF);
                                                    break;
                                                case "w:b":
                                                    TextIQ.UpdateFontStyle(xmlReader, fontAttributesFollower.Attributes, eFontStyle.Bold, VALUE_OFF);
                                                    break;
                                                case "w:u":
                                                    // The underline replaces the entry's underline only
                                                    // when w:val is present.
                                                    TextIQ.UpdateFontUnderlineStyle(xmlReader, fontAttributesFollower.Attributes);
                                                    break;
                                                case "w:rFonts":
                                                    // The run's direct font replaces the current font
                                                    // until the run ends.
                                                    fontParagraph = TextIQ.GetFont(xmlReader);
                                                    break;
                                                case "w:color":
                                                    // The raw w:val text is stored as the colour.
                                                    stringParagraphFontColor = xmlReader.GetAttribute("w:val");
                                                    break;
                                                case "w:highlight":
                                                    stringParagraphHighlightColor = ColorsHelper.ConvertST_HighlightColorToSimilarWdColorIndex(xmlReader.GetAttribute("w:val"));
                                                    break;
                                            }
                                            if (boolBreak)
                                            {
                                                break;
                                            }
                                        }
                                        boolBreak = false;
                                    }
                                    break;
                                case "w:tbl":
                                    // Tables inside headers, footers or field data are not
                                    // tracked.
                                    if (boolSkipFieldCode || boolVhaPrefix || boolVArtPrefix)
                                    {
                                        break;
                                    }
                                    if (xmlReader.NodeType == XmlNodeType.Element)
                                    {
                                        // A table marker with row and column -1 is pushed, with
                                        // the enclosing cell, if any, as its parent; its id is the
                                        // new nesting depth. Example: a table inside a cell of a
                                        // top-level table gets id 2.
                                        fontAttributesFollower.NewTable();
                                        intTableCounter += 1;
                                        TableCell parentCell = null;
                                        if (stackTableCells.Count > 0)
                                        {
                                            parentCell = (stackTableCells.Peek());
                                        }
                                        TableCell cell = new TableCell(parentCell, boolRepeatTableHeaderRow, intTableCounter.ToString(), -1, -1);
                                        stackTableCells.Push(cell);
                                    }
                                    else if (xmlReader.NodeType == XmlNodeType.EndElement)
                                    {
                                        fontAttributesFollower.EndObject();
                                        intTableCounter -= 1;
                                        // Pops every row and cell entry of this table down to its
                                        // marker, then the marker, so the enclosing table's cell
                                        // is on top again.
                                        while (stackTableCells.Peek().Row != -1 || stackTableCells.Peek().Column != -1)
                                        {
                                            stackTableCells.Pop();
                                        }
                                        stackTableCells.Pop();
                                    }
                                    break;
                                case "w:tr":
                                    if (boolSkipFieldCode || boolVhaPrefix || boolVArtPrefix)
                                    {
                                        break;
                                    }
                                    if (xmlReader.NodeType == XmlNodeType.Element)
                                    {
                                        if (stackTableCells.Count > 0)
                                        {
                                            stackTableCells.Peek();
                                        }
                                        // A row entry keeps the parent and id of the top entry and
                                        // takes the row number one past it: the marker's -1 makes
                                        // the first row 0, and the previous row's last cell makes
                                        // the next row one higher.
                                        stackTableCells.Push(new TableCell(stackTableCells.Peek().ParentCell, boolRepeatTableHeaderRow, stackTableCells.Peek().TableId, stackTableCells.Peek().Row + 1, -1));
                                    }
                                    else if (xmlReader.NodeType == XmlNodeType.EndElement)
                                    {
                                        // The row end is stored as a paragraph of its own, holding
                                        // whatever text the builder has followed by the end mark.
                                        // Its table cell is built from the top entry with the
                                        // extra final argument set to true; no justification or
                                        // indent is stored for it.
                                        stringBuilder.Append(DocumentIQ.PARAGRAPH_END);
                                        if (boolForceStoryType)
                                        {
                                            mapStoryType.Add(intParagraphCount, forcedStoryType);
                                        }
                                        else
                                        {
                                            mapStoryType.Add(intParagraphCount, storyTypeCurrent);
                                        }
                                        listStoryParagraphs.Add(intParagraphCount);
                                        returnValue.Add(intParagraphCount, stringBuilder.ToString());
                                        stringBuilder.Clear();
                                        mapTableCells.Add(intParagraphCount, new TableCell(stackTableCells.Peek(), boolRepeatTableHeaderRow, stackTableCells.Peek().TableId, stackTableCells.Peek().Row, stackTableCells.Peek().Column, true));
                                        boolRepeatTableHeaderRow = false;
                                        intParagraphCount += 1;
                                    }
                                    break;
                                case "w:trPr":
                                    if (xmlReader.NodeType == XmlNodeType.Element && !xmlReader.IsEmptyElement)
                                    {
                                        // Scans the row properties only for w:tblHeader, stopping
                                        // at it or at the end of the block.
                                        while (xmlReader.Read())
                                        {
                                            boolBreak = false;
                                            switch (xmlReader.Name)
                                            {
                                                case "w:tblHeader":
                                                    boolRepeatTableHeaderRow = true;
                                                    boolBreak = true;
                                                    break;
                                                case "w:trPr":
                                                    if (xmlReader.NodeType == XmlNodeType.EndElement || xmlReader.IsEmptyElement)
                                                    {
                                                        boolBreak = true;
                                                    }
                                                    break;
                                            }
                                            if (boolBreak)
                                            {
                                                break;
                                            }
                                        }
                                        boolBreak = false;
                                    }
                                    break;
                                case "w:tc":
                                    if (boolSkipFieldCode || boolVhaPrefix || boolVArtPrefix)
                                    {
                                        break;
                                    }
                                    if (xmlReader.NodeType == XmlNodeType.Element)
                                    {
                                        if (stackTableCells.Count > 0)
                                        {
                                            // A cell entry takes the next column after the top
                                            // entry, and the row entry's -1 makes the first cell
                                            // 0. Example: the third cell of the second row is row
                                            // 1, column 2.
                                            stackTableCells.Push(new TableCell(stackTableCells.Peek().ParentCell, boolRepeatTableHeaderRow, stackTableCells.Peek().TableId, stackTableCells.Peek().Row, stackTableCells.Peek().Column + 1));
                                        }
                                    }
                                    else if (xmlReader.NodeType == XmlNodeType.EndElement)
                                    {
                                        // Hidden states end with the cell, and a hidden paragraph
                                        // dropped inside it makes a paragraph be stored now, with
                                        // whatever text the builder holds.
                                        if (boolHidden)
                                        {
                                            boolHidden = false;
                                        }
                                        if (boolHiddenParagraph)
                                        {
                                            boolHiddenParagraph = false;
                                        }
                                        if (emptyParagraph)
                                        {
                                            emptyParagraph = false;
                                            boolProcessParagraph = true;
                                        }
                                    }
                                    break;
                                case "w:sym":
                                    if (boolHidden && !boolShowHiddenText)
                                    {
                                        continue;
                                    }
                                    if (boolSkipFieldCode || boolVhaPrefix || boolVArtPrefix)
                                    {
                                        break;
                                    }
                                    // The hexadecimal w:char text becomes a single character; its
                                    // formatting is stored at the position it will take, and the
                                    // symbol's font and code are recorded at the same position.
                                    string stringFontCharSymbolFont = xmlReader.GetAttribute("w:font");
                                    string stringFontCharSymbolChar = xmlReader.GetAttribute("w:char");
                                    // NumberStyles.AllowHexSpecifier reads the digits as
                                    // hexadecimal, without a 0x prefix.
                                    char chNewChar = (char)int.Parse(stringFontCharSymbolChar, NumberStyles.AllowHexSpecifier);
                                    int intCharIndex = stringBuilder.Length;
                                    TextIQ.StoreFormattingForCharacter(mapFontEffect, mapFontStyle, mapFontUnderlineStyle, trackChanges, fontAttributesFollower, intParagraphCount, intCharIndex, stringParagraphFontColor, stringParagraphHighlightColor, trackChangesFollower, mapColor, mapHighlight);
                                    stringBuilder.Append(chNewChar);

                                    if (!mapSymbols.ContainsKey(intParagraphCount))
                                    {
                                        mapSymbols.Add(intParagraphCount, new Dictionary<int, string[]>());
                                    }
                                    mapSymbols[intParagraphCount].Add(stringBuilder.Length - 1, new string[] { stringFontCharSymbolFont, stringFontCharSymbolChar });
                                    break;
                                case "w:br":
                                    if (boolSkipFieldCode || boolVhaPrefix || boolVArtPrefix || boolHidden)
                                    {
                                        break;
                                    }
                                    // A break adds one LINE_BRAKE character with no formatting
                                    // entries.
                                    stringBuilder.Append(DocumentIQ.LINE_BRAKE);
                                    break;
                                case "w:tab":
                                    // A tab character is not added inside a field, hidden text or
                                    // suppressed content; otherwise its formatting is stored at
                                    // its position before it is appended.
                                    if (boolSkipFieldCode || boolVhaPrefix || boolVArtPrefix || boolHidden || boolFieldCode)
                                    {
                                        break;
                                    }
                                    int intIndex = stringBuilder.Length;
                                    TextIQ.StoreFormattingForCharacter(mapFontEffect, mapFontStyle, mapFontUnderlineStyle, trackChanges, fontAttributesFollower, intParagraphCount, intIndex, stringParagraphFontColor, stringParagraphHighlightColor, trackChangesFollower, mapColor, mapHighlight);
                                    stringBuilder.Append(DocumentIQ.TAB);
                                    break;
                                case "w:fldChar":
                                    string stringValueAux = xmlReader.GetAttribute("w:fldCharType");
                                    switch (stringValueAux)
                                    {
                                        case "begin":
                                            // The outermost field's begin and end record word
                                            // boundaries at the current position in MapNewWords,
                                            // so NewWord is true at both edges of the field's
                                            // text; a position is never added twice.
                                            if (intFieldDepth == 0)
                                            {
                                                int intCharParagraph = stringBuilder.Length;
                                                if (!mapNewWords.ContainsKey(intParagraphCount))
                                                {
                                                    mapNewWords.Add(intParagraphCount, new Hashtable());
                                                }
                                                if (!mapNewWords[intParagraphCount].ContainsKey(intCharParagraph))
                                                {
                                                    mapNewWords[intParagraphCount].Add(intCharParagraph, intCharParagraph);
                                                }
                                            }
                                            boolFieldCode = true;
                                            intFieldDepth += 1;
                                            // Every begin is reported to the TOC and TOA follower,
                                            // nested fields included.
                                            fieldFollower.StartFieldCode(intParagraphCount);
                                            break;
                                        case "separate":
                                            // Only the outermost field's separate switches to
                                            // result text; a nested field's separate does not.
                                            if (intFieldDepth == 1)
                                            {
                                                boolShowInnerText = true;
                                            }
                                            break;
                                        case "end":
                                            // Example: begin, begin, end, separate, end moves the
                                            // depth to 1, 2 and 1, result text starts at the outer
                                            // separate, and the last end returns to 0 and clears
                                            // both field flags.
                                            intFieldDepth -= 1;
                                            if (intFieldDepth == 0)
                                            {
                                                boolFieldCode = false;
                                                boolShowInnerText = false;
                                                int intCharParagraph = stringBuilder.Length;
                                                if (!mapNewWords.ContainsKey(intParagraphCount))
                                                {
                                                    mapNewWords.Add(intParagraphCount, new Hashtable());
                                                }
                                                if (!mapNewWords[intParagraphCount].ContainsKey(intCharParagraph))
                                                {
                                                    mapNewWords[intParagraphCount].Add(intCharParagraph, intCharParagraph);
                                                }
                                            }

                                            // Called for every end so the follower's stack stays
                                            // paired with the begins.
                                            fieldFollower.EndFieldCode(intParagraphCount);  

                                            break;
                                    }
                                    break;
                                case "w:fldData":
                                    // While set, the field data's contents produce no text.
                                    if (xmlReader.NodeType == XmlNodeType.Element)
                                    {
                                        boolSkipFieldCode = true;
                                    }
                                    else if (xmlReader.NodeType == XmlNodeType.EndElement)
                                    {
                                        boolSkipFieldCode = false;
                                    }
                                    break;
                                case "w:fldSimple":
                                    if (xmlReader.NodeType == XmlNodeType.Element)
                                    {
                                        intSymDepth += 1;
                                    }
                                    else if (xmlReader.NodeType == XmlNodeType.EndElement)
                                    {
                                        intSymDepth -= 1;
                                    }
                                    break;
                                case "w:instrText":
                                case "w:delInstrText":
                                    // Any start tag, empty or not, sets the flag; the next end tag
                                    // of either name clears it.
                                    if (xmlReader.NodeType == XmlNodeType.Element)
                                    {
                                        boolInstrText = true;
                                    }
                                    else
                                    {
                                        boolInstrText = false;
                                    }
                                    break;
                                case "w:vanish":
                                    // A w:vanish outside w:pPr and w:rPr, which read their own
                                    // children, hides the paragraph unless its w:val is 0.
                                    string stringValueAux3 = xmlReader.GetAttribute("w:val");
                                    if (!string.IsNullOrEmpty(stringValueAux3) && string.Compare(stringValueAux3, VALUE_OFF, StringComparison.OrdinalIgnoreCase) == 0)
                                    {
                                        break;
                                    }
                                    boolHiddenParagraph = true;
                                    break;
                                case "w:binData":
                                    if (xmlReader.NodeType == XmlNodeType.Element)
                                    {
                                        // While set, text inside binary data is not appended.
                                        boolVRoPrefix = true;
                                    }
                                    else
                                    {
                                        boolVRoPrefix = false;
                                    }
                                    break;
                                case "w:softHyphen":
                                    // A soft hyphen is added as HYPHEN_SOFT, and w:noBreakHyphen
                                    // below as HYPHEN_H, only from start tags outside hidden or
                                    // suppressed content, each with its formatting stored first.
                                    if ((!boolVRoPrefix && !boolSkipFieldCode && !boolVhaPrefix && !boolVArtPrefix) && xmlReader.NodeType == XmlNodeType.Element && !boolHidden)
                                    {
                                        int intIndex3 = stringBuilder.Length;
                                        TextIQ.StoreFormattingForCharacter(mapFontEffect, mapFontStyle, mapFontUnderlineStyle, trackChanges, fontAttributesFollower, intParagraphCount, intIndex3, stringParagraphFontColor, stringParagraphHighlightColor, trackChangesFollower, mapColor, mapHighlight);
                                        stringBuilder.Append(DocumentIQ.HYPHEN_SOFT);
                                    }
                                    break;
                                case "w:noBreakHyphen":
                                    if ((!boolVRoPrefix && !boolSkipFieldCode && !boolVhaPrefix && !boolVArtPrefix) && xmlReader.NodeType == XmlNodeType.Element && !boolHidden)
                                    {
                                        int intIndex3 = stringBuilder.Length;
                                        TextIQ.StoreFormattingForCharacter(mapFontEffect, mapFontStyle, mapFontUnderlineStyle, trackChanges, fontAttributesFollower, intParagraphCount, intIndex3, stringParagraphFontColor, stringParagraphHighlightColor, trackChangesFollower, mapColor, mapHighlight);
                                        stringBuilder.Append(DocumentIQ.HYPHEN_H);
                                    }
                                    break;
                                case "w:sdtPr":
                                case "w:sdtEndPr":
                                    {
                                        // A property block pushes an ignore entry so everything
                                        // inside it is skipped; its end tag pops the entry again.
                                        if (xmlReader.NodeType == XmlNodeType.EndElement)
                                        {
                                            contentControlPartsFollower.EndObject();
                                        }
                                        else if (xmlReader.NodeType == XmlNodeType.Element && !xmlReader.IsEmptyElement)
                                        {
                                            if (string.Compare(xmlReader.Name, "w:sdtPr", StringComparison.OrdinalIgnoreCase) == 0)
                                            {
                                                contentControlPartsFollower.NewObject(eControlControlParts.SdtPr, true);
                                            }
                                            else if (string.Compare(xmlReader.Name, "w:sdtEndPr", StringComparison.OrdinalIgnoreCase) == 0)
                                            {
                                                contentControlPartsFollower.NewObject(eControlControlParts.SdtEndPr, true);
                                            }
                                        }
                                    }
                                    break;
                            }
                            break;
                    }

                    // Text handling after the element switch. The switch may already have moved
                    // the reader, so the node here is whatever the last Read returned. Binary
                    // data, field data, headers, footers and ignored revision scopes contribute no
                    // text.
                    if (!boolVRoPrefix && !boolSkipFieldCode && !boolVhaPrefix && !boolVArtPrefix)
                    {
                        //Only if trackchanges is not excluded.
                        if (trackChangesFollower.Attributes == null || !trackChangesFollower.Attributes.IsIgnore)
                        {
                            // Only text and significant whitespace nodes add characters; element
                            // nodes reaching this point add nothing.
                            if (xmlReader.NodeType == XmlNodeType.Text || xmlReader.NodeType == XmlNodeType.SignificantWhitespace)
                            {
                                if (boolFieldCode)
                                {
                                    //Analyze field codes
                                    if (boolInstrText)
                                    {
                                        // Every instruction text is checked for TOC or TOA,
                                        // whether or not field codes are shown.
                                        fieldFollower.InstrText(xmlReader.Value);
                                    }
                                    if (boolShowFieldCodes)
                                    {
                                        // With field codes shown, only the instruction text is
                                        // kept, wrapped in FIELD_CODE_START and FIELD_CODE_END,
                                        // and result text is dropped. Example: with 5 characters
                                        // already present and instruction ' PAGE ', the start mark
                                        // sits at 5, the six instruction characters at 6 to 11 are
                                        // recorded in MapFieldCodeText, and the end mark sits at
                                        // 12.
                                        if (boolInstrText && !boolShowInnerText)
                                        {
                                            // Inside a revision scope, tags are written for the
                                            // start mark, each instruction character and the end
                                            // mark, at the positions they will take.
                                            bool boolInclude = trackChangesFollower.Attributes != null && trackChangesFollower.Attributes.TrackChange != eTrackChanges.None;
                                            if (boolInclude)
                                            {
                                                if (!trackChanges.ContainsKey(intParagraphCount))
                                                {
                                                    trackChanges.Add(intParagraphCount, new Dictionary<int, eTrackChanges>());
                                                }
                                                trackChanges[intParagraphCount].Add(stringBuilder.Length, trackChangesFollower.Attributes.TrackChange);
                                            }
                                            stringBuilder.Append(DocumentIQ.FIELD_CODE_START);
                                            int intIndexCodeStart = stringBuilder.Length;
                                            if (boolInclude)
                                            {
                                                if (!trackChanges.ContainsKey(intParagraphCount))
                                                {
                                                    trackChanges.Add(intParagraphCount, new Dictionary<int, eTrackChanges>());
                                                }
                                                for (int intIndex = stringBuilder.Length; intIndex < stringBuilder.Length + xmlReader.Value.Length; intIndex++)
                                                {
                                                    trackChanges[intParagraphCount].Add(intIndex, trackChangesFollower.Attributes.TrackChange);
                                                }
                                            }
                                            stringBuilder.Append(xmlReader.Value);
                                            int intIndexCodeEnd = stringBuilder.Length;
                                            if (!mapFieldCodeText.ContainsKey(intParagraphCount))
                                            {
                                                mapFieldCodeText.Add(intParagraphCount, new Hashtable());
                                            }
                                            for (int intIndex = intIndexCodeStart; intIndex < intIndexCodeEnd; intIndex++)
                                            {
                                                if (!mapFieldCodeText[intParagraphCount].ContainsKey(intIndex))
                                                {
                                                    mapFieldCodeText[intParagraphCount].Add(intIndex, intIndex);
                                                }
                                            }
                                            if (boolInclude)
                                            {
                                                if (!trackChanges.ContainsKey(intParagraphCount))
                                                {
                                                    trackChanges.Add(intParagraphCount, new Dictionary<int, eTrackChanges>());
                                                }
                                                trackChanges[intParagraphCount].Add(stringBuilder.Length, trackChangesFollower.Attributes.TrackChange);
                                            }
                                            stringBuilder.Append(DocumentIQ.FIELD_CODE_END);
                                        }
                                    }
                                    else if (boolInstrText && xmlReader.Value.Trim().ToLower().StartsWith("listnum"))
                                    {
                                        NumberingElement elementListNum = new NumberingElement(eNumberingType.ListNumList);
                                        NumberingEngine.DecodeListNumDefinition(elementListNum, xmlReader.Value.Trim());

                                        while (xmlReader.Read())
                                        {
                                            boolBreak = false;
                                            switch (xmlReader.Name)
                                            {
                                                case "w:fldChar":
                                                    string stringValueAux4 = xmlReader.GetAttribute("w:fldCharType");
                                                    switch (stringValueAux4)
                                                    {
                                                        case "begin":
                                                            if (intFieldDepth == 0)
                                                            {
                                                                int intCharParagraph = stringBuilder.Length;
                                                                if (!mapNewWords.ContainsKey(intParagraphCount))
                                                                {
                                                                    mapNewWords.Add(intParagraphCount, new Hashtable());
                                                                }
                                                                if (!mapNewWords[intParagraphCount].ContainsKey(intCharParagraph))
                                                                {
                                                                    mapNewWords[intParagraphCount].Add(intCharParagraph, intCharParagraph);
                                                                }
                                                            }
                                                            boolFieldCode = true;
                                                            intFieldDepth += 1;
                                                            break;
                                                        case "separate":
                                                            if (intFieldDepth == 1)
                                                            {
                                                                boolShowInnerText = true;
                                                            }
                                                            break;
                                                        case "end":
                                                            intFieldDepth -= 1;
                                                            // When the outermost field closes, the LISTNUM's
                                                            // numbering is computed at the current position,
                                                            // taking the paragraph's earlier LISTNUM fields and
                                                            // the last numbered paragraph into account.
                                                            if (intFieldDepth == 0)
                                                            {
                                                                boolFieldCode = false;
                                                                boolShowInnerText = false;
                                                                int intCharParagraph = stringBuilder.Length;
                                                                if (!mapNewWords.ContainsKey(intParagraphCount))
                                                                {
                                                                    mapNewWords.Add(intParagraphCount, new Hashtable());
                                                                }
                                                                if (!mapNewWords[intParagraphCount].ContainsKey(intCharParagraph))
                                                                {
                                                                    mapNewWords[intParagraphCount].Add(intCharParagraph, intCharParagraph);
                                                                }
                                                                if (levelRestartByNumId == null)
                                                                {
                                                                    levelRestartByNumId = numberingData.GetAllLevelRestart();
                                                                }
                                                                if (levelOverriteByNumId == null)
                                                                {
                                                                    levelOverriteByNumId = numberingData.GetAllLevelOverrite();
                                                                }
                                                                TextIQ.ProcessListnum(elementListNum, listCounters, levelRestartByNumId, levelOverriteByNumId, listnumElement, intCharParagraph, intLastNumParagraphIndex, intParagraphCount, ref stringLastNumId, ref stringLastNumIllvl, hashtableNumberingKeywords, numberingData);
                                                                boolBreak = true;
                                                            }
                                                            break;
                                                    }
                                                    break;
                                            }
                                            if (boolBreak)
                                            {
                                                // Leaving the look-ahead loop also leaves field
                                                // mode.
                                                boolFieldCode = false;
                                                boolShowInnerText = false;
                                                boolBreak = false;
                                                break;
                                            }
                                        }
                                        boolBreak = false;
                                        // Only a LISTNUM that produced a pattern is kept, keyed by
                                        // its start position.
                                        if (!string.IsNullOrEmpty(elementListNum.Pattern))
                                        {
                                            if (listnumElement == null)
                                            {
                                                listnumElement = new Dictionary<int, NumberingElement>();
                                            }
                                            listnumElement.Add(elementListNum.ListNumStart, elementListNum);
                                        }
                                        // The FIELD_CODE_END character is placed at the position
                                        // recorded as the LISTNUM's start.
                                        stringBuilder.Append(DocumentIQ.FIELD_CODE_END);
                                    }
                                    else if (boolShowInnerText && !boolInstrText)
                                    {
                                        // Field result text is appended with revision tags and
                                        // marked in MapFieldCodeText, but gets no font, colour or
                                        // effect entries.
                                        if (boolHidden && !boolShowHiddenText)
                                        {
                                            continue;
                                        }
                                        int intIndexTextBetweenFieldsStart = stringBuilder.Length;
                                        if (trackChangesFollower.Attributes != null && trackChangesFollower.Attributes.TrackChange != eTrackChanges.None)
                                        {
                                            if (!trackChanges.ContainsKey(intParagraphCount))
                                            {
                                                trackChanges.Add(intParagraphCount, new Dictionary<int, eTrackChanges>());
                                            }
                                            for (int intIndex = stringBuilder.Length; intIndex < stringBuilder.Length + xmlReader.Value.Length; intIndex++)
                                            {
                                                trackChanges[intParagraphCount].Add(intIndex, trackChangesFollower.Attributes.TrackChange);
                                            }
                                        }
                                        stringBuilder.Append(xmlReader.Value);
                                        int intIndexTextBetweenFieldsEnd = stringBuilder.Length;
                                        if (!mapFieldCodeText.ContainsKey(intParagraphCount))
                                        {
                                            mapFieldCodeText.Add(intParagraphCount, new Hashtable());
                                        }
                                        for (int intIndex = intIndexTextBetweenFieldsStart; intIndex < intIndexTextBetweenFieldsEnd; intIndex++)
                                        {
                                            if (!mapFieldCodeText[intParagraphCount].ContainsKey(intIndex))
                                            {
                                                mapFieldCodeText[intParagraphCount].Add(intIndex, intIndex);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Ordinary text that is hidden is skipped when hidden text is
                                    // not shown.
                                    if (boolHidden && !boolShowHiddenText)
                                    {
                                        continue;
                                    }
                                    else if (!boolHidden && (!string.IsNullOrEmpty(stringSymFontName) && !string.IsNullOrEmpty(stringHexCharCode)) && xmlReader.Value.Length == 1)
                                    {
                                        if (!mapSymbols.ContainsKey(intParagraphCount))
                                        {
                                            mapSymbols.Add(intParagraphCount, new Dictionary<int, string[]>());
                                        }
                                        mapSymbols[intParagraphCount].Add(stringBuilder.Length, new string[] { stringSymFontName, stringHexCharCode });
                                    }
                                    stringSymFontName = string.Empty;
                                    stringHexCharCode = string.Empty;
                                    // Each map below gets one entry per character of the node,
                                    // keyed by the position the character will have once appended,
                                    // which is why every range starts at the builder length before
                                    // the Append at the end.
                                    if (trackChangesFollower.Attributes != null && trackChangesFollower.Attributes.TrackChange != eTrackChanges.None)
                                    {
                                        if (!trackChanges.ContainsKey(intParagraphCount))
                                        {
                                            trackChanges.Add(intParagraphCount, new Dictionary<int, eTrackChanges>());
                                        }
                                        for (int intIndex = stringBuilder.Length; intIndex < stringBuilder.Length + xmlReader.Value.Length; intIndex++)
                                        {
                                            trackChanges[intParagraphCount].Add(intIndex, trackChangesFollower.Attributes.TrackChange);
                                        }
                                    }
                                    // Style and underline entries are only written when they are
                                    // not Regular and not Undefined, so a missing key stands for
                                    // the default.
                                    if (fontAttributesFollower.Attributes != null && fontAttributesFollower.Attributes.FontStyle != eFontStyle.Regular)
                                    {
                                        if (!mapFontStyle.ContainsKey(intParagraphCount))
                                        {
                                            mapFontStyle.Add(intParagraphCount, new Dictionary<int, eFontStyle>());
                                        }
                                        for (int intIndex = stringBuilder.Length; intIndex < stringBuilder.Length + xmlReader.Value.Length; intIndex++)
                                        {
                                            mapFontStyle[intParagraphCount].Add(intIndex, fontAttributesFollower.Attributes.FontStyle);
                                        }
                                    }
                                    if (fontAttributesFollower.Attributes != null && fontAttributesFollower.Attributes.FontUnderlineStyle != eFontUnderlineStyle.Undefined)
                                    {
                                        if (!mapFontUnderlineStyle.ContainsKey(intParagraphCount))
                                        {
                                            mapFontUnderlineStyle.Add(intParagraphCount, new Dictionary<int, eFontUnderlineStyle>());
                                        }
                                        for (int intIndex = stringBuilder.Length; intIndex < stringBuilder.Length + xmlReader.Value.Length; intIndex++)
                                        {
                                            mapFontUnderlineStyle[intParagraphCount].Add(intIndex, fontAttributesFollower.Attributes.FontUnderlineStyle);
                                        }
                                    }
                                    // Every character gets a font entry, resolved from the current
                                    // font and the character itself.
                                    if (!mapFont.ContainsKey(intParagraphCount))
                                    {
                                        mapFont.Add(intParagraphCount, new Dictionary<int, string>());
                                    }
                                    string stringText = xmlReader.Value;
                                    for (int intIndex = stringBuilder.Length; intIndex < stringBuilder.Length + stringText.Length; intIndex++)
                                    {
                                        //Specific font-per-character is defined by a combination of font name and its class.
                                        mapFont[intParagraphCount].Add(intIndex, numberingData.GetFontName(fontParagraph, stringText[intIndex - stringBuilder.Length]));
                                        // When the current font is a symbol font, each character
                                        // is also recorded in MapSymbols with the font's Ascii
                                        // name and the character's hex code.
                                        if (fontParagraph.Symbol)
                                        {
                                            if (!mapSymbols.ContainsKey(intParagraphCount))
                                            {
                                                mapSymbols.Add(intParagraphCount, new Dictionary<int, string[]>());
                                            }
                                            mapSymbols[intParagraphCount].Add(intIndex, new string [] {fontParagraph.Ascii, FontIQ.GetCharHexCode(stringText[intIndex - stringBuilder.Length])});
                                        }
                                    }
                                    // Colour and highlight are stored for every character, even
                                    // when the value is empty.
                                    if (!mapColor.ContainsKey(intParagraphCount))
                                    {
                                        mapColor.Add(intParagraphCount, new Dictionary<int, string>());
                                    }
                                    for (int intIndex = stringBuilder.Length; intIndex < stringBuilder.Length + xmlReader.Value.Length; intIndex++)
                                    {
                                        mapColor[intParagraphCount].Add(intIndex, stringParagraphFontColor);
                                    }
                                    if (!mapHighlight.ContainsKey(intParagraphCount))
                                    {
                                        mapHighlight.Add(intParagraphCount, new Dictionary<int, string>());
                                    }
                                    for (int intIndex = stringBuilder.Length; intIndex < stringBuilder.Length + xmlReader.Value.Length; intIndex++)
                                    {
                                        mapHighlight[intParagraphCount].Add(intIndex, stringParagraphHighlightColor);
                                    }
                                    // Effects are stored only when some effect is set.
                                    if (fontAttributesFollower.Attributes != null && fontAttributesFollower.Attributes.FontEffect != eFontEffect.None)
                                    {
                                        if (!mapFontEffect.ContainsKey(intParagraphCount))
                                        {
                                            mapFontEffect.Add(intParagraphCount, new Dictionary<int, eFontEffect>());
                                        }
                                        for (int intIndex = stringBuilder.Length; intIndex < stringBuilder.Length + xmlReader.Value.Length; intIndex++)
                                        {
                                            mapFontEffect[intParagraphCount].Add(intIndex, fontAttributesFollower.Attributes.FontEffect);
                                        }
                                        // Small caps and all caps are appended in upper case.
                                        if ((fontAttributesFollower.Attributes.FontEffect & eFontEffect.SmallCaps) == eFontEffect.SmallCaps || (fontAttributesFollower.Attributes.FontEffect & eFontEffect.AllCaps) == eFontEffect.AllCaps)
                                        {
                                            stringBuilder.Append(xmlReader.Value.ToUpper());
                                        }
                                        else
                                        {
                                            stringBuilder.Append(xmlReader.Value);
                                        }
                                    }
                                    else
                                    {
                                        stringBuilder.Append(xmlReader.Value);
                                    }
                                }
                            }
                        }
                    }
                    // Returns only after the body end at the starting depth.
                    if (boolBreak)
                    {
                        return;
                    }
                    // Stores the finished paragraph. A hidden paragraph is stored only when hidden
                    // text is shown; either way the hidden flag and the store request are cleared.
                    if (boolProcessParagraph)
                    {
                        // An explicit left indent does not carry over into the next paragraph.
                        flParagraphIndentLeft = 0;
                        if (!boolHiddenParagraph || (boolHiddenParagraph && boolShowHiddenText != false))
                        {
                            stringBuilder.Append(DocumentIQ.PARAGRAPH_END);
                            // Justification and indent are written with the indexer, so a later
                            // write for the same index replaces them.
                            mapParagraphJustification[intParagraphCount] = intParagraphJustification;
                            mapParagraphIndent[intParagraphCount] = intParagraphIndent;
                            if (boolForceStoryType)
                            {
                                mapStoryType.Add(intParagraphCount, forcedStoryType);
                            }
                            else
                            {
                                mapStoryType.Add(intParagraphCount, storyTypeCurrent);
                            }
                            listStoryParagraphs.Add(intParagraphCount);
                            // The paragraph's LISTNUM fields are attached under the same index.
                            if (listnumElement != null)
                            {
                                mapListNums.Add(intParagraphCount, listnumElement);
                            }
                            // Text is replaced when the index already exists, unlike the story
                            // type and table maps, which use Add.
                            if (returnValue.ContainsKey(intParagraphCount))
                            {
                                returnValue[intParagraphCount] = stringBuilder.ToString();
                            }
                            else
                            {
                                returnValue.Add(intParagraphCount, stringBuilder.ToString());
                            }
                            stringBuilder.Clear();
                            // A paragraph inside a table is tagged with the top entry, which is
                            // the current cell.
                            if (stackTableCells.Count > 0)
                            {
                                mapTableCells.Add(intParagraphCount, stackTableCells.Peek());
                            }
                            // Moves the index past every used key so no stored paragraph is
                            // overwritten.
                            while (returnValue.ContainsKey(intParagraphCount))
                            {
                                intParagraphCount += 1;
                            }
                            // Defaults for the next paragraph; the numbering and LISTNUM state end
                            // with this one.
                            fontParagraph = numberingData.GetFont(string.Empty, NumberingFactory.eStyleType.paragraph);
                            stringParagraphFontColor = numberingData.GetFontColor(string.Empty, NumberingFactory.eStyleType.paragraph);
                            stringParagraphHighlightColor = numberingData.GetFontHighlight(string.Empty, NumberingFactory.eStyleType.paragraph);
                            intParagraphJustification = numberingData.GetJustification(string.Empty, NumberingFactory.eStyleType.paragraph);
                            intParagraphIndent = numberingData.GetIndent(string.Empty, NumberingFactory.eStyleType.paragraph);
                            numberingElement = null;
                            listnumElement = null;
                        }
                        if (boolHiddenParagraph)
                        {
                            boolHiddenParagraph = false;
                        }
                        boolProcessParagraph = false;
                    }
                }
            }
        }
        /// <summary>
        /// Stores the formatting of one character the parser is about to append, at tabIndex, the
        /// builder length before the Append: style, underline and effect only when not default,
        /// colour and highlight always, and the revision kind inside an insert, delete or comment
        /// scope. No font name is stored, so Font returns the MapSymbols font or an empty string
        /// for such characters.
        /// </summary>
        private static void StoreFormattingForCharacter(IDictionary<int, Dictionary<int, eFontEffect>> mapFontEffect, IDictionary<int, Dictionary<int, eFontStyle>> mapFontStyle, IDictionary<int, Dictionary<int, eFontUnderlineStyle>> mapFontUnderlineStyle, IDictionary<int, Dictionary<int, eTrackChanges>> trackChanges, FontAttributesFollower attributesFollower, int intParagraphCount, int tabIndex, string fontColor, string fontHighlight, TrackChangesFollower trackChangesFollower, IDictionary<int, Dictionary<int, string>> mapColor, IDictionary<int, Dictionary<int, string>> mapHighlight)
        {
            if (attributesFollower.Attributes != null && attributesFollower.Attributes.FontStyle != eFontStyle.Regular)
            {
                if (!mapFontStyle.ContainsKey(intParagraphCount))
                {
                    mapFontStyle.Add(intParagraphCount, new Dictionary<int, eFontStyle>());
                }
                mapFontStyle[intParagraphCount].Add(tabIndex, attributesFollower.Attributes.FontStyle);
            }
            if (attributesFollower.Attributes != null && attributesFollower.Attributes.FontUnderlineStyle != eFontUnderlineStyle.Undefined)
            {
                if (!mapFontUnderlineStyle.ContainsKey(intParagraphCount))
                {
                    mapFontUnderlineStyle.Add(intParagraphCount, new Dictionary<int, eFontUnderlineStyle>());
                }
                mapFontUnderlineStyle[intParagraphCount].Add(tabIndex, attributesFollower.Attributes.FontUnderlineStyle);
            }
            if (!mapColor.ContainsKey(intParagraphCount))
            {
                mapColor.Add(intParagraphCount, new Dictionary<int, string>());
            }
            mapColor[intParagraphCount].Add(tabIndex, fontColor);
            if (!mapHighlight.ContainsKey(intParagraphCount))
            {
                mapHighlight.Add(intParagraphCount, new Dictionary<int, string>());
            }
            mapHighlight[intParagraphCount].Add(tabIndex, fontHighlight);
            if (attributesFollower.Attributes != null && attributesFollower.Attributes.FontEffect != eFontEffect.None)
            {
                if (!mapFontEffect.ContainsKey(intParagraphCount))
                {
                    mapFontEffect.Add(intParagraphCount, new Dictionary<int, eFontEffect>());
                }
                mapFontEffect[intParagraphCount].Add(tabIndex, attributesFollower.Attributes.FontEffect);
            }
            if (trackChangesFollower.Attributes != null && trackChangesFollower.Attributes.TrackChange != eTrackChanges.None)
            {
                if (!trackChanges.ContainsKey(intParagraphCount))
                {
                    trackChanges.Add(intParagraphCount, new Dictionary<int, eTrackChanges>());
                }
                trackChanges[intParagraphCount].Add(tabIndex, trackChangesFollower.Attributes.TrackChange);
            }                            
        }
        /// <summary>
        /// Looks up the level in the list's abstract definition: true when it exists with a format
        /// other than none, false with emptyLevel set when the format is none, and false with
        /// emptyLevel untouched when the list, the definition or the level is missing. Example:
        /// numFmt decimal gives true, none gives false with emptyLevel true. emptyLevel is only
        /// ever set to true, so the caller starts it at false.
        /// </summary>
        private static bool NumberingElementIsAnAutoList(string numId, int level, NumberingFactory numberingData, ref bool emptyLevel)
        {
            if (numberingData.Lists.ContainsKey(numId) && numberingData.ListsDef.ContainsKey(numberingData.Lists[numId].AbstractNumId) && numberingData.ListsDef[numberingData.Lists[numId].AbstractNumId].Levels.ContainsKey(level.ToString()))
            {
                if (String.Compare(numberingData.ListsDef[numberingData.Lists[numId].AbstractNumId].Levels[level.ToString(CultureInfo.InvariantCulture)].NumFmt, "none", System.StringComparison.OrdinalIgnoreCase) == 0)
                {
                    emptyLevel = true;
                    return false;
                }
                else
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Resolves a decoded LISTNUM in three dependent steps: list ids first, then the level,
        /// which may use the last level seen, then the pattern, which needs both and advances the
        /// list counters. stringLastNumId and stringLastNumIllvl are updated so following LISTNUM
        /// fields inherit them.
        /// </summary>
        public static void ProcessListnum(NumberingElement listnumElement, Dictionary<string, Dictionary<string, int>> listCounters, Dictionary<string, Dictionary<string, string>> levelRestartByNumId, Dictionary<string, Dictionary<string, string>> levelOverriteByNumId, Dictionary<int, NumberingElement> listNums, int intParagraphsCharPosition, int intLastNumParagraphIndex, int intParagraphCount, ref string stringLastNumId, ref string stringLastNumIllvl, Hashtable hashtableNumberingKeywords, NumberingFactory numberingData)
        {
            PopulateListnumIds(listnumElement, ref stringLastNumId, numberingData);
            PopulateListnumLevel(listnumElement, listNums, intParagraphsCharPosition, intLastNumParagraphIndex, intParagraphCount, ref stringLastNumIllvl);
            TextIQ.PopulateNumberingElementPattern(listnumElement, listCounters, levelRestartByNumId, levelOverriteByNumId, intParagraphsCharPosition, hashtableNumberingKeywords, numberingData);
        }
        public static void PopulateNumberingElementPattern(NumberingElement listnumElement, Dictionary<string, Dictionary<string, int>> listCounters, Dictionary<string, Dictionary<string, string>> levelRestartByNumId, Dictionary<string, Dictionary<string, string>> levelOverriteByNumId, int intParagraphsCharPosition, Hashtable hashtableNumberingKeywords, NumberingFactory numberingData)
        {
            // Builds the number text for one list item and records where it sits; this is shared
            // by numbered paragraphs and LISTNUM fields.
            int intNumIllvl = 0;
            // An element without a list id is marked 0 and gets no pattern.
            if (string.IsNullOrEmpty(listnumElement.NumId))
            {
                listnumElement.NumId = "0";
                return;
            }
            // LISTNUM elements take their level from ListNumLevel, where text that is not a number
            // gives 0; list paragraphs use Ilvl.
            if (listnumElement.Type == eNumberingType.ListNumList)
            {
                int.TryParse(listnumElement.ListNumLevel, out intNumIllvl);
            }
            else
            {
                intNumIllvl = listnumElement.Ilvl;
            }
            // This call advances the list's counters, so calling it twice for one item numbers the
            // item twice.
            SortedList<string, string[]> listLevelsRequested = TextIQ.GetLevelsRequested(listCounters, listnumElement, intNumIllvl, levelRestartByNumId, levelOverriteByNumId);
            // A LISTNUM start-at switch overrides the requested level's value with one less than
            // it, matching the start minus one used for level overrides: start at 5 stores 4. The
            // shared counter itself is not changed.
            if (!string.IsNullOrEmpty(listnumElement.ListNumStartAt))
            {
                var counter = 0;
                if (int.TryParse(listnumElement.ListNumStartAt, out counter))
                {
                    listLevelsRequested[intNumIllvl.ToString(CultureInfo.InvariantCulture)][0] = (counter - 1).ToString(CultureInfo.InvariantCulture);
                }
            }
            // The pattern is composed from the abstract definition and the per-level values;
            // ListNumStart and ListNumLength then locate it in the paragraph text.
            string stringPattern = numberingData.GetTextPatternByAbstractNumId(listnumElement.AbstractNumId, listLevelsRequested);
            listnumElement.AddPattern(stringPattern, hashtableNumberingKeywords);
            listnumElement.ListNumStart = intParagraphsCharPosition;
            listnumElement.ListNumLength = stringPattern.Length;
        }
        public static void PopulateNumberingElementPattern(NumberingElement listnumElement, Dictionary<string, Dictionary<string, int>> listCounters, Dictionary<string, Dictionary<string, string>> levelRestartByNumId, Dictionary<string, Dictionary<string, string>> levelOverriteByNumId, Hashtable hashtableNumberingKeywords, NumberingFactory numberingData)
        {
            // Reuses the position already stored on the element.
            PopulateNumberingElementPattern(listnumElement, listCounters, levelRestartByNumId, levelOverriteByNumId, listnumElement.ListNumStart, hashtableNumberingKeywords, numberingData);
        }
        private static void PopulateListnumLevel(NumberingElement listnumElement, Dictionary<int, NumberingElement> listNums, int intParagraphsCharPosition, int intLastNumParagraphIndex, int intParagraphCount, ref string stringLastNumIllvl)
        {
            // A level named in the LISTNUM itself is kept; a level is only chosen when none was
            // given.
            if (string.IsNullOrEmpty(listnumElement.ListNumLevel))
            {
                // At position 0 of the paragraph that is itself the last numbered paragraph, the
                // field goes one level deeper than that paragraph and that deeper level becomes
                // the last level; at position 0 of any other paragraph it keeps the last level.
                // Example: last level 0 gives 1.
                if (intParagraphsCharPosition == 0)
                {
                    if (intLastNumParagraphIndex == intParagraphCount)
                    {
                        listnumElement.ListNumLevel = (System.Convert.ToInt32(stringLastNumIllvl) + 1).ToString();
                        stringLastNumIllvl = listnumElement.ListNumLevel;
                    }
                    else
                    {
                        listnumElement.ListNumLevel = stringLastNumIllvl;
                    }
                }
                else if (listNums != null && listNums.Count == 1 && (listNums.Values.ToList()[0].ListNumStart == 0))
                {
                    listnumElement.ListNumLevel = (System.Convert.ToInt32(stringLastNumIllvl) + 1).ToString();
                    stringLastNumIllvl = listnumElement.ListNumLevel;
                }
                else
                {
                    listnumElement.ListNumLevel = stringLastNumIllvl;
                }
            }
        }
        private static void PopulateListnumIds(NumberingElement listnumElement, ref string stringLastNumId, NumberingFactory numberingData)
        {
            // A named list is looked up by its name, falling back to the NumberDefault abstract id
            // when the name is unknown, and its numId is then taken from the abstract id.
            if (!string.IsNullOrEmpty(listnumElement.ListNumListName))
            {
                listnumElement.AbstractNumId = numberingData.GetAbstractNumIdByNumName(listnumElement.ListNumListName);
                if (string.IsNullOrEmpty(listnumElement.AbstractNumId))
                {
                    listnumElement.AbstractNumId = "NumberDefault";
                    int intNumId = 10000;
                    while (numberingData.Lists.ContainsKey(intNumId.ToString(CultureInfo.InvariantCulture)))
                    {
                        intNumId += 1;
                    }
                    Symenex.IQ.Build.Numbering.List aux = new Symenex.IQ.Build.Numbering.List(intNumId.ToString(CultureInfo.InvariantCulture));
                    aux.AbstractNumId = listnumElement.AbstractNumId;
                    aux.LevelStartOverride = new Dictionary<string, string> { { "0", "1" }, { "1", "1" }, { "2", "1" }, { "3", "1" }, { "4", "1" }, { "5", "1" }, { "6", "1" }, { "7", "1" }, { "8", "1" } };
                }
                listnumElement.NumId = numberingData.GetNumIdByAbstractNumId(listnumElement.AbstractNumId);
            }
            else
            {
                // An unnamed LISTNUM continues the last list used, or NumberDefault when there was
                // none, and its abstract id is looked up from that.
                listnumElement.NumId = !string.IsNullOrEmpty(stringLastNumId) ? stringLastNumId : "NumberDefault";
                listnumElement.AbstractNumId = numberingData.GetAbstractNumIdByNumId(listnumElement.NumId);
            }
            // The chosen numId becomes the last list for the next field.
            stringLastNumId = listnumElement.NumId;
        }
        /// <summary>
        /// Advances the counters of one list for an item at level intNumIllvl and returns the value
        /// of every level up to it, keyed by level as text, each with two extra empty slots. Levels
        /// above the item show at least 0, the item's level is incremented or taken from a pending
        /// override, and deeper levels are reset to -1 unless a restart entry names a level other
        /// than the item's.
        /// </summary>
        public static SortedList<string, string[]> GetLevelsRequested(Dictionary<string, Dictionary<string, int>> listCounters, NumberingElement numberingElement, int intNumIllvl, Dictionary<string, Dictionary<string, string>> levelRestartByNumId, Dictionary<string, Dictionary<string, string>> levelOverrideByNumId)
        {
            if (!listCounters.ContainsKey(numberingElement.AbstractNumId))
            {
                // Counters for levels 0 to 8 start at -1, so the first increment gives 0, in line
                // with the start minus one that numbering overrides store.
                listCounters[numberingElement.AbstractNumId] = new Dictionary<string, int> { { "0", -1 }, { "1", -1 }, { "2", -1 }, { "3", -1 }, { "4", -1 }, { "5", -1 }, { "6", -1 }, { "7", -1 }, { "8", -1 } };
            }
            Dictionary<string, int> listCountersAux = listCounters[numberingElement.AbstractNumId];
            // The restart and override tables must contain the item's numId.
            Dictionary<string, string> levelRestart = levelRestartByNumId[numberingElement.NumId];
            SortedList<string, string[]> listLevelsRequested = new SortedList<string, string[]>();
            bool breakCounter = false;
            // Example with no overrides or restarts: an item at level 1 on fresh counters yields 0
            // for levels 0 and 1; a second one yields 0 and 1; an item at level 0 then yields 1
            // and resets level 1 to -1, so the next level 1 item shows 0 again.
            for (int intLevel = 0; intLevel < listCountersAux.Count; intLevel++)
            {
                if (intLevel == intNumIllvl)
                {
                    // An override for this level sets the counter directly, an empty value
                    // counting as 0, and all overrides of this numId are then discarded so they
                    // apply to the first item only.
                    if (levelOverrideByNumId[numberingElement.NumId].ContainsKey(intLevel.ToString(CultureInfo.InvariantCulture)))
                    {
                        int intValueFromOverride = System.Convert.ToInt32(string.IsNullOrEmpty(levelOverrideByNumId[numberingElement.NumId][intLevel.ToString(CultureInfo.InvariantCulture)]) ? "0" : levelOverrideByNumId[numberingElement.NumId][intLevel.ToString(CultureInfo.InvariantCulture)]);
                        listCountersAux[intLevel.ToString(CultureInfo.InvariantCulture)] = intValueFromOverride;
                        levelOverrideByNumId[numberingElement.NumId] = new Dictionary<string, string>();
                    }
                    else
                    {
                        listCountersAux[intLevel.ToString(CultureInfo.InvariantCulture)] = listCountersAux[intLevel.ToString(CultureInfo.InvariantCulture)] + 1;
                    }

                    listLevelsRequested[intLevel.ToString(CultureInfo.InvariantCulture)] = new string[] { listCountersAux[intLevel.ToString(CultureInfo.InvariantCulture)].ToString(), string.Empty, string.Empty };
                    breakCounter = true;
                }
                else if (breakCounter)
                {
                    // With a restart entry the deeper level resets only when the entry names the
                    // item's level; without one it always resets.
                    if (levelRestart.ContainsKey(intLevel.ToString(CultureInfo.InvariantCulture)))
                    {
                        if (intNumIllvl.ToString(CultureInfo.InvariantCulture) == levelRestart[intLevel.ToString(CultureInfo.InvariantCulture)])
                        {
                            listCountersAux[intLevel.ToString(CultureInfo.InvariantCulture)] = -1;
                        }
                    }
                    else
                    {
                        listCountersAux[intLevel.ToString(CultureInfo.InvariantCulture)] = -1;
                    }
                }
                else
                {
                    int counter = listCountersAux[intLevel.ToString(CultureInfo.InvariantCulture)];
                    // A level above the item that has not been used yet is shown as 0 and keeps
                    // that value.
                    if (counter < 0)
                    {
                        counter = 0;
                        listCountersAux[intLevel.ToString(CultureInfo.InvariantCulture)] = counter;
                    }
                    listLevelsRequested[intLevel.ToString(CultureInfo.InvariantCulture)] = new string[] { counter.ToString(CultureInfo.InvariantCulture), string.Empty, string.Empty };
                }
            }
            return listLevelsRequested;
        }
        private static void AssignParagraphsToTheAnchorCharacter(StoryType storyType, string stringFootnoteId, IDictionary<int, Dictionary<int, List<int>>> mapParagraphStoryTypeElementIndexes, IDictionary<StoryType, IDictionary<string, Tuple<int, int>>> mapAnchors, List<int> listStoryParagraphs)
        {
            // Links a note's paragraphs to the character where its reference was recorded, under
            // that paragraph and position in MapStoryTypeElementIndex; a later note with the same
            // anchor replaces the earlier list. Nothing happens for an empty id or for a note
            // whose reference was never recorded.
            if (!string.IsNullOrEmpty(stringFootnoteId) && mapAnchors.ContainsKey(storyType) && mapAnchors[storyType].ContainsKey(stringFootnoteId))
            {
                Tuple<int, int> tuple = mapAnchors[storyType][stringFootnoteId];
                int intParagraph = tuple.Item1;
                int intCharacter = tuple.Item2;
                if (!mapParagraphStoryTypeElementIndexes.ContainsKey(intParagraph))
                {
                    mapParagraphStoryTypeElementIndexes.Add(intParagraph, new Dictionary<int, List<int>>());
                }
                if (!mapParagraphStoryTypeElementIndexes[intParagraph].ContainsKey(intCharacter))
                {
                    // The list itself is stored, not a copy, so the caller starts a new list
                    // afterwards instead of clearing this one.
                    mapParagraphStoryTypeElementIndexes[intParagraph].Add(intCharacter, listStoryParagraphs);
                }
                else
                {
                    mapParagraphStoryTypeElementIndexes[intParagraph][intCharacter] = listStoryParagraphs;
                }
            }
        }

        /// <summary>
        /// Reads w:docDefaults and each w:style into Style objects and adds them to the factory.
        /// Properties are collected from any descendant, paragraph or run properties alike, until
        /// the next node named w:style or w:docDefaults, which is the style's end tag; the loop
        /// stops at the end of w:styles.
        /// </summary>
        private static void ProcessStyles(XmlReader xmlReader, NumberingFactory numberingData)
        {
            if (xmlReader.IsEmptyElement) return;

            var boolBreak = false;
            Style resultStyle = null;
            while (xmlReader.Read())
            {
                boolBreak = false;
                switch (xmlReader.Name)
                {
                    case "w:styles":
                        if (xmlReader.NodeType == XmlNodeType.EndElement || xmlReader.IsEmptyElement)
                        {
                            boolBreak = true;
                        }
                        break;
                    case "w:style":
                    case "w:docDefaults":
                        // An empty style element is skipped and never added.
                        if (xmlReader.IsEmptyElement) continue;

                        resultStyle = new Style(xmlReader.GetAttribute("w:styleId"))
                                            {
                                                Default = xmlReader.GetAttribute("w:default"),
                                                Type = xmlReader.GetAttribute("w:type")
                                            };

                        bool styleAdded = false;
                        while (xmlReader.Read())
                        {
                            boolBreak = false;
                            switch (xmlReader.Name)
                            {
                                case "w:style":
                                case "w:docDefaults":
                                    // docDefaults has no style id and is stored as w:docDefault.
                                    if (string.IsNullOrEmpty(resultStyle.StyleId))
                                    {
                                        resultStyle.StyleId = "w:docDefault";
                                    }
                                    numberingData.AddStyle(resultStyle);
                                    styleAdded = true;
                                    break;
                                case "w:strike":
                                    // In styles a toggle sets its bit and, when w:val is 0, also
                                    // records the effect in FontEffectResetToOff instead of
                                    // clearing it, keeping an explicit off apart from an effect
                                    // that is not mentioned.
                                    UpdateFontEffect(xmlReader, resultStyle, eFontEffect.Striketrough, VALUE_OFF);
                                    break;
                                case "w:dstrike":
                                    UpdateFontEffect(xmlReader, resultStyle, eFontEffect.DoubleStrikethrough, VALUE_OFF);
                                    break;
                                case "w:vertAlign":
                                    string stringValue = xmlReader.GetAttribute("w:val");
                                    // Compared ignoring case; baseline records both superscript
                                    // and subscript as switched off.
                                    if (string.Compare(stringValue, VALUE_SUPERSCRIPT, StringComparison.OrdinalIgnoreCase) == 0)
                                    {
                                        resultStyle.FontEffect |= eFontEffect.Superscript;
                                    }
                                    else if (string.Compare(stringValue, VALUE_SUBSCRIPT, StringComparison.OrdinalIgnoreCase) == 0)
                                    {
                                        resultStyle.FontEffect |= eFontEffect.Subscript;
                                    }
                                    else if (string.Compare(stringValue, VALUE_BASELINE, StringComparison.OrdinalIgnoreCase) == 0)
                                    {
                                        resultStyle.FontEffectResetToOff.Add(eFontEffect.Superscript, false);
                                        resultStyle.FontEffectResetToOff.Add(eFontEffect.Subscript, false);
                                    }
                                    break;
                                case "w:smallCaps": UpdateFontEffect(xmlReader, resultStyle, eFontEffect.SmallCaps, VALUE_OFF);
                                    break;
                                case "w:caps":
                                    UpdateFontEffect(xmlReader, resultStyle, eFontEffect.AllCaps, VALUE_OFF);
                                    break;
                                case "w:vanish":
                                    UpdateFontEffect(xmlReader, resultStyle, eFontEffect.Hidden, VALUE_OFF);
                                    break;
                                case "w:i":
                                    UpdateFontStyle(xmlReader, resultStyle, eFontStyle.Italic, VALUE_OFF);
                                    break;
                                case "w:b":
                                    UpdateFontStyle(xmlReader, resultStyle, eFontStyle.Bold, VALUE_OFF);
                                    break;
                                case "w:u":
                                    UpdateFontUnderlineStyle(xmlReader, resultStyle);
                                    break;
                                case "w:basedOn":
                                    string stringValueBasedOn = xmlReader.GetAttribute("w:val");
                                    // basedOn, numId, ilvl and outlineLvl are stored as raw text;
                                    // the numId goes into Ilfo.
                                    resultStyle.BasedOn = stringValueBasedOn;
                                    break;
                                case "w:numId":
                                    string stringValueIlfo = xmlReader.GetAttribute("w:val");
                                    resultStyle.Ilfo = stringValueIlfo;
                                    break;
                                case "w:ilvl":
                                    string stringValueIlvl = xmlReader.GetAttribute("w:val");
                                    resultStyle.Ilvl = stringValueIlvl;
                                    break;
                                case "w:outlineLvl":
                                    string stringValueOutlineLvl = xmlReader.GetAttribute("w:val");
                                    resultStyle.OutlineLvl = stringValueOutlineLvl;
                                    break;
                                case "w:tab":
                                    var tab = new Tab { Adjustment = xmlReader.GetAttribute("w:val"), Leader = xmlReader.GetAttribute("w:leader"), Pos = xmlReader.GetAttribute("w:pos") };
                                    resultStyle.AddTab(tab);
                                    break;
                                case "w:spacing":
                                    resultStyle.SpacingAfter = xmlReader.GetAttribute("w:after");
                                    break;
                                case "w:ind":
                                    resultStyle.IndLeft = xmlReader.GetAttribute("w:left");
                                    resultStyle.IndRight = xmlReader.GetAttribute("w:right");
                                    resultStyle.IndHanging = xmlReader.GetAttribute("w:hanging");
                                    resultStyle.FirstLine = xmlReader.GetAttribute("w:firstLine");
                                    break;
                                case "w:jc":
                                    resultStyle.Justification = xmlReader.GetAttribute("w:val");
                                    break;
                                case "w:keepLines":
                                    resultStyle.KeepLines = true;
                                    break;
                                case "w:rFonts":
                                    resultStyle.Font = TextIQ.GetFont(xmlReader);
                                    break;
                                case "w:color":
                                    // Colour keeps the direct value together with the theme
                                    // colour, tint and shade for later resolution.
                                    resultStyle.Color = new ColorIQ(xmlReader.GetAttribute("w:val"), xmlReader.GetAttribute("w:themeColor"), xmlReader.GetAttribute("w:themeTint"), xmlReader.GetAttribute("w:themeShade"));
                                    break;
                                case "w:highlight":
                                    resultStyle.Highlight = ColorsHelper.ConvertST_HighlightColorToSimilarWdColorIndex(xmlReader.GetAttribute("w:val"));
                                    break;
                            }
                            // The inner loop ends right after the style is added.
                            if (styleAdded)
                            {
                                boolBreak = true;
                            }
                            //There is no need to restore styleAdded = false due do having break at this point of the loop.
                            if (boolBreak)
                            {
                                break;
                            }
                        }
                        boolBreak = false;
                        break;
                }
                if (boolBreak)
                {
                    break;
                }
            }
            boolBreak = false;
        }
        private static FontIQ GetFont(XmlReader xmlReader)
        {
            // First check to see whether a combination of direct and and theme formatting are present...
            string stringValueAscii = xmlReader.GetAttribute("w:ascii");
            // Each slot read below, ascii, hAnsi, eastAsia and cs, prefers an explicit font name
            // over a theme reference, and the hint is applied last. Because the hint step always
            // creates the object, GetFont never returns null, even with no attributes present.
            string stringValueAsciiTheme = xmlReader.GetAttribute("w:asciiTheme");
            FontIQ fontIQAux = TextIQ.GetFontValueAscii(null, stringValueAscii, stringValueAsciiTheme);
            string stringValueHAnsi = xmlReader.GetAttribute("w:hAnsi");
            string stringValueHAnsiTheme = xmlReader.GetAttribute("w:hAnsiTheme");
            fontIQAux = TextIQ.GetFontValueHAnsi(fontIQAux, stringValueHAnsi, stringValueHAnsiTheme);
            string stringValueEastAsia = xmlReader.GetAttribute("w:eastAsia");
            string stringValueEastAsiaTheme = xmlReader.GetAttribute("w:eastAsiaTheme");
            fontIQAux = TextIQ.GetFontValueEastAsia(fontIQAux, stringValueEastAsia, stringValueEastAsiaTheme);
            string stringValueCS = xmlReader.GetAttribute("w:cs");
            // The complex-script theme attribute is read as w:cstheme.
            string stringValueCSTheme = xmlReader.GetAttribute("w:cstheme");
            fontIQAux = TextIQ.GetFontValueCS(fontIQAux, stringValueCS, stringValueCSTheme);

            // The EastAsia elements is used to support FE languages, such as Japanese.

            string stringFontHint = xmlReader.GetAttribute("w:hint");
            fontIQAux = TextIQ.GetFontValueHint(fontIQAux, stringFontHint);
            return fontIQAux;
        }

        private static FontIQ GetFontValueHint(FontIQ returnValue, string hint)
        {
            // A missing hint gives Unknown, default maps to HAnsi, and other values are parsed
            // ignoring case; an unrecognised value leaves the enum's default value.
            if (returnValue == null)
            {
                returnValue = new FontIQ();
            }
            if (string.IsNullOrEmpty(hint))
            {
                returnValue.Hint = FontIQ.EHint.Unknown;
            }
            else if (string.CompareOrdinal(hint, "default") == 0)
            {
                returnValue.Hint = FontIQ.EHint.HAnsi;
            }
            else
            {
                FontIQ.EHint eHint = FontIQ.EHint.Unknown;
                Enum.TryParse(hint, true, out eHint);
                returnValue.Hint = eHint;
            }
            return returnValue;
        }

        private static FontIQ GetFontValueAscii(FontIQ returnValue, string ascii, string asciiTheme)
        {
            // The FontIQ is created only when there is something to store: an explicit name is
            // used and the theme ignored, otherwise the theme name is parsed ignoring case, an
            // unknown one giving the enum's default value.
            if (!string.IsNullOrEmpty(ascii))
            {
                if (returnValue == null)
                {
                    returnValue = new FontIQ();
                }
                returnValue.Ascii = ascii;
            }
            else if (!string.IsNullOrEmpty(asciiTheme))
            {
                if (returnValue == null)
                {
                    returnValue = new FontIQ();
                }
                FontIQ.EFontClassificationTheme fontClassificationTheme = FontIQ.EFontClassificationTheme.Unknown;
                Enum.TryParse(asciiTheme, true, out fontClassificationTheme);
                returnValue.AsciiTheme = fontClassificationTheme;
            }
            return returnValue;
        }

        private static FontIQ GetFontValueHAnsi(FontIQ returnValue, string hAnsi, string hAnsiTheme)
        {
            // Same rule as the ascii slot, applied to hAnsi.
            if (!string.IsNullOrEmpty(hAnsi))
            {
                if (returnValue == null)
                {
                    returnValue = new FontIQ();
                }
                returnValue.HAnsi = hAnsi;
            }
            else if (!string.IsNullOrEmpty(hAnsiTheme))
            {
                if (returnValue == null)
                {
                    returnValue = new FontIQ();
                }
                FontIQ.EFontClassificationTheme fontClassificationTheme = FontIQ.EFontClassificationTheme.Unknown;
                Enum.TryParse(hAnsiTheme, true, out fontClassificationTheme);
                returnValue.HAnsiTheme = fontClassificationTheme;
            }
            return returnValue;
        }

        private static FontIQ GetFontValueEastAsia(FontIQ returnValue, string eastAsia, string eastAsiaTheme)
        {
            // Same rule as the ascii slot, applied to eastAsia.
            if (!string.IsNullOrEmpty(eastAsia))
            {
                if (returnValue == null)
                {
                    returnValue = new FontIQ();
                }
                returnValue.EastAsia = eastAsia;
            }
            else if (!string.IsNullOrEmpty(eastAsiaTheme))
            {
                if (returnValue == null)
                {
                    returnValue = new FontIQ();
                }
                FontIQ.EFontClassificationTheme fontClassificationTheme = FontIQ.EFontClassificationTheme.Unknown;
                Enum.TryParse(eastAsiaTheme, true, out fontClassificationTheme);
                returnValue.EastAsiaTheme = fontClassificationTheme;
            }
            return returnValue;
        }

        private static FontIQ GetFontValueCS(FontIQ returnValue, string cs, string cstheme)
        {
            // Same rule as the ascii slot, applied to the complex-script slot.
            if (!string.IsNullOrEmpty(cs))
            {
                if (returnValue == null)
                {
                    returnValue = new FontIQ();
                }
                returnValue.CS = cs;
            }
            else if (!string.IsNullOrEmpty(cstheme))
            {
                if (returnValue == null)
                {
                    returnValue = new FontIQ();
                }
                FontIQ.EFontClassificationTheme fontClassificationTheme = FontIQ.EFontClassificationTheme.Unknown;
                Enum.TryParse(cstheme, true, out fontClassificationTheme);
                returnValue.CSTheme = fontClassificationTheme;
            }
            return returnValue;
        }

        private static void ProcessNumbering(XmlReader xmlReader, NumberingFactory numberingData)
        {
            // Loads numbering.xml: each w:abstractNum becomes a ListDef with its levels, and each
            // w:num a List pointing at an abstract definition with per-level start overrides; both
            // are added to the factory at their end tags, and reading stops at the end of
            // w:numbering.
            if (xmlReader.IsEmptyElement) return;

            ListDef resultAbstractListDef = null;
            ListLevel resultListLevel = null;
            List listResult = null;
            bool boolBreak = false;
            while (xmlReader.Read())
            {
                boolBreak = false;
                switch (xmlReader.Name)
                {
                    case "w:numbering":
                        if (xmlReader.NodeType == XmlNodeType.EndElement || xmlReader.IsEmptyElement)
                        {
                            boolBreak = true;
                        }
                        break;
                    case "w:abstractNum":
                        //get the AbstractNumId and store the AbstractNum
                        string stringAbstractNumId = xmlReader.GetAttribute("w:abstractNumId");
                        resultAbstractListDef = new ListDef(stringAbstractNumId);
                        bool boolBreakInnerWhile = false;
                        while (xmlReader.Read())
                        {
                            boolBreakInnerWhile = false;
                            switch (xmlReader.Name)
                            {
                                case "w:abstractNum":
                                    if (xmlReader.NodeType == XmlNodeType.EndElement)
                                    {
                                        numberingData.AddListDef(resultAbstractListDef);
                                        boolBreakInnerWhile = true;
                                    }
                                    break;
                                case "w:name":
                                    resultAbstractListDef.Name = xmlReader.GetAttribute("w:val");
                                    break;
                                case "w:nsid":
                                    resultAbstractListDef.Lsid = xmlReader.GetAttribute("w:val");
                                    break;
                                case "w:plt":
                                    resultAbstractListDef.Plt = xmlReader.GetAttribute("w:val");
                                    break;
                                case "w:tmpl":
                                    resultAbstractListDef.Tmpl = xmlReader.GetAttribute("w:val");
                                    break;
                                case "w:styleLink":
                                    resultAbstractListDef.StyleLink = xmlReader.GetAttribute("w:val");
                                    break;
                                case "w:listStyleLink":
                                    resultAbstractListDef.ListStyleLink = xmlReader.GetAttribute("w:val");
                                    break;
                                case "w:lvl":
                                    //get the level and store the Level
                                    string stringLevel = xmlReader.GetAttribute("w:ilvl");
                                    // Level properties are read until the level's end tag, where
                                    // the level is added to its definition.
                                    resultListLevel = new ListLevel(stringLevel);
                                    bool boolBreakInnerInnerWhile = false;
                                    while (xmlReader.Read())
                                    {
                                        boolBreakInnerInnerWhile = false;
                                        switch (xmlReader.Name)
                                        {
                                            case "w:lvl":
                                                if (xmlReader.NodeType == XmlNodeType.EndElement)
                                                {
                                                    resultAbstractListDef.AddLevel(resultListLevel);
                                                    boolBreakInnerInnerWhile = true;
                                                }
                                                break;
                                            case "w:start":
                                                resultListLevel.Start = xmlReader.GetAttribute("w:val");
                                                break;
                                            case "w:numFmt":
                                                resultListLevel.NumFmt = xmlReader.GetAttribute("w:val");
                                                break;
                                            case "w:lvlText":
                                                resultListLevel.LvlText = xmlReader.GetAttribute("w:val");
                                                break;
                                            case "w:lvlJc":
                                                resultListLevel.LvlJc = xmlReader.GetAttribute("w:val");
                                                break;
                                            case "w:pStyle":
                                                resultListLevel.PStyle = xmlReader.GetAttribute("w:val");
                                                break;
                                            case "w:ind":
                                                resultListLevel.IndLeft = xmlReader.GetAttribute("w:left");
                                                resultListLevel.Hanging = xmlReader.GetAttribute("w:hanging");
                                                resultListLevel.FirstLine = xmlReader.GetAttribute("w:firstLine");
                                                break;                                         
                                            case "w:lvlRestart":
                                                resultListLevel.LvlRestart = xmlReader.GetAttribute("w:val");
                                                break;
                                        }
                                        if (boolBreakInnerInnerWhile)
                                        {
                                            boolBreakInnerInnerWhile = false;
                                            break;
                                        }
                                    }
                                    break;
                            }
                            if (boolBreakInnerWhile)
                            {
                                boolBreakInnerWhile = false;
                                break;
                            }
                        }
                        break;
                    case "w:num":
                        string stringNumId = xmlReader.GetAttribute("w:numId");
                        // The List is added when its end tag is reached.
                        listResult = new List(stringNumId);
                        bool boolBreakInnerWithWhile = false;
                        while (xmlReader.Read())
                        {
                            boolBreakInnerWithWhile = false;
                            switch (xmlReader.Name)
                            {
                                case "w:num":
                                    if (xmlReader.NodeType == XmlNodeType.EndElement)
                                    {
                                        numberingData.AddList(listResult);
                                        boolBreakInnerWithWhile = true;
                                    }
                                    break;
                                case "w:abstractNumId":
                                    listResult.AbstractNumId = xmlReader.GetAttribute("w:val");
                                    break;
                                case "w:lvlOverride":
                                    // A start override, from w:startOverride or from w:start of an
                                    // overriding level, is stored as start minus one:
                                    // startOverride 3 stores 2. An empty override element, or one
                                    // without a start, stores an empty string, which
                                    // GetLevelsRequested treats as 0.
                                    string lvlOverrideIlvlString = xmlReader.GetAttribute("w:ilvl");
                                    string lvlOverrideStartOverride = string.Empty;
                                    bool boolBreakInnerWithInnerWhile = false;
                                    if (!xmlReader.IsEmptyElement)
                                    {
                                        while (xmlReader.Read())
                                        {
                                            boolBreakInnerWithInnerWhile = false;
                                            switch (xmlReader.Name)
                                            {
                                                case "w:lvlOverride":
                                                    // The next node named w:lvlOverride is taken as the
                                                    // end tag; an override without w:ilvl is not
                                                    // recorded.
                                                    if (lvlOverrideIlvlString != null)
                                                    {
                                                        listResult.LevelStartOverride[lvlOverrideIlvlString] = lvlOverrideStartOverride;
                                                    }
                                                    boolBreakInnerWithInnerWhile = true;
                                                    break;
                                                case "w:startOverride":
                                                case "w:start":
                                                    lvlOverrideStartOverride = (System.Convert.ToInt32(xmlReader.GetAttribute("w:val")) - 1).ToString(CultureInfo.InvariantCulture);
                                                    break;
                                            }
                                            if (boolBreakInnerWithInnerWhile)
                                            {
                                                boolBreakInnerWithInnerWhile = false;
                                                break;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        listResult.LevelStartOverride[lvlOverrideIlvlString] = lvlOverrideStartOverride;
                                    }
                                    break;
                            }
                            if (boolBreakInnerWithWhile)
                            {
                                boolBreakInnerWithWhile = false;
                                break;
                            }
                        }
                        break;
                }
                if (boolBreak)
                {
                    break;
                }
            }
            boolBreak = false;
        }
        private static void SplitDocumentIntoProcessingChunks(string stringXml, Dictionary<string, StringBuilder> dictionaryContent)
        {
            // Splits a flat-XML package into the outer XML of each pkg:part, keyed by pkg:name;
            // parts with the same name are concatenated.
            using (StringReader stringReader = new StringReader(stringXml))
            {
                using (XmlReader xmlReader = XmlReader.Create(stringReader))
                {
                    while (xmlReader.Read())
                    {
                        // A while rather than an if, because ReadOuterXml leaves the reader on the
                        // node after the part, which may be the next pkg:part, and the outer Read
                        // would skip it.
                        while (xmlReader.Name == "pkg:part")
                        {
                            var stringPkgName = xmlReader.GetAttribute("pkg:name");
                            if (!dictionaryContent.ContainsKey(stringPkgName))
                            {
                                dictionaryContent.Add(stringPkgName, new StringBuilder());
                            }
                            dictionaryContent[stringPkgName].Append(xmlReader.ReadOuterXml());
                        }
                    }
                }
            }
        }
        private static bool IsSkipProcessByTrackChanges(string xmlElementName, TrackChangesFollower trackChangesFollower)
        {
            // True when the innermost revision scope is marked ignore; aml:annotation is never
            // skipped.
            return xmlElementName != "aml:annotation" && trackChangesFollower.Attributes != null && trackChangesFollower.Attributes.IsIgnore;
        }
        private static bool IsSkipProcessByContentControlProperties(string xmlElementName, ContentControlPartsFollower contentControlPartsFollower)
        {
            // True inside an ignored content-control property block for every element except
            // w:sdtPr and w:sdtEndPr, whose end tags have to reach the parser to pop the block.
            return xmlElementName != "w:sdtPr" && xmlElementName != "w:sdtEndPr" && contentControlPartsFollower.Attributes != null && contentControlPartsFollower.Attributes.IsIgnore;
        }
        private static void UpdateFontEffect(XmlReader xmlReader, Style style, eFontEffect fontEffectToUpdate, string valueToCompare)
        {
            // Sets the effect on the style; with an empty valueToCompare that is all. When w:val
            // equals it, ignoring case, the effect is also recorded once in FontEffectResetToOff,
            // so the style carries both the bit and an explicit off marker.
            style.FontEffect |= fontEffectToUpdate;
            if (string.IsNullOrEmpty(valueToCompare))
            {
                return;
            }
            string stringValue = xmlReader.GetAttribute("w:val");
            if (!string.IsNullOrEmpty(stringValue) && string.Compare(stringValue, valueToCompare, StringComparison.OrdinalIgnoreCase) == 0)
            {
                if (!style.FontEffectResetToOff.ContainsKey(fontEffectToUpdate))
                {
                    style.FontEffectResetToOff.Add(fontEffectToUpdate, false);
                }
            }
        }
        private static void UpdateFontEffect(XmlReader xmlReader, FontAttributes attributes, eFontEffect fontEffectToUpdate, string valueToCompare)
        {
            // Sets the effect bit, then clears it again when w:val equals valueToCompare. Example:
            // w:caps alone sets AllCaps, while w:caps with w:val 0 leaves AllCaps cleared even if
            // the style had set it.
            attributes.FontEffect |= fontEffectToUpdate;
            if (string.IsNullOrEmpty(valueToCompare))
            {
                return;
            }
            string stringValue = xmlReader.GetAttribute("w:val");
            if (!string.IsNullOrEmpty(stringValue) && string.Compare(stringValue, valueToCompare, StringComparison.OrdinalIgnoreCase) == 0)
            {
                attributes.FontEffect &= ~fontEffectToUpdate;
            }
        }
        private static void UpdateFontStyle(XmlReader xmlReader, Style style, eFontStyle fontStyleToUpdate, string valueToCompare)
        {
            // Same as the style effect update, for bold and italic, recording an explicit off in
            // FontStyleResetToOff.
            style.FontStyle |= fontStyleToUpdate;
            if (string.IsNullOrEmpty(valueToCompare))
            {
                return;
            }
            string stringValue = xmlReader.GetAttribute("w:val");
            if (!string.IsNullOrEmpty(stringValue) && string.Compare(stringValue, valueToCompare, StringComparison.OrdinalIgnoreCase) == 0)
            {
                if (!style.FontStyleResetToOff.ContainsKey(fontStyleToUpdate))
                {
                    style.FontStyleResetToOff.Add(fontStyleToUpdate, false);
                }
            }
        }
        private static void UpdateFontStyle(XmlReader xmlReader, FontAttributes attributes, eFontStyle fontStyleToUpdate, string valueToCompare)
        {
            // Same as the run effect update, for bold and italic: set, then cleared again when
            // w:val is 0.
            attributes.FontStyle |= fontStyleToUpdate;
            if (string.IsNullOrEmpty(valueToCompare))
            {
                return;
            }
            string stringValue = xmlReader.GetAttribute("w:val");
            if (!string.IsNullOrEmpty(stringValue) && string.Compare(stringValue, valueToCompare, StringComparison.OrdinalIgnoreCase) == 0)
            {
                attributes.FontStyle &= ~fontStyleToUpdate;
            }
        }
        private static void UpdateFontUnderlineStyle(XmlReader xmlReader, Style style)
        {
            // Removes HYPHEN characters from w:val before parsing it ignoring case as
            // eFontUnderlineStyle; a missing w:val keeps the current underline, and an unknown
            // value gives the enum's default value.
            var stringValue = xmlReader.GetAttribute("w:val");
            if (!string.IsNullOrEmpty(stringValue))
            {
                stringValue = stringValue.Replace(DocumentIQ.HYPHEN.ToString(CultureInfo.InvariantCulture), string.Empty);
                eFontUnderlineStyle eFontUnderlineStyle = eFontUnderlineStyle.Undefined;
                Enum.TryParse(stringValue, true, out eFontUnderlineStyle);
                style.FontUnderlineStyle = eFontUnderlineStyle;
            }
        }
        private static void UpdateFontUnderlineStyle(XmlReader xmlReader, FontAttributes attributes)
        {
            // Same parsing as the style version, writing into the run's formatting entry.
            var stringValue = xmlReader.GetAttribute("w:val");
            if (!string.IsNullOrEmpty(stringValue))
            {
                stringValue = stringValue.Replace(DocumentIQ.HYPHEN.ToString(CultureInfo.InvariantCulture), string.Empty);
                eFontUnderlineStyle eFontUnderlineStyle = eFontUnderlineStyle.Undefined;
                Enum.TryParse(stringValue, true, out eFontUnderlineStyle);
                attributes.FontUnderlineStyle = eFontUnderlineStyle;
            }
        }
        /// <summary>
        /// Deterministic finalize for disposing objects.
        /// </summary>
        public void Dispose()
        {
            // Clears and drops the main maps; the getters dereference these properties, so the
            // instance is not usable afterwards.
            MapText.Clear();
            MapText = null;
            MapSymbols.Clear();
            MapSymbols = null;
            MapNumbering.Clear();
            MapNumbering = null;
            MapNewWords.Clear();
            MapNewWords = null;
            MapTableCells.Clear();
            MapTableCells = null;
            MapFontEffect.Clear();
            MapFontEffect = null;
            MapFontStyle.Clear();
            MapFontStyle = null;
            MapFontUnderlineStyle.Clear();
            MapFontUnderlineStyle = null;
            MapTrackChanges.Clear();
            MapTrackChanges = null;
            this._stylesByParagraph.Clear();
            this._stylesByParagraph = null;
            this._tabsByParagraph.Clear();
            this._tabsByParagraph = null;
            MapFieldCodeText.Clear();
            MapFieldCodeText = null;
        }
        /// <summary>
        /// Created by field initializers, which run before any constructor body, so the parsing
        /// constructors hand live dictionaries to the parser.
        /// </summary>
        private Dictionary<int, List<string>> _stylesByParagraph = new Dictionary<int, List<string>>();
        private Dictionary<int, List<Tab>> _tabsByParagraph = new Dictionary<int, List<Tab>>();
        public static string GetNormalizedText(string text)
        {
            // Folds the space variants to SPACE and the hyphen variants, soft hyphen included, to
            // HYPHEN, so texts that differ only in those characters compare equal; the equality
            // operator uses it only when the raw texts differ but have the same length.
            text = text.Replace(DocumentIQ.SPACE_NONBREAKING, DocumentIQ.SPACE);
            text = text.Replace(DocumentIQ.SPACE_M, DocumentIQ.SPACE);
            text = text.Replace(DocumentIQ.SPACE_N, DocumentIQ.SPACE);

            text = text.Replace(DocumentIQ.SPACE_14_M, DocumentIQ.SPACE);

            text = text.Replace(DocumentIQ.HYPHEN_H, DocumentIQ.HYPHEN);
            text = text.Replace(DocumentIQ.HYPHEN_M, DocumentIQ.HYPHEN);
            text = text.Replace(DocumentIQ.HYPHEN_N, DocumentIQ.HYPHEN);
            text = text.Replace(DocumentIQ.HYPHEN_SOFT, DocumentIQ.HYPHEN);
            return text;
        }

        /// <summary>
        /// Equal operator for TextIQ object.
        /// </summary>
        /// <param name="a">TextIQ object</param>
        /// <param name="b">TextIQ object</param>
        /// <returns>If both objects are equal result is true; in any other case, result os false.</returns>
        public static bool operator ==(TextIQ a, TextIQ b)
        {
            // Compares the paragraphs the two cursors currently point at, not whole documents.
            // Checks run in order and later ones are skipped after a failure: symbol counts, text,
            // symbol entries, numbering, LISTNUM data, table position, then per-character
            // formatting.
            bool returnValue = true;
            
            if (ReferenceEquals(a, b))
            {
                returnValue = true;
            }
            else if ((object)a == null || (object)b == null)
            {
                returnValue = false;
            }
            else if (a.ParagraphMapSymbols.Count == b.ParagraphMapSymbols.Count)
            {
                // Texts of different length are unequal; equal-length texts that differ are
                // compared again after normalising spaces and hyphens.
                if (a.ParagraphText != b.ParagraphText)
                {
                    if (a.ParagraphText.Length == b.ParagraphText.Length)
                    {
                        if (TextIQ.GetNormalizedText(a.ParagraphText) != TextIQ.GetNormalizedText(b.ParagraphText))
                        {
                            returnValue = false;
                        }
                    }
                    else
                    {
                        returnValue = false;
                    }
                }
                if (returnValue)
                {
                    // Every symbol of a must exist at the same position in b with the same font
                    // and code; the counts are already equal, so this also covers b.
                    foreach (KeyValuePair<int, string[]> entryA in a.ParagraphMapSymbols)
                    {
                        if (b.ParagraphMapSymbols.ContainsKey(entryA.Key) && (entryA.Value.Length == b.ParagraphMapSymbols[entryA.Key].Length))
                        {
                            for (int i = 0; i < entryA.Value.Length; i++)
                            {
                                if (entryA.Value[i] != b.ParagraphMapSymbols[entryA.Key][i])
                                {
                                    returnValue = false;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            returnValue = false;
                        }
                        if (!returnValue)
                        {
                            break;
                        }
                    }
                }
                // Numbering
                if (returnValue)
                {
                    // List numbering compares numId and level, typed numbering compares the
                    // indent; numbering on one side only fails only when that side is a list.
                    if (a.ParagraphNumbering != null && b.ParagraphNumbering != null)
                    {
                        if (a.ParagraphNumbering.Type != b.ParagraphNumbering.Type)
                        {
                            returnValue = false;
                        }
                        else
                        {
                            if (a.ParagraphNumbering.Type == eNumberingType.NumberingList)
                            {
                                if ((a.ParagraphNumbering.NumId != b.ParagraphNumbering.NumId) || (a.ParagraphNumbering.Ilvl != b.ParagraphNumbering.Ilvl))
                                {
                                    returnValue = false;
                                }
                            }
                            if (a.ParagraphNumbering.Type == eNumberingType.NumberingTyped)
                            {
                                if (a.ParagraphNumbering.Indent != b.ParagraphNumbering.Indent)
                                {
                                    returnValue = false;
                                }
                            }
                        }
                    }
                    else if (a.ParagraphNumbering != null && b.ParagraphNumbering == null)
                    {
                        if (a.ParagraphNumbering.Type == eNumberingType.NumberingList)
                        {
                            returnValue = false;
                        }
                    }
                    else if (a.ParagraphNumbering == null && b.ParagraphNumbering != null)
                    {
                        if (b.ParagraphNumbering.Type == eNumberingType.NumberingList)
                        {
                            returnValue = false;
                        }
                    }
                }
                // Listnums Numbering
                if (returnValue)
                {
                    // LISTNUM maps compare keys and element types; a map on a alone fails, while a
                    // map on b alone fails only when it contains a ListNumList element.
                    if (a.ListnumData != null && b.ListnumData != null)
                    {
                        if (a.ListnumData.Count == b.ListnumData.Count)
                        {
                            foreach (KeyValuePair<int, NumberingElement> elementAuxTextIQ in a.ListnumData)
                            {
                                if (b.ListnumData.ContainsKey(elementAuxTextIQ.Key))
                                {
                                    var elementA = elementAuxTextIQ.Value;
                                    var elementB = b.ListnumData[elementAuxTextIQ.Key];
                                    if (elementA.Type != elementB.Type)
                                    {
                                        returnValue = false;
                                    }
                                }
                                else
                                {
                                    returnValue = false;
                                    break;
                                }
                            }
                        }
                    }
                    else if (a.ListnumData != null && b.ListnumData == null)
                    {
                        returnValue = false;
                    }
                    else if (a.ListnumData == null && b.ListnumData != null)
                    {
                        var boolTypeListNum = false;
                        var boolTypeTypedListNum = false;
                        var listOfNumberingElement = b.ListnumData.Values.ToList();
                        for (int i = 0; i < listOfNumberingElement.Count; i++)
                        {
                            if (listOfNumberingElement[i].Type == eNumberingType.ListNumList)
                            {
                                boolTypeListNum = true;
                            }
                            else if (listOfNumberingElement[i].Type == eNumberingType.ListNumTyped)
                            {
                                boolTypeTypedListNum = true;
                            }
                            if (boolTypeTypedListNum && boolTypeListNum)
                            {
                                break;
                            }
                        }
                        if (boolTypeListNum)
                        {
                            returnValue = false;
                        }
                    }
                }
                //Table Numbering
                if (returnValue)
                {
                    // Table cells must both be absent or agree on table id, row and column.
                    var tableCellA = a.ParagraphTableCell;
                    var tableCellB = b.ParagraphTableCell;
                    if (tableCellA != null && tableCellB == null)
                    {
                        returnValue = false;
                    }
                    else if (tableCellA == null && tableCellB != null)
                    {
                        returnValue = false;
                    }
                    else if (tableCellA != null && tableCellB != null)
                    {
                        if (tableCellA.Column != tableCellB.Column || tableCellA.Row != tableCellB.Row || tableCellA.TableId != tableCellB.TableId)
                        {
                            returnValue = false;
                        }
                    }
                }
                if (returnValue)
                {
                    // Moves both character cursors, so CharIndex stays at the last position
                    // checked after the call. Font style differences only count on letters and
                    // digits, and the final character is not compared; both texts have the same
                    // length by this point.
                    for (int i = 0; i < a.ParagraphText.Length - 1; i++)
                    {
                        a.CharIndex = i;
                        b.CharIndex = i;
                        if (a.FontEffect != b.FontEffect || (a.FontStyle != b.FontStyle && Char.IsLetterOrDigit(a.ParagraphText[i])) || (a.FontUnderlineStyle != b.FontUnderlineStyle) || a.TrackChanges != b.TrackChanges)
                        {
                            returnValue = false;
                            break;
                        }
                    }
                }
            }
            else
            {
                returnValue = false;
            }
            return returnValue;
        }
        /// <summary>
        /// No equal operator for TextIQ object.
        /// </summary>
        /// <param name="a">TextIQ object</param>
        /// <param name="b">TextIQ object</param>
        /// <returns>If both objects are equal result is false; in any other case, result is true.</returns>
        public static bool operator !=(TextIQ a, TextIQ b)
        {
            // Defined as the negation of the equality operator, so both follow the same
            // paragraph-only rules.
            return !(a == b);
        }
        /// <summary>
        /// A System.Int32 value representing the paragraph index of the TextIQ document.
        /// </summary>
        public void SetParagraphIndex(int intParagraphIndex)
        {
            // Moves the paragraph cursor to a MapText key; a story type set by the other overload
            // is kept.
            _indexParagraph = intParagraphIndex;
        }
        /// <summary>
        /// Another way to set the paragraph index if the dictionary of paragraphs is not addressed by index.
        /// </summary>
        /// <param name="intStoryParagraphIndex"></param>
        /// <param name="storyType"></param>
        public void SetParagraphIndex(int intStoryParagraphIndex, StoryType storyType)
        {
            // Finds the n-th paragraph, counting from 0, of the given story type by scanning
            // indices 0 to Count - 1 of MapStoryType. Example: with types Main, Main, Footnote,
            // Footnote and n = 1 for Footnote, index 3 is chosen. If no such paragraph exists the
            // cursor goes to 0. The story type is kept for ParagraphIndexStart and
            // ParagraphIndexEnd.
            int intIndexParagraph = 0;
            int intIndex = 0;
            for (int i = 0; i < this.MapStoryType.Count; i++)
            {
                if (this.MapStoryType.ContainsKey(i) && this.MapStoryType[i] == storyType)
                {
                    if (intStoryParagraphIndex == intIndex)
                    {
                        intIndexParagraph = i;
                        break;
                    }
                    else
                    {
                        intIndex += 1;
                    }
                }
            }
            _indexParagraph = intIndexParagraph;
            _counterStoryType = storyType;
        }
        /// <summary>
        /// A System.Int32 value representing the left character-position in the enumeration being processed.
        /// </summary>
        public int CharIndex { set { _indexCharacter = value; } }
        /// <summary>
        /// The enumerator index of the TextIQ document whose process starts.
        /// </summary>
        public int ParagraphIndexStart
        {
            get
            {
                // Without a story type set, iteration starts at 0; with one, at the current
                // paragraph.
                if (_counterStoryType != StoryType.Unknown)
                {
                    return _indexParagraph;
                }
                return 0;
            }
        }
        /// <summary>
        /// The enumerator index of the TextIQ document whose process ends. This is the value to set the for to iterate over the entire document rather than the paragraphs within the current story.  
        /// </summary>
        public int ParagraphIndexEnd
        {
            get
            {
                // With a story type set, the range extends from the current paragraph over the
                // following ones up to, but not including, the next paragraph of that story type,
                // so paragraphs of other stories in between are included. Example: types Main,
                // Footnote, Footnote, Main with the cursor at 0 and Main give 2. Without a story
                // type it is the last index of MapText.
                int intEndParagraph = _indexParagraph;
                if (_counterStoryType != StoryType.Unknown)
                {
                    for (int i = _indexParagraph + 1; i < this.MapText.Count; i++)
                    {
                        if (this.MapStoryType.ContainsKey(i) && this.MapStoryType[i] == _counterStoryType)
                        {
                            break;
                        }
                        else
                        {
                            intEndParagraph = i;
                        }
                    }
                    return intEndParagraph;
                }
                else
                {
                    return this.MapText.Count - 1;
                }
            }
        }
        /// <summary>
        /// A System.Boolean value indicating whether the current position in the enumeration is a new word or not
        /// </summary>
        public bool NewWord
        {
            get
            {
                // True at positions recorded as word boundaries, which the parser writes at the
                // outer edges of complex fields.
                if (this.MapNewWords.ContainsKey(_indexParagraph) && this.MapNewWords[_indexParagraph].ContainsKey(_indexCharacter))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        /// <summary>
        /// An enumeration value of type eFieldCode indicating the type of field code in the enumeration.
        /// </summary>
        public eFieldCode FieldCode
        {
            get
            {
                // FieldCode for positions holding instruction text, when field codes are shown, or
                // field result text; None elsewhere, including the marker characters around
                // instructions.
                eFieldCode returnValue = eFieldCode.None;
                if (this.MapFieldCodeText.ContainsKey(_indexParagraph) && this.MapFieldCodeText[_indexParagraph].ContainsKey(_indexCharacter))
                {
                    returnValue = eFieldCode.FieldCode;
                }
                return returnValue;
            }
        }
        /// <summary>
        /// A System.String value ontaining the hexadecimal value of the symbol in the enumeration. If the value of the symbol is a EU then it returns the Unicode representation of the font special control.
        /// </summary>
        public string SymbolCodeHex
        {
            get
            {
                // The second element of the symbol entry: the w:char text for w:sym, or the hex
                // code computed for characters in a symbol font.
                if (this.MapSymbols.ContainsKey(_indexParagraph) && this.MapSymbols[_indexParagraph].ContainsKey(_indexCharacter) && this.MapSymbols[_indexParagraph][_indexCharacter] != null && this.MapSymbols[_indexParagraph][_indexCharacter].Length > 1)
                {
                    return this.MapSymbols[_indexParagraph][_indexCharacter][1];
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public string Font 
        {
            get
            {
                // A symbol entry's font takes precedence over the per-character font in MapFont;
                // characters with neither, such as tabs, give an empty string.
                if (this.MapSymbols.ContainsKey(_indexParagraph) && this.MapSymbols[_indexParagraph].ContainsKey(_indexCharacter) && this.MapSymbols[_indexParagraph][_indexCharacter] != null && this.MapSymbols[_indexParagraph][_indexCharacter].Length > 0)
                {
                    return this.MapSymbols[_indexParagraph][_indexCharacter][0];
                }
                else if (this.MapFont.ContainsKey(_indexParagraph) && this.MapFont[_indexParagraph].ContainsKey(_indexCharacter))
                {
                    return this.MapFont[_indexParagraph][_indexCharacter];
                }
                return string.Empty;
            }
        }

        public eFontEffect FontEffect 
        {
            get
            {
                // Characters without an entry have no effect; the parser stores entries only for
                // effects other than None.
                if (this.MapFontEffect.ContainsKey(_indexParagraph) && this.MapFontEffect[_indexParagraph].ContainsKey(_indexCharacter))
                {
                    return this.MapFontEffect[_indexParagraph][_indexCharacter];
                }
                else
                {
                    return eFontEffect.None;
                }
            }
        }
        public eFontStyle FontStyle 
        {
            get
            {
                // Regular when no entry exists, matching the parser, which skips Regular.
                if (this.MapFontStyle.ContainsKey(_indexParagraph) && this.MapFontStyle[_indexParagraph].ContainsKey(_indexCharacter))
                {
                    return this.MapFontStyle[_indexParagraph][_indexCharacter];
                }
                else
                {
                    return eFontStyle.Regular;
                }
            }
        }
        public eFontUnderlineStyle FontUnderlineStyle 
        {
            get
            {
                // A missing entry reads as None, and the parser leaves out Undefined values, so
                // Undefined underline reads back as None.
                if (this.MapFontUnderlineStyle.ContainsKey(_indexParagraph) && this.MapFontUnderlineStyle[_indexParagraph].ContainsKey(_indexCharacter))
                {
                    return this.MapFontUnderlineStyle[_indexParagraph][_indexCharacter];
                }
                else
                {
                    return eFontUnderlineStyle.None;
                }
            }
        }
        public eTrackChanges TrackChanges
        {
            get
            {
                // None outside revision scopes, since the parser tags only Insert, Delete and
                // Comment positions.
                if (this.MapTrackChanges.ContainsKey(_indexParagraph) && this.MapTrackChanges[_indexParagraph].ContainsKey(_indexCharacter))
                {
                    return this.MapTrackChanges[_indexParagraph][_indexCharacter];
                }
                else
                {
                    return eTrackChanges.None;
                }
            }
        }
        private eTrackChanges TrackChangesFirstCharacterInParagraph
        {
            get
            {
                // Revision kind at position 0 of the current paragraph; ParagraphNumberingElement
                // uses it to hide the numbering of a paragraph whose first character is deleted.
                if (this.MapTrackChanges.ContainsKey(_indexParagraph) && this.MapTrackChanges[_indexParagraph].ContainsKey(0))
                {
                    return this.MapTrackChanges[_indexParagraph][0];
                }
                else
                {
                    return eTrackChanges.None;
                }
            }
        }

        public string FontColor
        {
            get
            {
                // Colour text from w:color or the style; empty when the character has none.
                if (this.MapColor.ContainsKey(_indexParagraph) && this.MapColor[_indexParagraph].ContainsKey(_indexCharacter))
                {
                    return this.MapColor[_indexParagraph][_indexCharacter];
                }
                return string.Empty;
            }
        }

        public string FontHiglight
        {
            get
            {
                // Highlight value of the character; empty when it has none.
                if (this.MapHighlight.ContainsKey(_indexParagraph) && this.MapHighlight[_indexParagraph].ContainsKey(_indexCharacter))
                {
                    return this.MapHighlight[_indexParagraph][_indexCharacter];
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// An enumeration value of type eJustfication indicating the paragraph justification of the enumeration.
        /// </summary>
        public eJustfication ParagraphJustification
        {
            get
            {
                // Unknown for paragraphs stored at a row end or the body end, which get no entry.
                if (this.MapParagraphJustification.ContainsKey(_indexParagraph))
                {
                    return this.MapParagraphJustification[_indexParagraph];
                }
                else
                {
                    return eJustfication.Unknown;
                }
            }
        }
        /// <summary>
        /// A System.Float value indicating the paragraph indent of the enumeration.
        /// </summary>
        public float ParagraphIndent
        {
            get
            {
                // float.MinValue when no indent was stored for the paragraph.
                if (this.MapParagraphIndent.ContainsKey(_indexParagraph))
                {
                    return this.MapParagraphIndent[_indexParagraph];
                }
                else
                {
                    return float.MinValue;
                }
            }
        }
        /// <summary>
        /// A System.String value with the text of the current paragraph.
        /// </summary>
        public string ParagraphText 
        { 
            get
            {
                // Empty for an index that holds no paragraph.
                if (!this.MapText.ContainsKey(_indexParagraph))
                {
                    return string.Empty;
                }
                return this.MapText[_indexParagraph];
            }
        }

        private Dictionary<int, string[]> ParagraphMapSymbols
        {
            get
            {
                // A paragraph without symbols gets a new empty dictionary that is not stored, so
                // the equality operator can count and enumerate it without null checks.
                if (!this.MapSymbols.ContainsKey(_indexParagraph))
                {
                    return new Dictionary<int, string[]>();
                }
                return this.MapSymbols[_indexParagraph];
            }
        }
        private NumberingElement ParagraphNumbering
        {
            get
            {
                // Null when the paragraph has no numbering.
                if (!this.MapNumbering.ContainsKey(_indexParagraph))
                {
                    return null;
                }
                return this.MapNumbering[_indexParagraph];
            }
        }
        private Hashtable ParagraphMapNewWords
        {
            get
            {
                if (!this.MapNewWords.ContainsKey(_indexParagraph))
                {
                    return new Hashtable();
                }
                return this.MapNewWords[_indexParagraph];
            }
        }
        /// <summary>
        /// A System.Int32 value indicating the ilvl of the paragraph.
        /// </summary>
        public int ListLevel 
        { 
            get
            {
                // -1 means the paragraph has no numbering.
                if (this.MapNumbering.ContainsKey(_indexParagraph) && this.MapNumbering[_indexParagraph] != null)
                {
                    return this.MapNumbering[_indexParagraph].Ilvl;
                }
                else
                {
                    return -1;
                }
            }
        }
        /// <summary>
        /// A System.String value indicating the numId of the paragraph.
        /// </summary>
        public string ListInstance 
        { 
            get
            {
                // Empty when the paragraph has no numbering.
                if (this.MapNumbering.ContainsKey(_indexParagraph) && this.MapNumbering[_indexParagraph] != null)
                {
                    return this.MapNumbering[_indexParagraph].NumId;
                }
                else
                {
                    return string.Empty;
                }
            }
        }
        /// <summary>
        /// A System.Collections.List value indicating the Pattern of the NumberingElement.
        /// </summary>
        public List<string> ListPattern
        {
            get
            {
                // The element's pattern parts without punctuation; a new empty list when the
                // paragraph has no numbering.
                if (this.MapNumbering.ContainsKey(_indexParagraph) && this.MapNumbering[_indexParagraph] != null)
                {
                    return this.MapNumbering[_indexParagraph].PatternArrayRawNoPunctuation;
                }
                else
                {
                    return new List<string>();
                }
            }
        }

        public NumberingElement ParagraphNumberingElement
        {
            get
            {
                // Unlike ListLevel and ListInstance, this hides the numbering when the paragraph's
                // first character is tagged Delete.
                if (this.MapNumbering.ContainsKey(_indexParagraph) && this.TrackChangesFirstCharacterInParagraph != eTrackChanges.Delete)
                {
                    return this.MapNumbering[_indexParagraph];
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// A System.Collections.List value indicating the Pattern of the ListNum of the paragraph.
        /// </summary>
        public Dictionary<int, NumberingElement> ListnumData
        {
            get
            {
                // LISTNUM elements of the paragraph keyed by character position; null rather than
                // empty when there are none, which the equality operator relies on.
                if (this.MapListNums.ContainsKey(_indexParagraph))
                {
                    return this.MapListNums[_indexParagraph];
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// The TableCell object where the processed enumeration is.
        /// </summary>
        public TableCell ParagraphTableCell
        {
            get
            {
                // The innermost cell for paragraphs inside tables; row-end paragraphs carry a cell
                // built from the row's last cell.
                if (this.MapTableCells.ContainsKey(_indexParagraph))
                {
                    return this.MapTableCells[_indexParagraph];
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// The StoryType enumeration value which indicates where the paragraph is.
        /// </summary>
        public StoryType ParagraphStoryType
        {
            get
            {
                // Unknown for an index that holds no paragraph.
                if (this.MapStoryType.ContainsKey(_indexParagraph))
                {
                    return this.MapStoryType[_indexParagraph];
                }
                else
                {
                    return StoryType.Unknown;
                }
            }
        }
        /// <summary>
        /// The List of paragraphs which belongs to the story where the processed enumeration is.
        /// </summary>
        public List<int> ParagraphCharacterAnchors
        {
            get
            {
                // At a note reference character, the indices of the note's paragraphs; null at any
                // other position.
                if (this.MapStoryTypeElementIndex.ContainsKey(_indexParagraph) && this.MapStoryTypeElementIndex[_indexParagraph].ContainsKey(_indexCharacter))
                {
                    return this.MapStoryTypeElementIndex[_indexParagraph][_indexCharacter];
                }
                else
                {
                    return null;
                }
            }
        }
        //If counter to manage story type of paragraphs to avoid the need of a property of type of story in TextIQ.
        private StoryType _counterStoryType = StoryType.Unknown;
        /// <summary>
        /// Kinds of content-control part known to ContentControlPartsFollower; the parser pushes
        /// SdtPr and SdtEndPr.
        /// </summary>
        public enum eControlControlParts
        {
            SdtPr,
            SdtEndPr,
            SdtContent,
        }

    }
}
