/*
 * Holds a span of document words, or stand-alone text, found by an analysis, and turns it into
 * plain text, formatted runs and WordprocessingML markup for display and reports. Groups form a
 * tree: a parent stores each child in a dictionary keyed by the child itself, and mirrors the
 * children into an observable collection on the UI dispatcher thread, ordered by an optional
 * comparison. Word release events climb the tree as StateChanged and StateChangedDelete events,
 * and each parent forwards them and drops the affected child. Equality and dictionary lookups rest
 * on a cached hash built from the words or text. The add and insert methods and the text setters
 * clear that hash. Static helpers combine font flags, classify how two spans overlap, and check
 * formatting against a description.
 */
using System;
using System.Runtime.Serialization;
using System.Diagnostics;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Threading;
using System.Windows.Input;
using System.Text;
using System.Security;
using System.Text.RegularExpressions;
using System.ComponentModel;
using System.Collections;

namespace Symenex.IQ.Build
{
    /// <summary>
    /// Only DataMember members are serialized. The two report properties have empty setters, so on
    /// deserialization they act as output only and their values are dropped.
    /// </summary>
    [DataContract]
    [DebuggerDisplay("GroupWordsIQ(Text = {Text})")]
    public class GroupWordsIQ : IComparable<GroupWordsIQ>, IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// Raised with eOperation.Add after a typed word or a new child is added. It also carries
        /// child StateChanged events up to this group's own listeners.
        /// </summary>
        public event IQ_ActionRequest StateChanged;
        /// <summary>
        /// Raised when a word of this group is released from the results, or when an empty group is
        /// released. A parent listens to it so it can drop this child from Children and
        /// ChildrenWatch.
        /// </summary>
        public event IQ_ActionRequest StateChangedDelete;

        /// <summary>
        /// Counts toward GetHashCode and GetCustomHashCode only when the group has words. The
        /// auto-property does not clear the cached hash, so set it before the group is used as a
        /// dictionary key.
        /// </summary>
        public short ErrorReason { get; set; }
        public DescriptionIQ ParentDescription { get; set; }

        //Sets the instance for all the WordsIQ in this groupWords
        public bool Instance { set { foreach (var wordIQ in Words) wordIQ.Instance = value; } }

        #region Private Fields

        private Numbering.eNumberingType _numberingType;
        private eGroupWordsIQType _groupType = eGroupWordsIQType.Other;
        /// <summary>
        /// Words in span order. The first and last entries give PositionStart and PositionEnd.
        /// Constructors and AddWord fill it, and Initialize recreates it when deserialization left
        /// it null.
        /// </summary>
        private List<WordIQ> _listAllWords = new List<WordIQ>();
        /// <summary>
        /// Words written ahead of the main words by TextAllReferenceSingularizeFirstWord. Only the
        /// first prefix word can be singularized.
        /// </summary>
        private List<WordIQ> _listReferencePrefix = new List<WordIQ>();
        /// <summary>
        /// Cap on characters for Text and for run lists built from this group. The default is 250,
        /// and MaxLengthText can change it.
        /// </summary>
        private int _intMaxLengthText = 250;
        /// <summary>
        /// An explicit Text value. When it is not empty it wins over extended text and word text.
        /// </summary>
        private string _stringText;
        private string _stringTextAll;
        /// <summary>
        /// Cache for TextAllReferenceSingularizeFirstWord. It is filled the first time the property
        /// is read and comes back out on later reads.
        /// </summary>
        private string _stringTextAllSingularizeFirstWord;
        private string _stringTextSuffix = string.Empty;
        private string _stringTextSuffixSource = string.Empty;
        /// <summary>
        /// Child groups, stored with each group as both key and value. Lookups use GetHashCode, so
        /// a child's words or selection indexes must not change while it is a key here.
        /// </summary>
        private Dictionary<GroupWordsIQ, GroupWordsIQ> _children;
        private string _stringIdentifier = string.Empty;
        private int _section;
        private int _pageRelative;
        private int _page;
        private int _levelDeep;
        private DataResult _dataResult;
        private GroupWordsIQ _parent;
        private bool _boolAddedWord;
        private Dispatcher _uiDispatcher;
        /// <summary>
        /// Cached total character count. Zero means it has not been computed, so an empty group
        /// recomputes it on every read.
        /// </summary>
        private int _intCharCount;
        private bool _boolExistsInCurrentResult = true;
        /// <summary>
        /// Threshold of grandchildren. At or below it, a child's delete event with WillDelete
        /// removes that child from this group. At the default of 0, only children with no children
        /// of their own are removed.
        /// </summary>
        private int _intRemoveResultChildrenCount;
        /// <summary>
        /// Optional order for ChildrenWatch. When it is set, children are inserted and removed by
        /// their index in the keys sorted with it.
        /// </summary>
        private Comparison<GroupWordsIQ> _resultComparisonGroups;
        /// <summary>
        /// Text built from characters. When it is set, Text, UseRuns and the run lists use it
        /// before any words.
        /// </summary>
        private TextExtendedIQ _textExtended = null;
        private TextExtendedIQ _textAllExtended = null;
        /// <summary>
        /// Static, so one character translation table is shared by every instance. Text and TextAll
        /// pass it to GetTextToCompare.
        /// </summary>
        private static Hashtable _characterTranslation;

        #endregion

        #region Constructors

        /// <summary>
        /// Base setup used by every public constructor. EndingCharIndexToSelect starts at -1, which
        /// tells GetWordsToGenRuns that no character range is selected.
        /// </summary>
        private GroupWordsIQ()
        {
            StartingCharIndexToSelect = 0;
            EndingCharIndexToSelect = -1;
            ShowMarkIncompleteMenu = true;
            MarkAsCompleteWasIssued = false;
            ErrorReason = 0;
            _boolExistsInCurrentResult = true;
        }

        /// <summary>
        /// Each word goes through the typed AddWord, so the group type ends as groupWordIQType and
        /// each word is subscribed to its release events. A null list leaves the type Other.
        /// </summary>
        public GroupWordsIQ(List<WordIQ> words, eGroupWordsIQType groupWordIQType, Dispatcher dispatcher)
            : this()
        {
            AddWords(words, groupWordIQType);
            _uiDispatcher = dispatcher;
        }

        /// <summary>
        /// Adds one word with the given type, which also subscribes to that word's release event
        /// for result and term types.
        /// </summary>
        public GroupWordsIQ(WordIQ word, eGroupWordsIQType groupWordIQType, Dispatcher dispatcher)
            : this()
        {
            AddWord(word, groupWordIQType);
            _uiDispatcher = dispatcher;
        }

        /// <summary>
        /// Builds a word-less group whose Text and TextAll come straight from the given strings.
        /// Its hash is then built from these strings.
        /// </summary>
        public GroupWordsIQ(string stringText, string stringTextAll, Dispatcher dispatcher)
            : this()
        {
            _stringText = stringText;
            _stringTextAll = stringTextAll;
            _uiDispatcher = dispatcher;
        }

        /// <summary>
        /// Builds a group from extended texts. The translation table is stored only if no instance
        /// has set the shared static table yet, so later tables passed here are ignored.
        /// </summary>
        public GroupWordsIQ(TextExtendedIQ textExtended, TextExtendedIQ textAllExtended, Hashtable characterTranslation, Dispatcher dispatcher)
            : this()
        {
            _textExtended = textExtended;
            _textAllExtended = textAllExtended;
            _uiDispatcher = dispatcher;
            // The static field is checked first so that the table set by the first instance is
            // kept.
            if (_characterTranslation == null)
            {
                _characterTranslation = characterTranslation;
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Writes the static table, so setting it on one group changes text comparison for all
        /// groups.
        /// </summary>
        public Hashtable CharacterTranslation
        {
            get { return _characterTranslation; }
            set { _characterTranslation = value; }
        }

        public bool ExistsInCurrentResult
        {
            get { return _boolExistsInCurrentResult; }
            set { _boolExistsInCurrentResult = value; }
        }

        public Comparison<GroupWordsIQ> ResultComparisonGroups
        {
            get { return _resultComparisonGroups; }
            set { _resultComparisonGroups = value; }
        }

        /// <summary>
        /// Id of the first word's position, or empty for an empty group. PositionStart never
        /// returns null, so this access cannot fail on a missing position.
        /// </summary>
        public string Position_Id
        {
            get
            {
                if (_listAllWords != null && _listAllWords.Count > 0)
                {
                    return PositionStart.Id;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Paragraph index of the first word, or -1 when the group has no words. Position2 and
        /// Position3 give the sentence and word indexes with the same rule.
        /// </summary>
        public int Position1
        {
            get
            {
                if (_listAllWords != null && _listAllWords.Count > 0 && PositionStart != null)
                {
                    return PositionStart.ParagraphIndex;
                }
                return -1;
            }
        }

        public int Position2
        {
            get
            {
                if (_listAllWords != null && _listAllWords.Count > 0 && PositionStart != null)
                {
                    return PositionStart.SentenceIndex;
                }
                return -1;
            }
        }

        public int Position3
        {
            get
            {
                if (_listAllWords != null && _listAllWords.Count > 0 && PositionStart != null)
                {
                    return PositionStart.WordIndex;
                }
                return -1;
            }
        }

        /// <summary>
        /// Id of the last word's position, or empty when there are no words. The Position*_Last
        /// properties read PositionEnd in the same way.
        /// </summary>
        public string Position_Last_Id
        {
            get
            {
                if (_listAllWords != null && _listAllWords.Count > 0)
                {
                    return PositionEnd.Id;
                }
                return string.Empty;
            }
        }

        public int Position1_Last
        {
            get
            {
                if (_listAllWords != null && _listAllWords.Count > 0)
                {
                    return PositionEnd.ParagraphIndex;
                }
                return -1;
            }
        }

        public int Position2_Last
        {
            get
            {
                if (_listAllWords != null && _listAllWords.Count > 0)
                {
                    return PositionEnd.SentenceIndex;
                }
                return -1;
            }
        }

        public int Position3_Last
        {
            get
            {
                if (_listAllWords != null && _listAllWords.Count > 0)
                {
                    return PositionEnd.WordIndex;
                }
                return -1;
            }
        }

        /// <summary>
        /// Never returns null. An empty group, or one whose first word has no position, gets a
        /// fresh placeholder with StoryType.Unknown and -1 indexes, so comparisons and Id reads
        /// still work.
        /// </summary>
        public PositionWord PositionStart
        {
            get
            {
                if (_listAllWords != null && _listAllWords.Count > 0 && _listAllWords[0].Position != null)
                {
                    return _listAllWords[0].Position;
                }
                return new PositionWord(new PositionSentence(new PositionParagraph(new PositionStory(StoryType.Unknown), -1), -1), -1);
            }
        }

        /// <summary>
        /// Same placeholder rule as PositionStart, applied to the last word. Unlike PositionStart,
        /// it reads _listAllWords without a null check.
        /// </summary>
        public PositionWord PositionEnd
        {
            get
            {
                if (_listAllWords.Count > 0 && _listAllWords[_listAllWords.Count - 1].Position != null)
                {
                    return _listAllWords[_listAllWords.Count - 1].Position;
                }
                return new PositionWord(new PositionSentence(new PositionParagraph(new PositionStory(StoryType.Unknown), -1), -1), -1);
            }
        }

        /// <summary>
        /// Part of the hash, together with EndingCharIndexToSelect. Both are also matched in
        /// GetIfExistsInCollection.
        /// </summary>
        public int StartingCharIndexToSelect { get; set; }
        /// <summary>
        /// -1 means the whole word list is used. Any other value makes GetWordsToGenRuns walk the
        /// NextWord chain from the first word to the last word.
        /// </summary>
        public int EndingCharIndexToSelect { get; set; }
        public eGroupWordsIQType Type { get { return _groupType; } set { _groupType = value; } }
        public List<WordIQ> Words { get { return _listAllWords; } }
        public List<WordIQ> ReferencePrefix { get { return _listReferencePrefix; } }
        /// <summary>
        /// Write-only. It changes the cap used by Text and by the instance run properties.
        /// </summary>
        public int MaxLengthText { set { _intMaxLengthText = value; } }

        /// <summary>
        /// Resolves text in this order: explicit string, extended text through the shared
        /// translation table, then words. Only the word-based result is cut to MaxLengthText. For
        /// example, 300 characters of word text with the default cap return the first 250.
        /// </summary>
        public string Text
        {
            get
            {
                if (!string.IsNullOrEmpty(_stringText))
                    return _stringText;

                if (_textExtended != null)
                {
                    return _textExtended.GetTextToCompare(_characterTranslation);
                }

                string stringTextTemp = string.Empty;

                // ResultTextSection groups with words show their first word's paragraph, not just
                // the matched words.
                if (_groupType != eGroupWordsIQType.ResultTextSection || _listAllWords.Count <= 0)
                {
                    stringTextTemp = TextFromWords;
                }
                else
                {
                    stringTextTemp = _listAllWords[0].Sentence.Paragraph.Text;
                }

                if (stringTextTemp.Length > _intMaxLengthText)
                    stringTextTemp = stringTextTemp.Substring(0, _intMaxLengthText);

                return stringTextTemp;
            }
            // Clears the cached hash, because word-less groups hash their text. An empty value
            // makes the getter fall back to extended or word text.
            set { _stringText = value; HashCodeIsValid = false; }
        }

        /// <summary>
        /// Joins the texts of all words except Control words, without separators. Spacing comes
        /// from the Space words in the list.
        /// </summary>
        public string TextFromWords
        {
            get
            {
                var stringBuilder = new StringBuilder();
                if (_listAllWords != null)
                {
                    for (int i = 0; i < _listAllWords.Count; i++)
                    {
                        if (_listAllWords[i].WordType != eWordType.Control)
                            stringBuilder.Append(_listAllWords[i].Text);
                    }
                }
                return stringBuilder.ToString();
            }
        }

        /// <summary>
        /// Same precedence as Text, but word text here keeps Control words, uses the paragraph's
        /// TextAll for ResultTextSection groups, and is not truncated.
        /// </summary>
        public string TextAll
        {
            get
            {
                if (!string.IsNullOrEmpty(_stringTextAll))
                    return _stringTextAll;

                if (_textAllExtended != null)
                    return _textAllExtended.GetTextToCompare(_characterTranslation);

                var stringText = string.Empty;
                if (_listAllWords != null)
                {
                    if (_groupType == eGroupWordsIQType.ResultTextSection && _listAllWords.Count > 0)
                    {
                        stringText = _listAllWords[0].Sentence.Paragraph.TextAll;
                    }
                    else
                    {
                        var stringBuilder = new StringBuilder();
                        for (int i = 0; i < _listAllWords.Count; i++)
                        {
                            stringBuilder.Append(_listAllWords[i].Text);
                        }
                        stringText = stringBuilder.ToString();
                    }
                }
                return stringText;
            }
            // Only a real change clears the hash and raises PropertyChanged, and the notice is for
            // the WordML-without-formatting property that is built from TextAll.
            set
            {
                if (_stringTextAll != value)
                {
                    _stringTextAll = value;
                    HashCodeIsValid = false;
                    RaisePropertyChanged("RunsAllWordMLWithoutFormatting");
                }
            }
        }

        /// <summary>
        /// Concatenates the reference prefix words, then the group words. It singularizes only the
        /// very first word when the plural service reports it plural. That is the first prefix
        /// word, or the first group word when there is no prefix.
        /// </summary>
        public string TextAllReferenceSingularizeFirstWord
        {
            get
            {
                if (string.IsNullOrEmpty(_stringTextAllSingularizeFirstWord))
                {
                    var stringBuilder = new StringBuilder();
                    if (_listReferencePrefix != null)
                        for (int i = 0; i < _listReferencePrefix.Count; i++)
                        {
                            // After the singular form, an "e" is appended when it ends in a
                            // sibilant such as s, ch, sh, z or x, and "E" when the ending is
                            // uppercase. For example, if the service gives "Box", the builder gets
                            // "Boxe".
                            if (i == 0 && DataObjectIQ.GetPlurlalizeService().IsPlural(_listReferencePrefix[i].Text))
                            {
                                var stringSingular = DataObjectIQ.GetPlurlalizeService().Singularize(_listReferencePrefix[i].Text);
                                stringBuilder.Append(stringSingular);
                                //Adding e if stringSingular ends with s, ss, ch, sh, z, zz, x
                                if (stringSingular.EndsWith("s") || stringSingular.EndsWith("ss")
                                    || stringSingular.EndsWith("ch") || stringSingular.EndsWith("sh")
                                    || stringSingular.EndsWith("z") || stringSingular.EndsWith("zz")
                                    || stringSingular.EndsWith("x"))
                                {
                                    stringBuilder.Append("e");
                                }
                                //Capitalizing e if strings Singular ends with S, SS, CH, SH, Z, ZZ, X
                                else if (stringSingular.EndsWith("S") || stringSingular.EndsWith("SS")
                                    || stringSingular.EndsWith("CH") || stringSingular.EndsWith("SH")
                                    || stringSingular.EndsWith("Z") || stringSingular.EndsWith("ZZ")
                                    || stringSingular.EndsWith("X"))
                                {
                                    stringBuilder.Append("E");
                                }
                            }
                            else
                            {
                                stringBuilder.Append(_listReferencePrefix[i].Text);
                            }
                        }

                    if (_listAllWords != null)
                        for (int i = 0; i < _listAllWords.Count; i++)
                        {
                            // This branch runs only when there is no prefix, so a prefix stops the
                            // group's own first word from being singularized.
                            if ((_listReferencePrefix == null || _listReferencePrefix.Count == 0) && i == 0 && DataObjectIQ.GetPlurlalizeService().IsPlural(_listAllWords[i].Text))
                            {
                                var stringSingular = DataObjectIQ.GetPlurlalizeService().Singularize(_listAllWords[i].Text);
                                stringBuilder.Append(stringSingular);
                                //Adding e if stringSingular ends with s, ss, ch, sh, z, zz, x
                                if (stringSingular.EndsWith("s") || stringSingular.EndsWith("ss")
                                    || stringSingular.EndsWith("ch") || stringSingular.EndsWith("sh")
                                    || stringSingular.EndsWith("z") || stringSingular.EndsWith("zz")
                                    || stringSingular.EndsWith("x"))
                                {
                                    stringBuilder.Append("e");
                                }
                                //Capitalizing e if strings Singular ends with S, SS, CH, SH, Z, ZZ, X
                                else if (stringSingular.EndsWith("S") || stringSingular.EndsWith("SS")
                                    || stringSingular.EndsWith("CH") || stringSingular.EndsWith("SH")
                                    || stringSingular.EndsWith("Z") || stringSingular.EndsWith("ZZ")
                                    || stringSingular.EndsWith("X"))
                                {
                                    stringBuilder.Append("E");
                                }
                            }
                            else
                            {
                                stringBuilder.Append(_listAllWords[i].Text);
                            }
                        }
                    // Cached once. Later changes to the words or the prefix are not reflected,
                    // because the builder is skipped while the field is not empty.
                    _stringTextAllSingularizeFirstWord = stringBuilder.ToString();
                }
                return _stringTextAllSingularizeFirstWord;
            }
        }

        /// <summary>
        /// When the first character is a Unicode symbol (char.IsSymbol), that character is removed
        /// and the rest is returned; otherwise the result is an empty string. For example, "$Rate"
        /// gives "Rate" and "Rate" gives "".
        /// </summary>
        public string TextAllReferenceSingularizeFirstWordNoLeadingSymbol
        {
            get
            {
                string text = TextAllReferenceSingularizeFirstWord;
                if (text.Length > 0 && char.IsSymbol(text[0]))
                {
                    text = text.Substring(1);
                }
                else
                {
                    text = string.Empty;
                }

                return text;
            }
        }

        public GroupWordsIQ Parent { get { return _parent; } set { _parent = value; } }

        /// <summary>
        /// Setting it pushes the same value to every descendant through the Children keys, so a
        /// whole subtree shares one DataResult.
        /// </summary>
        public DataResult DataResult
        {
            get
            {
                return _dataResult;
            }
            set
            {
                _dataResult = value;
                if (Children != null && Children.Count > 0)
                    foreach (var groupWords in Children)
                    {
                        groupWords.Key.DataResult = value;
                    }

                // Latches _termsDefined once any assigned result has a data type containing
                // "TermsDefined". Later assignments do not reset it.
                if (!_termsDefined && this.DataResult.DataType.Contains("TermsDefined"))
                    _termsDefined = true;
            }
        }

        public const int LevelZero = 0;
        public const int LevelOne = 1;

        public int LevelDeep { get { return _levelDeep; } set { _levelDeep = value; } }

        /// <summary>
        /// Formatted runs with normalized spaces and hyphens, capped at MaxLengthText.
        /// </summary>
        public List<RunIQ> Runs { get { return RunsByCompareTypeSpacesHyphenes(eCompareTypeSpacesHyphenes.Normalized); } }

        //Returns true if the group contains symbols or Wingdings
        public bool UseRuns
        {
            get
            {
                if (_textExtended != null && _textExtended.CharacterList.Count > 0)
                    return true;
                else if (!string.IsNullOrEmpty(_stringText))
                    return false;

                var listWords = new List<WordIQ>();
                if (_groupType == eGroupWordsIQType.ResultTextSection && _listAllWords.Count > 0)
                    listWords = Words.First().Sentence.Paragraph.Sentences.SelectMany(s => s.Words).ToList();
                else
                    listWords = Words;

                bool useRuns = listWords.Any(w => w.HasSymbol);

                return useRuns;
            }
        }

        /// <summary>
        /// Runs come only from the extended TextAll. Without it the list is empty, and the WordML
        /// properties fall back to plain TextAll.
        /// </summary>
        public List<RunIQ> RunsAll
        {
            get
            {
                if (_textAllExtended != null && _textAllExtended.CharacterList.Count > 0)
                {
                    return GetRuns(_textAllExtended.CharacterList, _intMaxLengthText);
                }

                return new List<RunIQ>();
            }
        }

        /// <summary>
        /// True only for extended TextAll with characters. The explicit-string check returns the
        /// same false as the final return.
        /// </summary>
        public bool UseRunsAll
        {
            get
            {
                if (_textAllExtended != null && _textAllExtended.CharacterList.Count > 0)
                    return true;

                if (!string.IsNullOrEmpty(_stringTextAll))
                    return false;

                return false;
            }
        }

        /// <summary>
        /// Formatted runs when UseRuns holds; otherwise a single unformatted run of Text.
        /// </summary>
        public string RunsWordML
        {
            get
            {
                if (UseRuns)
                    return GetWordMLRuns(Runs);
                return GetWordMLRuns(Text);
            }
        }

        /// <summary>
        /// Same choice as RunsWordML, but without rPr formatting nodes except the complex-script
        /// font.
        /// </summary>
        public string RunsWordMLWithoutFormatting
        {
            get
            {
                if (UseRuns)
                    return GetWordMLRuns(Runs, false);
                return GetWordMLRuns(Text);
            }
        }

        public string RunsAllWordML
        {
            get
            {
                if (UseRunsAll)
                    return GetWordMLRuns(RunsAll);
                return GetWordMLRuns(TextAll);
            }
        }

        public string RunsAllWordMLWithoutFormatting
        {
            get
            {
                if (UseRunsAll)
                    return GetWordMLRuns(RunsAll, false);
                return GetWordMLRuns(TextAll);
            }
        }

        /// <summary>
        /// Like Runs, but a character's raw form is used whenever it is not
        /// DocumentIQ.CHARACTER_NULL.
        /// </summary>
        public List<RunIQ> RunsRaw { get { return RunsByCompareTypeSpacesHyphenes(eCompareTypeSpacesHyphenes.NotNormalized); } }
        public List<RunIQ> RunsAllRaw
        {
            get
            {
                if (_textAllExtended != null && _textAllExtended.CharacterList.Count > 0)
                {
                    return GetRuns(_textAllExtended.CharacterList, _intMaxLengthText, eCompareTypeSpacesHyphenes.NotNormalized);
                }

                return new List<RunIQ>();
            }
        }

        public string RunsWordMLRaw
        {
            get
            {
                if (UseRuns)
                    return GetWordMLRuns(RunsRaw);
                return GetWordMLRuns(Text);
            }
        }

        public string RunsAllWordMLRaw
        {
            get
            {
                if (UseRunsAll)
                    return GetWordMLRuns(RunsAllRaw);
                return GetWordMLRuns(TextAll);
            }
        }

        /// <summary>
        /// Same source as RunsByCompareTypeSpacesHyphenes, except that extended characters first go
        /// through TrimWithEllipsis.TrimRight. Word-based sources are not trimmed here.
        /// </summary>
        private List<RunIQ> TrimmedRunsByCompareTypeSpacesHyphenes(eCompareTypeSpacesHyphenes compareTypeSpacesHyphenes)
        {
            if (_textExtended != null && _textExtended.CharacterList.Count > 0)
            {
                return GetRuns(TrimWithEllipsis.TrimRight(_textExtended.CharacterList), _intMaxLengthText, compareTypeSpacesHyphenes);
            }

            var wordsToGetRuns = GetWordsToGenRuns();

            return GetRuns(wordsToGetRuns, _intMaxLengthText, compareTypeSpacesHyphenes);
        }

        /// <summary>
        /// Extended characters win over words. Both paths are capped at MaxLengthText.
        /// </summary>
        private List<RunIQ> RunsByCompareTypeSpacesHyphenes(eCompareTypeSpacesHyphenes compareTypeSpacesHyphenes)
        {
            if (_textExtended != null && _textExtended.CharacterList.Count > 0)
            {
                return GetRuns(_textExtended.CharacterList, _intMaxLengthText, compareTypeSpacesHyphenes);
            }

            var wordsToGetRuns = GetWordsToGenRuns();

            return GetRuns(wordsToGetRuns, _intMaxLengthText, compareTypeSpacesHyphenes);
        }

        /// <summary>
        /// Picks the words that back the runs, mirroring the choices Text makes.
        /// </summary>
        private List<WordIQ> GetWordsToGenRuns()
        {
            var wordIqs = new List<WordIQ>();
            if (_groupType == eGroupWordsIQType.ResultTextSection && _listAllWords.Count > 0)
            {
                //Taking only the group paragraph sentences
                wordIqs = Words.First().Sentence.Paragraph.Sentences.SelectMany(s => s.Words).ToList();
            }
            else if (EndingCharIndexToSelect != -1)
            {
                WordIQ firstSelectedWord = FirstWord;
                WordIQ lastSelectedWord = LastWord;

                // Follows NextWord links from the first word up to the last word. If the chain
                // ends before reaching the last word, the walk stops at null and the last word is
                // still appended.
                while (firstSelectedWord != lastSelectedWord && firstSelectedWord != null && lastSelectedWord != null)
                {
                    wordIqs.Add(firstSelectedWord);
                    firstSelectedWord = firstSelectedWord.NextWord;
                }

                if (lastSelectedWord != null) wordIqs.Add(lastSelectedWord);
            }
            else
            {
                wordIqs = Words;
            }

            return wordIqs;
        }

        /// <summary>
        /// A cap of 1000000 characters effectively means no cap for these overloads.
        /// </summary>
        public static List<RunIQ> GetRuns(List<WordIQ> wordsIQ, eCompareTypeSpacesHyphenes compareTypeSpacesHyphenes = eCompareTypeSpacesHyphenes.Normalized)
        {
            return GetRuns(wordsIQ, 1000000, compareTypeSpacesHyphenes);
        }

        /// <summary>
        /// Flattens the words' characters in order and delegates to the character overload. A null
        /// sequence gives an empty list.
        /// </summary>
        public static List<RunIQ> GetRuns(IEnumerable<WordIQ> wordsIQ, int intMaxLengthText, eCompareTypeSpacesHyphenes compareTypeSpacesHyphenes = eCompareTypeSpacesHyphenes.Normalized)
        {
            var listCharactersIQ = new List<CharacterIQ>();
            if (wordsIQ != null)
            {
                foreach (WordIQ wordIQ in wordsIQ)
                {
                    listCharactersIQ.AddRange(wordIQ.CharactersList);
                }
            }

            return GetRuns(listCharactersIQ, intMaxLengthText, compareTypeSpacesHyphenes);
        }

        public static List<RunIQ> GetRuns(IEnumerable<CharacterIQ> charactersIQ, eCompareTypeSpacesHyphenes compareTypeSpacesHyphenes = eCompareTypeSpacesHyphenes.Normalized)
        {
            if (charactersIQ != null)
                return GetRuns(charactersIQ, 1000000, compareTypeSpacesHyphenes);

            return new List<RunIQ>();
        }

        /// <summary>
        /// Splits characters into runs. A new run starts when effect, style, underline or font
        /// changes. Each symbol character becomes its own run, and the pending text is flushed
        /// first. Example: regular "ab", bold "c", then a symbol gives runs "ab", "c" and the
        /// symbol.
        /// </summary>
        public static List<RunIQ> GetRuns(IEnumerable<CharacterIQ> charactersIQ, int intMaxLengthText, eCompareTypeSpacesHyphenes compareTypeSpacesHyphenes = eCompareTypeSpacesHyphenes.Normalized)
        {
            var listRunsIQ = new List<RunIQ>();
            int intCharCount = 0;
            var stringBuilder = new StringBuilder();
            eFontEffect fontEffects = eFontEffect.None;
            eFontStyle fontStyle = eFontStyle.Regular;
            eFontUnderlineStyle fontUnderlineStyle = eFontUnderlineStyle.None;
            string font = string.Empty;

            foreach (CharacterIQ characterIQ in charactersIQ)
            {
                // Symbol runs carry the symbol code and its hex form, which GetWordMLRuns writes
                // as w:sym.
                if (characterIQ.Symbol)
                {
                    if (stringBuilder.Length > 0)
                        listRunsIQ.Add(new RunIQ(stringBuilder, string.Empty, string.IsNullOrEmpty(font) ? new System.Windows.Media.FontFamily() : new System.Windows.Media.FontFamily(font), fontEffects, fontStyle, fontUnderlineStyle));

                    listRunsIQ.Add(new RunIQ((char)characterIQ.SymbolCode, characterIQ.SymbolCodeHex, new System.Windows.Media.FontFamily(characterIQ.Font), characterIQ.FontEffect, characterIQ.FontStyle, characterIQ.FontUnderlineStyle));

                    // After a symbol, the tracked formatting becomes the symbol's own, so a
                    // following character with the same formatting lands in the font branch or the
                    // plain branch rather than the style branch.
                    fontEffects = characterIQ.FontEffect;
                    fontStyle = characterIQ.FontStyle;
                    fontUnderlineStyle = characterIQ.FontUnderlineStyle;
                    font = string.Empty;
                    stringBuilder = new StringBuilder();
                }
                else if (characterIQ.FontEffect != fontEffects || characterIQ.FontStyle != fontStyle || characterIQ.FontUnderlineStyle != fontUnderlineStyle)
                {
                    if (stringBuilder.Length > 0)
                        listRunsIQ.Add(new RunIQ(stringBuilder, string.Empty, string.IsNullOrEmpty(font) ? new System.Windows.Media.FontFamily() : new System.Windows.Media.FontFamily(font), fontEffects, fontStyle, fontUnderlineStyle));

                    fontEffects = characterIQ.FontEffect;
                    fontStyle = characterIQ.FontStyle;
                    fontUnderlineStyle = characterIQ.FontUnderlineStyle;
                    // Font is cleared on a style change. The next character with a named font then
                    // goes through the font branch and starts a run carrying that font.
                    font = string.Empty;
                    stringBuilder = new StringBuilder();

                    // Raw characters are used only in NotNormalized mode and when a raw value
                    // exists; otherwise the normalized character is used.
                    stringBuilder.Append((compareTypeSpacesHyphenes == eCompareTypeSpacesHyphenes.NotNormalized && characterIQ.CharacterRaw != DocumentIQ.CHARACTER_NULL) ? characterIQ.CharacterRaw : characterIQ.Character);
                }
                else if (characterIQ.Font != font)
                {
                    if (stringBuilder.Length > 0)
                        listRunsIQ.Add(new RunIQ(stringBuilder, string.Empty, string.IsNullOrEmpty(font) ? new System.Windows.Media.FontFamily() : new System.Windows.Media.FontFamily(font), fontEffects, fontStyle, fontUnderlineStyle));

                    fontEffects = characterIQ.FontEffect;
                    fontStyle = characterIQ.FontStyle;
                    fontUnderlineStyle = characterIQ.FontUnderlineStyle;
                    font = characterIQ.Font;
                    stringBuilder = new StringBuilder();

                    stringBuilder.Append((compareTypeSpacesHyphenes == eCompareTypeSpacesHyphenes.NotNormalized && characterIQ.CharacterRaw != DocumentIQ.CHARACTER_NULL) ? characterIQ.CharacterRaw : characterIQ.Character);
                }
                else
                {
                    stringBuilder.Append((compareTypeSpacesHyphenes == eCompareTypeSpacesHyphenes.NotNormalized && characterIQ.CharacterRaw != DocumentIQ.CHARACTER_NULL) ? characterIQ.CharacterRaw : characterIQ.Character);
                }

                // Symbols count toward the cap too. With a cap of 250, the loop stops right after
                // the 250th character, and the pending text is flushed below.
                intCharCount++;
                if (intCharCount >= intMaxLengthText || intCharCount >= intMaxLengthText)
                    break;
            }

            // The last run is created with a default FontFamily rather than the tracked font.
            if (stringBuilder.Length > 0)
                listRunsIQ.Add(new RunIQ(stringBuilder, string.Empty, new System.Windows.Media.FontFamily(), fontEffects, fontStyle, fontUnderlineStyle));
            return listRunsIQ;
        }

        /// <summary>
        /// A normalized variant that keeps only superscript and subscript. Style and underline are
        /// written as Regular and None, and there is no length cap. After a symbol, both flags
        /// reset to None.
        /// </summary>
        public static List<RunIQ> GetRunsNormalized(IEnumerable<CharacterIQ> charactersIQ, eCompareTypeSpacesHyphenes compareTypeSpacesHyphenes = eCompareTypeSpacesHyphenes.Normalized)
        {
            var listRunsIQ = new List<RunIQ>();
            var stringBuilder = new StringBuilder();
            eFontEffect flagFontEffectSuperscript = eFontEffect.None;
            eFontEffect flagFontEffectSubscript = eFontEffect.None;

            foreach (CharacterIQ characterIQ in charactersIQ)
            {
                if (characterIQ.Symbol)
                {
                    if (stringBuilder.Length > 0)
                        listRunsIQ.Add(new RunIQ(stringBuilder, string.Empty, new System.Windows.Media.FontFamily(), flagFontEffectSuperscript | flagFontEffectSubscript, eFontStyle.Regular, eFontUnderlineStyle.None));

                    listRunsIQ.Add(new RunIQ((char)characterIQ.SymbolCode, characterIQ.SymbolCodeHex, new System.Windows.Media.FontFamily(characterIQ.Font), flagFontEffectSuperscript | flagFontEffectSubscript, eFontStyle.Regular, eFontUnderlineStyle.None));

                    flagFontEffectSuperscript = eFontEffect.None;
                    flagFontEffectSubscript = eFontEffect.None;
                    stringBuilder = new StringBuilder();
                }
                else if ((characterIQ.FontEffect & eFontEffect.Superscript) != flagFontEffectSuperscript || (characterIQ.FontEffect & eFontEffect.Subscript) != flagFontEffectSubscript)
                {
                    if (stringBuilder.Length > 0)
                        listRunsIQ.Add(new RunIQ(stringBuilder, string.Empty, new System.Windows.Media.FontFamily(), flagFontEffectSuperscript | flagFontEffectSubscript, eFontStyle.Regular, eFontUnderlineStyle.None));

                    flagFontEffectSuperscript = characterIQ.FontEffect & eFontEffect.Superscript;
                    flagFontEffectSubscript = characterIQ.FontEffect & eFontEffect.Subscript;

                    stringBuilder = new StringBuilder();
                    stringBuilder.Append((compareTypeSpacesHyphenes == eCompareTypeSpacesHyphenes.NotNormalized && characterIQ.CharacterRaw != DocumentIQ.CHARACTER_NULL) ? characterIQ.CharacterRaw : characterIQ.Character);
                }
                else
                {
                    stringBuilder.Append((compareTypeSpacesHyphenes == eCompareTypeSpacesHyphenes.NotNormalized && characterIQ.CharacterRaw != DocumentIQ.CHARACTER_NULL) ? characterIQ.CharacterRaw : characterIQ.Character);
                }
            }

            if (stringBuilder.Length > 0)
                listRunsIQ.Add(new RunIQ(stringBuilder, string.Empty, new System.Windows.Media.FontFamily(), flagFontEffectSuperscript | flagFontEffectSubscript, eFontStyle.Regular, eFontUnderlineStyle.None));
            return listRunsIQ;
        }

        /// <summary>
        /// Builds WordprocessingML run markup. Each run becomes &lt;w:r&gt;, holding optional
        /// &lt;w:rPr&gt;, then &lt;w:t&gt; for text or &lt;w:sym&gt; for a symbol. With
        /// includeParagraphMarker, a paragraph end closing a run's text is written as &lt;w:cr/&gt;
        /// after its &lt;w:t&gt;.
        /// </summary>
        public static string GetWordMLRuns(List<RunIQ> runs, bool withFormatting = true, bool includeParagraphMarker = false)
        {
            var stringBuilderRuns = new StringBuilder();
            foreach (RunIQ runIQ in runs)
            {
                var stringBuilderRun = new StringBuilder();
                var stringBuilderRPR = new StringBuilder();

                // The complex-script font is written only for text runs. A symbol run names its
                // font inside w:sym.
                if (string.IsNullOrEmpty(runIQ.SymbolHex) && !string.IsNullOrEmpty(runIQ.Font.ToString()))
                    stringBuilderRPR.Append(string.Format("<w:rFonts w:cs=\"{0}\"/>", runIQ.Font));

                if (withFormatting)
                {
                    // Effect, style and underline nodes are added only with formatting. Underline
                    // Undefined adds nothing, and None adds an explicit w:u none.
                    stringBuilderRPR.Append(GetWordMLRprNodes(runIQ.FontEffect));
                    stringBuilderRPR.Append(GetWordMLRprNodes(runIQ.FontStyle));
                    stringBuilderRPR.Append(GetWordMLRprNodes(runIQ.FontUnderlineStyle));
                }

                if (stringBuilderRPR.Length > 0)
                    stringBuilderRun.Append(string.Format("<w:rPr>{0}</w:rPr>", stringBuilderRPR));

                if (string.IsNullOrEmpty(runIQ.SymbolHex))
                {
                    var stringText = runIQ.Text.ToString();
                    // With paragraph markers enabled, a trailing PARAGRAPH_END is cut from the
                    // text and emitted as w:cr after the w:t element.
                    bool boolMarker = includeParagraphMarker && stringText.EndsWith(DocumentIQ.PARAGRAPH_END.ToString());
                    // SecurityElement.Escape turns &, <, >, " and ' into entities before the text
                    // enters the markup.
                    var stringRaw = SecurityElement.Escape(boolMarker ? stringText.Substring(0, stringText.Length - 1) : stringText);
                    // Text with leading or trailing whitespace gets xml:space="preserve", so Word
                    // keeps those spaces.
                    if (stringRaw == stringRaw.Trim())
                        stringBuilderRun.Append(string.Format("<w:t>{0}</w:t>", stringRaw));
                    else
                        stringBuilderRun.Append(string.Format("<w:t xml:space=\"preserve\">{0}</w:t>", stringRaw));
                    if (boolMarker)
                        stringBuilderRun.Append("<w:cr/>");
                }
                else
                    stringBuilderRun.Append(string.Format("<w:sym w:font=\"{0}\" w:char=\"{1}\"/>", runIQ.Font, runIQ.SymbolHex));

                stringBuilderRuns.Append(string.Format("<w:r>{0}</w:r>", stringBuilderRun));

                stringBuilderRun.Clear();
                stringBuilderRPR.Clear();
            }
            return stringBuilderRuns.ToString();
        }

        /// <summary>
        /// Writes one rPr element for each flag set in fontEffect by walking all enum values and
        /// testing (fontEffect &amp; item) == item. Values without a case, including None, write
        /// nothing. Superscript and Subscript map to w:vertAlign with the lowercase enum name as
        /// the value.
        /// </summary>
        private static string GetWordMLRprNodes(eFontEffect fontEffect)
        {
            var stringBuilderRPRNodes = new StringBuilder();

            if (fontEffect != eFontEffect.None)
            {
                foreach (eFontEffect fontEffectItem in Enum.GetValues(fontEffect.GetType()))
                {
                    if ((fontEffect & fontEffectItem) == fontEffectItem)
                    {
                        switch (fontEffectItem)
                        {
                            case eFontEffect.AllCaps:
                                stringBuilderRPRNodes.Append(string.Format("<{0}/>", "w:caps"));
                                break;
                            case eFontEffect.SmallCaps:
                                stringBuilderRPRNodes.Append(string.Format("<{0}/>", "w:smallCaps"));
                                break;
                            case eFontEffect.Striketrough:
                                stringBuilderRPRNodes.Append(string.Format("<{0}/>", "w:strike"));
                                break;
                            case eFontEffect.DoubleStrikethrough:
                                stringBuilderRPRNodes.Append(string.Format("<{0}/>", "w:dstrike"));
                                break;
                            case eFontEffect.Hidden:
                                stringBuilderRPRNodes.Append(string.Format("<{0}/>", "w:vanish"));
                                break;
                            case eFontEffect.Superscript:
                            case eFontEffect.Subscript:
                                stringBuilderRPRNodes.Append(string.Format("<w:vertAlign w:val=\"{0}\"/>", fontEffectItem.ToString().ToLower()));
                                break;
                        }
                    }
                }
            }

            return stringBuilderRPRNodes.ToString();
        }

        /// <summary>
        /// Only Bold and Italic produce nodes, w:b and w:i. Regular produces an empty string.
        /// </summary>
        private static string GetWordMLRprNodes(eFontStyle fontStyle)
        {
            var stringBuilderRPRNodes = new StringBuilder();

            if (fontStyle != eFontStyle.Regular)
            {
                foreach (eFontStyle fontStyleItem in Enum.GetValues(fontStyle.GetType()))
                {
                    if ((fontStyle & fontStyleItem) == fontStyleItem)
                    {
                        switch (fontStyleItem)
                        {
                            case eFontStyle.Bold:
                                stringBuilderRPRNodes.Append(string.Format("<{0}/>", "w:b"));
                                break;
                            case eFontStyle.Italic:
                                stringBuilderRPRNodes.Append(string.Format("<{0}/>", "w:i"));
                                break;
                        }
                    }
                }
            }

            return stringBuilderRPRNodes.ToString();
        }

        /// <summary>
        /// Undefined writes nothing, so formatting is inherited. Every other listed value, None
        /// included, writes an explicit w:u with the matching WordprocessingML underline value.
        /// </summary>
        private static string GetWordMLRprNodes(eFontUnderlineStyle fontUnderlineStyle)
        {
            var stringBuilderRPRNodes = new StringBuilder();

            if (fontUnderlineStyle != eFontUnderlineStyle.Undefined)
            {
                switch (fontUnderlineStyle)
                {
                    case eFontUnderlineStyle.None:
                        stringBuilderRPRNodes.Append(string.Format("<w:u w:val=\"{0}\"/>", "none"));
                        break;
                    case eFontUnderlineStyle.Single:
                        stringBuilderRPRNodes.Append(string.Format("<w:u w:val=\"{0}\"/>", "single"));
                        break;
                    case eFontUnderlineStyle.Words:
                        stringBuilderRPRNodes.Append(string.Format("<w:u w:val=\"{0}\"/>", "words"));
                        break;
                    case eFontUnderlineStyle.Double:
                        stringBuilderRPRNodes.Append(string.Format("<w:u w:val=\"{0}\"/>", "double"));
                        break;
                    case eFontUnderlineStyle.Thick:
                        stringBuilderRPRNodes.Append(string.Format("<w:u w:val=\"{0}\"/>", "thick"));
                        break;
                    case eFontUnderlineStyle.Dotted:
                        stringBuilderRPRNodes.Append(string.Format("<w:u w:val=\"{0}\"/>", "dotted"));
                        break;
                    case eFontUnderlineStyle.DottedHeavy:
                        stringBuilderRPRNodes.Append(string.Format("<w:u w:val=\"{0}\"/>", "dottedHeavy"));
                        break;
                    case eFontUnderlineStyle.Dash:
                        stringBuilderRPRNodes.Append(string.Format("<w:u w:val=\"{0}\"/>", "dash"));
                        break;
                    case eFontUnderlineStyle.DashedHeavy:
                        stringBuilderRPRNodes.Append(string.Format("<w:u w:val=\"{0}\"/>", "dashedHeavy"));
                        break;
                    case eFontUnderlineStyle.DashLong:
                        stringBuilderRPRNodes.Append(string.Format("<w:u w:val=\"{0}\"/>", "dashLong"));
                        break;
                    case eFontUnderlineStyle.DashLongHeavy:
                        stringBuilderRPRNodes.Append(string.Format("<w:u w:val=\"{0}\"/>", "dashLongHeavy"));
                        break;
                    case eFontUnderlineStyle.DotDash:
                        stringBuilderRPRNodes.Append(string.Format("<w:u w:val=\"{0}\"/>", "dotDash"));
                        break;
                    case eFontUnderlineStyle.DashDotHeavy:
                        stringBuilderRPRNodes.Append(string.Format("<w:u w:val=\"{0}\"/>", "dashDotHeavy"));
                        break;
                    case eFontUnderlineStyle.DotDotDash:
                        stringBuilderRPRNodes.Append(string.Format("<w:u w:val=\"{0}\"/>", "dotDotDash"));
                        break;
                    case eFontUnderlineStyle.DashDotDotHeavy:
                        stringBuilderRPRNodes.Append(string.Format("<w:u w:val=\"{0}\"/>", "dashDotDotHeavy"));
                        break;
                    case eFontUnderlineStyle.Wave:
                        stringBuilderRPRNodes.Append(string.Format("<w:u w:val=\"{0}\"/>", "wave"));
                        break;
                    case eFontUnderlineStyle.WavyHeavy:
                        stringBuilderRPRNodes.Append(string.Format("<w:u w:val=\"{0}\"/>", "wavyHeavy"));
                        break;
                    case eFontUnderlineStyle.WavyDouble:
                        stringBuilderRPRNodes.Append(string.Format("<w:u w:val=\"{0}\"/>", "wavyDouble"));
                        break;
                }
            }

            return stringBuilderRPRNodes.ToString();
        }

        /// <summary>
        /// Wraps the escaped text in a single run with no properties. Unlike the run overload, it
        /// never adds xml:space="preserve".
        /// </summary>
        public static string GetWordMLRuns(string text)
        {
            var stringBuilder = new StringBuilder();
            stringBuilder.Append(string.Format("<w:r>{0}</w:r>", string.Format("<w:t>{0}</w:t>", SecurityElement.Escape(text))));
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Null for an empty group. GetWordsToGenRuns handles that null.
        /// </summary>
        public WordIQ FirstWord
        {
            get
            {
                if (_listAllWords != null && _listAllWords.Count > 0)
                {
                    return _listAllWords[0];
                }
                return null;
            }
        }

        public WordIQ LastWord
        {
            get
            {
                if (_listAllWords != null && _listAllWords.Count > 0)
                {
                    return _listAllWords[_listAllWords.Count - 1];
                }
                return null;
            }
        }

        /// <summary>
        /// Set by both AddWord overloads and never cleared inside this class.
        /// </summary>
        public bool AddedWord { get { return _boolAddedWord; } set { _boolAddedWord = value; } }

        /// <summary>
        /// Weights by letters and digits. Without words it counts letters and digits in Text, so
        /// "A-1 b" weighs 3. With words it adds the character counts of Content words only.
        /// </summary>
        public float WeightContent
        {
            get
            {
                float floatWeight = 0f;
                int intCountWords = _listAllWords.Count;

                if (intCountWords == 0)
                {
                    string stringText = Text;

                    if (stringText.Length > 0)
                    {
                        for (int i = 0; i < stringText.Length; i++)
                        {
                            if (Char.IsLetterOrDigit(stringText[i]))
                            {
                                floatWeight++;
                            }
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < _listAllWords.Count; i++)
                    {
                        if (_listAllWords[i].WordType == eWordType.Content)
                        {
                            floatWeight += _listAllWords[i].CharactersList.Count;
                        }
                    }
                }

                return floatWeight;
            }
        }

        /// <summary>
        /// Counts only Content words. Spaces, punctuation and control words are skipped.
        /// </summary>
        public int WordCountContent
        {
            get
            {
                int intCount = 0;
                for (int i = 0; i < _listAllWords.Count; i++)
                {
                    if (_listAllWords[i].WordType == eWordType.Content)
                    {
                        intCount++;
                    }
                }
                return intCount;
            }
        }

        /// <summary>
        /// Returns a new list on each read, so changing it does not change the group.
        /// </summary>
        public List<WordIQ> WordsText
        {
            get
            {
                List<WordIQ> listWordsWithoutControlWords = new List<WordIQ>();
                for (int i = 0; i < _listAllWords.Count; i++)
                {
                    if (_listAllWords[i].WordType != eWordType.Control)
                    {
                        listWordsWithoutControlWords.Add(_listAllWords[i]);
                    }
                }
                return listWordsWithoutControlWords;
            }
        }

        /// <summary>
        /// Sums the character counts of all words, skipping null lists. AddWord and InsertWord
        /// reset the cache to zero, and the setter can overwrite it.
        /// </summary>
        public int CharCount
        {
            get
            {
                if (_intCharCount == 0)
                {
                    for (int i = 0; i < _listAllWords.Count; i++)
                    {
                        if (_listAllWords[i].CharactersList != null)
                        {
                            _intCharCount += _listAllWords[i].CharactersList.Count;
                        }
                    }
                }
                return _intCharCount;
            }
            set { _intCharCount = value; }
        }

        //Returns a list of groups containing a unique sentence inside
        public List<GroupWordsIQ> GroupsBySentence
        {
            get
            {
                List<GroupWordsIQ> groupsBySentenceList = new List<GroupWordsIQ>();

                if (_listAllWords != null && _listAllWords.Count > 0)
                {
                    _listAllWords.Sort(DocumentIQ.GetComparisonWordPosition());

                    int paragraphIndex = _listAllWords[0].Position.ParagraphIndex;
                    int sentenceIndex = _listAllWords[0].Position.SentenceIndex;
                    // The typed constructor subscribes each opening word to release events,
                    // depending on the group type.
                    GroupWordsIQ groupWordsIQ = new GroupWordsIQ(_listAllWords[0], _groupType, _uiDispatcher);

                    for (int i = 1; i < _listAllWords.Count; i++)
                    {
                        if (paragraphIndex != _listAllWords[i].Position.ParagraphIndex)
                        {
                            paragraphIndex = _listAllWords[i].Position.ParagraphIndex;
                            sentenceIndex = _listAllWords[i].Position.SentenceIndex;
                            groupsBySentenceList.Add(groupWordsIQ);
                            groupWordsIQ = new GroupWordsIQ(_listAllWords[i], _groupType, _uiDispatcher);
                        }
                        else if (sentenceIndex != _listAllWords[i].Position.SentenceIndex)
                        {
                            sentenceIndex = _listAllWords[i].Position.SentenceIndex;
                            groupsBySentenceList.Add(groupWordsIQ);
                            groupWordsIQ = new GroupWordsIQ(_listAllWords[i], _groupType, _uiDispatcher);
                        }
                        // The untyped AddWord skips duplicates, so the word that opened a new
                        // group is not added twice.
                        groupWordsIQ.AddWord(_listAllWords[i]);
                    }
                    groupsBySentenceList.Add(groupWordsIQ);
                }

                return groupsBySentenceList;
            }
        }

        /// <summary>
        /// Maps each word text to the set of words with that text. Dictionary.Add throws if the
        /// same word object appears twice in the list.
        /// </summary>
        public Dictionary<string, Dictionary<WordIQ, WordIQ>> DictionaryWords
        {
            get
            {
                var dictionaryWords = new Dictionary<string, Dictionary<WordIQ, WordIQ>>();
                for (int i = 0; i < _listAllWords.Count; i++)
                {
                    WordIQ wordIQ = _listAllWords[i];
                    string stringText = wordIQ.Text;
                    if (!dictionaryWords.ContainsKey(stringText))
                        dictionaryWords.Add(stringText, new Dictionary<WordIQ, WordIQ>());
                    dictionaryWords[stringText].Add(wordIQ, wordIQ);
                }
                return dictionaryWords;
            }
        }

        /// <summary>
        /// Same as DictionaryWords, but keyed by each word's normalized text.
        /// </summary>
        public Dictionary<string, Dictionary<WordIQ, WordIQ>> DictionaryWordsNormalized
        {
            get
            {
                var dictionaryWords = new Dictionary<string, Dictionary<WordIQ, WordIQ>>();
                for (int i = 0; i < _listAllWords.Count; i++)
                {
                    WordIQ wordIQ = _listAllWords[i];
                    string stringTextNormalized = wordIQ.TextNormalized;
                    if (!dictionaryWords.ContainsKey(stringTextNormalized))
                        dictionaryWords.Add(stringTextNormalized, new Dictionary<WordIQ, WordIQ>());
                    dictionaryWords[stringTextNormalized].Add(wordIQ, wordIQ);
                }
                return dictionaryWords;
            }
        }

        public Numbering.eNumberingType NumberingType { get { return _numberingType; } set { _numberingType = value; } }

        /// <summary>
        /// Joins the capitalized patterns of Content words with "-". Two content words give
        /// "pattern1-pattern2", and non-content words are skipped.
        /// </summary>
        public string PatternContentCapitalized
        {
            get
            {
                var stringBuilder = new StringBuilder();
                for (int i = 0; i < Words.Count; i++)
                {
                    var wordIQ = Words[i];
                    if (wordIQ.WordType == eWordType.Content)
                    {
                        if (stringBuilder.Length > 0)
                            stringBuilder.Append("-");
                        stringBuilder.Append(Words[i].PatternCapitalized);
                    }
                }

                return stringBuilder.ToString();
            }
        }

        /// <summary>
        /// Same as PatternContentCapitalized but uses each word's Pattern.
        /// </summary>
        public string PatternContent
        {
            get
            {
                var stringBuilder = new StringBuilder();
                for (int i = 0; i < Words.Count; i++)
                {
                    var wordIQ = Words[i];
                    if (wordIQ.WordType == eWordType.Content)
                    {
                        if (stringBuilder.Length > 0)
                            stringBuilder.Append("-");
                        stringBuilder.Append(Words[i].Pattern);
                    }
                }

                return stringBuilder.ToString();
            }
        }

        /// <summary>
        /// Maps characters to classes: uppercase letter to 'A', lowercase to 'a', digit to 'N', and
        /// anything else to itself. Repeats are collapsed within a word. "IV.2a" gives "A.Na", but
        /// adjacent words "12" and "3" give "NN", because the previous class resets at each word.
        /// </summary>
        public string PatternNumbering
        {
            get
            {
                var stringBuilder = new StringBuilder();
                for (int i = 0; i < _listAllWords.Count; i++)
                {
                    string stringText = _listAllWords[i].Text;

                    var stringNumber = new StringBuilder();
                    char charPrevious = '#';

                    for (int j = 0; j < stringText.Length; j++)
                    {
                        char charChar;
                        if (char.IsLetter(stringText[j]))
                        {
                            if (char.IsUpper(stringText[j]))
                                charChar = 'A';
                            else
                                charChar = 'a';
                        }
                        else if (char.IsDigit(stringText[j]))
                        {
                            charChar = 'N';
                        }
                        else
                        {
                            charChar = stringText[j];
                        }

                        // A class is appended only when it differs from the previous one, or when
                        // nothing has been written yet.
                        if ((stringBuilder.Length > 0 && charPrevious != charChar) || stringBuilder.Length == 0)
                        {
                            stringBuilder.Append(charChar);
                        }

                        charPrevious = charChar;
                    }
                    stringBuilder.Append(stringNumber.ToString());
                }

                return stringBuilder.ToString();
            }
        }

        /// <summary>
        /// Same collapsing as PatternNumbering, but every letter maps to 'A', the listed
        /// private-use code points are kept as themselves, and other symbol characters count as
        /// 'A'. The previous class carries across words, so repeats are collapsed across word
        /// boundaries too.
        /// </summary>
        public string PatternCommbinedCapitalizedWithSymbolsAsAlpha
        {
            get
            {
                var stringBuilder = new StringBuilder();
                char charPrevious = '#';
                List<char> listSymbols = new List<char>() { '\uF03C', '\uF03D', '\uF03E', '\uF0A3', '\uF0B1', '\uF0B3', '\uF0B4', '\uF0B8', '\uF0B9', '\uF0F7', '\uF0D7' };

                foreach (var wordIQ in _listAllWords)
                {
                    var stringNumber = new StringBuilder();

                    foreach (var charactersList in wordIQ.CharactersList)
                    {
                        char charChar;
                        if (char.IsLetter(charactersList.Character))
                        {
                            charChar = 'A';
                        }
                        else if (char.IsDigit(charactersList.Character))
                        {
                            charChar = 'N';
                        }
                        else if (listSymbols.Any(x => x.Equals(charactersList.Character)))
                        {
                            charChar = charactersList.Character;
                        }
                        else if (charactersList.Symbol)
                        {
                            charChar = 'A';
                        }
                        else
                        {
                            charChar = charactersList.Character;
                        }

                        if ((stringBuilder.Length > 0 && charPrevious != charChar) || stringBuilder.Length == 0)
                        {
                            stringBuilder.Append(charChar);
                        }

                        charPrevious = charChar;
                    }
                    stringBuilder.Append(stringNumber.ToString());
                }

                return stringBuilder.ToString();
            }
        }

        /// <summary>
        /// Write-only threshold used by groupWordsIQ_StateChanged and
        /// RunReleaseFromGui_BasedOn_ExistsInCurrentResults.
        /// </summary>
        public int RemoveResultChildrenCount { set { _intRemoveResultChildrenCount = value; } }

        /// <summary>
        /// Parses Text as a float using the current culture's number format.
        /// </summary>
        public bool IsNumeric { get { float result; return float.TryParse(Text, out result); } }

        /// <summary>
        /// True when either extended text reports symbols or any word has one. Unlike UseRuns, it
        /// ignores the explicit text and the paragraph scope.
        /// </summary>
        public bool HasSymbols
        {
            get
            {
                if ((_textExtended != null && _textExtended.HasSymbols) || (_textAllExtended != null && _textAllExtended.HasSymbols))
                    return true;

                if (_listAllWords != null && _listAllWords.Count > 0)
                    for (int i = 0; i < _listAllWords.Count; i++)
                    {
                        if (_listAllWords[i].HasSymbol)
                            return true;
                    }

                return false;
            }
        }

        /// <summary>
        /// Created on first read. The setter replaces the whole dictionary and rebuilds
        /// ChildrenWatch in the dictionary's own order, not the comparison order.
        /// </summary>
        [DataMember]
        public Dictionary<GroupWordsIQ, GroupWordsIQ> Children
        {
            get
            {
                if (_children == null) _children = new Dictionary<GroupWordsIQ, GroupWordsIQ>();
                return _children;
            }
            set { _children = value; UpdateChildrenWatch(); }
        }

        /// <summary>
        /// Serialized as "Text". Term and reference result types get trimmed runs of the group
        /// itself, and for two of those types only at the top level. Every other type shows the
        /// phrase found by PhraseWithNeighbors when it has characters; otherwise it falls back to
        /// RunsWordML. Both results pass through ProcessInvalidXmlCharacters.
        /// </summary>
        [DataMember(Name = "Text")]
        public string RunsWordMLForReports
        {
            get
            {
                if (DataResult.DataType == "TermsDefined" ||
                            DataResult.DataType == "TermsDefinedInSectionsTables" ||
                            DataResult.DataType == "TermsDefinedInLine" ||
                            (DataResult.DataType == "TermsDefinedAfterUsed" && Parent == null) ||
                            DataResult.DataType == "TermsDefinedAfterUsedIgnoredTermsForDocument" ||
                            DataResult.DataType == "TermsDefinedAfterUsedIgnoredTermsForCurrentUser" ||
                            DataResult.DataType == "TermsDefinedNotUsedIgnoredTermsForDocument" ||
                            DataResult.DataType == "TermsDefinedNotUsedIgnoredTermsForCurrentUser" ||
                            DataResult.DataType == "TermsDefinedButNotCapitalizedIgnoredTermsForDocument" ||
                            DataResult.DataType == "TermsDefinedButNotCapitalizedIgnoredTermsForCurrentUser" ||
                            DataResult.DataType == "TermsDefinedSectionNoOrderIgnoredTermsForDocument" ||
                            (DataResult.DataType == "ReferencesMapped" && Parent == null) ||
                            DataResult.DataType == "ReferencesMappedIgnoredTermsForDocument" ||
                            DataResult.DataType == "ReferencesMappedKeyWordIgnoredTermsForDocument" ||
                            DataResult.DataType == "ReferencesMappedMultipleHitsIgnoredTermsForDocument" ||
                            DataResult.DataType == "TermsDefinedNotUsed" ||
                            DataResult.DataType == "TermsDefinedButNotCapitalized" ||
                            DataResult.DataType == "TermsDefinedSectionNoOrder" ||
                            DataResult.DataType == "ReferencesMappedMultipleHits")
                {
                    return XmlHelper.ProcessInvalidXmlCharacters(GetTrimmedRunsWordMl());
                }
                else
                {
                    PhraseWithNeighbors phrase = PhraseWithNeighbors.Find(this, 25);
                    string result = phrase.HasCharacters ? GetWordMLRuns(GetRuns(phrase.GetCharacters(), _intMaxLengthText), true) : RunsWordML;
                    return XmlHelper.ProcessInvalidXmlCharacters(result);
                }
            }
            // Ignored, so a deserialized value is discarded and the text is always recomputed from
            // the group.
            set
            {
            }
        }

        /// <summary>
        /// Runs come from the right-trimmed sources when UseRuns holds; otherwise the trimmed Text
        /// becomes one plain run.
        /// </summary>
        private string GetTrimmedRunsWordMl()
        {
            return UseRuns ? GetWordMLRuns(TrimmedRunsByCompareTypeSpacesHyphenes(eCompareTypeSpacesHyphenes.Normalized), true) : GetWordMLRuns(TrimWithEllipsis.TrimRight(Text));
        }

        /// <summary>
        /// Serialized as "TextAll". It reads RunsAllWordML and strips characters that are invalid
        /// in XML.
        /// </summary>
        [DataMember(Name = "TextAll")]
        public string RunsAllWordMLForReports
        {
            get
            {
                return XmlHelper.ProcessInvalidXmlCharacters(RunsAllWordML);
            }
            set
            {
            }
        }

        [DataMember]
        public string TextSuffix
        {
            get { return _stringTextSuffix; }
            set { _stringTextSuffix = value; }
        }

        [DataMember]
        public string TextSuffixSource
        {
            get { return _stringTextSuffixSource; }
            set { _stringTextSuffixSource = value; }
        }

        [DataMember]
        public int Section { get { return _section; } set { _section = value; } }

        [DataMember]
        public int PageRelative { get { return _pageRelative; } set { _pageRelative = value; } }

        [DataMember]
        public int Page { get { return _page; } set { _page = value; } }

        [DataMember]
        public string Identifier { get { return _stringIdentifier; } set { _stringIdentifier = value; } }

        public TextExtendedIQ TextExtended { get { return _textExtended; } set { _textExtended = value; } }
        public TextExtendedIQ TextAllExtended { get { return _textAllExtended; } set { _textAllExtended = value; } }

        public bool TextExtendedReversedForGui { get; set; }

        private bool _isReviewed;
        /// <summary>
        /// A change raises PropertyChanged. The parent is asked to recompute its own state on every
        /// set, even an unchanged one, so the reviewed state climbs the tree one level per set.
        /// </summary>
        public bool IsReviewed
        {
            get
            {
                return _isReviewed;
            }
            set
            {
                if (_isReviewed != value)
                {
                    _isReviewed = value;
                    RaisePropertyChanged("IsReviewed");
                }

                if (Parent != null)
                {
                    Parent.SetReviewedByChildren();
                }
            }
        }

        private List<GroupWordsIQ> _linkedList;

        /// <summary>
        /// A real change, judged by reference equality for lists, copies this group's DataResult
        /// onto each linked group and raises PropertyChanged.
        /// </summary>
        [DataMember]
        public List<GroupWordsIQ> LinkedList
        {
            get
            {
                return _linkedList;
            }
            set
            {
                if (!Equals(_linkedList, value))
                {
                    _linkedList = value;
                    if (_linkedList != null)
                        foreach (var word in _linkedList) word.DataResult = this.DataResult;
                    RaisePropertyChanged("LinkedList");
                }
            }
        }

        [DataMember]
        public string DocumentName { get; set; }
        [DataMember]
        public int DocumentNumber { get; set; }

        #endregion

        #region Public ReadOnlyProperties

        public Dispatcher Dispatcher { get { return _uiDispatcher; } }

        /// <summary>
        /// False without a DataResult. The menu arrays below read DataResult without a null check.
        /// </summary>
        public bool ShowMenuDropDown
        {
            get
            {
                return (_dataResult != null && _dataResult.ShowMenuDropDown(LevelDeep, this));
            }
        }

        public string[] MenuOptionsLabels { get { return DataResult.MenuOptionsLabels(LevelDeep, this); } }
        public ICommand[] MenuOptionCommands { get { return DataResult.MenuOptionCommands(LevelDeep); } }
        public Object[] MenuOptionCommandParameters { get { return DataResult.MenuOptionCommandParameters(LevelDeep, this); } }

        public bool ShowMarkIncompleteMenu { get; set; }
        public bool MarkAsCompleteWasIssued { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Linear search using WordIQ's == operator.
        /// </summary>
        public bool Contains(WordIQ word)
        {
            bool hasWord = false;

            for (int i = 0; i < _listAllWords.Count; i++)
            {
                if (_listAllWords[i] == word)
                {
                    hasWord = true;
                    break;
                }
            }

            return hasWord;
        }

        /// <summary>
        /// Index of the first matching word, or -1.
        /// </summary>
        public int GetWordIndex(WordIQ word)
        {
            int index = -1;

            for (int i = 0; i < _listAllWords.Count; i++)
            {
                if (_listAllWords[i] == word)
                {
                    index = i;
                    break;
                }
            }

            return index;
        }

        /// <summary>
        /// A null list is ignored. The group type ends as groupWordIQType whenever the list is not
        /// empty.
        /// </summary>
        public void AddWords(List<WordIQ> words, eGroupWordsIQType groupWordIQType)
        {
            if (words == null)
                return;

            for (int i = 0; i < words.Count; i++)
            {
                AddWord(words[i], groupWordIQType);
            }
        }

        /// <summary>
        /// Appends without a duplicate check and overwrites the group type with the given type. It
        /// subscribes the word to a release event for result or term types, raises StateChanged
        /// with Add, and clears the cached count and hash.
        /// </summary>
        public void AddWord(WordIQ word, eGroupWordsIQType groupWordIQType)
        {
            _groupType = groupWordIQType;

            // Result types listen for GUI release and term-like types for term release; other
            // types subscribe to nothing.
            if (groupWordIQType == eGroupWordsIQType.ResultTextDefault || groupWordIQType == eGroupWordsIQType.ResultTextSection)
            {
                word.ReleaseFromResultsGui += new IQ_ActionRequestPosition(word_ReleaseFromResultsGui);
            }
            else if (groupWordIQType == eGroupWordsIQType.TermDefinition ||
                    groupWordIQType == eGroupWordsIQType.TermDefinitionInstance ||
                    groupWordIQType == eGroupWordsIQType.TermDefinitionInstanceOff ||
                    groupWordIQType == eGroupWordsIQType.TermDefinitionJustAdded ||
                    groupWordIQType == eGroupWordsIQType.TermDefinitionUncapitalized ||
                    groupWordIQType == eGroupWordsIQType.IncompleteItemInstance)
            {
                word.ReleaseFromResultsTerm += new IQ_ActionRequest(word_ReleaseFromResultsTerm);
            }
            else if (groupWordIQType == eGroupWordsIQType.DefinitionsSection)
            {
                word.ReleaseFromResultsTerm += new IQ_ActionRequest(word_ReleaseFromResultsTerm);
            }

            _listAllWords.Add(word);

            if (StateChanged != null) StateChanged(this, new IQEventOperation(eOperation.Add, false));

            _intCharCount = 0;
            _boolAddedWord = true;
            HashCodeIsValid = false;
        }

        /// <summary>
        /// Adds a word only if it is not already present. It subscribes to no events, raises no
        /// StateChanged and leaves the group type unchanged.
        /// </summary>
        public void AddWord(WordIQ word)
        {
            for (int i = 0; i < _listAllWords.Count; i++)
            {
                if (_listAllWords[i] == word)
                {
                    return;
                }
            }

            _listAllWords.Add(word);

            _boolAddedWord = true;
            _intCharCount = 0;
            HashCodeIsValid = false;
        }

        /// <summary>
        /// Skips duplicates and inserts at the given index, which must lie between 0 and Count. It
        /// clears the count and hash but does not set AddedWord.
        /// </summary>
        public void InsertWord(WordIQ word, int index)
        {
            for (int i = 0; i < _listAllWords.Count; i++)
            {
                if (_listAllWords[i] == word)
                {
                    return;
                }
            }

            _listAllWords.Insert(index, word);

            _intCharCount = 0;
            HashCodeIsValid = false;
        }

        /// <summary>
        /// Asks every word to fire its GUI release, which reaches word_ReleaseFromResultsGui in
        /// each subscribed group. An empty group instead raises its own delete event, so parents
        /// still drop it.
        /// </summary>
        public void RunReleaseFromResultsGui()
        {
            if (_listAllWords != null && _listAllWords.Count > 0)
            {
                for (int i = 0; i < _listAllWords.Count; i++)
                {
                    _listAllWords[i].RunReleaseFromResultsGui();
                }
            }
            else
            {
                if (StateChangedDelete != null) StateChangedDelete(this, new IQEventOperation(eOperation.Delete, true));
            }
        }

        /// <summary>
        /// Recomputes ExistsInCurrentResult bottom-up and returns 1 when this group is now missing,
        /// so parents can count missing children. A group with words is missing when the table is
        /// null or holds its first word's position Id.
        /// </summary>
        public int RunReset_ExistsInCurrentResults(Hashtable targetParagraphsIds)
        {
            int intChildrenNoEfect = 0;
            foreach (var child in Children)
            {
                intChildrenNoEfect += child.Value.RunReset_ExistsInCurrentResults(targetParagraphsIds);
            }

            if (Words == null || Words.Count == 0)
            {
                // A word-less group is marked missing only when every child reported missing. With
                // no children that is 0 == 0, so it is marked missing; otherwise it keeps its
                // earlier value.
                if (intChildrenNoEfect == Children.Count)
                {
                    ExistsInCurrentResult = false;
                }
            }
            else
            {
                if (targetParagraphsIds != null)
                {
                    if (targetParagraphsIds.Count > 0 && targetParagraphsIds.ContainsKey(FirstWord.Position.Id))
                    {
                        ExistsInCurrentResult = false;
                    }
                    else
                    {
                        ExistsInCurrentResult = true;
                    }
                }
                else
                {
                    ExistsInCurrentResult = false;
                }
            }

            if (!ExistsInCurrentResult) return 1;
            return 0;
        }

        /// <summary>
        /// Prunes the subtree bottom-up. It works from a snapshot of the children so it can remove
        /// from the dictionary while looping. Each child whose own call returns true is unhooked,
        /// taken out of ChildrenWatch and Children, and disposed. Returns true when this group no
        /// longer exists in the current result.
        /// </summary>
        public bool RunReleaseFromGui_BasedOn_ExistsInCurrentResults()
        {
            List<GroupWordsIQ> listGroupWordsIQ = Children.Values.ToList();
            bool childrenChanged = false;
            for (int i = listGroupWordsIQ.Count - 1; i >= 0; i--)
            {
                childrenChanged = true;
                GroupWordsIQ groupWordsIq = listGroupWordsIQ[i];
                if (groupWordsIq.RunReleaseFromGui_BasedOn_ExistsInCurrentResults())
                {
                    groupWordsIq.StateChanged -= groupWordsIQ_StateChanged;
                    groupWordsIq.StateChangedDelete -= groupWordsIQ_StateChangedDelete;
                    groupWordsIq.LevelDeep = 0;
                    groupWordsIq.Parent = null;

                    if (_resultComparisonGroups != null)
                    {
                        var listSortedKeys = Children.Keys.ToList();
                        listSortedKeys.Sort(_resultComparisonGroups);
                        // The index is found while the child is still among the keys, so it
                        // matches the child's slot in ChildrenWatch, which is kept in the same
                        // sorted order.
                        int indexToRemove = listSortedKeys.FindIndex(0, g => g.GetHashCode() == groupWordsIq.GetHashCode());
                        ChildrenWatchRemove(indexToRemove);
                    }
                    else
                        ChildrenWatchRemove(groupWordsIq);

                    Children.Remove(listGroupWordsIQ[i]);

                    listGroupWordsIQ[i].Dispose();
                }
            }

            // The result is true exactly when ExistsInCurrentResult is false, because the other
            // two alternatives also require that.
            if (!ExistsInCurrentResult || (!ExistsInCurrentResult && childrenChanged != false && Children.Count < _intRemoveResultChildrenCount) || (!ExistsInCurrentResult && Children.Count == 0 && Words.Count == 0))
            {
                return true;
            }

            return false;
        }

        private void word_ReleaseFromResultsGui(object sender, IQEventArgsPosition e)
        {
            // If we are via the Version B message box option about overlapping hits, we want to delete the entire row.
            if (!string.IsNullOrEmpty(e.Target) && this.DataResult != null &&
                this.DataResult.DataType != e.Target)
                return;

            // Unsubscribes first, so a word is handled only once by this group.
            var wordIQ = (WordIQ)sender;
            wordIQ.ReleaseFromResultsGui -= word_ReleaseFromResultsGui;

            IQEventOperation e2 = null;
            if (StateChangedDelete != null)
            {
                e2 = new IQEventOperation(eOperation.Delete, true);
                StateChangedDelete(this, e2);
            }

            // The word is dropped from the list only when nobody handles StateChangedDelete. With
            // a listener, the parent removes the whole group instead.
            if (_listAllWords != null && e2 == null)
                _listAllWords.Remove((WordIQ)sender);
        }

        /// <summary>
        /// Forwards the word's operation as a delete with WillDelete, then unsubscribes and removes
        /// the word from the list in every case.
        /// </summary>
        private void word_ReleaseFromResultsTerm(object sender, IQEventOperation e)
        {
            var wordIQ = (WordIQ)sender;
            wordIQ.ReleaseFromResultsTerm -= word_ReleaseFromResultsTerm;

            if (StateChangedDelete != null)
                StateChangedDelete(this, new IQEventOperation(e.Operation, true));

            if (_listAllWords != null)
                _listAllWords.Remove((WordIQ)sender);
        }

        /// <summary>
        /// True when there is no DataResult. Without GUI mode, ChildrenWatch is left untouched and
        /// can differ from Children.
        /// </summary>
        private bool Gui { get { return DataResult == null || DataResult.Gui; } }

        /// <summary>
        /// Adds a child unless the same key or an equal span (same positions, selection and text
        /// hash) is already present. A positive LinkedId lets a child in even when an equal span
        /// exists, but not when the same key exists.
        /// </summary>
        public void AddGroupWordsIQ(GroupWordsIQ groupWordsIQ)
        {
            var result = groupWordsIQ.GetIfExistsInCollection(Children.Keys.ToList());

            if (!Children.ContainsKey(groupWordsIQ) &&
                ((result == null) || (groupWordsIQ.LinkedId > 0)))
            {
                groupWordsIQ.StateChanged += groupWordsIQ_StateChanged;
                groupWordsIQ.StateChangedDelete += groupWordsIQ_StateChangedDelete;
                // The level is raised from the child's own current value, not from this group's
                // level.
                groupWordsIQ.LevelDeep = groupWordsIQ.LevelDeep + 1;
                if (_dataResult != null)
                    groupWordsIQ.DataResult = _dataResult;
                groupWordsIQ.Parent = this;
                Children[groupWordsIQ] = groupWordsIQ;
                Children[groupWordsIQ].ExistsInCurrentResult = true;

                if (_resultComparisonGroups != null)
                {
                    var listSortedKeys = Children.Keys.ToList();
                    listSortedKeys.Sort(_resultComparisonGroups);
                    // Puts the child at its place in the sorted order. With children [a, c] and
                    // new child b, the sorted keys are [a, b, c], so b is inserted at index 1.
                    int index = listSortedKeys.FindIndex(0, g => g.GetHashCode() == groupWordsIQ.GetHashCode());
                    if (index >= _children.Count) ChildrenWatchAdd(groupWordsIQ);
                    else ChildrenWatchInsert(index, groupWordsIQ);
                }
                else
                    ChildrenWatchAdd(groupWordsIQ);

                if (StateChanged != null) StateChanged(this, new IQEventOperation(eOperation.Add, false));
            }
            else
            {
                // On a duplicate, the stored child is marked present again and the incoming group
                // is disposed, which unhooks its words.
                GroupWordsIQ existingGroupWordIQ = null;
                if (result != null)
                    existingGroupWordIQ = Children[result];
                else existingGroupWordIQ = Children[groupWordsIQ];
                existingGroupWordIQ.ExistsInCurrentResult = true;
                groupWordsIQ.Dispose();

                groupWordsIQ = existingGroupWordIQ;
            }
        }

        /// <summary>
        /// Unhooks the child, resets its level and parent, removes it from ChildrenWatch and
        /// Children, then raises StateChanged with Delete and the caller's boolWillDelete.
        /// </summary>
        public void RemoveGroupWordsIQ(GroupWordsIQ groupWordsIQ, bool boolWillDelete)
        {
            if (Children.ContainsKey(groupWordsIQ))
            {
                groupWordsIQ.StateChanged -= groupWordsIQ_StateChanged;
                groupWordsIQ.StateChangedDelete -= groupWordsIQ_StateChangedDelete;
                groupWordsIQ.LevelDeep = 0;
                groupWordsIQ.Parent = null;

                if (Children.ContainsKey(groupWordsIQ))
                {
                    if (_resultComparisonGroups != null)
                    {
                        var listSortedKeys = Children.Keys.ToList();
                        listSortedKeys.Sort(_resultComparisonGroups);
                        int index = listSortedKeys.FindIndex(0, g => g.GetHashCode() == groupWordsIQ.GetHashCode());
                        ChildrenWatchRemove(index);
                    }
                    else
                        ChildrenWatchRemove(groupWordsIQ);

                    Children.Remove(groupWordsIQ);
                }

                if (StateChanged != null) StateChanged(this, new IQEventOperation(eOperation.Delete, boolWillDelete));
            }
        }

        /// <summary>
        /// A child's delete with WillDelete removes that child only when its own children count is
        /// at or below the threshold. The event is forwarded first. Every other event is forwarded
        /// with WillDelete false, so ancestors do not remove themselves.
        /// </summary>
        private void groupWordsIQ_StateChanged(object sender, IQEventOperation e)
        {
            var groupWordsIQ = sender as GroupWordsIQ;

            if ((e.Operation == eOperation.Delete || e.Operation == eOperation.DeleteInstance) && e.WillDelete && groupWordsIQ.Children.Count <= _intRemoveResultChildrenCount)
            {
                if (StateChanged != null) StateChanged(this, e);
                groupWordsIQ.StateChanged -= groupWordsIQ_StateChanged;
                if (Children.ContainsKey(groupWordsIQ))
                {
                    if (_resultComparisonGroups != null)
                    {
                        var listSortedKeys = Children.Keys.ToList();
                        listSortedKeys.Sort(_resultComparisonGroups);
                        int index = listSortedKeys.FindIndex(0, g => g.GetHashCode() == groupWordsIQ.GetHashCode());
                        ChildrenWatchRemove(index);
                    }
                    else
                        ChildrenWatchRemove(groupWordsIQ);
                    Children.Remove(groupWordsIQ);
                }
            }
            else if (StateChanged != null) StateChanged(this, new IQEventOperation(e.Operation, false));
        }

        /// <summary>
        /// Forwards the delete upward before removing the child from ChildrenWatch and Children.
        /// The sorted index is taken while the child is still a key.
        /// </summary>
        private void groupWordsIQ_StateChangedDelete(object sender, IQEventOperation e)
        {
            var groupWordsIQ = sender as GroupWordsIQ;
            //need to remove children references from from both listWatch and from Dictionary.
            groupWordsIQ.StateChanged -= groupWordsIQ_StateChanged;

            if (StateChangedDelete != null) StateChangedDelete(this, e);

            if (Children.ContainsKey(groupWordsIQ))
            {
                if (_resultComparisonGroups != null)
                {
                    var listSortedKeys = Children.Keys.ToList();
                    listSortedKeys.Sort(_resultComparisonGroups);
                    int index = listSortedKeys.FindIndex(0, g => g.GetHashCode() == groupWordsIQ.GetHashCode());
                    ChildrenWatchRemove(index);
                }
                else
                    ChildrenWatchRemove(groupWordsIQ);
                Children.Remove(groupWordsIQ);
            }
        }

        /// <summary>
        /// Drops trailing Control and Space words. The cached character count and hash are not
        /// cleared here, so trim before either is read.
        /// </summary>
        public void TrimRight()
        {
            while (_listAllWords.Count > 0 && (_listAllWords[_listAllWords.Count - 1].WordType == eWordType.Control || _listAllWords[_listAllWords.Count - 1].WordType == eWordType.Space))
            {
                _listAllWords.RemoveAt(_listAllWords.Count - 1);
            }
        }

        /// <summary>
        /// Drops leading Control and Space words. The same cache rule as TrimRight applies.
        /// </summary>
        public void TrimLeft()
        {
            while (_listAllWords.Count > 0 && (_listAllWords[0].WordType == eWordType.Control || _listAllWords[0].WordType == eWordType.Space))
            {
                _listAllWords.RemoveAt(0);
            }
        }

        /// <summary>
        /// Drops leading Punctuation words.
        /// </summary>
        public void TrimPunctuationLeft()
        {
            while (_listAllWords.Count > 0 && _listAllWords[0].WordType == eWordType.Punctuation)
            {
                _listAllWords.RemoveAt(0);
            }
        }

        /// <summary>
        /// Drops trailing Punctuation words.
        /// </summary>
        public void TrimPunctuationRight()
        {
            while (_listAllWords.Count > 0 && _listAllWords[_listAllWords.Count - 1].WordType == eWordType.Punctuation)
            {
                _listAllWords.RemoveAt(_listAllWords.Count - 1);
            }
        }

        public eFontEffect GetFlagFontEffect(out bool continuous)
        {
            return EFontEffect(Words, out continuous);
        }

        /// <summary>
        /// ORs the effect flags of all words. continuous turns false when the first word reports
        /// false through its out flag, or when a later word's flags differ from the running OR.
        /// [Hidden, Hidden] stays continuous, while [None, Hidden] does not and returns Hidden.
        /// </summary>
        public static eFontEffect EFontEffect(IList<WordIQ> listWords, out bool continuous)
        {
            var value = eFontEffect.None;
            continuous = true;

            for (int i = 0; i < listWords.Count; i++)
            {
                var wordIQ = listWords[i];

                bool bold = true;
                eFontEffect valueCurrent = wordIQ.GetFlagFontEffect(out bold);

                if (i > 0 && value != valueCurrent)
                    continuous = false;
                else if (i == 0 && !bold)
                    continuous = false;

                if (value != valueCurrent)
                {
                    value = value | valueCurrent;
                }
            }

            return value;
        }

        public eFontStyle GetFlagFontStyle(out bool continuous, out bool isAllItalic, out bool isAllBold)
        {
            return EFontStyle(Words, out continuous, out isAllItalic, out isAllBold);
        }

        /// <summary>
        /// Same combining rule as EFontEffect, plus isAllItalic and isAllBold. Each stays true only
        /// while every word reports all-italic or all-bold. An empty list returns Regular with all
        /// three flags true.
        /// </summary>
        public static eFontStyle EFontStyle(IList<WordIQ> listWords, out bool continuous, out bool isAllItalic, out bool isAllBold)
        {
            var value = eFontStyle.Regular;
            continuous = true;
            isAllItalic = isAllBold = true;

            for (int i = 0; i < listWords.Count; i++)
            {
                var wordIQ = listWords[i];

                bool bold = true, italic = true, allBold = true;
                eFontStyle valueCurrent = wordIQ.GetFlagFontStyle(out bold, out italic, out allBold);

                if (i > 0 && value != valueCurrent)
                    continuous = false;
                else if (i == 0 && !bold)
                    continuous = false;

                if (!italic)
                    isAllItalic = false;

                if (!allBold)
                    isAllBold = false;

                if (value != valueCurrent)
                {
                    value = value | valueCurrent;
                }
            }

            return value;
        }

        public List<eFontUnderlineStyle> GetFlagFontUnderlineStyle()
        {
            return EFontUnderlineStyles(Words, null);
        }

        /// <summary>
        /// Collects underline styles from the words whose type is listed, or from all words when no
        /// types are given. Intersect with itself yields distinct values, so duplicates are
        /// removed.
        /// </summary>
        public static List<eFontUnderlineStyle> EFontUnderlineStyles(List<WordIQ> listWords, eWordType[] eWordTypes)
        {
            var listQeFontUnderlineStyle = new List<eFontUnderlineStyle>();

            bool haveToTakeAllWords = eWordTypes == null || eWordTypes.Length == 0;
            foreach (WordIQ wordIQ in listWords)
            {
                if (haveToTakeAllWords || eWordTypes.Contains(wordIQ.WordType))
                {
                    listQeFontUnderlineStyle.AddRange(wordIQ.GetFlagFontUnderlineStyle());
                }
            }
            if (listQeFontUnderlineStyle.Count > 1) listQeFontUnderlineStyle = listQeFontUnderlineStyle.Intersect(listQeFontUnderlineStyle).ToList();

            return listQeFontUnderlineStyle;
        }

        public eFieldCode GetFieldCodeFlag()
        {
            bool noCare;
            return GetFieldCodeFlag(out noCare);
        }

        public eFieldCode GetFieldCodeFlag(out bool continuous)
        {
            return EFieldCode(Words, out continuous);
        }

        /// <summary>
        /// Same combining and continuity rule as EFontEffect, applied to field-code flags.
        /// </summary>
        public static eFieldCode EFieldCode(List<WordIQ> listWords, out bool continuous)
        {
            var value = eFieldCode.None;
            continuous = true;

            for (int i = 0; i < listWords.Count; i++)
            {
                var wordIQ = listWords[i];

                bool bold = true;
                eFieldCode valueCurrent = wordIQ.GetFlagFieldCode(out bold);

                if (i > 0 && value != valueCurrent)
                    continuous = false;
                else if (i == 0 && !bold)
                    continuous = false;

                if (value != valueCurrent)
                {
                    value = value | valueCurrent;
                }
            }

            return value;
        }

        /// <summary>
        /// Collects track-change flags from all words and removes duplicates the same way as the
        /// underline styles.
        /// </summary>
        public List<eTrackChanges> GetFlagTrackChanges()
        {
            var listTrackChanges = new List<eTrackChanges>();

            foreach (WordIQ wordIQ in Words)
            {
                listTrackChanges.AddRange(wordIQ.GetFlagTrackChanges());
            }
            if (listTrackChanges.Count > 1) listTrackChanges = listTrackChanges.Intersect(listTrackChanges).ToList();

            return listTrackChanges;
        }

        /// <summary>
        /// Returns this group when the list contains an equal group by hash. Otherwise it returns
        /// the first group with the same start and end positions, story type, text hash and
        /// selection indexes. A null or empty list gives null.
        /// </summary>
        public GroupWordsIQ GetIfExistsInCollection(List<GroupWordsIQ> listGroupWordsIQ)
        {
            GroupWordsIQ result = null;
            if (listGroupWordsIQ != null && listGroupWordsIQ.Count > 0)
            {
                if (!listGroupWordsIQ.Contains(this))
                {
                    foreach (GroupWordsIQ groupListWordsIQ in listGroupWordsIQ)
                    {
                        if (groupListWordsIQ.PositionStart == PositionStart &&
                            groupListWordsIQ.PositionEnd == PositionEnd &&
                            groupListWordsIQ.PositionStart.StoryType == PositionStart.StoryType &&
                            groupListWordsIQ.GetCustomHashCode() == GetCustomHashCode() &&
                            groupListWordsIQ.StartingCharIndexToSelect == StartingCharIndexToSelect &&
                            groupListWordsIQ.EndingCharIndexToSelect == EndingCharIndexToSelect
                            )
                        {
                            result = groupListWordsIQ;
                            break;
                        }
                    }
                }
                else
                    result = this;
            }

            return result;
        }

        /// <summary>
        /// Like GetHashCode, but built from each word's HashTextRaw. It ignores the selection
        /// indexes and LinkedId and is not cached, so groups with equal raw text share it;
        /// GetIfExistsInCollection also compares positions for that reason.
        /// </summary>
        public int GetCustomHashCode()
        {
            StringBuilder hashCodeIQ = new StringBuilder();

            if (_listAllWords == null || _listAllWords.Count == 0)
            {
                if (_textExtended != null)
                {
                    hashCodeIQ.Append(_textExtended.GetHashCode());
                    if (_textAllExtended != null)
                    {
                        hashCodeIQ.Append('|');
                        hashCodeIQ.Append(_textAllExtended.GetHashCode());
                    }

                    if (Identifier != null)
                    {
                        hashCodeIQ.Append('|');
                        hashCodeIQ.Append(Identifier.GetHashCode());
                    }
                    return hashCodeIQ.ToString().GetHashCode();
                }

                hashCodeIQ.Append(_stringText);
                hashCodeIQ.Append(_stringTextAll);
                hashCodeIQ.Append(_stringTextSuffix);
            }
            else
            {
                for (int i = 0; i < _listAllWords.Count; i++)
                {
                    hashCodeIQ.Append(_listAllWords[i].HashTextRaw);
                    hashCodeIQ.Append('|');
                }
                hashCodeIQ.Append('|');
                hashCodeIQ.Append(ErrorReason);
            }

            return hashCodeIQ.ToString().GetHashCode();
        }

        #endregion

        #region Interfaces Methods

        /// <summary>
        /// Orders groups by lowercased Text using culture-sensitive string comparison.
        /// </summary>
        public int CompareTo(GroupWordsIQ other)
        {
            return this.Text.ToLower().CompareTo(other.Text.ToLower());
        }

        /// <summary>
        /// Unhooks this group's handlers from its words, clears the words and texts, and drops
        /// references to the dispatcher, data result, parent and comparison. Clearing LinkedList
        /// raises PropertyChanged. Children are left as they are.
        /// </summary>
        public void Dispose()
        {
            if (LinkedList != null)
            {
                LinkedList.Clear();
                LinkedList = null;
            }

            if (_listAllWords != null)
            {
                foreach (WordIQ wordIQ in _listAllWords)
                {
                    wordIQ.ReleaseFromResultsGui -= new IQ_ActionRequestPosition(word_ReleaseFromResultsGui);
                    wordIQ.ReleaseFromResultsTerm -= new IQ_ActionRequest(word_ReleaseFromResultsTerm);
                }
                _listAllWords.Clear();
            }

            _stringText = string.Empty;
            _stringTextAll = string.Empty;

            if (_uiDispatcher != null)
            {
                _uiDispatcher = null;
            }

            if (_dataResult != null)
            {
                _dataResult = null;
            }

            if (_parent != null)
            {
                _parent = null;
            }

            ParentDescription = null;

            ResultComparisonGroups = null;
        }

        #endregion

        #region Equality (Microsoft example)
        /// <summary>
        /// Cleared by the text setters and the add and insert methods; GetHashCode sets it once the
        /// cache is filled.
        /// </summary>
        public bool HashCodeIsValid { get; set; }
        private int _hashCodeCache { get; set; }

        /// <summary>
        /// Counts toward the hash only for word-less text groups, and lets AddGroupWordsIQ accept a
        /// span equal to an existing child.
        /// </summary>
        public int LinkedId { get; set; }

        /// <summary>
        /// Word groups hash each word's hash, ErrorReason and both selection indexes. Text groups
        /// hash their strings, suffix and LinkedId. Extended-text groups hash both texts and the
        /// Identifier, and that result is returned without filling the cache.
        /// </summary>
        public override int GetHashCode()
        {
            if (!HashCodeIsValid)
            {
                StringBuilder hashCodeIQ = new StringBuilder();

                if (_listAllWords == null || _listAllWords.Count == 0)
                {
                    if (_textExtended != null)
                    {
                        hashCodeIQ.Append(_textExtended.GetHashCode());
                        if (_textAllExtended != null)
                        {
                            hashCodeIQ.Append('|');
                            hashCodeIQ.Append(_textAllExtended.GetHashCode());
                        }

                        if (Identifier != null)
                        {
                            hashCodeIQ.Append('|');
                            hashCodeIQ.Append(Identifier.GetHashCode());
                        }
                        return hashCodeIQ.ToString().GetHashCode();
                    }

                    hashCodeIQ.Append(_stringText);
                    hashCodeIQ.Append(_stringTextAll);
                    hashCodeIQ.Append(_stringTextSuffix);
                    if (LinkedId != 0) hashCodeIQ.Append(LinkedId);
                }
                else
                {
                    for (int i = 0; i < _listAllWords.Count; i++)
                    {
                        hashCodeIQ.Append(_listAllWords[i].GetHashCode());
                        hashCodeIQ.Append('|');
                    }
                    hashCodeIQ.Append('|');
                    hashCodeIQ.Append(ErrorReason);
                    hashCodeIQ.Append(StartingCharIndexToSelect);
                    hashCodeIQ.Append(EndingCharIndexToSelect);
                }

                _hashCodeCache = hashCodeIQ.ToString().GetHashCode();
                HashCodeIsValid = true;
            }

            return _hashCodeCache;
        }

        /// <summary>
        /// Two groups of the same runtime type are equal whenever their hashes match. Dictionary
        /// lookups in Children rely on that.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;

            if (GetType() != obj.GetType()) return false;

            var p = (GroupWordsIQ)obj;
            if (p.GetHashCode() != GetHashCode()) return false;

            return true;
        }

        /// <summary>
        /// Object.Equals handles nulls, so two nulls are equal and one null is unequal, before the
        /// override is called.
        /// </summary>
        public static bool operator ==(GroupWordsIQ gWIQ1, GroupWordsIQ gWIQ2)
        {
            return Object.Equals(gWIQ1, gWIQ2);
        }

        public static bool operator !=(GroupWordsIQ gWIQ1, GroupWordsIQ gWIQ2)
        {
            return !Object.Equals(gWIQ1, gWIQ2);
        }

        #endregion

        #region ApplicationDispatcher Watchable Tree
        //Use this list instead of original one for TreeView

        private delegate bool dChildrenWatchRemove(GroupWordsIQ removeItem);
        private delegate void dChildrenWatchRemoveByIndex(int index);

        private ObservableCollection<GroupWordsIQ> _childrenWatch;
        /// <summary>
        /// Bound collection for the tree view, created on first read. Each change raises
        /// PropertyChanged for several display properties, so bindings re-read them.
        /// </summary>
        public ObservableCollection<GroupWordsIQ> ChildrenWatch
        {
            get
            {
                if (_childrenWatch == null)
                {
                    _childrenWatch = new ObservableCollection<GroupWordsIQ>();
                    _childrenWatch.CollectionChanged += (s, e) =>
                    {
                        RaisePropertyChanged("UseRuns");
                        RaisePropertyChanged("Runs");
                        RaisePropertyChanged("ShowMenuDropDown");
                        RaisePropertyChanged("Text_Decorated");
                        RaisePropertyChanged("RunsWordML");
                        RaisePropertyChanged("IsReviewed");
                    };
                }
                return _childrenWatch;
            }
        }

        /// <summary>
        /// Changes ChildrenWatch only on the dispatcher thread, and Invoke blocks the caller until
        /// the UI thread has done it. With no dispatcher or no GUI it does nothing.
        /// </summary>
        private void ChildrenWatchAdd(GroupWordsIQ newItem)
        {
            if ((_uiDispatcher != null) && Gui)
            {
                if (System.Threading.Thread.CurrentThread.ManagedThreadId == _uiDispatcher.Thread.ManagedThreadId)
                    ChildrenWatch.Add(newItem);
                else
                    _uiDispatcher.Invoke(new Action<GroupWordsIQ>(ChildrenWatchAdd), newItem);
            }
        }

        /// <summary>
        /// Same thread rule as ChildrenWatchAdd, but inserts at the sorted index.
        /// </summary>
        private void ChildrenWatchInsert(int index, GroupWordsIQ newItem)
        {
            if ((_uiDispatcher != null) && Gui)
            {
                if (System.Threading.Thread.CurrentThread.ManagedThreadId == _uiDispatcher.Thread.ManagedThreadId)
                    ChildrenWatch.Insert(index, newItem);
                else
                    _uiDispatcher.Invoke(new Action<int, GroupWordsIQ>(ChildrenWatchInsert), index, newItem);
            }
        }

        /// <summary>
        /// Removes by item on the UI thread, with the same thread rule.
        /// </summary>
        private void ChildrenWatchRemove(GroupWordsIQ removeItem)
        {
            if ((_uiDispatcher == null) || !Gui)
                return;

            if (System.Threading.Thread.CurrentThread.ManagedThreadId == _uiDispatcher.Thread.ManagedThreadId)
                ChildrenWatch.Remove(removeItem);
            else
                _uiDispatcher.Invoke(new dChildrenWatchRemove(ChildrenWatch.Remove), removeItem);
        }

        /// <summary>
        /// Removes by sorted index on the UI thread. The index must match the child's slot in
        /// ChildrenWatch.
        /// </summary>
        private void ChildrenWatchRemove(int index)
        {
            if ((_uiDispatcher == null) || !Gui)
                return;

            if (System.Threading.Thread.CurrentThread.ManagedThreadId == _uiDispatcher.Thread.ManagedThreadId)
                ChildrenWatch.RemoveAt(index);
            else
                _uiDispatcher.Invoke(new dChildrenWatchRemoveByIndex(ChildrenWatch.RemoveAt), index);
        }

        /// <summary>
        /// Clears ChildrenWatch and refills it from Children.Values on the UI thread, in dictionary
        /// order.
        /// </summary>
        private void UpdateChildrenWatch()
        {
            if ((_uiDispatcher != null) && Gui)
            {
                if (System.Threading.Thread.CurrentThread.ManagedThreadId == _uiDispatcher.Thread.ManagedThreadId)
                {
                    ChildrenWatch.Clear();
                    Children.Values.ToList().ForEach(c =>
                    {
                        ChildrenWatch.Add(c);
                    });
                }
                else
                    _uiDispatcher.Invoke(new Action(UpdateChildrenWatch));
            }
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged only when something is subscribed.
        /// </summary>
        private void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region Group WordsIQ comparator

        /// <summary>
        /// Result of GetGroupWordIntersection, describing span a relative to span b.
        /// </summary>
        public enum eGroupWordIntersection
        {
            Unknown = 0,
            Includes = 1,
            Included = 2,
            Excludes = 3,
            IntersectsLeft = 4,
            IntersectsRight = 5,
            Equal = 6,
        }

        /// <summary>
        /// This method helps comparing two groupWordsIQ according there position in the doc
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static eGroupWordIntersection GetGroupWordIntersection(GroupWordsIQ a, GroupWordsIQ b)
        {
            return GetGroupWordIntersection(a.PositionStart, a.PositionEnd, b.PositionStart, b.PositionEnd);
        }

        /// <summary>
        /// Other method to compare using start and end positions without having a GroupWordIQ variable. Useful for compare "virtual" GroupWordIQs inside others.
        /// </summary>
        /// <param name="aStart"></param>
        /// <param name="aEnd"></param>
        /// <param name="bStart"></param>
        /// <param name="bEnd"></param>
        /// <returns></returns>
        public static eGroupWordIntersection GetGroupWordIntersection(PositionWord aStart, PositionWord aEnd, PositionWord bStart, PositionWord bEnd)
        {
            // Checks run in a fixed order, so the first match wins. Example: a=[5,10] and b=[3,12]
            // gives Included, while a=[3,8] and b=[5,12] gives IntersectsRight. Touching ends
            // count as overlap: a=[3,5] and b=[5,9] gives IntersectsRight.
            eGroupWordIntersection result = eGroupWordIntersection.Unknown;

            if (aStart == bStart && aEnd == bEnd)
            {
                result = eGroupWordIntersection.Equal;
            }
            else if (aStart < bStart && aEnd > bEnd)
            {
                result = eGroupWordIntersection.Includes;
            }
            else if ((aStart < bStart && aEnd < bStart) || (aStart > bEnd && aEnd > bEnd))
            {
                result = eGroupWordIntersection.Excludes;
            }
            else if (aStart < bStart && aEnd <= bEnd)
            {
                result = eGroupWordIntersection.IntersectsRight;
            }
            else if (aStart >= bStart && aEnd > bEnd)
            {
                result = eGroupWordIntersection.IntersectsLeft;
            }
            else if (aStart >= bStart && aEnd <= bEnd)
            {
                result = eGroupWordIntersection.Included;
            }

            return result;
        }
        #endregion

        #region Format check (for described terms)
        /// <summary>
        /// Tells whether or not a groupWordIQ contains formatting (any)
        /// </summary>
        /// <param name="groupWordsIQ">The group to check formatting</param>
        /// <returns></returns>
        public static bool ContainsFormatting(GroupWordsIQ groupWordsIQ)
        {
            // Any character carrying a field code makes the result false at once. Otherwise it is
            // true if any character has a non-regular style, any effect, or an underline other
            // than None.
            bool result = false;

            foreach (var word in groupWordsIQ.Words)
            {
                foreach (var charIQ in word.CharactersList)
                {
                    if (charIQ.FieldCode == eFieldCode.FieldCode)
                        return false;

                    if (!result)
                    {
                        if (charIQ.FontStyle != eFontStyle.Regular)
                            result = true;
                        else if (charIQ.FontEffect != eFontEffect.None)
                            result = true;
                        else if (charIQ.FontUnderlineStyle != eFontUnderlineStyle.None)
                            result = true;
                    }
                }
            }

            return result;
        }

        public static bool CheckIfMatchItalicBoldUnderlineStyleNameHiddenFontColorFontHighlight(DescriptionIQ descriptionIQ, GroupWordsIQ groupsTermDefinitionsSectionCandidate)
        {
            // Checks the candidate group's words against the description.
            return CheckIfMatchItalicBoldUnderlineStyleNameHiddenFontColorFontHighlight(descriptionIQ, groupsTermDefinitionsSectionCandidate.Words);
        }

        public static bool CheckIfMatchItalicBoldUnderlineStyleNameHiddenFontColorFontHighlight(DescriptionIQ descriptionIQ, List<WordIQ> listWords)
        {
            // Field-code text never matches. Otherwise each required attribute must hold. Italic
            // and bold must cover every word, and underline must be Single on every Content word.
            // Style name, highlight and hidden are read from the first word only, so the list must
            // not be empty when they are set.
            bool format = true;
            bool continuous = true;
            if (EFieldCode(listWords, out continuous) == eFieldCode.FieldCode)
                format = false;
            else
            {
                bool isItalic = true;
                bool isBold = true;
                EFontStyle(listWords, out continuous, out isItalic, out isBold);

                if (descriptionIQ.Italic && !isItalic)
                {
                    format = false;
                }

                if (format && descriptionIQ.Bold && !isBold)
                {
                    format = false;
                }


                if (format && descriptionIQ.Underline)
                {
                    // An empty style list, such as a list with no content words, leaves format
                    // true.
                    List<eFontUnderlineStyle> listFontUnderlineStyle = EFontUnderlineStyles(listWords, new eWordType[] { eWordType.Content });
                    foreach (eFontUnderlineStyle fontUnderlineStyle in listFontUnderlineStyle)
                    {
                        if (fontUnderlineStyle != eFontUnderlineStyle.Single)
                        {
                            format = false;
                            break;
                        }
                    }
                }

                if (format && !string.IsNullOrEmpty(descriptionIQ.StyleName) && listWords[0].Sentence.Paragraph.StyleId != descriptionIQ.StyleName)
                {
                    format = false;
                }

                if (format && !string.IsNullOrEmpty(descriptionIQ.Highlight))
                {
                    // Highlight names are compared with ordinal comparison that ignores case.
                    if (string.Compare(listWords[0].FirstCharacter.FontHighlight, descriptionIQ.Highlight, StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        format = false;
                    }
                }
                if (format && descriptionIQ.Hidden)
                {
                    if ((listWords[0].FirstCharacter.FontEffect & eFontEffect.Hidden) != eFontEffect.Hidden)
                    {
                        format = false;
                    }
                }
            }

            return format;
        }
        #endregion

        /// <summary>
        /// Makes a group that shares this group's extended texts and the same word objects. The
        /// type is Other, so no word events are subscribed. It has no dispatcher and copies no
        /// children.
        /// </summary>
        public GroupWordsIQ CreateCopy()
        {
            GroupWordsIQ groupWordsIQ = new GroupWordsIQ(this.TextExtended, this.TextAllExtended, CharacterTranslation, null);
            groupWordsIQ.AddWords(this._listAllWords, eGroupWordsIQType.Other);
            return groupWordsIQ;
        }

        /// <summary>
        /// Objects created by DataContract deserialization skip constructors and field
        /// initializers, so this recreates the word list and sets the dispatcher when they are
        /// missing.
        /// </summary>
        public void Initialize(Dispatcher dispatcher)
        {
            if (_listAllWords == null)
            {
                _listAllWords = new List<WordIQ>();
            }
            if (_uiDispatcher == null)
            {
                _uiDispatcher = dispatcher;
            }
        }

        /// <summary>
        /// Set once by the DataResult setter when a terms-defined result is assigned.
        /// </summary>
        private bool _termsDefined;

        /// <summary>
        /// Marks this group as reviewed, if it's results window based.
        /// </summary>
        public void SetReviewedByChildren()
        {
            // With no watched children the value stays as it is; otherwise it becomes true only if
            // every watched child is reviewed. Setting IsReviewed then asks this group's parent to
            // recompute in turn.
            IsReviewed = !ChildrenWatch.Any() ? IsReviewed : ChildrenWatch.All(child => child.IsReviewed);
        }
    }
}
