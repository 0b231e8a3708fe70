/*
 * Holds a document as stories of paragraphs made of sentences, words and characters, built by
 * InsertTextIQ, which reads a TextIQ one character at a time and decides where each word, sentence
 * and paragraph ends. The story lists, the paragraph-id map, the numbering engine and a multicast
 * delegate of index shifters are shared state that InsertParagraph, DeleteParagraph and
 * MoveParagraph keep in step, cutting word and character links at paragraph edges. Static
 * ApplyFilters overloads find words or character sequences through per-paragraph and per-word
 * lookups, the Compare methods order items by document position, and the Slide methods walk word
 * links.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Threading;
using Symenex.Helpers;
using Symenex.IQ.Build.Numbering;
using Symenex.Logging;

#endregion

namespace Symenex.IQ.Build
{
    /// <summary>
    /// Mainatins relation between paragraphs and Sentences. Mainains a cross referrence between a CharacterIQ and its location in the document.
    /// </summary>
    public class DocumentIQ : IDisposable
    {
        #region Commom Codes

        /// <summary>
        /// Integer forms of the field start and end marks, compared in InsertTextIQ with the code
        /// point that char.ConvertToUtf32 returns; they hold the same values as the
        /// FIELD_CODE_START and FIELD_CODE_END characters below.
        /// </summary>
        private const int intFIELD_CODE_START = 19;
        private const int intFIELD_CODE_END = 21;
        /// <summary>
        /// Step added per tab in CalculateParagraphIndent, in the same units as ParagraphIQ.Indent
        /// and the tab stop positions. It is static and not readonly, so changing it affects every
        /// document.
        /// </summary>
        private static float DefaultParagraphIndent = 720;

        /// <summary>
        /// Stands for no character. SlideToNotDeletedCharacter returns it when the walk leaves the
        /// paragraph, and the pattern matcher treats a CharacterRaw equal to it as unset and falls
        /// back to Character.
        /// </summary>
        public static char CHARACTER_NULL = '\x0';
        /// <summary>
        /// Ends a paragraph in InsertTextIQ: it goes into its own control word, the indent is
        /// worked out, and the next kept character opens a new paragraph.
        /// </summary>
        public static char PARAGRAPH_END = '\r';           // "\r"  "^p"
        /// <summary>
        /// Cell or row end mark. Right after PARAGRAPH_END it is consumed together with it; on its
        /// own it closes the paragraph the same way PARAGRAPH_END does.
        /// </summary>
        public static char PARAGRAPH_INSIDE_TABLE = '\x7'; // "\x7" "^d"
        public static string TABLE_OBJECT_END = "\r" + PARAGRAPH_INSIDE_TABLE; //necessary for moving  

        public static char LINE_BRAKE = '\x0B'; // "\x0B"
        public static char TAB = '\t';          // "\t"

        public static char COMA = ',';
        public static char CharPeriod = '.';
        public static char CharColon = ':';
        public static char CharExclamation = '!';
        public static char CharQuestion = '?';
        public static char CharSemiColon = ';';

        public static char EURO = Convert.ToChar(8364);
        public static char CENT = Convert.ToChar(162);
        public static char PUND = Convert.ToChar(163);
        public static char YEN = Convert.ToChar(165);
        public static char USDOLLAR = '$';



        /// <summary>
        /// Whitespace variants. SPACE and SPACE_NONBREAKING count as equal in the character
        /// matchers, and GetTextForProcessing turns SPACE_NONBREAKING into SPACE. SPACE_H has the
        /// same code point as SPACE_NONBREAKING, so either name matches the same input.
        /// </summary>
        public static char SPACE = Convert.ToChar(32);
        public static char SPACE_M = Convert.ToChar(8195);
        public static char SPACE_N = Convert.ToChar(8194);
        public static char SPACE_14_M = Convert.ToChar(8197);
        public static char SPACE_NONBREAKING = Convert.ToChar(160);
        public static char SPACE_H = Convert.ToChar(160);

        /// <summary>
        /// HYPHEN and HYPHEN_H count as equal in the character matchers, and GetTextForProcessing
        /// turns HYPHEN_H into HYPHEN. HYPHEN_H is a control character, so InsertTextIQ gives it a
        /// word of its own but types that word as Content rather than Control.
        /// </summary>
        public static char HYPHEN = '-';
        public static char HYPHEN_H = Convert.ToChar(30);
        public static char HYPHEN_HH = Convert.ToChar(8209);
        public static char HYPHEN_SOFT = Convert.ToChar(31);
        public static char HYPHEN_M = Convert.ToChar(8722);
        public static char HYPHEN_N = Convert.ToChar(8212);

        /// <summary>
        /// QUOTE and QUOTE_H count as equal in every character matcher. In InsertTextIQ either one
        /// stays inside a word when it sits between letters or digits, as an apostrophe does.
        /// </summary>
        public static char QUOTE = '\'';
        public static char QUOTE_H = '’';
        public static char QUOTE_H_OPEN = Convert.ToChar(8216);

        /// <summary>
        /// QUOTE_DBL_OPEN and QUOTE_DBL_CLOSE are the same straight quote, so the back scan for an
        /// opening quote in the period branch of InsertTextIQ accepts any one-character
        /// straight-quote word earlier in the sentence.
        /// </summary>
        public static char QUOTE_DBL_OPEN = '"';
        public static char QUOTE_DBL_CLOSE = '"';
        public static char QUOTE_DBL_Q_OPEN = Convert.ToChar(8220);
        public static char QUOTE_DBL_Q_CLOSE = Convert.ToChar(8221);

        /// <summary>
        /// Depth markers for the field scan in InsertTextIQ: each start adds one, each end takes
        /// one off, and the field word closes when the depth is back at zero.
        /// </summary>
        public static char FIELD_CODE_START = Convert.ToChar(19);
        public static char FIELD_CODE_END = Convert.ToChar(21);
        /// <summary>
        /// A section break ends both the current word and the current sentence but keeps the
        /// paragraph open.
        /// </summary>
        public static char SECTION_BRAKE = Convert.ToChar(12);

        public static char OPEN_PARENTHESIS = '(';
        public static char CLOSE_PARENTHESIS = ')';

        /// <summary>
        /// On a single-paragraph insert into a story other than Main, InsertTextIQ places this mark
        /// as its own control word at the start of the paragraph when the text does not already
        /// begin with it.
        /// </summary>
        public static char FOOTNOTE = Convert.ToChar(2);
        public static char NAK = Convert.ToChar(21);

        /// <summary>
        /// In InsertTextIQ a content character equal to this mark also copies the reference-pattern
        /// flag of the character onto the current word.
        /// </summary>
        public static char LEFT_TO_RIGHT_MARK = Convert.ToChar(8206);

        public static char R_Special = Convert.ToChar(174);
        public static char R_Symbol1 = Convert.ToChar(61650);
        public static char R_Symbol2 = Convert.ToChar(61666);

        public static char C_Special = Convert.ToChar(169);
        public static char C_Symbol1 = Convert.ToChar(61651);
        public static char C_Symbol2 = Convert.ToChar(61667);

        public static char TM_Special = Convert.ToChar(8482);
        public static char TM_Symbol1 = Convert.ToChar(61652);
        public static char TM_Symbol2 = Convert.ToChar(61668);

        public static char SECTION_CHAR = '§';
        

        /// <summary>
        /// Raised by InformationRequest, which hands the same arguments object back to its caller
        /// after the handlers run, and by GuiActionRequest.
        /// </summary>
        public event IQ_ActionRequestInfo IQActionRequest;
        public event IQ_GuiActionRequest IQGuiActionRequest;

        /// <summary>
        /// Tears the model down in order: the id map is emptied, the numbering engine is reset,
        /// every paragraph of every story is deleted from the last index down, and the story map is
        /// cleared. DeleteParagraph still removes each id from the already emptied map, which
        /// Dictionary.Remove allows without error.
        /// </summary>
        public void Dispose()
        {
            //clear paragraphID dictionary
            ClearDictionary(this._dictionaryParagraphId);

            //reset numbering engine
            if (this._numberingEngine != null)
            {
                this._numberingEngine.Reset();
            }

            //cannot iterate thought the list while layout processor is working on it
            if (this.StoriesParagraphs != null && this.StoriesParagraphs.Count > 0)
            {
                // The keys are copied first so the loop walks its own list rather than the
                // dictionary, and each key is checked again because its story can be gone by the
                // time it is reached.
                List<StoryType> lstKeys = this.StoriesParagraphs.Keys.ToList();
                for (int intCounter = 0; intCounter < lstKeys.Count; intCounter++)
                {
                    // An exception while deleting one story's paragraphs is swallowed here, so the
                    // remaining stories are still processed and the final Clear still runs.
                    try
                    {
                        StoryType storytype = lstKeys[intCounter];

                        if (!this.StoriesParagraphs.ContainsKey(storytype))
                        {
                            continue;
                        }

                        List<ParagraphIQ> paragraphs = this.StoriesParagraphs[storytype];

                        // Deleting from the end means each removed paragraph is the last of its
                        // story, so DeleteParagraph has no later paragraph whose index must shift
                        // down. An index that is past the end by the time it is reached is ignored
                        // by DeleteParagraph's bounds check.
                        for (int intCounter2 = paragraphs.Count - 1; intCounter2 >= 0; intCounter2--)
                        {
                            this.DeleteParagraph(storytype, intCounter2);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }

                if (this.StoriesParagraphs != null && this.StoriesParagraphs.Count > 0)
                {
                    this.StoriesParagraphs.Clear();
                }
            }
        }

        /// <summary>
        /// Empties each inner dictionary before the outer one, so the CharacterIQ entries in inner
        /// maps are cleared even where another holder still references an inner map. A null
        /// argument is ignored.
        /// </summary>
        public static void ClearDictionary(Dictionary<char, Dictionary<int, CharacterIQ>> dictionary)
        {
            if (dictionary != null)
            {
                foreach (KeyValuePair<char, Dictionary<int, CharacterIQ>> dictionaryEntry in dictionary)
                {
                    ClearDictionary(dictionaryEntry.Value);
                }

                dictionary.Clear();
            }
        }

        /// <summary>
        /// Same two-level clearing for the text-keyed word maps: each inner WordIQ map is emptied,
        /// then the outer map.
        /// </summary>
        public static void ClearDictionary(Dictionary<string, Dictionary<WordIQ, WordIQ>> dictionary)
        {
            if (dictionary != null)
            {
                foreach (KeyValuePair<string, Dictionary<WordIQ, WordIQ>> dictionaryEntry in dictionary)
                {
                    ClearDictionary(dictionaryEntry.Value);
                }

                dictionary.Clear();
            }
        }

        /// <summary>
        /// The single-level overloads only guard against null before calling Clear.
        /// </summary>
        public static void ClearDictionary(Dictionary<WordIQ, WordIQ> dictionary)
        {
            if (dictionary != null)
            {
                dictionary.Clear();
            }
        }

        public static void ClearDictionary(Dictionary<int, CharacterIQ> dictionary)
        {
            if (dictionary != null)
            {
                dictionary.Clear();
            }
        }

        public static void ClearDictionary(Dictionary<string, ParagraphIQ> dictionary)
        {
            if (dictionary != null)
            {
                dictionary.Clear();
            }
        }

        public static void ClearDictionary(Dictionary<string, string> dictionary)
        {
            if (dictionary != null)
            {
                dictionary.Clear();
            }
        }

        /// <summary>
        /// Engine shared by every InsertTextIQ call on this document; each call replaces its
        /// NumberingFactory with the one carried by the TextIQ it is given, and the numbering
        /// passes at the end of the call run through it.
        /// </summary>
        public NumberingEngine NumberingEngine
        {
            get { return this._numberingEngine; }
        }

        /// <summary>
        /// InsertTextIQ reads it only for the rd_SuppressResultFromNumbering run setting, and only
        /// when it is not null, so an unset value leaves that setting false.
        /// </summary>
        public DataObjectIQ DataObjectIQ { get; set; }

        #endregion

        #region Logic

        /// <summary>
        /// These are the lists and dictionaries of words. _dictionary is used to access the paragraphs faster via id and
        /// it also keeps our paragraphs from the list, _listParagraphsIQ list is used to iterate through paragraphs.
        /// </summary>
        private Dictionary<StoryType, List<ParagraphIQ>> _storiesParagraphs = new Dictionary<StoryType, List<ParagraphIQ>>(5);

        /// <summary>
        /// Maps each paragraph's Position.Id to the paragraph. InsertTextIQ adds every paragraph it
        /// creates, DeleteParagraph removes it again, and DeleteAnchoredData finds anchored
        /// paragraphs through it by id.
        /// </summary>
        private Dictionary<string, ParagraphIQ> _dictionaryParagraphId = new Dictionary<string, ParagraphIQ>();
        private NumberingEngine _numberingEngine = new NumberingEngine();

        /// <summary>
        /// Constructor
        /// </summary>
        public DocumentIQ()
        {
            // The three lookups are static, so the first DocumentIQ built loads them from the
            // settings side filters and later instances reuse them. A lookup whose value is not a
            // Hashtable stays null through the as cast and is tried again by the next constructor.
            if (DocumentIQ._hashtableAbbreviations == null)
            {
                DocumentIQ._hashtableAbbreviations = DataObjectIQ.SideFilters[eSideFilterType.Settings]["DocumentAbbreviations"][eSideFilterTriggersCollectionType.Hashtable] as Hashtable;
            }

            if (DocumentIQ._hashtableAbbreviationsCompany == null)
            {
                DocumentIQ._hashtableAbbreviationsCompany = DataObjectIQ.SideFilters[eSideFilterType.Settings]["DocumentAbbreviationsCompany"][eSideFilterTriggersCollectionType.Hashtable] as Hashtable;
            }

            if (DocumentIQ._hashtableCapitalizationExceptions == null)
            {
                DocumentIQ._hashtableCapitalizationExceptions = DataObjectIQ.SideFilters[eSideFilterType.Settings]["DocumentCapitalizationExceptions"][eSideFilterTriggersCollectionType.Hashtable] as Hashtable;
            }
        }

        /// <summary>
        /// Matches the event's signature so Dispatcher.Invoke can call the handler list through a
        /// delegate instance built from the event field.
        /// </summary>
        private delegate void DelegateIQActionRequest(DocumentIQ documentIQ, IQEventArgs iqEvantArgs);

        /// <summary>
        /// Runs the IQActionRequest handlers synchronously and hands back the same arguments object
        /// they filled. With a Dispatcher in the arguments, Dispatcher.Invoke runs the handlers on
        /// that dispatcher's thread and blocks the caller until they finish; without one they run
        /// on the caller's thread.
        /// </summary>
        public IQEventArgs InformationRequest(IQEventArgs iqEvantArgs)
        {
            if (iqEvantArgs.Dispatcher != null)
            {
                iqEvantArgs.Dispatcher.Invoke(new DelegateIQActionRequest(this.IQActionRequest), this, iqEvantArgs);
            }
            else
            {
                this.IQActionRequest(this, iqEvantArgs);
            }

            return iqEvantArgs;
        }

        /// <summary>
        /// Raises IQGuiActionRequest directly on the calling thread, with no dispatcher hop and no
        /// result passed back.
        /// </summary>
        public void GuiActionRequest(IQGuiOperation iqEvantArgs)
        {
            this.IQGuiActionRequest(this, iqEvantArgs);
        }

        public Dictionary<StoryType, List<ParagraphIQ>> StoriesParagraphs
        {
            get { return this._storiesParagraphs; }
        }

        /// <summary>
        /// Flattens all stories into one new list: stories in the dictionary's enumeration order,
        /// paragraphs in their order within each story. Each read builds a fresh list, so adding to
        /// or removing from it does not touch the stories.
        /// </summary>
        public List<ParagraphIQ> StoriesParagraphsAll
        {
            get
            {
                List<ParagraphIQ> paragraahsAll = new List<ParagraphIQ>();
                if (this.StoriesParagraphs != null && this.StoriesParagraphs.Count > 0)
                {
                    foreach (KeyValuePair<StoryType, List<ParagraphIQ>> keyValuePairStoryParagraphs in this.StoriesParagraphs)
                    {
                        // Capacity grows by each story's count plus one before AddRange. Example:
                        // stories of 3 and 5 paragraphs raise the capacity from 0 to 4 and then to
                        // 10, holding 8 paragraphs.
                        paragraahsAll.Capacity += keyValuePairStoryParagraphs.Value.Count + 1;
                        paragraahsAll.AddRange(keyValuePairStoryParagraphs.Value);
                    }
                }

                return paragraahsAll;
            }
        }

        /// <summary>
        /// Merges every paragraph's Words map into a new two-level map keyed by word text. For a
        /// text that appears in several paragraphs the inner maps are joined, and a WordIQ key
        /// already present keeps its first value. The map is rebuilt on every read, walking every
        /// word of the document.
        /// </summary>
        public Dictionary<string, Dictionary<WordIQ, WordIQ>> DictionaryWords
        {
            get
            {
                Dictionary<string, Dictionary<WordIQ, WordIQ>> dictionatyAggregated = new Dictionary<string, Dictionary<WordIQ, WordIQ>>();
                foreach (ParagraphIQ paragraphIQ in this.StoriesParagraphsAll)
                {
                    foreach (KeyValuePair<string, Dictionary<WordIQ, WordIQ>> keyValuePair in paragraphIQ.Words)
                    {
                        if (!dictionatyAggregated.ContainsKey(keyValuePair.Key))
                        {
                            dictionatyAggregated[keyValuePair.Key] = new Dictionary<WordIQ, WordIQ>();
                        }

                        foreach (KeyValuePair<WordIQ, WordIQ> keyValuePairInner in keyValuePair.Value)
                        {
                            if (!dictionatyAggregated[keyValuePair.Key].ContainsKey(keyValuePairInner.Key))
                            {
                                dictionatyAggregated[keyValuePair.Key][keyValuePairInner.Key] = keyValuePairInner.Value;
                            }
                        }
                    }
                }

                return dictionatyAggregated;
            }
        }

        /// <summary>
        /// Same merge as DictionaryWords, over each paragraph's WordsNormalized map; the
        /// document-wide sequence search reads it for Normalized comparisons.
        /// </summary>
        public Dictionary<string, Dictionary<WordIQ, WordIQ>> DictionaryWordsNormalized
        {
            get
            {
                Dictionary<string, Dictionary<WordIQ, WordIQ>> dictionatyAggregated = new Dictionary<string, Dictionary<WordIQ, WordIQ>>();
                foreach (ParagraphIQ paragraphIQ in this.StoriesParagraphsAll)
                {
                    foreach (KeyValuePair<string, Dictionary<WordIQ, WordIQ>> keyValuePair in paragraphIQ.WordsNormalized)
                    {
                        if (!dictionatyAggregated.ContainsKey(keyValuePair.Key))
                        {
                            dictionatyAggregated[keyValuePair.Key] = new Dictionary<WordIQ, WordIQ>();
                        }

                        foreach (KeyValuePair<WordIQ, WordIQ> keyValuePairInner in keyValuePair.Value)
                        {
                            if (!dictionatyAggregated[keyValuePair.Key].ContainsKey(keyValuePairInner.Key))
                            {
                                dictionatyAggregated[keyValuePair.Key][keyValuePairInner.Key] = keyValuePairInner.Value;
                            }
                        }
                    }
                }

                return dictionatyAggregated;
            }
        }

        #region Cached Environment Entries

        /// <summary>
        /// Shared by every DocumentIQ. The constructor fills them, and the static properties below
        /// return null until at least one instance has loaded them.
        /// </summary>
        private static Hashtable _hashtableAbbreviations = null;
        private static Hashtable _hashtableAbbreviationsCompany = null;
        private static Hashtable _hashtableCapitalizationExceptions = null;
        private static Hashtable _hashtableNumbers = null;

        public static Hashtable Abbreviations
        {
            get { return _hashtableAbbreviations; }
        }

        public static Hashtable AbbreviationsCompany
        {
            get { return _hashtableAbbreviationsCompany; }
        }

        public static Hashtable CapitalizationExceptions
        {
            get { return _hashtableCapitalizationExceptions; }
        }

        #endregion

        /// <summary>
        /// Inserts the whole TextIQ range as new paragraphs. With no target paragraph, the first
        /// paragraph created for each story goes in at index 0 and the next ones follow it, so the
        /// text lands at the start of each story, ahead of paragraphs already there.
        /// </summary>
        public List<ParagraphIQ> InsertTextIQ(TextIQ textIQ, Dispatcher dispatcher)
        {
            return InsertTextIQ(null, textIQ, null, null, dispatcher);
        }

        /// <summary>
        /// Builds paragraphs, sentences, words and characters from the TextIQ range and returns the
        /// paragraphs it filled, in order. A non-null paragraphCurrent is filled first, in place,
        /// and further paragraphs are created after it. overideIDs supplies ids for created
        /// paragraphs in order, and anchorTrap records, under the paragraph index of an anchored
        /// paragraph, the character its anchor falls on. The numbering engine's passes then run
        /// over the returned paragraphs only.
        /// </summary>
        public List<ParagraphIQ> InsertTextIQ(ParagraphIQ paragraphCurrent, TextIQ textIQ, List<string> overideIDs, Dictionary<int, CharacterIQ> anchorTrap, Dispatcher dispatcher)
        {
            // Collects every paragraph filled in this call; it is both the return value and the
            // input of the numbering passes at the end.
            var paragraphsChunkIndexedCache = new List<ParagraphIQ>(1000);
            this.NumberingEngine.NumberingFactory = textIQ.NumberingFactory;

            // Date words from the dynamic side filters; a hyphen that touches one of them is split
            // off as punctuation instead of joining a compound. An empty table is used when the
            // filter supplies none.
            Hashtable hashtableDates = DataObjectIQ.SideFilters[eSideFilterType.Dynamic]["Dates"][eSideFilterTriggersCollectionType.Hashtable] as Hashtable ?? new Hashtable();

            // Next insert index per story. It is seeded with the target paragraph's index plus
            // one, or with 0 the first time a story receives a new paragraph in this call.
            Dictionary<StoryType, int> dictionaryStoryParagraphIndexes = new Dictionary<StoryType, int>();

            // Counts only paragraphs created in this call and indexes StylesByParagraph and
            // TabsByParagraph; a target paragraph passed in reads entry 0 and does not advance it.
            int intParagraphsCounter = 0;
            // Sentence, word and character indexes inside the current paragraph, sentence and
            // word; each restarts at 0 when its parent is replaced, and they are short because the
            // Insert methods take that type.
            short intSentencesCounter = 0;
            short intWordsCounter = 0;
            short intCharactersCounter = 0;
            // Position of the current character among the kept characters of its paragraph. It
            // restarts at -1 so the first kept character is 0, and a skipped deleted character
            // takes its step back. InsertWord receives it as the word's offset from the paragraph
            // start.
            int intCharacterlistIqCurrentCount = 0;
            int intAllCharactersCounter = 0;

            // When set, characters marked as deleted in track changes are left out of the model,
            // and their runs are recorded as corrections on the paragraph instead.
            bool excludeTrackChangesDeleted = DataObjectIQ.GetGlobalSettingParameter_Bool(eGlobalSettingsParameters.ExcludeTrackChanges_Deleted);

            SentenceIQ sentenceCurrent = null;
            WordIQ wordCurrent = null;

            bool isPartOfNumberingPattern;
            bool isPartOfReferencePattern;
            // Detection switches passed by reference to the numbering engine, which can turn them
            // off. They keep their value across characters and paragraphs until a numbering
            // element, a space or a closed word sets them again.
            bool boolNumberingPattern = true;
            bool boolReferencePattern = true;

            // Next unused entry of overideIDs; it advances with every paragraph created in this
            // call, whether or not an id was taken from the list.
            int intOverideIdsCounter = 0;

            #region paragraphCurrent != null : insert characters into paragraph

            // A target paragraph gets its style, tabs, numbering, table cell, justification and
            // indent from the TextIQ before any character is read, and becomes the first entry of
            // the result.
            if (paragraphCurrent != null)
            {
                if (textIQ.StylesByParagraph.ContainsKey(intParagraphsCounter))
                {
                    paragraphCurrent.StyleId = textIQ.StylesByParagraph[intParagraphsCounter][0];
                }

                if (textIQ.TabsByParagraph.ContainsKey(intParagraphsCounter))
                {
                    paragraphCurrent.Tabs = textIQ.TabsByParagraph[intParagraphsCounter];
                }

                if (!dictionaryStoryParagraphIndexes.ContainsKey(textIQ.ParagraphStoryType))
                {
                    // New paragraphs for the target's story are inserted right after it.
                    dictionaryStoryParagraphIndexes.Add(textIQ.ParagraphStoryType, paragraphCurrent.Position.ParagraphIndex + 1);
                }

                //Numbering Pattern
                if (textIQ.ParagraphNumberingElement != null)
                {
                    // The numbering element's indent is looked up from the factory by its list id
                    // and level before the element is registered with the engine.
                    textIQ.ParagraphNumberingElement.Indent = this.NumberingEngine.NumberingFactory.GetLeftIndentByIlfoAndIlvlInPoints(textIQ.ParagraphNumberingElement.NumId, textIQ.ParagraphNumberingElement.Ilvl);
                    this.NumberingEngine.AddNumberingElement(paragraphCurrent, textIQ.ParagraphNumberingElement);
                    // Numbering detection stays on for this paragraph only when the element's T is
                    // empty; a non-empty T turns it off.
                    boolNumberingPattern = string.IsNullOrEmpty(textIQ.ParagraphNumberingElement.T);
                }
                else
                {
                    boolNumberingPattern = true;
                }


                //Numbering Pattern - ListNums
                if (textIQ.ListnumData != null)
                {
                    this.NumberingEngine.AddListNums(paragraphCurrent, textIQ.ListnumData);
                }

                paragraphCurrent.TableCell = textIQ.ParagraphTableCell;
                if (paragraphCurrent.TableCell != null)
                {
                    // Inside a table, only a paragraph in the first column (Column 0) can keep
                    // numbering detection on.
                    if (boolNumberingPattern &&
                        paragraphCurrent.TableCell.Column > 0)
                    {
                        boolNumberingPattern = false;
                    }
                }

                paragraphCurrent.Justification = textIQ.ParagraphJustification;
                paragraphCurrent.Indent = textIQ.ParagraphIndent;
                // ParagraphTabs is applied last, so it replaces any value set from TabsByParagraph
                // above.
                paragraphCurrent.Tabs = textIQ.ParagraphTabs;

                if (paragraphsChunkIndexedCache.Capacity == paragraphsChunkIndexedCache.Count)
                {
                    paragraphsChunkIndexedCache.Capacity += 100;
                }

                paragraphsChunkIndexedCache.Add(paragraphCurrent);
            }

            #endregion

            // With a trap passed in (ChangeParagraphTextIQ), a paragraph passed in is filled from
            // its own text only, and with no paragraph only the paragraphs in the trap are inserted.
            bool boolAnchorTrapPassed = anchorTrap != null;
            // A local trap is made when none is given, so anchors met during the scan can always
            // be recorded without null checks.
            if (anchorTrap == null)
            {
                anchorTrap = new Dictionary<int, CharacterIQ>();
            }

            int intStartCharacterThisParagraph = -1;
            int intTotalDeletedCharsNumber = -1;

            int intParagraphIndexStart = textIQ.ParagraphIndexStart;
            // Example: a range of 4 to 9 with a trap and a target paragraph reads only paragraph
            // 4; with a trap and no target it walks 4 to 9 but skips every index the trap lacks.
            int intParagraphIndexEnd = boolAnchorTrapPassed && paragraphCurrent != null ? intParagraphIndexStart : textIQ.ParagraphIndexEnd;
            for (int intParagraphIndexCurrent = intParagraphIndexStart; intParagraphIndexCurrent <= intParagraphIndexEnd; intParagraphIndexCurrent++)
            {
                // On abort an empty list comes back at once; paragraphs already inserted stay in
                // the stories and the numbering passes do not run.
                if (ProcessHelpers.Abort)
                {
                    return new List<ParagraphIQ>();
                }

                if (boolAnchorTrapPassed && paragraphCurrent == null && !anchorTrap.ContainsKey(intParagraphIndexCurrent))
                {
                    continue;
                }

                // The TextIQ is positioned on this paragraph before its ParagraphText is read
                // below.
                textIQ.SetParagraphIndex(intParagraphIndexCurrent);

                // Per-paragraph state restarts here, so each paragraph's text is scanned with its
                // own kept-character positions and its own tally of deleted characters.
                intCharacterlistIqCurrentCount = -1;
                intAllCharactersCounter = -1;

                intStartCharacterThisParagraph = 0;
                intTotalDeletedCharsNumber = 0;
                int intNumberOfDeletedCharsInMovingWord = 0;

                #region Looping through chars

                int intCharIndex;
                // intCharIndex is declared outside the loop because several branches below advance
                // it themselves to consume characters they have already handled, such as a cell
                // mark, a closing quote or a whole field.
                for (intCharIndex = 0; intCharIndex < textIQ.ParagraphText.Length; intCharIndex++)
                {
                    if (ProcessHelpers.Abort)
                    {
                        return new List<ParagraphIQ>();
                    }

                    char character;

                    intCharacterlistIqCurrentCount++;
                    intAllCharactersCounter++;

                    CharacterIQ characterIQ = null;

                    // The TextIQ's current index is set so the per-character values read below,
                    // such as TrackChanges and the font values, belong to this character.
                    textIQ.CharIndex = intCharIndex;
                    character = textIQ.ParagraphText[intCharIndex];

                    ///////////////////////////////////////////////////////////////////////
                    //	Ignore tables in footnotes and Text in Textbox (Auto Text Char)  
                    ///////////////////////////////////////////////////////////////////////

                    #region Ignore tables in footnotes and Text in Textbox (Auto Text Char)

                    //Delete

                    //Just keep track of number of deleted chars
                    if (excludeTrackChangesDeleted &&
                        textIQ.TrackChanges == eTrackChanges.Delete)
                    {
                        // A deleted character adds nothing to the model. Its run length is kept
                        // for the correction entry written at the next kept character, and the
                        // kept-position counter steps back so kept positions stay contiguous.
                        intNumberOfDeletedCharsInMovingWord++;
                        intCharacterlistIqCurrentCount--;
                        intTotalDeletedCharsNumber++;
                    }

                    //Final view - skip testIQ.paragraphText if its not just EOP or empty
                    else if (textIQ.ParagraphText.Length > 1 &&
                             textIQ.RevisionsViewIsSetToFinal &&
                             intTotalDeletedCharsNumber == textIQ.ParagraphText.Length - 1)
                    {
                        // In final view, once every character but the last has been skipped as
                        // deleted, the last one, usually the paragraph end, is skipped too.
                        // Example: 'abcd' deleted followed by the paragraph end gives a tally of 4
                        // at index 4 of a 5-character text, so nothing is inserted and, with no
                        // target paragraph, no paragraph is created.
                        intCharacterlistIqCurrentCount--;
                    }
                    else
                    {
                        #endregion

                        //if a paragraph begins with a special character (Auto text) we want the first text character after the Auto text char to have a valid paragraph
                        if (textIQ.NewWord)
                        {
                            //if the wordCurrent contains something other than space
                            if (wordCurrent != null && wordCurrent.CharactersList.Count > 0)
                            {
                                wordCurrent = null;
                            }
                        }

                        //insert the paragraph iq
                        if (paragraphCurrent == null)
                        {
                            if (!dictionaryStoryParagraphIndexes.ContainsKey(textIQ.ParagraphStoryType))
                            {
                                dictionaryStoryParagraphIndexes.Add(textIQ.ParagraphStoryType, 0);
                            }

                            //add the overide id if we have one else no
                            if (overideIDs == null || (overideIDs != null && intOverideIdsCounter >= overideIDs.Count))
                            {
                                paragraphCurrent = this.InsertParagraph(textIQ.ParagraphStoryType, dictionaryStoryParagraphIndexes[textIQ.ParagraphStoryType]);
                            }
                            else
                            {
                                paragraphCurrent = this.InsertParagraph(textIQ.ParagraphStoryType, dictionaryStoryParagraphIndexes[textIQ.ParagraphStoryType], overideIDs[intOverideIdsCounter]);
                            }

                            paragraphCurrent.Justification = textIQ.ParagraphJustification;

                            intOverideIdsCounter++;
                            dictionaryStoryParagraphIndexes[textIQ.ParagraphStoryType] = dictionaryStoryParagraphIndexes[textIQ.ParagraphStoryType] + 1;

                            // Tabs from TabsByParagraph are applied only when a style entry exists
                            // for the same counter.
                            if (textIQ.StylesByParagraph.ContainsKey(intParagraphsCounter))
                            {
                                if (textIQ.TabsByParagraph.ContainsKey(intParagraphsCounter))
                                {
                                    paragraphCurrent.Tabs = textIQ.TabsByParagraph[intParagraphsCounter];
                                }

                                paragraphCurrent.StyleId = textIQ.StylesByParagraph[intParagraphsCounter][0];
                            }

                            //Numbering Pattern - ListNumField
                            NumberingElement ne = textIQ.ParagraphNumberingElement;
                            // An element with an empty T turns numbering detection on and
                            // reference detection off; a non-empty T does the reverse. With no
                            // element, numbering detection is turned on and reference detection
                            // keeps its state.
                            if (ne != null)
                            {
                                this.NumberingEngine.AddNumberingElement(paragraphCurrent, ne);

                                if (string.IsNullOrEmpty(ne.T))
                                {
                                    boolNumberingPattern = true;
                                    boolReferencePattern = false;
                                }
                                else
                                {
                                    boolNumberingPattern = false;
                                    boolReferencePattern = true;
                                }
                            }
                            else
                            {
                                boolNumberingPattern = true;
                            }

                            //Numbering Pattern - Listnum
                            Dictionary<int, NumberingElement> dictionaryListnumData = textIQ.ListnumData;
                            if (dictionaryListnumData != null)
                            {
                                this.NumberingEngine.AddListNums(paragraphCurrent, dictionaryListnumData);
                            }

                            paragraphCurrent.TableCell = textIQ.ParagraphTableCell;
                            // Dictionary.Add throws when the id is already in the map, for example
                            // when an override id repeats one already in use.
                            this._dictionaryParagraphId.Add(paragraphCurrent.Position.Id, paragraphCurrent);

                            intParagraphsCounter++;

                            // A new paragraph starts its sentence numbering at 0, and its first
                            // kept character opens the first sentence.
                            sentenceCurrent = null;
                            intSentencesCounter = 0;

                            paragraphsChunkIndexedCache.Add(paragraphCurrent);

                            #region Move data from anchor trap to paragraph

                            // If an earlier character was recorded as the anchor for this
                            // paragraph index, the new paragraph is anchored to that character.
                            if (anchorTrap.ContainsKey(intParagraphIndexCurrent))
                            {
                                anchorTrap[intParagraphIndexCurrent].AnchorParagraph(paragraphCurrent);
                            }

                            #endregion

                            paragraphCurrent.Indent = textIQ.ParagraphIndent;
                            paragraphCurrent.Tabs = textIQ.ParagraphTabs;
                        }

                        //insert a sentence
                        if (sentenceCurrent == null)
                        {
                            // A sentence is opened lazily at the first character after a sentence
                            // end or a new paragraph, which also restarts word numbering.
                            sentenceCurrent = this.InsertSentence(paragraphCurrent.Position.StoryType, paragraphCurrent.Position.ParagraphIndex, intSentencesCounter);
                            intSentencesCounter++;

                            wordCurrent = null;
                            intWordsCounter = 0;
                        }

                        //insert a word
                        //if space was beginning of sent., wordCurrent is initially null for first non space char for this sentence
                        if (wordCurrent == null)
                        {
                            // A word is opened lazily at the first character after a word was
                            // closed or a sentence opened, with the character's kept position as
                            // its offset.
                            wordCurrent = this.InsertWord(wordCurrent, paragraphCurrent.Position.StoryType, paragraphCurrent.Position.ParagraphIndex, sentenceCurrent.Position.SentenceIndex, intWordsCounter, intCharacterlistIqCurrentCount);
                            intWordsCounter++;

                            intCharactersCounter = 0;
                        }

                        #region inline deleted words correction

                        // Each entry holds the original-text index where a deleted run started and
                        // the run's length. Example: 'ab', three deleted characters, then 'c'
                        // gives {2, 3}; after 'e' and 'f', two more deleted characters before the
                        // kept position 5 give {5 + 3, 2} = {8, 2}, because the earlier run is
                        // added back.
                        if (excludeTrackChangesDeleted && intNumberOfDeletedCharsInMovingWord > 0)
                        {
                            if (paragraphCurrent.TrackChangesDeletedCorrections == null)
                            {
                                paragraphCurrent.TrackChangesDeletedCorrections = new List<int[]>();
                            }

                            paragraphCurrent.TrackChangesDeletedCorrections.Add(new[] { intCharacterlistIqCurrentCount + intStartCharacterThisParagraph, intNumberOfDeletedCharsInMovingWord });
                            intStartCharacterThisParagraph += intNumberOfDeletedCharsInMovingWord;
                            intNumberOfDeletedCharsInMovingWord = 0;
                        }

                        #endregion

                        ///////////////////////////////////////////////////////////////////////
                        //	Insert characters  
                        ///////////////////////////////////////////////////////////////////////

                        isPartOfNumberingPattern = false;
                        // Pattern flags are worked out fresh for each character against the
                        // current word and copied onto the words the branches below create.
                        isPartOfReferencePattern = false;
                        if (wordCurrent != null)
                        {
                            //remove parts of reference ex. see in (Section's for 1222 R&D Credits are located 1222.1.)
                            if (NumberingEngine.DetectIfPartOfPrimaryReferencePattern(wordCurrent))
                            {
                                // A word already inside a primary reference pattern stops both
                                // checks, so neither flag is set for this character.
                                isPartOfReferencePattern = false;
                            }
                            else if (boolNumberingPattern)
                            {
                                // The numbering check can switch boolNumberingPattern off through
                                // ref; reference detection is rearmed while numbering detection is
                                // still running.
                                isPartOfNumberingPattern = NumberingEngine.DetectIfPartOfNumberingPattern(wordCurrent, character, ref boolNumberingPattern, NumberingEngine.HashtableNumberingKeyWords);
                                boolReferencePattern = true;
                            }
                                //check for reference patterns as opposed to other patterns
                            else if (boolReferencePattern)
                            {
                                // Reference detection runs only once numbering detection has been
                                // switched off.
                                isPartOfReferencePattern = NumberingEngine.DetectIfPartOfReferencePattern(wordCurrent, character, ref boolReferencePattern, NumberingEngine.HashtableNumberingKeyWords, NumberingEngine.HashtableReferenceKeyWords, dispatcher, textIQ.SymbolCodeHex);
                            }
                        }

                        #region Deal with insert footnotes

                        // On a single-paragraph insert into a note story, this inserts a FOOTNOTE
                        // control character as its own word ahead of the first character, unless
                        // the paragraph already starts with one. The real first character then
                        // goes into a fresh word, which keeps word indexes consistent with text
                        // that carries the marker, as TextIQ starts each note with it.
                        if (paragraphCurrent != null &&
                            intCharIndex == 0 &&
                            intParagraphIndexStart == intParagraphIndexEnd &&
                            paragraphCurrent.Position.StoryType != StoryType.Main &&
                            character != FOOTNOTE)
                        {
                            // The note mark takes the current character's formatting values and
                            // its own word, typed Control, so the real first character starts the
                            // next word.
                            this.InsertCharacter(
                                paragraphCurrent.Position.StoryType,
                                paragraphCurrent.Position.ParagraphIndex,
                                sentenceCurrent.Position.SentenceIndex,
                                wordCurrent.Position.WordIndex,
                                intCharactersCounter,
                                FOOTNOTE,
                                textIQ.SymbolCodeHex,
                                textIQ.Font,
                                textIQ.FontColor,
                                textIQ.FontHiglight,
                                textIQ.FontEffect,
                                textIQ.FontStyle,
                                textIQ.FontUnderlineStyle,
                                textIQ.TrackChanges,
                                textIQ.FieldCode);

                            wordCurrent.WordType = eWordType.Control;
                            wordCurrent = null;
                            wordCurrent = this.InsertWord(wordCurrent, paragraphCurrent.Position.StoryType, paragraphCurrent.Position.ParagraphIndex, sentenceCurrent.Position.SentenceIndex, intWordsCounter, intCharacterlistIqCurrentCount);
                            intWordsCounter++;

                            intCharactersCounter = 0;
                        }

                        #endregion

                        #region character insertion

                        //add the end of paragraph char even if there is no text
                        if (character == PARAGRAPH_END)
                        {
                            // The paragraph end goes into a word of its own unless the current
                            // word is still empty.
                            if (wordCurrent.CharactersList.Count > 0)
                            {
                                wordCurrent = this.InsertWord(wordCurrent, paragraphCurrent.Position.StoryType, paragraphCurrent.Position.ParagraphIndex, sentenceCurrent.Position.SentenceIndex, intWordsCounter, intCharacterlistIqCurrentCount);
                                intWordsCounter++;

                                intCharactersCounter = 0;
                            }

                            characterIQ = this.InsertCharacter(paragraphCurrent.Position.StoryType, paragraphCurrent.Position.ParagraphIndex, sentenceCurrent.Position.SentenceIndex, wordCurrent.Position.WordIndex, intCharactersCounter, character, textIQ.SymbolCodeHex, textIQ.Font, textIQ.FontColor, textIQ.FontHiglight, textIQ.FontEffect, textIQ.FontStyle, textIQ.FontUnderlineStyle, textIQ.TrackChanges, textIQ.FieldCode);

                            //The tbl is inside last paragraph's tc[].  Last paragraph isn't added to the file... its deleted.
                            if (intCharIndex + 1 < textIQ.ParagraphText.Length)
                            {
                                // A paragraph end followed by the cell mark is consumed as one
                                // end: the mark is stepped over so it does not close a second
                                // paragraph.
                                if (textIQ.ParagraphText[intCharIndex + 1] == PARAGRAPH_INSIDE_TABLE)
                                {
                                    intCharIndex++;
                                }
                            }

                            intCharactersCounter++;
                            wordCurrent.WordType = eWordType.Control;

                            // The indent is fixed only once the paragraph is complete, because it
                            // depends on the paragraph's leading tabs.
                            paragraphCurrent.Indent = this.CalculateParagraphIndent(paragraphCurrent);

                            // The next kept character creates a new paragraph, which also resets
                            // the sentence.
                            paragraphCurrent = null;
                        }

                            //add the space
                        else if (CharacterIQ.IsSpace(character))
                        {
                            // Consecutive spaces share one Space word; a word of another type is
                            // closed first.
                            if (wordCurrent.CharactersList.Count > 0 &&
                                wordCurrent.WordType != eWordType.Space)
                            {
                                wordCurrent = this.InsertWord(wordCurrent, paragraphCurrent.Position.StoryType, paragraphCurrent.Position.ParagraphIndex, sentenceCurrent.Position.SentenceIndex, intWordsCounter, intCharacterlistIqCurrentCount);
                                intWordsCounter++;

                                intCharactersCounter = 0;
                            }

                            characterIQ = this.InsertCharacter(paragraphCurrent.Position.StoryType, paragraphCurrent.Position.ParagraphIndex, sentenceCurrent.Position.SentenceIndex, wordCurrent.Position.WordIndex, intCharactersCounter, character, textIQ.SymbolCodeHex, textIQ.Font, textIQ.FontColor, textIQ.FontHiglight, textIQ.FontEffect, textIQ.FontStyle, textIQ.FontUnderlineStyle, textIQ.TrackChanges, textIQ.FieldCode);
                            wordCurrent.WordType = eWordType.Space;
                            wordCurrent.NumberingPattern = isPartOfNumberingPattern;
                            wordCurrent.ReferencePattern = isPartOfReferencePattern;

                            // Reference detection is rearmed after every space.
                            boolReferencePattern = true;
                            intCharactersCounter++;
                        }

                            //add the punction
                        else if (char.IsPunctuation(character) || CharacterIQ.IsHyphen(character))
                        {
                            // '!' and '?' always end the sentence: the mark becomes its own
                            // Punctuation word, and both the word and the sentence are closed.
                            if (character == '!' || character == '?')
                            {
                                if (wordCurrent.CharactersList.Count > 0)
                                {
                                    wordCurrent = this.InsertWord(wordCurrent, paragraphCurrent.Position.StoryType, paragraphCurrent.Position.ParagraphIndex, sentenceCurrent.Position.SentenceIndex, intWordsCounter, intCharacterlistIqCurrentCount);
                                    wordCurrent.NumberingPattern = isPartOfNumberingPattern;
                                    wordCurrent.ReferencePattern = isPartOfReferencePattern;

                                    boolReferencePattern = true;
                                }

                                intWordsCounter++;
                                intCharactersCounter = 0;

                                characterIQ = this.InsertCharacter(paragraphCurrent.Position.StoryType, paragraphCurrent.Position.ParagraphIndex, sentenceCurrent.Position.SentenceIndex, wordCurrent.Position.WordIndex, intCharactersCounter, character, textIQ.SymbolCodeHex, textIQ.Font, textIQ.FontColor, textIQ.FontHiglight, textIQ.FontEffect, textIQ.FontStyle, textIQ.FontUnderlineStyle, textIQ.TrackChanges, textIQ.FieldCode);
                                wordCurrent.WordType = eWordType.Punctuation;

                                intCharactersCounter = 0;
                                wordCurrent = null;
                                sentenceCurrent = null;
                            }
                            else if (character == ':' && paragraphCurrent.InsideTable)
                            {
                                // Looks one and two kept characters ahead, stepping over deleted
                                // ones when they are excluded; CHARACTER_NULL comes back past the
                                // paragraph's bounds.
                                char charNextNotDeleted = SlideToNotDeletedCharacter(textIQ, intCharIndex, 1, true, excludeTrackChangesDeleted);
                                char charNextNextNotDeleted = SlideToNotDeletedCharacter(textIQ, intCharIndex, 2, true, excludeTrackChangesDeleted);

                                // A colon in a table ends the sentence when the next kept
                                // character is an uppercase letter, or is a space followed by an
                                // uppercase letter. Example: 'Name: John' in a cell ends a
                                // sentence, while 'Ratio: 3' does not. The index > 0 test binds
                                // only to the first case.
                                if (intCharIndex > 0                           &&
                                    charNextNotDeleted != CHARACTER_NULL && char.IsLetter(charNextNotDeleted) && char.IsUpper(charNextNotDeleted) ||
                                    charNextNotDeleted != CHARACTER_NULL && charNextNotDeleted == ' '          &&
                                    charNextNextNotDeleted != CHARACTER_NULL && char.IsLetter(charNextNextNotDeleted) && char.IsUpper(charNextNextNotDeleted))
                                {
                                    if (wordCurrent.CharactersList.Count > 0)
                                    {
                                        wordCurrent = this.InsertWord(wordCurrent, paragraphCurrent.Position.StoryType, paragraphCurrent.Position.ParagraphIndex, sentenceCurrent.Position.SentenceIndex, intWordsCounter, intCharacterlistIqCurrentCount);
                                        wordCurrent.NumberingPattern = isPartOfNumberingPattern;
                                        wordCurrent.ReferencePattern = isPartOfReferencePattern;

                                        boolReferencePattern = true;
                                        intWordsCounter++;

                                        intCharactersCounter = 0;
                                    }

                                    characterIQ = this.InsertCharacter(paragraphCurrent.Position.StoryType, paragraphCurrent.Position.ParagraphIndex, sentenceCurrent.Position.SentenceIndex, wordCurrent.Position.WordIndex, intCharactersCounter, character, textIQ.SymbolCodeHex, textIQ.Font, textIQ.FontColor, textIQ.FontHiglight, textIQ.FontEffect, textIQ.FontStyle, textIQ.FontUnderlineStyle, textIQ.TrackChanges, textIQ.FieldCode);
                                    wordCurrent.WordType = eWordType.Punctuation;

                                    intCharactersCounter = 0;
                                    wordCurrent = null;
                                    sentenceCurrent = null;
                                }
                                else
                                {
                                    // Otherwise the colon is a Punctuation word of its own and the
                                    // sentence continues.
                                    if (wordCurrent.CharactersList.Count > 0)
                                    {
                                        wordCurrent = this.InsertWord(wordCurrent, paragraphCurrent.Position.StoryType, paragraphCurrent.Position.ParagraphIndex, sentenceCurrent.Position.SentenceIndex, intWordsCounter, intCharacterlistIqCurrentCount);
                                        wordCurrent.NumberingPattern = isPartOfNumberingPattern;
                                        wordCurrent.ReferencePattern = isPartOfReferencePattern;

                                        boolReferencePattern = true;
                                        intWordsCounter++;

                                        intCharactersCounter = 0;
                                    }

                                    characterIQ = this.InsertCharacter(paragraphCurrent.Position.StoryType, paragraphCurrent.Position.ParagraphIndex, sentenceCurrent.Position.SentenceIndex, wordCurrent.Position.WordIndex, intCharactersCounter, character, textIQ.SymbolCodeHex, textIQ.Font, textIQ.FontColor, textIQ.FontHiglight, textIQ.FontEffect, textIQ.FontStyle, textIQ.FontUnderlineStyle, textIQ.TrackChanges, textIQ.FieldCode);
                                    wordCurrent.WordType = eWordType.Punctuation;

                                    wordCurrent = null;
                                    intCharactersCounter = 0;
                                }
                            }
                            else if (character == '.')
                            {
                                // The cases below decide whether the period stays inside the word,
                                // as for a decimal, acronym or abbreviation, or closes the word
                                // and usually the sentence; this flag records that it was kept.
                                bool boolIgnoreProcessingThisPartOfStatement = false;

                                // A word flagged as part of a numbering pattern skips the in-word
                                // checks and goes straight to the closing step below.
                                if (wordCurrent.NumberingPattern == false)
                                {
                                    // A period between digits stays in the word, as in '3.5'. At
                                    // least two characters must follow it, the digit and one more.
                                    if (intCharIndex > 0 &&
                                        char.IsDigit(textIQ.ParagraphText[intCharIndex - 1]) &&
                                        intCharIndex < textIQ.ParagraphText.Length - 2 &&
                                        char.IsDigit(textIQ.ParagraphText[intCharIndex + 1]))
                                    {
                                        characterIQ = this.InsertCharacter(paragraphCurrent.Position.StoryType, paragraphCurrent.Position.ParagraphIndex, sentenceCurrent.Position.SentenceIndex, wordCurrent.Position.WordIndex, intCharactersCounter, character, textIQ.SymbolCodeHex, textIQ.Font, textIQ.FontColor, textIQ.FontHiglight, textIQ.FontEffect, textIQ.FontStyle, textIQ.FontUnderlineStyle, textIQ.TrackChanges, textIQ.FieldCode);
                                        intCharactersCounter++;
                                        boolIgnoreProcessingThisPartOfStatement = true;
                                    }
                                        //look for ACRONMYMs  
                                    else
                                    {
                                        //U.S.A.
                                        if (wordCurrent.Length == 1 && wordCurrent.Uppercase)
                                        {
                                            //A.B
                                            if (intCharIndex < textIQ.ParagraphText.Length - 2 && char.IsLetter(textIQ.ParagraphText[intCharIndex + 1]) && char.IsUpper(textIQ.ParagraphText[intCharIndex + 1]) ||
                                                intCharIndex < textIQ.ParagraphText.Length - 3 && textIQ.ParagraphText[intCharIndex + 1] == SPACE && char.IsLetter(textIQ.ParagraphText[intCharIndex + 2]) && char.IsLower(textIQ.ParagraphText[intCharIndex + 2]) ||
                                                intCharIndex < textIQ.ParagraphText.Length - 3 && textIQ.ParagraphText[intCharIndex + 1] == SPACE && char.IsLetter(textIQ.ParagraphText[intCharIndex + 2]) && char.IsUpper(textIQ.ParagraphText[intCharIndex + 2]) &&
                                                wordCurrent.PreviousSentenceWord != null &&
                                                wordCurrent.PreviousSentenceWord.WordType == eWordType.Space &&
                                                wordCurrent.PreviousSentenceWord.PreviousSentenceWord != null &&
                                                wordCurrent.PreviousSentenceWord.PreviousSentenceWord.WordType == eWordType.Content &&
                                                (wordCurrent.PreviousSentenceWord.PreviousSentenceWord.Capitalized || wordCurrent.PreviousSentenceWord.PreviousSentenceWord.CapitalizedMixed || wordCurrent.PreviousSentenceWord.PreviousSentenceWord.Uppercase))
                                            {
                                                // The period stays in a one-letter uppercase word
                                                // when an uppercase letter follows directly, as in
                                                // 'U.S', when a space and a lowercase letter follow,
                                                // or when a space and an uppercase letter follow and
                                                // the word two back is a capitalized or uppercase
                                                // content word, as in 'John F. Kennedy'.
                                                characterIQ = this.InsertCharacter(paragraphCurrent.Position.StoryType, paragraphCurrent.Position.ParagraphIndex, sentenceCurrent.Position.SentenceIndex, wordCurrent.Position.WordIndex, intCharactersCounter, character, textIQ.SymbolCodeHex, textIQ.Font, textIQ.FontColor, textIQ.FontHiglight, textIQ.FontEffect, textIQ.FontStyle, textIQ.FontUnderlineStyle, textIQ.TrackChanges, textIQ.FieldCode);
                                                intCharactersCounter++;
                                                boolIgnoreProcessingThisPartOfStatement = true;
                                            }
                                        }

                                        if (!boolIgnoreProcessingThisPartOfStatement)
                                        {
                                            //either a.
                                            //          or
                                            //          Dr. or Mr.
                                            if (wordCurrent.Length > 1 &&
                                                ((wordCurrent.Capitalized || wordCurrent.Uppercase || wordCurrent.CapitalizedMixed) && textIQ.ParagraphText[intCharIndex + 1] != PARAGRAPH_END ||
                                                 CheckIfWordContains(wordCurrent, '.') > 0 && wordCurrent.CharactersList[wordCurrent.CharactersList.Count - 1].Character != '.') &&
                                                //Dr. Bob or
                                                //Full stop within in the word is not at the end of the word
                                                (intCharIndex < textIQ.ParagraphText.Length - 3 && textIQ.ParagraphText[intCharIndex + 1] == SPACE &&
                                                 (char.IsLetter(textIQ.ParagraphText[intCharIndex + 2]) || (char.IsDigit(textIQ.ParagraphText[intCharIndex + 2]) || textIQ.ParagraphText[intCharIndex + 2] == '(') && wordCurrent.Abbreviation) &&
                                                 (char.IsLower(textIQ.ParagraphText[intCharIndex + 2]) || wordCurrent.Abbreviation)) ||
                                                (char.IsLetterOrDigit(textIQ.ParagraphText[intCharIndex + 1]) || textIQ.ParagraphText[intCharIndex + 1] == ','))
                                            {
                                                // A longer word keeps its period when it is
                                                // capitalized or uppercase and not at the paragraph
                                                // end, or already holds a period that is not its
                                                // last character, and a space then a lowercase
                                                // letter follows, or for an abbreviation a space
                                                // then a letter, digit or '('. Separately, a letter,
                                                // digit or comma right after the period always keeps
                                                // it, as in 'site.com'.
                                                characterIQ = this.InsertCharacter(paragraphCurrent.Position.StoryType, paragraphCurrent.Position.ParagraphIndex, sentenceCurrent.Position.SentenceIndex, wordCurrent.Position.WordIndex, intCharactersCounter, character, textIQ.SymbolCodeHex, textIQ.Font, textIQ.FontColor, textIQ.FontHiglight, textIQ.FontEffect, textIQ.FontStyle, textIQ.FontUnderlineStyle, textIQ.TrackChanges, textIQ.FieldCode);
                                                intCharactersCounter++;
                                                boolIgnoreProcessingThisPartOfStatement = true;
                                            }
                                            else if (wordCurrent.Length > 1)
                                            {
                                                // A period followed by a closing double quote looks
                                                // back through the sentence for a one-character
                                                // opening quote word. If one is found, the period
                                                // and the quote each become a Punctuation word and
                                                // the sentence ends unless the quote's word is
                                                // flagged for numbering. Example: He said "Stop."
                                                // Then closes the sentence after the quote.
                                                if (textIQ.ParagraphText[intCharIndex + 1] == QUOTE_DBL_CLOSE || textIQ.ParagraphText[intCharIndex + 1] == QUOTE_DBL_Q_CLOSE)
                                                {
                                                    bool boolQuoteFound = false;
                                                    for (WordIQ wordIQTemp = wordCurrent.PreviousSentenceWord; wordIQTemp != null; wordIQTemp = wordIQTemp.PreviousSentenceWord)
                                                    {
                                                        if (textIQ.ParagraphText[intCharIndex + 1] == QUOTE_DBL_CLOSE && wordIQTemp.Text.Length == 1 && wordIQTemp.CharactersList[0].Character == QUOTE_DBL_OPEN
                                                            ||
                                                            textIQ.ParagraphText[intCharIndex + 1] == QUOTE_DBL_Q_CLOSE && wordIQTemp.Text.Length == 1 && wordIQTemp.CharactersList[0].Character == QUOTE_DBL_Q_OPEN)
                                                        {
                                                            boolQuoteFound = true;
                                                            break;
                                                        }
                                                    }

                                                    if (boolQuoteFound)
                                                    {
                                                        if (wordCurrent.CharactersList.Count > 0)
                                                        {
                                                            wordCurrent = this.InsertWord(wordCurrent, paragraphCurrent.Position.StoryType, paragraphCurrent.Position.ParagraphIndex, sentenceCurrent.Position.SentenceIndex, intWordsCounter, intCharacterlistIqCurrentCount);
                                                            wordCurrent.NumberingPattern = isPartOfNumberingPattern;
                                                            wordCurrent.ReferencePattern = isPartOfReferencePattern;

                                                            boolReferencePattern = true;
                                                            intWordsCounter++;

                                                            intCharactersCounter = 0;
                                                        }

                                                        characterIQ = this.InsertCharacter(paragraphCurrent.Position.StoryType, paragraphCurrent.Position.ParagraphIndex, sentenceCurrent.Position.SentenceIndex, wordCurrent.Position.WordIndex, intCharactersCounter, character, textIQ.SymbolCodeHex, textIQ.Font, textIQ.FontColor, textIQ.FontHiglight, textIQ.FontEffect, textIQ.FontStyle, textIQ.FontUnderlineStyle, textIQ.TrackChanges, textIQ.FieldCode);
                                                        wordCurrent.WordType = eWordType.Punctuation;

                                                        intCharactersCounter++;
                                                        // The closing quote is consumed here, so the loop's
                                                        // increment moves past it.
                                                        intCharIndex++;

                                                        wordCurrent = this.InsertWord(wordCurrent, paragraphCurrent.Position.StoryType, paragraphCurrent.Position.ParagraphIndex, sentenceCurrent.Position.SentenceIndex, intWordsCounter, intCharacterlistIqCurrentCount);
                                                        wordCurrent.NumberingPattern = isPartOfNumberingPattern;
                                                        wordCurrent.ReferencePattern = isPartOfReferencePattern;

                                                        boolReferencePattern = true;
                                                        intWordsCounter++;

                                                        intCharactersCounter = 0;
                                                        character = textIQ.ParagraphText[intCharIndex];

                                                        characterIQ = this.InsertCharacter(paragraphCurrent.Position.StoryType, paragraphCurrent.Position.ParagraphIndex, sentenceCurrent.Position.SentenceIndex, wordCurrent.Position.WordIndex, intCharactersCounter, character, textIQ.SymbolCodeHex, textIQ.Font, textIQ.FontColor, textIQ.FontHiglight, textIQ.FontEffect, textIQ.FontStyle, textIQ.FontUnderlineStyle, textIQ.TrackChanges, textIQ.FieldCode);
                                                        wordCurrent.WordType = eWordType.Punctuation;

                                                        intCharactersCounter = 0;

                                                        //don't clear if we were dealing with aggregated words
                                                        if (!wordCurrent.NumberingPattern)
                                                        {
                                                            sentenceCurrent = null;
                                                        }

                                                        wordCurrent = null;
                                                        boolIgnoreProcessingThisPartOfStatement = true;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }


                                // Default case: the period becomes its own Punctuation word and
                                // closes the current word.
                                if (!boolIgnoreProcessingThisPartOfStatement)
                                {
                                    if (wordCurrent.CharactersList.Count > 0)
                                    {
                                        wordCurrent = this.InsertWord(wordCurrent, paragraphCurrent.Position.StoryType, paragraphCurrent.Position.ParagraphIndex, sentenceCurrent.Position.SentenceIndex, intWordsCounter, intCharacterlistIqCurrentCount);
                                        wordCurrent.NumberingPattern = isPartOfNumberingPattern;
                                        wordCurrent.ReferencePattern = isPartOfReferencePattern;

                                        boolReferencePattern = true;
                                        intWordsCounter++;

                                        intCharactersCounter = 0;
                                    }

                                    characterIQ = this.InsertCharacter(paragraphCurrent.Position.StoryType, paragraphCurrent.Position.ParagraphIndex, sentenceCurrent.Position.SentenceIndex, wordCurrent.Position.WordIndex, intCharactersCounter, character, textIQ.SymbolCodeHex, textIQ.Font, textIQ.FontColor, textIQ.FontHiglight, textIQ.FontEffect, textIQ.FontStyle, textIQ.FontUnderlineStyle, textIQ.TrackChanges, textIQ.FieldCode);
                                    wordCurrent.WordType = eWordType.Punctuation;

                                    intCharactersCounter = 0;
                                    // The sentence stays open when the word holding the period is
                                    // flagged as part of a numbering pattern, so the number and
                                    // the text after it share one sentence.
                                    if (!wordCurrent.NumberingPattern)
                                    {
                                        sentenceCurrent = null;
                                    }

                                    wordCurrent = null;
                                }
                            }
                            else if (character == QUOTE_H || character == QUOTE)
                            {
                                // An apostrophe stays inside the word between letters or digits,
                                // as in 'ain't', or after a letter or digit and before a space
                                // when the word is not capitalized or uppercase, as in 'speakin'';
                                // otherwise it is a Punctuation word. At least two characters must
                                // follow it.
                                if (intCharIndex > 0 &&
                                    char.IsLetterOrDigit(textIQ.ParagraphText[intCharIndex - 1]) &&
                                    intCharIndex < textIQ.ParagraphText.Length - 2 &&
                                    (char.IsLetterOrDigit(textIQ.ParagraphText[intCharIndex + 1])
                                     || (textIQ.ParagraphText[intCharIndex + 1] == ' ' && !wordCurrent.Capitalized && !wordCurrent.CapitalizedMixed && !wordCurrent.Uppercase))
                                    //, ain't, speakin',in'
                                    )
                                {
                                    characterIQ = this.InsertCharacter(paragraphCurrent.Position.StoryType, paragraphCurrent.Position.ParagraphIndex, sentenceCurrent.Position.SentenceIndex, wordCurrent.Position.WordIndex, intCharactersCounter, character, textIQ.SymbolCodeHex, textIQ.Font, textIQ.FontColor, textIQ.FontHiglight, textIQ.FontEffect, textIQ.FontStyle, textIQ.FontUnderlineStyle, textIQ.TrackChanges, textIQ.FieldCode);
                                    intCharactersCounter++;
                                }
                                else
                                {
                                    if (wordCurrent.CharactersList.Count > 0)
                                    {
                                        wordCurrent = this.InsertWord(wordCurrent, paragraphCurrent.Position.StoryType, paragraphCurrent.Position.ParagraphIndex, sentenceCurrent.Position.SentenceIndex, intWordsCounter, intCharacterlistIqCurrentCount);
                                        wordCurrent.NumberingPattern = isPartOfNumberingPattern;
                                        wordCurrent.ReferencePattern = isPartOfReferencePattern;

                                        boolReferencePattern = true;
                                        intWordsCounter++;

                                        intCharactersCounter = 0;
                                    }

                                    characterIQ = this.InsertCharacter(paragraphCurrent.Position.StoryType, paragraphCurrent.Position.ParagraphIndex, sentenceCurrent.Position.SentenceIndex, wordCurrent.Position.WordIndex, intCharactersCounter, character, textIQ.SymbolCodeHex, textIQ.Font, textIQ.FontColor, textIQ.FontHiglight, textIQ.FontEffect, textIQ.FontStyle, textIQ.FontUnderlineStyle, textIQ.TrackChanges, textIQ.FieldCode);
                                    wordCurrent.WordType = eWordType.Punctuation;

                                    intCharactersCounter = 0;
                                    wordCurrent = null;
                                }
                            }
                            else if (character == ',')
                            {
                                // A comma between digits stays in the word, as in '1,000', unless
                                // the word is flagged as a numbering pattern; otherwise it is a
                                // Punctuation word and the sentence goes on.
                                if (!wordCurrent.NumberingPattern &&
                                    intCharIndex > 0 &&
                                    char.IsDigit(textIQ.ParagraphText[intCharIndex - 1]) &&
                                    intCharIndex < textIQ.ParagraphText.Length - 2 &&
                                    char.IsDigit(textIQ.ParagraphText[intCharIndex + 1]))
                                {
                                    characterIQ = this.InsertCharacter(paragraphCurrent.Position.StoryType, paragraphCurrent.Position.ParagraphIndex, sentenceCurrent.Position.SentenceIndex, wordCurrent.Position.WordIndex, intCharactersCounter, character, textIQ.SymbolCodeHex, textIQ.Font, textIQ.FontColor, textIQ.FontHiglight, textIQ.FontEffect, textIQ.FontStyle, textIQ.FontUnderlineStyle, textIQ.TrackChanges, textIQ.FieldCode);
                                    intCharactersCounter++;
                                }
                                else
                                {
                                    if (wordCurrent.CharactersList.Count > 0)
                                    {
                                        wordCurrent = this.InsertWord(wordCurrent, paragraphCurrent.Position.StoryType, paragraphCurrent.Position.ParagraphIndex, sentenceCurrent.Position.SentenceIndex, intWordsCounter, intCharacterlistIqCurrentCount);
                                        wordCurrent.NumberingPattern = isPartOfNumberingPattern;
                                        wordCurrent.ReferencePattern = isPartOfReferencePattern;

                                        boolReferencePattern = true;
                                        intWordsCounter++;

                                        intCharactersCounter = 0;
                                    }

                                    characterIQ = this.InsertCharacter(paragraphCurrent.Position.StoryType, paragraphCurrent.Position.ParagraphIndex, sentenceCurrent.Position.SentenceIndex, wordCurrent.Position.WordIndex, intCharactersCounter, character, textIQ.SymbolCodeHex, textIQ.Font, textIQ.FontColor, textIQ.FontHiglight, textIQ.FontEffect, textIQ.FontStyle, textIQ.FontUnderlineStyle, textIQ.TrackChanges, textIQ.FieldCode);
                                    wordCurrent.WordType = eWordType.Punctuation;

                                    intCharactersCounter = 0;
                                    wordCurrent = null;
                                }
                            }
                            else if (character == '{' || character == '[' || character == '(' || character == '<' ||
                                     character == '}' || character == ']' || character == ')' || character == '>')
                            {
                                // Brackets are always words of their own, typed Punctuation, and
                                // never end a sentence.
                                if (wordCurrent.CharactersList.Count > 0)
                                {
                                    wordCurrent = this.InsertWord(wordCurrent, paragraphCurrent.Position.StoryType, paragraphCurrent.Position.ParagraphIndex, sentenceCurrent.Position.SentenceIndex, intWordsCounter, intCharacterlistIqCurrentCount);
                                    wordCurrent.NumberingPattern = isPartOfNumberingPattern;
                                    wordCurrent.ReferencePattern = isPartOfReferencePattern;

                                    boolReferencePattern = true;
                                    intWordsCounter++;

                                    intCharactersCounter = 0;
                                }

                                characterIQ = this.InsertCharacter(paragraphCurrent.Position.StoryType, paragraphCurrent.Position.ParagraphIndex, sentenceCurrent.Position.SentenceIndex, wordCurrent.Position.WordIndex, intCharactersCounter, character, textIQ.SymbolCodeHex, textIQ.Font, textIQ.FontColor, textIQ.FontHiglight, textIQ.FontEffect, textIQ.FontStyle, textIQ.FontUnderlineStyle, textIQ.TrackChanges, textIQ.FieldCode);

                                wordCurrent.WordType = eWordType.Punctuation;
                                wordCurrent = null;

                                intCharactersCounter = 0;
                            }
                            else if (CharacterIQ.IsHyphen(character))
                            {
                                // Gathers the letters and digits right after the hyphen, the
                                // second half of a compound, so it can be checked against the date
                                // words.
                                StringBuilder stringBuilderPostHyphenWord = new StringBuilder();

                                if (textIQ.ParagraphText.Length > intCharIndex + 1)
                                {
                                    int intLookAheadCounter = 1;
                                    for (char characterPostHyphen = textIQ.ParagraphText[intCharIndex + intLookAheadCounter];
                                        intCharIndex + intLookAheadCounter < textIQ.ParagraphText.Length && char.IsLetterOrDigit(characterPostHyphen) && !char.IsPunctuation(characterPostHyphen) && !CharacterIQ.IsSpace(character) && !char.IsControl(character) && !CharacterIQ.IsHyphen(characterPostHyphen);
                                        intLookAheadCounter++, characterPostHyphen = textIQ.ParagraphText[intCharIndex + intLookAheadCounter])
                                    {
                                        stringBuilderPostHyphenWord.Append(characterPostHyphen);
                                    }
                                }

                                //if hyphen is surrounded by letters insert as a content, else insert as punctuation
                                if ((intCharIndex > 0) &&
                                    char.IsLetterOrDigit(textIQ.ParagraphText[intCharIndex - 1]) &&
                                    (intCharIndex < textIQ.ParagraphText.Length - 2) &&
                                    (char.IsLetterOrDigit(textIQ.ParagraphText[intCharIndex + 1])) &&
                                    //And not compounds or watchwords
                                    !hashtableDates.ContainsKey(wordCurrent.Text) && !hashtableDates.ContainsKey(stringBuilderPostHyphenWord.ToString())
                                )
                                {
                                    // Example: 'well-known' stays one word with the hyphen inside.
                                    // When the first half or the gathered second half is a key of
                                    // the Dates table, the hyphen becomes its own Punctuation word
                                    // instead.
                                    characterIQ = this.InsertCharacter(paragraphCurrent.Position.StoryType, paragraphCurrent.Position.ParagraphIndex, sentenceCurrent.Position.SentenceIndex, wordCurrent.Position.WordIndex, intCharactersCounter, character, textIQ.SymbolCodeHex, textIQ.Font, textIQ.FontColor, textIQ.FontHiglight, textIQ.FontEffect, textIQ.FontStyle, textIQ.FontUnderlineStyle, textIQ.TrackChanges, textIQ.FieldCode);
                                    intCharactersCounter++;
                                }
                                else
                                {
                                    if (wordCurrent.CharactersList.Count > 0)
                                    {
                                        wordCurrent = this.InsertWord(wordCurrent, paragraphCurrent.Position.StoryType, paragraphCurrent.Position.ParagraphIndex, sentenceCurrent.Position.SentenceIndex, intWordsCounter, intCharacterlistIqCurrentCount);
                                        wordCurrent.NumberingPattern = isPartOfNumberingPattern;
                                        wordCurrent.ReferencePattern = isPartOfReferencePattern;

                                        boolReferencePattern = true;
                                        intWordsCounter++;

                                        intCharactersCounter = 0;
                                    }

                                    characterIQ = this.InsertCharacter(paragraphCurrent.Position.StoryType, paragraphCurrent.Position.ParagraphIndex, sentenceCurrent.Position.SentenceIndex, wordCurrent.Position.WordIndex, intCharactersCounter, character, textIQ.SymbolCodeHex, textIQ.Font, textIQ.FontColor, textIQ.FontHiglight, textIQ.FontEffect, textIQ.FontStyle, textIQ.FontUnderlineStyle, textIQ.TrackChanges, textIQ.FieldCode);
                                    wordCurrent.WordType = eWordType.Punctuation;

                                    intCharactersCounter = 0;
                                    wordCurrent = null;
                                }
                            }
                            else if (character == '/')
                            {
                                // A slash between digits stays in the word, as in '1/2'; otherwise
                                // it is a Punctuation word.
                                if (intCharIndex > 0 && char.IsDigit(textIQ.ParagraphText[intCharIndex - 1]) && intCharIndex < textIQ.ParagraphText.Length - 2 && char.IsDigit(textIQ.ParagraphText[intCharIndex + 1]))
                                {
                                    characterIQ = this.InsertCharacter(paragraphCurrent.Position.StoryType, paragraphCurrent.Position.ParagraphIndex, sentenceCurrent.Position.SentenceIndex, wordCurrent.Position.WordIndex, intCharactersCounter, character, textIQ.SymbolCodeHex, textIQ.Font, textIQ.FontColor, textIQ.FontHiglight, textIQ.FontEffect, textIQ.FontStyle, textIQ.FontUnderlineStyle, textIQ.TrackChanges, textIQ.FieldCode);
                                    intCharactersCounter++;
                                }
                                else
                                {
                                    if (wordCurrent.CharactersList.Count > 0)
                                    {
                                        wordCurrent = this.InsertWord(wordCurrent, paragraphCurrent.Position.StoryType, paragraphCurrent.Position.ParagraphIndex, sentenceCurrent.Position.SentenceIndex, intWordsCounter, intCharacterlistIqCurrentCount);
                                        wordCurrent.NumberingPattern = isPartOfNumberingPattern;
                                        wordCurrent.ReferencePattern = isPartOfReferencePattern;

                                        boolReferencePattern = true;
                                        intWordsCounter++;

                                        intCharactersCounter = 0;
                                    }

                                    characterIQ = this.InsertCharacter(paragraphCurrent.Position.StoryType, paragraphCurrent.Position.ParagraphIndex, sentenceCurrent.Position.SentenceIndex, wordCurrent.Position.WordIndex, intCharactersCounter, character, textIQ.SymbolCodeHex, textIQ.Font, textIQ.FontColor, textIQ.FontHiglight, textIQ.FontEffect, textIQ.FontStyle, textIQ.FontUnderlineStyle, textIQ.TrackChanges, textIQ.FieldCode);
                                    wordCurrent.WordType = eWordType.Punctuation;

                                    intCharactersCounter = 0;
                                    wordCurrent = null;
                                }
                            }
                            else
                            {
                                // Any other punctuation is a word of its own that does not end the
                                // sentence.
                                if (wordCurrent.CharactersList.Count > 0)
                                {
                                    wordCurrent = this.InsertWord(wordCurrent, paragraphCurrent.Position.StoryType, paragraphCurrent.Position.ParagraphIndex, sentenceCurrent.Position.SentenceIndex, intWordsCounter, intCharacterlistIqCurrentCount);
                                    wordCurrent.NumberingPattern = isPartOfNumberingPattern;
                                    wordCurrent.ReferencePattern = isPartOfReferencePattern;

                                    boolReferencePattern = true;
                                    intWordsCounter++;

                                    intCharactersCounter = 0;
                                }

                                characterIQ = this.InsertCharacter(paragraphCurrent.Position.StoryType, paragraphCurrent.Position.ParagraphIndex, sentenceCurrent.Position.SentenceIndex, wordCurrent.Position.WordIndex, intCharactersCounter, character, textIQ.SymbolCodeHex, textIQ.Font, textIQ.FontColor, textIQ.FontHiglight, textIQ.FontEffect, textIQ.FontStyle, textIQ.FontUnderlineStyle, textIQ.TrackChanges, textIQ.FieldCode);

                                //we can't call it punctuation because
                                //it will do things like remove 100% from numbering pattern audit
                                if (character == '&')
                                {
                                    wordCurrent.WordType = eWordType.Content;
                                }
                                else
                                {
                                    wordCurrent.WordType = eWordType.Punctuation;
                                }

                                intCharactersCounter = 0;
                                wordCurrent = null;
                            }
                        }

                            //add the character and only words content
                        else if (char.IsControl(character))
                        {
                            //the try parse is to avoid tabs inside the text
                            int intCharParsed = char.ConvertToUtf32(textIQ.ParagraphText, intCharIndex);
                            // The code point is compared with intFIELD_CODE_START to find the
                            // start of a field.
                            if (intCharParsed == intFIELD_CODE_START)
                            {
                                if (wordCurrent.CharactersList.Count > 0)
                                {
                                    wordCurrent = this.InsertWord(wordCurrent, paragraphCurrent.Position.StoryType, paragraphCurrent.Position.ParagraphIndex, sentenceCurrent.Position.SentenceIndex, intWordsCounter, intCharacterlistIqCurrentCount);
                                    wordCurrent.NumberingPattern = isPartOfNumberingPattern;
                                    wordCurrent.ReferencePattern = isPartOfReferencePattern;

                                    boolReferencePattern = true;
                                    intWordsCounter++;

                                    intCharactersCounter = 0;
                                }

                                // Nesting depth of the field scan; it starts at 0 and reaches 1 on
                                // the start mark itself.
                                int intFunctionCounterHack = 0;

                                // A field start with fewer than three characters after it adds
                                // nothing to the model.
                                if (intCharIndex < textIQ.ParagraphText.Length - 3)
                                {
                                    // A field whose code begins with 'tc', with or without one
                                    // leading space and in any case, is typed TCCode, any other
                                    // FieldCode; the search methods never start a match in either.
                                    if (string.Compare(textIQ.ParagraphText.Substring(intCharIndex + 1, 2), "tc", StringComparison.OrdinalIgnoreCase) == 0 ||
                                        string.Compare(textIQ.ParagraphText.Substring(intCharIndex + 1, 3), " tc", StringComparison.OrdinalIgnoreCase) == 0)
                                    {
                                        wordCurrent.WordType = eWordType.TCCode;
                                    }
                                    else
                                    {
                                        wordCurrent.WordType = eWordType.FieldCode;
                                    }

                                    // The whole field, nested fields included, goes into this one
                                    // word. Example: start, 'X', start, 'Y', end, end gives depths
                                    // 1, 1, 2, 2, 1, 0, and the word closes at the last end. Field
                                    // characters are stored with empty symbol, font and colour
                                    // values.
                                    do
                                    {
                                        character = textIQ.ParagraphText[intCharIndex];
                                        characterIQ = this.InsertCharacter(paragraphCurrent.Position.StoryType, paragraphCurrent.Position.ParagraphIndex, sentenceCurrent.Position.SentenceIndex, wordCurrent.Position.WordIndex, intCharactersCounter, character, string.Empty, string.Empty, string.Empty, string.Empty, eFontEffect.None, textIQ.FontStyle, textIQ.FontUnderlineStyle, textIQ.TrackChanges, textIQ.FieldCode);
                                        intCharactersCounter++;

                                        if (character == FIELD_CODE_START)
                                        {
                                            intFunctionCounterHack++;
                                        }
                                        else if (character == FIELD_CODE_END)
                                        {
                                            intFunctionCounterHack--;
                                        }

                                        if (intFunctionCounterHack == 0)
                                        {
                                            // The loop leaves intCharIndex on the closing mark, so
                                            // the for increment moves past it.
                                            wordCurrent = null;
                                            break;
                                        }
                                        else
                                        {
                                            intCharIndex++;
                                        }
                                    }
                                    while (intCharIndex < textIQ.ParagraphText.Length - 1);
                                }
                            }
                            else if (character == SECTION_BRAKE)
                            {
                                // The break mark becomes its own Control word, and the sentence
                                // and word are closed after it.
                                if (wordCurrent.CharactersList.Count > 0)
                                {
                                    wordCurrent = this.InsertWord(wordCurrent, paragraphCurrent.Position.StoryType, paragraphCurrent.Position.ParagraphIndex, sentenceCurrent.Position.SentenceIndex, intWordsCounter, intCharacterlistIqCurrentCount);
                                    wordCurrent.NumberingPattern = isPartOfNumberingPattern;
                                    wordCurrent.ReferencePattern = isPartOfReferencePattern;

                                    boolReferencePattern = true;
                                    intWordsCounter++;

                                    intCharactersCounter = 0;
                                }

                                characterIQ = this.InsertCharacter(paragraphCurrent.Position.StoryType, paragraphCurrent.Position.ParagraphIndex, sentenceCurrent.Position.SentenceIndex, wordCurrent.Position.WordIndex, intCharactersCounter, character, textIQ.SymbolCodeHex, textIQ.Font, textIQ.FontColor, textIQ.FontHiglight, textIQ.FontEffect, textIQ.FontStyle, textIQ.FontUnderlineStyle, textIQ.TrackChanges, textIQ.FieldCode);
                                intCharactersCounter++;

                                wordCurrent.WordType = eWordType.Control;

                                intCharactersCounter = 0;
                                sentenceCurrent = null;
                                wordCurrent = null;
                            }
                            else if (character == PARAGRAPH_INSIDE_TABLE)
                            {
                                // A cell mark right after a paragraph end adds nothing. A
                                // paragraph end that was inserted already steps over its cell
                                // mark, so this case is met when that paragraph end was skipped as
                                // deleted.
                                if (intCharIndex > 0 && textIQ.ParagraphText[intCharIndex - 1] == PARAGRAPH_END)
                                {
                                    int intLastParIndex = paragraphCurrent.Position.ParagraphIndex - 1;
                                    int intLastSenIndex = this.StoriesParagraphs[paragraphCurrent.Position.StoryType][intLastParIndex].Sentences.Count - 1;
                                    int intLastWordIndex = this.StoriesParagraphs[paragraphCurrent.Position.StoryType][intLastParIndex].Sentences[intLastSenIndex].Words.Count - 1;
                                }
                                else
                                {
                                    // A lone cell mark closes the paragraph like a paragraph end:
                                    // its own Control word, the indent worked out, and the next
                                    // kept character opening a new paragraph.
                                    if (wordCurrent.CharactersList.Count > 0)
                                    {
                                        wordCurrent = this.InsertWord(wordCurrent, paragraphCurrent.Position.StoryType, paragraphCurrent.Position.ParagraphIndex, sentenceCurrent.Position.SentenceIndex, intWordsCounter, intCharacterlistIqCurrentCount);
                                        intWordsCounter++;

                                        intCharactersCounter = 0;
                                    }

                                    characterIQ = this.InsertCharacter(paragraphCurrent.Position.StoryType, paragraphCurrent.Position.ParagraphIndex, sentenceCurrent.Position.SentenceIndex, wordCurrent.Position.WordIndex, intCharactersCounter, character, textIQ.SymbolCodeHex, textIQ.Font, textIQ.FontColor, textIQ.FontHiglight, textIQ.FontEffect, textIQ.FontStyle, textIQ.FontUnderlineStyle, textIQ.TrackChanges, textIQ.FieldCode);
                                    intCharactersCounter++;

                                    wordCurrent.WordType = eWordType.Control;

                                    paragraphCurrent.Indent = this.CalculateParagraphIndent(paragraphCurrent);
                                    paragraphCurrent = null;
                                }
                            }
                            else
                            {
                                // Other control characters are single words typed Control, except
                                // HYPHEN_H, which is typed Content.
                                if (wordCurrent.CharactersList.Count > 0)
                                {
                                    wordCurrent = this.InsertWord(wordCurrent, paragraphCurrent.Position.StoryType, paragraphCurrent.Position.ParagraphIndex, sentenceCurrent.Position.SentenceIndex, intWordsCounter, intCharacterlistIqCurrentCount);
                                    wordCurrent.NumberingPattern = isPartOfNumberingPattern;
                                    wordCurrent.ReferencePattern = isPartOfReferencePattern;

                                    boolReferencePattern = true;
                                    intWordsCounter++;

                                    intCharactersCounter = 0;
                                }

                                characterIQ = this.InsertCharacter(paragraphCurrent.Position.StoryType, paragraphCurrent.Position.ParagraphIndex, sentenceCurrent.Position.SentenceIndex, wordCurrent.Position.WordIndex, intCharactersCounter, character, textIQ.SymbolCodeHex, textIQ.Font, textIQ.FontColor, textIQ.FontHiglight, textIQ.FontEffect, textIQ.FontStyle, textIQ.FontUnderlineStyle, textIQ.TrackChanges, textIQ.FieldCode);

                                if (character == HYPHEN_H)
                                {
                                    wordCurrent.WordType = eWordType.Content;
                                }
                                else
                                {
                                    wordCurrent.WordType = eWordType.Control;
                                }

                                intCharactersCounter++;
                                wordCurrent = null;
                            }
                        }

                            //add the character and only words content
                        else
                        {
                            // Only a Space word needs closing here; every punctuation and control
                            // branch has already set the word to null.
                            if (wordCurrent.WordType == eWordType.Space)
                            {
                                wordCurrent = this.InsertWord(wordCurrent, paragraphCurrent.Position.StoryType, paragraphCurrent.Position.ParagraphIndex, sentenceCurrent.Position.SentenceIndex, intWordsCounter, intCharacterlistIqCurrentCount);
                                wordCurrent.NumberingPattern = isPartOfNumberingPattern;
                                wordCurrent.ReferencePattern = isPartOfReferencePattern;

                                intWordsCounter++;

                                intCharactersCounter = 0;
                            }
                            else if (character == LEFT_TO_RIGHT_MARK)
                            {
                                wordCurrent.ReferencePattern = isPartOfReferencePattern;
                            }

                            // The flag is overwritten on each character, so a word ends up with
                            // the value worked out for its last character.
                            wordCurrent.NumberingPattern = isPartOfNumberingPattern;

                            characterIQ = this.InsertCharacter(paragraphCurrent.Position.StoryType, paragraphCurrent.Position.ParagraphIndex, sentenceCurrent.Position.SentenceIndex, wordCurrent.Position.WordIndex, intCharactersCounter, character, textIQ.SymbolCodeHex, textIQ.Font, textIQ.FontColor, textIQ.FontHiglight, textIQ.FontEffect, textIQ.FontStyle, textIQ.FontUnderlineStyle, textIQ.TrackChanges, textIQ.FieldCode);

                            intCharactersCounter++;

                            wordCurrent.WordType = eWordType.Content;
                        }

                        #endregion

                        /////////////////////////////////////////////////////////////

                        List<int> anchors = textIQ.ParagraphCharacterAnchors;
                        // Each anchor listed for this character is mapped to the CharacterIQ just
                        // inserted, and the first character recorded for an anchor index keeps it.
                        // characterIQ is null when the branch above inserted nothing, such as a
                        // cell mark after a skipped paragraph end.
                        if (anchors != null)
                        {
                            for (int intCounter = 0; intCounter < anchors.Count; intCounter++)
                            {
                                if (!anchorTrap.ContainsKey(anchors[intCounter]))
                                {
                                    anchorTrap.Add(anchors[intCounter], characterIQ);
                                }
                            }
                        }

                        /////////////////////////////////////////////////////////////

                    }
                }

                #endregion
            }

            // The run setting is read as text; a value bool.TryParse does not accept leaves it
            // false.
            bool suppressResultFromNumbering = false;
            if (this.DataObjectIQ != null)
            {
                bool.TryParse(this.DataObjectIQ.GetRunData("rd_SuppressResultFromNumbering").ToString(), out suppressResultFromNumbering);
            }

            // The numbering passes run once over the paragraphs filled in this call, not over the
            // whole document.
            NumberingEngine.RemoveFalseNumberingAddTypedNumberingElement(paragraphsChunkIndexedCache, suppressResultFromNumbering, NumberingEngine.HashtableNumberingKeyWords, NumberingEngine.HashtableNumberingDoubleSpaceRequired, dispatcher);
            NumberingEngine.DetectTypedListNums(paragraphsChunkIndexedCache, NumberingEngine.HashtableNumberingKeyWords, NumberingEngine.HashtableReferenceKeyWords, this._numberingEngine, dispatcher);
            this._numberingEngine.CombineDistinctAdjacentReferencesAsOne(paragraphsChunkIndexedCache);

            return paragraphsChunkIndexedCache;
        }

        /// <summary>
        /// Works out the indent once per paragraph, marking IndentInitialiazed; after that the
        /// stored Indent comes back unchanged until DeleteText clears the mark. An unset indent
        /// (float.MinValue) counts as 0, and only a paragraph that starts with a tab gets anything
        /// added.
        /// </summary>
        private float CalculateParagraphIndent(ParagraphIQ paragraphIq)
        {
            float floatIndent = paragraphIq.Indent;
            List<CharacterIQ> listCharacterIq = paragraphIq.CharactersList;
            if (!paragraphIq.IndentInitialiazed)
            {
                paragraphIq.IndentInitialiazed = true;

                if (floatIndent == float.MinValue)
                {
                    floatIndent = 0;
                }

                // Leading tabs move the indent. With style tab stops and no more tabs than stops,
                // the stop reached by the last tab is used when it lies past the indent. Example:
                // stops at 1080 and 2160, indent 0 and two tabs give 2160.
                if (listCharacterIq[0].Character == TAB)
                {
                    int tabsCount = listCharacterIq.TakeWhile(c => c.Character == TAB).Count();
                    if (paragraphIq.Tabs != null && paragraphIq.Tabs.Count > 0)
                    {
                        if (tabsCount <= paragraphIq.Tabs.Count)
                        {
                            float tabPositionFromStyle = 0;
                            // Pos is text; a value float.TryParse rejects counts as 0.
                            float.TryParse(paragraphIq.Tabs[tabsCount - 1].Pos, out tabPositionFromStyle);

                            // When the indent already lies at or past that stop, each leading tab
                            // adds one DefaultParagraphIndent step instead: indent 3000 with two
                            // tabs gives 3000 + 1440 = 4440.
                            if (floatIndent < tabPositionFromStyle)
                            {
                                floatIndent = tabPositionFromStyle;
                                // The stop replaces the tab steps, so the final addition adds
                                // nothing.
                                tabsCount = 0;
                            }
                        }
                        else
                        {
                            float tabPositionFromStyle = 0;
                            float.TryParse(paragraphIq.Tabs[paragraphIq.Tabs.Count - 1].Pos, out tabPositionFromStyle);
                            if (floatIndent < tabPositionFromStyle)
                            {
                                float floatIndentHolder = 0;
                                while (floatIndentHolder < tabPositionFromStyle)
                                {
                                    floatIndentHolder += DefaultParagraphIndent;
                                }

                                floatIndent = floatIndentHolder;
                                tabsCount = tabsCount - paragraphIq.Tabs.Count - 1;
                            }
                        }
                    }
                    else
                    {
                        // With no tab stops the indent is rounded up to the next multiple of
                        // DefaultParagraphIndent strictly above it, which uses up one tab, and
                        // each further tab adds a step. Example: indent 0 and two tabs give 720,
                        // then 1440; indent 360 and one tab give 720.
                        float floatIndentHolder = 0;
                        while (floatIndentHolder <= floatIndent)
                        {
                            floatIndentHolder += DefaultParagraphIndent;
                        }

                        floatIndent = floatIndentHolder;
                        tabsCount -= 1;
                    }

                    floatIndent += tabsCount * DefaultParagraphIndent;
                }
            }

            return floatIndent;
        }

        /// <summary>
        /// Finds the number of times a certain character exists within a word.
        /// </summary>
        /// <param name="word"></param>
        /// <param name="character"></param>
        /// <returns></returns>
        public static int CheckIfWordContains(WordIQ word, Char character)
        {
            // Counts matches by comparing every character of the word; InsertTextIQ tests for a
            // count above zero to see whether a word already holds a period.
            int floatCounter = 0;
            for (int wordItrCounter = 0; wordItrCounter < word.CharactersList.Count; wordItrCounter++)
            {
                if (word.CharactersList[wordItrCounter].Character == character)
                {
                    floatCounter++;
                }
            }

            return floatCounter;
        }

        /// <summary>
        /// Counts words of one type across the paragraph's sentences, from the first sentence or
        /// from the last, stopping between sentences once a positive intStopCount has been reached.
        /// A null paragraph gives 0.
        /// </summary>
        private static int GetWordCount(ParagraphIQ paragraphIQ, eWordType wordType, int intStopCount, bool boolReverse)
        {
            int intCounter = 0;
            if (paragraphIQ != null)
            {
                if (boolReverse)
                {
                    for (int intCounter2 = paragraphIQ.Sentences.Count - 1; intCounter2 >= 0; intCounter2--)
                    {
                        intCounter += GetWordCountReverse(paragraphIQ.Sentences[intCounter2].Words, wordType, intStopCount);

                        if (intStopCount > 0 && intCounter >= intStopCount)
                        {
                            break;
                        }
                    }
                }
                else
                {
                    for (int intCounter2 = 0; intCounter2 < paragraphIQ.Sentences.Count; intCounter2++)
                    {
                        intCounter += GetWordCount(paragraphIQ.Sentences[intCounter2].Words, wordType, intStopCount);

                        if (intStopCount > 0 && intCounter >= intStopCount)
                        {
                            break;
                        }
                    }
                }
            }

            return intCounter;
        }

        private static int GetWordCount(List<WordIQ> wordsIQ, eWordType wordType, int intStopCount)
        {
            return GetWordCount(wordsIQ, wordType, intStopCount, false);
        }

        /// <summary>
        /// Counts words of the given type, scanning from the front or from the end; a positive
        /// intStopCount ends the scan as soon as that many are found, and 0 or less counts them
        /// all. A null list gives 0.
        /// </summary>
        private static int GetWordCount(List<WordIQ> wordsIQ, eWordType wordType, int intStopCount, bool boolReverse)
        {
            int intCounter = 0;
            if (wordsIQ != null)
            {
                if (boolReverse)
                {
                    for (int intCounter2 = wordsIQ.Count - 1; intCounter2 >= 0; intCounter2--)
                    {
                        if (wordsIQ[intCounter2].WordType == wordType)
                        {
                            intCounter++;

                            if (intStopCount > 0 && intCounter >= intStopCount)
                            {
                                break;
                            }
                        }
                    }
                }
                else
                {
                    for (int intCounter2 = 0; intCounter2 < wordsIQ.Count; intCounter2++)
                    {
                        if (wordsIQ[intCounter2].WordType == wordType)
                        {
                            intCounter++;

                            if (intStopCount > 0 && intCounter >= intStopCount)
                            {
                                break;
                            }
                        }
                    }
                }
            }

            return intCounter;
        }

        private static int GetWordCountReverse(List<WordIQ> wordsIQ, eWordType wordType, int intStopCount)
        {
            return GetWordCount(wordsIQ, wordType, intStopCount, true);
        }

        /// <summary>
        /// Empties the paragraph's three character lookups, from which the character searches take
        /// their start points, so a deleted or rewritten paragraph no longer yields matches.
        /// </summary>
        private void RemoveParagraphMetadata(ParagraphIQ paragraphIQ)
        {
            if (paragraphIQ != null)
            {
                paragraphIQ.CharacterDictionary.Clear();
                paragraphIQ.CharacterNormalizedDictionary.Clear();
                paragraphIQ.CharacterSymbolDictionary.Clear();
            }
        }
        #endregion

        #region Searches

        /// <summary>
        /// Label passed to the log formatter for every word a filter removes.
        /// </summary>
        public const string RemoveTerm = "RemoveTerm";

        /// <summary>
        /// Removes, in place, each word whose paragraph position hash is a key of paragraphLimits,
        /// logging each removal, and returns the same list. On abort a new empty list is returned
        /// and the input may already be partly filtered.
        /// </summary>
        public static List<WordIQ> ApplyFiltersBasedOnParagraphPosition(string rootFunction, int level, string filter, string callingFunction, List<WordIQ> words, Dictionary<int, bool> paragraphLimits)
        {
            if (ProcessHelpers.Abort)
            {
                return new List<WordIQ>();
            }

            if (paragraphLimits != null && paragraphLimits.Count > 0)
            {
                // The walk runs from the end so RemoveAt does not shift words not yet visited.
                for (int i = words.Count - 1; i >= 0; i--)
                {
                    if (ProcessHelpers.Abort)
                    {
                        return new List<WordIQ>();
                    }

                    if (paragraphLimits.ContainsKey(words[i].Position.SentencePosition.ParagraphPosition.ParagraphPositionHash))
                    {
                        LogRemoveTerm(rootFunction, level, words[i], filter, "ApplyFiltersBasedOnParagraphPosition");

                        words.RemoveAt(i);
                    }
                }
            }

            return words;
        }

        /// <summary>
        /// Writes a removal line only when logging is on; the filter methods pass their own names
        /// as callingFunction.
        /// </summary>
        private static void LogRemoveTerm(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            if (DataObjectIQ.LoggingEnabled)
            {
                var message = WordIQ.GetFormattedMessageWithFilterAndWord(rootFunction, level, word, filter, callingFunction, RemoveTerm, true);
                Logger.Write(message);
            }
        }

        /// <summary>
        /// Same in-place removal, keyed on each word's GetHashCode value.
        /// </summary>
        public static List<WordIQ> ApplyFiltersBasedOnWordHash(string rootFunction, int level, string filter, string callingFunction, List<WordIQ> words, Hashtable hashtableExclusions)
        {
            if (ProcessHelpers.Abort)
            {
                return new List<WordIQ>();
            }

            if (hashtableExclusions != null && hashtableExclusions.Count > 0)
            {
                for (int i = words.Count - 1; i >= 0; i--)
                {
                    if (ProcessHelpers.Abort)
                    {
                        return new List<WordIQ>();
                    }

                    if (hashtableExclusions.ContainsKey(words[i].GetHashCode()))
                    {
                        LogRemoveTerm(rootFunction, level, words[i], filter, "ApplyFiltersBasedOnWordHash");

                        words.RemoveAt(i);
                    }
                }
            }

            return words;
        }

        /// <summary>
        /// Same in-place removal, keyed on each word's TextNormalized.
        /// </summary>
        public static List<WordIQ> ApplyFiltersBasedOnWords(string rootFunction, int level, string filter, string callingFunction, List<WordIQ> words, Hashtable textLimits)
        {
            if (ProcessHelpers.Abort)
            {
                return new List<WordIQ>();
            }

            if (textLimits != null && textLimits.Count > 0)
            {
                for (int i = words.Count - 1; i >= 0; i--)
                {
                    if (ProcessHelpers.Abort)
                    {
                        return new List<WordIQ>();
                    }

                    if (textLimits.ContainsKey(words[i].TextNormalized))
                    {
                        LogRemoveTerm(rootFunction, level, words[i], filter, "ApplyFiltersBasedOnWords");

                        words.RemoveAt(i);
                    }
                }
            }

            return words;
        }

        /// <summary>
        /// Returns a new list of the words that pass every filter, in input order: table placement,
        /// then place in the sentence, then case.
        /// </summary>
        public static List<WordIQ> ApplyFilters(List<WordIQ> wordsIQ, eWordParagraphPlacement wordParagraphPlacement, eCase wordCase, eWordSentencePosition wordSentencePosition)
        {
            List<WordIQ> wordsIQFiltered = new List<WordIQ>();
            for (int intCounter = 0; intCounter < wordsIQ.Count; intCounter++)
            {
                WordIQ wordIQ = wordsIQ[intCounter];

                //paragraph
                if (wordParagraphPlacement == eWordParagraphPlacement.Table && wordIQ.Sentence.Paragraph.InsideTable == false)
                {
                    continue;
                }

                //word placement in paragraph - requires modification for 2 and last 2
                if (wordSentencePosition != eWordSentencePosition.Irrelevant)
                {
                    // NotBeginning drops the first word of a sentence, or the second word when the
                    // first is a space word.
                    if (wordSentencePosition == eWordSentencePosition.NotBeginning &&
                        (wordIQ.Position.WordIndex == 0 ||
                         wordIQ.Position.WordIndex == 1 && wordIQ.Sentence.Words[0].WordType == eWordType.Space))
                    {
                        continue;
                    }

                    // Beginning, End and Middle take the word's place among its sentence's content
                    // words, so spaces, punctuation and control words do not count.
                    List<WordIQ> wordsContent = wordIQ.Sentence.WordsTrimmed.Where(x => x.WordType == eWordType.Content).ToList();
                    // A word that is not a content word gets -1 here, so it fails Beginning and
                    // End. Example: in 'The big dog.' only 'big' passes Middle, and a sentence
                    // with one content word has it both first and last.
                    int intWordPlace = wordsContent.IndexOf(wordIQ);

                    if (wordSentencePosition == eWordSentencePosition.Beginning && intWordPlace != 0)
                    {
                        continue;
                    }

                    if (wordSentencePosition == eWordSentencePosition.End && intWordPlace != wordsContent.Count - 1)
                    {
                        continue;
                    }

                    if (wordSentencePosition == eWordSentencePosition.Middle &&
                        (intWordPlace == 0 ||
                         intWordPlace == wordsContent.Count - 1))
                    {
                        continue;
                    }
                }

                //word case
                if (wordCase != eCase.AsIs)
                {
                    // Capitalized accepts capitalized or mixed-capital words; Uppercase accepts
                    // only uppercase ones.
                    if (wordCase == eCase.Capitalized &&
                        (wordIQ.Capitalized == false && wordIQ.CapitalizedMixed == false))
                    {
                        continue;
                    }

                    if (wordCase == eCase.Uppercase && wordIQ.Uppercase == false)
                    {
                        continue;
                    }
                }

                wordsIQFiltered.Add(wordIQ);
            }

            return wordsIQFiltered;
        }

        /// <summary>
        /// Searches each paragraph's character lookup for the text and joins the matched words in
        /// paragraph order.
        /// </summary>
        public static List<WordIQ> ApplyFilters(List<ParagraphIQ> paragraphsIQ, string stringText, eCompareType compareWay)
        {
            List<WordIQ> wordsIQ = new List<WordIQ>();
            for (int intCounter = 0; intCounter < paragraphsIQ.Count; intCounter++)
            {
                if (ProcessHelpers.Abort)
                {
                    return new List<WordIQ>();
                }

                wordsIQ.AddRange(ApplyFilters(paragraphsIQ[intCounter], stringText, compareWay));
            }

            return wordsIQ;
        }

        /// <summary>
        /// Picks the exact or the normalized character lookup by compare type; an empty text or
        /// another compare value gives an empty list.
        /// </summary>
        public static List<WordIQ> ApplyFilters(ParagraphIQ paragraphIQ, string stringText, eCompareType compareWay)
        {
            List<WordIQ> listWordIQ = null;

            if (!string.IsNullOrEmpty(stringText))
            {
                if (compareWay == eCompareType.NotNormalized)
                {
                    listWordIQ = ApplyFilters(paragraphIQ.CharacterDictionary, stringText, compareWay);
                }
                else if (compareWay == eCompareType.Normalized)
                {
                    listWordIQ = ApplyFilters(paragraphIQ.CharacterNormalizedDictionary, stringText, compareWay);
                }
            }

            if (listWordIQ == null)
            {
                listWordIQ = new List<WordIQ>();
            }

            return listWordIQ;
        }

        /// <summary>
        /// Sequence search over the whole document through DictionaryWords or
        /// DictionaryWordsNormalized, which rebuild their merged maps on every call.
        /// </summary>
        public static List<WordIQ> ApplyFilters(DocumentIQ documentIQ, List<string> listStringsWords, eCompareType compareWay)
        {
            if (compareWay == eCompareType.Normalized)
            {
                return ApplyFilters(documentIQ.DictionaryWordsNormalized, listStringsWords, compareWay);
            }

            return ApplyFilters(documentIQ.DictionaryWords, listStringsWords, compareWay);
        }

        public static List<WordIQ> ApplyFilters(List<ParagraphIQ> paragraphsIQ, List<string> textWords, eCompareType compareWay)
        {
            List<WordIQ> listWordIQ = new List<WordIQ>();
            for (int intCurrentParagraph = 0; intCurrentParagraph < paragraphsIQ.Count; intCurrentParagraph++)
            {
                listWordIQ.AddRange(ApplyFilters(paragraphsIQ[intCurrentParagraph], textWords, compareWay));
            }

            return listWordIQ;
        }

        /// <summary>
        /// Same sequence search, limited to one paragraph's word maps.
        /// </summary>
        public static List<WordIQ> ApplyFilters(ParagraphIQ paragraphIQ, List<string> listStringsWords, eCompareType compareWay)
        {
            if (compareWay == eCompareType.Normalized)
            {
                return ApplyFilters(paragraphIQ.WordsNormalized, listStringsWords, compareWay);
            }

            return ApplyFilters(paragraphIQ.Words, listStringsWords, compareWay);
        }


        /// <summary>
        /// Dictionary implementation of seek
        /// </summary>
        /// <param name="dictionaryWords"></param>
        /// <param name="listStringsWords"></param>
        /// <param name="compareWay"></param>
        /// <returns></returns>
        public static List<WordIQ> ApplyFilters(Dictionary<string, Dictionary<WordIQ, WordIQ>> dictionaryWords, List<string> listStringsWords, eCompareType compareWay)
        {
            if (ProcessHelpers.Abort)
            {
                return new List<WordIQ>();
            }

            // Looks up the first term in the text-keyed map, then from each hit walks NextWord,
            // comparing each following word with the next term and ignoring case when normalized.
            // Only the lookup key is lowercased, so a normalized map must be keyed by lowercase
            // text to be found.
            List<WordIQ> listWordIQ = new List<WordIQ>();
            string stringWordSoughtTerm = string.Empty;

            if (compareWay == eCompareType.NotNormalized)
            {
                stringWordSoughtTerm = listStringsWords[0];
            }
            else
            {
                stringWordSoughtTerm = listStringsWords[0].ToLower();
            }

            bool boolIgnoreCase = true;
            if (compareWay == eCompareType.NotNormalized)
            {
                boolIgnoreCase = false;
            }

            if (dictionaryWords.ContainsKey(stringWordSoughtTerm))
            {
                Dictionary<WordIQ, WordIQ> dictionaryMatches = dictionaryWords[stringWordSoughtTerm];
                foreach (KeyValuePair<WordIQ, WordIQ> keyValuePairMatch in dictionaryMatches)
                {
                    if (ProcessHelpers.Abort)
                    {
                        return new List<WordIQ>();
                    }

                    List<WordIQ> listMatchHolder = new List<WordIQ>();
                    WordIQ wordIQ = keyValuePairMatch.Value;

                    int intWordsCounter = 0;
                    bool boolMatchFound = true;
                    // Spaces are words of their own, so multi-word terms must list them: 'New', '
                    // ', 'York'.
                    while (intWordsCounter < listStringsWords.Count && wordIQ != null)
                    {
                        if (ProcessHelpers.Abort)
                        {
                            return new List<WordIQ>();
                        }

                        if (string.Compare(wordIQ.Text, listStringsWords[intWordsCounter], boolIgnoreCase) == 0)
                        {
                            listMatchHolder.Add(wordIQ);
                            wordIQ = wordIQ.NextWord;
                            intWordsCounter++;
                        }
                        else
                        {
                            boolMatchFound = false;
                            break;
                        }
                    }

                    if (boolMatchFound)
                    {
                        listWordIQ.AddRange(listMatchHolder);
                    }
                }
            }

            return listWordIQ;
        }

        /// <summary>
        /// Picks the candidate start characters whose key is the text's first character, lowercased
        /// for Normalized, and matches the rest from each of them.
        /// </summary>
        public static List<WordIQ> ApplyFilters(Dictionary<char, List<CharacterIQ>> dictionaryListCharExtended, string stringText, eCompareType compareWay)
        {
            if (ProcessHelpers.Abort)
            {
                return new List<WordIQ>();
            }

            List<WordIQ> receivingListWordIQ = new List<WordIQ>(0);

            List<CharacterIQ> listCharacterIQsPrimeSource = null;

            if (!string.IsNullOrEmpty(stringText) && dictionaryListCharExtended != null)
            {
                if (compareWay == eCompareType.Normalized)
                {
                    char charPrime = char.ToLower(stringText[0]);
                    if (dictionaryListCharExtended.TryGetValue(charPrime, out listCharacterIQsPrimeSource) && listCharacterIQsPrimeSource.Count > 0)
                    {
                        receivingListWordIQ = ApplyFilters(listCharacterIQsPrimeSource, stringText, compareWay);
                    }
                }
                else
                {
                    char charPrime = stringText[0];
                    if (dictionaryListCharExtended.TryGetValue(charPrime, out listCharacterIQsPrimeSource) && listCharacterIQsPrimeSource.Count > 0)
                    {
                        receivingListWordIQ = ApplyFilters(listCharacterIQsPrimeSource, stringText, compareWay);
                    }
                }
            }

            return receivingListWordIQ;
        }

        /// <summary>
        /// Tries each candidate as a start and follows NextCharacter through the text, crossing
        /// word boundaries. For each full match the words it touches are added once each, in order,
        /// so overlapping matches can add a word twice. Example: 'ab c' from the 'a' of 'ab' adds
        /// 'ab', ' ' and 'c'.
        /// </summary>
        public static List<WordIQ> ApplyFilters(List<CharacterIQ> listChars, string stringText, eCompareType compareType)
        {
            if (ProcessHelpers.Abort)
            {
                return new List<WordIQ>();
            }

            List<WordIQ> returningListWordIQ = new List<WordIQ>();
            if (listChars != null && !string.IsNullOrEmpty(stringText))
            {
                for (int intCounter = 0; intCounter < listChars.Count; intCounter++)
                {
                    if (ProcessHelpers.Abort)
                    {
                        return new List<WordIQ>();
                    }

                    CharacterIQ characterIQ = listChars[intCounter];

                    //don't process chars inside Fn or TC
                    if (characterIQ.Word.WordType != eWordType.FieldCode && characterIQ.Word.WordType != eWordType.TCCode)
                    {
                        CharacterIQ characterIQPrevious = null;
                        List<WordIQ> listWordIQTemp = new List<WordIQ>();

                        //determines wheter the term has been found
                        bool boolMatchFound = true;

                        for (int intCounter2 = 0; intCounter2 < stringText.Length; intCounter2++)
                        {
                            if (ProcessHelpers.Abort)
                            {
                                return new List<WordIQ>();
                            }

                            //if the sought string is longer than the paragraph is null
                            if (characterIQ == null)
                            {
                                boolMatchFound = false;
                                break;
                            }

                            char characterTextLetter = stringText[intCounter2];
                            if (compareType == eCompareType.Normalized)
                            {
                                characterTextLetter = char.ToLower(characterTextLetter);
                            }

                            char characterDatabaseLetter = characterIQ.Character;
                            if (compareType == eCompareType.Normalized)
                            {
                                characterDatabaseLetter = char.ToLower(characterDatabaseLetter);
                            }

                            // Space and non-breaking space, HYPHEN and HYPHEN_H, and QUOTE and
                            // QUOTE_H count as equal in either direction.
                            if (characterTextLetter == characterDatabaseLetter ||
                                (characterTextLetter == SPACE && characterDatabaseLetter == SPACE_NONBREAKING) || (characterTextLetter == SPACE_NONBREAKING && characterDatabaseLetter == SPACE) ||
                                (characterTextLetter == HYPHEN && characterDatabaseLetter == HYPHEN_H) || (characterTextLetter == HYPHEN_H && characterDatabaseLetter == HYPHEN) ||
                                (characterTextLetter == QUOTE && characterDatabaseLetter == QUOTE_H) || (characterTextLetter == QUOTE_H && characterDatabaseLetter == QUOTE))
                            {
                                // A word is added when the match first enters it, seen as a change
                                // of sentence or word index from the previous character.
                                if (characterIQPrevious == null ||
                                    characterIQ.Position.SentenceIndex != characterIQPrevious.Position.SentenceIndex ||
                                    characterIQ.Position.WordIndex != characterIQPrevious.Position.WordIndex)
                                {
                                    listWordIQTemp.Add(characterIQ.Word);
                                }

                                characterIQPrevious = characterIQ;
                                characterIQ = characterIQ.NextCharacter;
                            }
                            else
                            {
                                boolMatchFound = false;
                                break;
                            }
                        }

                        //if this was a successful iteration through the sought term as opposed to a no-match break
                        if (boolMatchFound)
                        {
                            //extract the words from this potential result
                            returningListWordIQ.AddRange(listWordIQTemp);
                        }
                    }
                }
            }

            return returningListWordIQ;
        }

        /// <summary>
        /// Searches within a set of words: the character lookups of every word that contains the
        /// first character are merged into one, and matching starts from all of that character's
        /// entries. For Normalized the text is lowercased once, so the first-character key is
        /// lowercase too.
        /// </summary>
        public static List<WordIQ> ApplyFilters(List<WordIQ> words, string stringText, eCompareType compareType)
        {
            if (ProcessHelpers.Abort)
            {
                return new List<WordIQ>();
            }

            List<WordIQ> wordsReceivingList = new List<WordIQ>();
            if (!String.IsNullOrEmpty(stringText))
            {
                if (compareType == eCompareType.Normalized)
                {
                    stringText = stringText.ToLower();
                }

                char charPrimePattern = stringText[0];

                //create the dictionary per number of words - with full sentences we will have to conduct a multithreaded search here as well.
                var dictionaryPerParag = new Dictionary<char, List<CharacterIQ>>();
                for (var wordItrCounter = 0; wordItrCounter < words.Count; wordItrCounter++)
                {
                    if (ProcessHelpers.Abort)
                    {
                        return new List<WordIQ>();
                    }

                    var wordIQ = words[wordItrCounter];
                    if (compareType == eCompareType.Normalized)
                    {
                        SelectCharacterCollection(wordIQ.CharacterNormalizedDictionary, dictionaryPerParag, charPrimePattern);
                    }
                    else
                    {
                        SelectCharacterCollection(wordIQ.CharacterDictionary, dictionaryPerParag, charPrimePattern);
                    }
                }

                //break the outter statement into the value an the key
                List<CharacterIQ> listCharIqVals = null;
                if (dictionaryPerParag.ContainsKey(charPrimePattern) && dictionaryPerParag[charPrimePattern].Count > 0)
                {
                    //retrive listCharIqVals from dictionary
                    listCharIqVals = dictionaryPerParag[charPrimePattern];

                    wordsReceivingList = ApplyFilters(listCharIqVals, stringText, compareType);
                } 
            }

            return wordsReceivingList;
        }

        public static List<WordIQ> ApplyFilters(List<ParagraphIQ> paragraphsIQ, List<CharacterIQ> pattern, eCompareType compareWay, bool boolFirstWordsCharacterOnly)
        {
            // Uses normalized spacing and hyphens by default.
            return ApplyFilters(paragraphsIQ, pattern, compareWay, eCompareTypeSpacesHyphenes.Normalized,boolFirstWordsCharacterOnly);
        }

        public static List<WordIQ> ApplyFilters(List<ParagraphIQ> paragraphsIQ, List<CharacterIQ> pattern, eCompareType compareWay, eCompareTypeSpacesHyphenes compareTypeSpacesHyphenes, bool boolFirstWordsCharacterOnly)
        {
            List<WordIQ> listWordIQ = new List<WordIQ>();
            foreach (ParagraphIQ paragraphIQ in paragraphsIQ)
            {
                if (ProcessHelpers.Abort) { return new List<WordIQ>(); }

                listWordIQ.AddRange(ApplyFilters(paragraphIQ, pattern, compareWay, compareTypeSpacesHyphenes, boolFirstWordsCharacterOnly));
            }

            return listWordIQ;
        }

        /// <summary>
        /// The pattern's first character chooses the start points: a symbol through the symbol
        /// lookup by SymbolKey, any other character through the exact or normalized lookup.
        /// boolFirstWordsCharacterOnly keeps only starts at character index 0 of a word, so matches
        /// begin at word starts.
        /// </summary>
        private static List<WordIQ> ApplyFilters(ParagraphIQ paragraphIQ, List<CharacterIQ> pattern, eCompareType compareWay, eCompareTypeSpacesHyphenes compareTypeSpacesHyphenes, bool boolFirstWordsCharacterOnly)
        {
            if (ProcessHelpers.Abort)
            {
                return new List<WordIQ>();
            }

            List<WordIQ>  listWordIQ = new List<WordIQ>();
            if (pattern != null && pattern.Count > 0)
            {
                //initially paragraphIQ won't contain anything besides paragraph ends
                CharacterIQ charIQPrimePattern = pattern[0];

                List<CharacterIQ> listCharacters = null;

                if (charIQPrimePattern.Symbol)
                {
                    string symbolKey = charIQPrimePattern.SymbolKey;

                    if (paragraphIQ.CharacterSymbolDictionary.ContainsKey(symbolKey))
                    {
                        if (boolFirstWordsCharacterOnly)
                        {
                            listCharacters = paragraphIQ.CharacterSymbolDictionary[symbolKey].Where(x => x.Position.CharacterIndex == 0).ToList();
                        }
                        else
                        {
                            listCharacters = paragraphIQ.CharacterSymbolDictionary[symbolKey];
                        }
                    }
                }
                else
                {
                    char chartPrime = compareWay == eCompareType.Normalized ? char.ToLower(charIQPrimePattern.Character) : charIQPrimePattern.Character;

                    if (compareWay == eCompareType.Normalized)
                    {
                        if (paragraphIQ.CharacterNormalizedDictionary != null && paragraphIQ.CharacterNormalizedDictionary.ContainsKey(chartPrime))
                        {
                            if (boolFirstWordsCharacterOnly)
                            {
                                listCharacters = paragraphIQ.CharacterNormalizedDictionary[chartPrime].Where(x => x.Position.CharacterIndex == 0).ToList();
                            }
                            else
                            {
                                listCharacters = paragraphIQ.CharacterNormalizedDictionary[chartPrime];
                            }
                        }
                    }
                    else
                    {
                        if (paragraphIQ.CharacterDictionary != null && paragraphIQ.CharacterDictionary.ContainsKey(chartPrime))
                        {
                            if (boolFirstWordsCharacterOnly)
                            {
                                listCharacters = paragraphIQ.CharacterDictionary[chartPrime].Where(x => x.Position.CharacterIndex == 0).ToList();
                            }
                            else
                            {
                                listCharacters = paragraphIQ.CharacterDictionary[chartPrime];
                            }
                        }
                    }
                }

                if (listCharacters != null && listCharacters.Count > 0)
                {
                    listWordIQ.AddRange(ApplyFilters(listCharacters, pattern, compareWay, compareTypeSpacesHyphenes));
                }
            }

            return listWordIQ;
        }

        /// <summary>
        /// Matches a character pattern from each start, following NextCharacter, and adds the
        /// touched words of every full match. A start inside a field or TC word is skipped.
        /// </summary>
        private static List<WordIQ> ApplyFilters(List<CharacterIQ> listCharacters, List<CharacterIQ> listCharsFromText, eCompareType compareTypeText, eCompareTypeSpacesHyphenes compareTypeSpacesHyphenes)
        {
            if (ProcessHelpers.Abort)
            {
                return new List<WordIQ>();
            }

            List<WordIQ> receivingListWordIQ = new List<WordIQ>();
            if (listCharacters != null && listCharsFromText != null)
            {
                for (int intCharacterParagraphCounter = 0; intCharacterParagraphCounter < listCharacters.Count; intCharacterParagraphCounter++)
                {
                    if (ProcessHelpers.Abort)
                    {
                        return new List<WordIQ>();
                    }

                    CharacterIQ characterIQ = listCharacters[intCharacterParagraphCounter];

                    //don't process chars inside Fn or TC
                    if (characterIQ.Word.WordType != eWordType.FieldCode && characterIQ.Word.WordType != eWordType.TCCode)
                    {
                        CharacterIQ characterIQPrevious = null;
                        List<WordIQ> listWordIQTemp = new List<WordIQ>();

                        //determines wheter the term has been found
                        bool boolMatchFound = true;

                        for (int intCharsFromTextCounter = 0; intCharsFromTextCounter < listCharsFromText.Count; intCharsFromTextCounter++)
                        {
                            if (ProcessHelpers.Abort)
                            {
                                return new List<WordIQ>();
                            }

                            //if the sought string is longer than the paragraph is null
                            if (characterIQ == null)
                            {
                                boolMatchFound = false;
                                break;
                            }

                            // A symbol only matches a symbol, with the same symbol code, font and
                            // font effect; a plain character only matches a plain one.
                            if (listCharsFromText[intCharsFromTextCounter].Symbol == characterIQ.Symbol)
                            {
                                if (listCharsFromText[intCharsFromTextCounter].Symbol)
                                {
                                    if (listCharsFromText[intCharsFromTextCounter].SymbolCode == characterIQ.SymbolCode &&
                                        listCharsFromText[intCharsFromTextCounter].Font == characterIQ.Font &&
                                        listCharsFromText[intCharsFromTextCounter].FontEffect == characterIQ.FontEffect)
                                    {
                                        if (characterIQPrevious == null ||
                                            characterIQ.Position.SentenceIndex != characterIQPrevious.Position.SentenceIndex ||
                                            characterIQ.Position.WordIndex != characterIQPrevious.Position.WordIndex)
                                        {
                                            listWordIQTemp.Add(characterIQ.Word);
                                        }

                                        characterIQPrevious = characterIQ;
                                        characterIQ = characterIQ.NextCharacter;
                                    }
                                    else
                                    {
                                        boolMatchFound = false;
                                        break;
                                    }
                                }
                                else
                                {
                                    #region Get correct spacing and punctuation

                                    char characterTextLetter = listCharsFromText[intCharsFromTextCounter].Character;
                                    // With NotNormalized spacing, each side's CharacterRaw is
                                    // compared instead of Character wherever it is set, that is
                                    // not CHARACTER_NULL. Only QUOTE and QUOTE_H are treated as
                                    // equal in this matcher.
                                    if (compareTypeSpacesHyphenes == eCompareTypeSpacesHyphenes.NotNormalized)
                                    {
                                        if (listCharsFromText[intCharsFromTextCounter].CharacterRaw != CHARACTER_NULL)
                                        {
                                            characterTextLetter = listCharsFromText[intCharsFromTextCounter].CharacterRaw;
                                        }
                                    }

                                    if (compareTypeText == eCompareType.Normalized)
                                    {
                                        characterTextLetter = char.ToLower(characterTextLetter);
                                    }
                                    char characterDatabaseLetter = characterIQ.Character;

                                    if (compareTypeSpacesHyphenes == eCompareTypeSpacesHyphenes.NotNormalized)
                                    {
                                        if (characterIQ.CharacterRaw != CHARACTER_NULL)
                                        {
                                            characterDatabaseLetter = characterIQ.CharacterRaw;
                                        }
                                    }

                                    if (compareTypeText == eCompareType.Normalized)
                                    {
                                        characterDatabaseLetter = char.ToLower(characterDatabaseLetter);
                                    }

                                    #endregion

                                    if (characterTextLetter == characterDatabaseLetter || (characterTextLetter == QUOTE && characterDatabaseLetter == QUOTE_H) || (characterTextLetter == QUOTE_H && characterDatabaseLetter == QUOTE))
                                    {
                                        if (characterIQPrevious == null ||
                                            characterIQ.Position.SentenceIndex != characterIQPrevious.Position.SentenceIndex ||
                                            characterIQ.Position.WordIndex != characterIQPrevious.Position.WordIndex)
                                        {
                                            listWordIQTemp.Add(characterIQ.Word);
                                        }

                                        characterIQPrevious = characterIQ;
                                        characterIQ = characterIQ.NextCharacter;
                                    }
                                    else
                                    {
                                        boolMatchFound = false;
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                boolMatchFound = false;
                                break;
                            }
                        }

                        //if this was a successful iteration through the sought term as opposed to a no-match break
                        if (boolMatchFound)
                        {
                            //extract the words from this potential result
                            receivingListWordIQ.AddRange(listWordIQTemp);
                        }
                    }
                }
            }

            return receivingListWordIQ;
        }

        /// <summary>
        ///  Use this to select a collection of
        ///  characters
        /// </summary>
        /// <param name="characterDictionarySource"></param>
        /// <param name="characterDictionaryTarget"></param>
        /// <param name="charSought"></param>
        private static void SelectCharacterCollection(Dictionary<char, List<CharacterIQ>> characterDictionarySource, Dictionary<char, List<CharacterIQ>> characterDictionaryTarget, char charSought)
        {
            // Copies every list of the source lookup into the target, but only when the source has
            // entries for the sought character; target lists grow by appending, so many words
            // build one merged lookup.
            if (characterDictionarySource.ContainsKey(charSought) && characterDictionarySource[charSought].Count > 0)
            {
                foreach (KeyValuePair<char, List<CharacterIQ>> dictEnum in characterDictionarySource)
                {
                    if (ProcessHelpers.Abort)
                    {
                        return;
                    }

                    if (!characterDictionaryTarget.ContainsKey(dictEnum.Key))
                    {
                        characterDictionaryTarget.Add(dictEnum.Key, new List<CharacterIQ>());
                    }
                    characterDictionaryTarget[dictEnum.Key].AddRange(dictEnum.Value);
                }
            }
        }

        /// <summary>
        /// Matches many character patterns with shared prefixes. For each pattern the start points
        /// for its first character are gathered across the paragraphs and cached under that
        /// character's key; the recursive overload then extends them one character at a time,
        /// caching each longer prefix, and the full matches come back as character lists.
        /// </summary>
        public static IEnumerable<List<CharacterIQ>> ApplyFilters(Dictionary<string, List<List<CharacterIQ>>> partialResultsCache, List<ParagraphIQ> paragraphsIQ, List<List<CharacterIQ>> listOfListOfCharactersIQ, eCompareType compareWay, bool boolFirstWordsCharacterOnly)
        {
            if (ProcessHelpers.Abort)
            {
                return new List<List<CharacterIQ>>();
            }

            List<List<CharacterIQ>> partialResult = new List<List<CharacterIQ>>();
            foreach (List<CharacterIQ> characterIQs in listOfListOfCharactersIQ)
            {
                if (ProcessHelpers.Abort)
                {
                    return new List<List<CharacterIQ>>();
                }

                if (characterIQs != null && characterIQs.Count != 0)
                {
                    List<List<CharacterIQ>> nextListOfCharactersIQ = new List<List<CharacterIQ>>();
                    CharacterIQ charIQPrimePattern = characterIQs[0];
                    foreach (ParagraphIQ paragraphIQ in paragraphsIQ)
                    {
                        if (ProcessHelpers.Abort)
                        {
                            return new List<List<CharacterIQ>>();
                        }

                        List<List<CharacterIQ>> retListOfListCharList = new List<List<CharacterIQ>>();

                        //break the outter statement into the value an the key
                        List<CharacterIQ> listCharacters = null;

                        if (charIQPrimePattern.Symbol)
                        {
                            string symbolKey = charIQPrimePattern.SymbolKey;

                            if (paragraphIQ.CharacterSymbolDictionary.ContainsKey(symbolKey))
                            {
                                if (boolFirstWordsCharacterOnly)
                                {
                                    listCharacters = paragraphIQ.CharacterSymbolDictionary[symbolKey].Where(x => x.Position.CharacterIndex == 0).ToList();
                                }
                                else
                                {
                                    listCharacters = paragraphIQ.CharacterSymbolDictionary[symbolKey];
                                }
                            }
                        }
                        else
                        {
                            char chartPrime = compareWay == eCompareType.Normalized ? char.ToLower(charIQPrimePattern.Character) : charIQPrimePattern.Character;

                            if (compareWay == eCompareType.Normalized)
                            {
                                if (paragraphIQ.CharacterNormalizedDictionary != null && paragraphIQ.CharacterNormalizedDictionary.ContainsKey(chartPrime))
                                {
                                    if (boolFirstWordsCharacterOnly)
                                    {
                                        listCharacters = paragraphIQ.CharacterNormalizedDictionary[chartPrime].Where(x => x.Position.CharacterIndex == 0).ToList();
                                    }
                                    else
                                    {
                                        listCharacters = paragraphIQ.CharacterNormalizedDictionary[chartPrime];
                                    }
                                }
                            }
                            else
                            {
                                if (paragraphIQ.CharacterDictionary != null && paragraphIQ.CharacterDictionary.ContainsKey(chartPrime))
                                {
                                    if (boolFirstWordsCharacterOnly)
                                    {
                                        listCharacters = paragraphIQ.CharacterDictionary[chartPrime].Where(x => x.Position.CharacterIndex == 0).ToList();
                                    }
                                    else
                                    {
                                        listCharacters = paragraphIQ.CharacterDictionary[chartPrime];
                                    }
                                }
                            }
                        }


                        if (listCharacters != null)
                        {
                            foreach (CharacterIQ characterIQ in listCharacters)
                            {
                                retListOfListCharList.Add(new List<CharacterIQ>() { characterIQ });
                            }

                            nextListOfCharactersIQ.AddRange(retListOfListCharList);
                        }
                    }

                    StringBuilder stringBuilder = new StringBuilder();
                    // The cache key is the first pattern character as StringBuilder renders it;
                    // the recursive overload extends the key by appending the next pattern
                    // characters the same way.
                    stringBuilder.Append(characterIQs[0]);

                    // Patterns that share a first character share its entry, so a later one
                    // replaces it with the same characters.
                    partialResultsCache[stringBuilder.ToString()] = nextListOfCharactersIQ;
                    // The rest of the pattern, after the first character, is what the recursive
                    // overload still has to match.
                    CharacterIQ[] listCharactersSought = new CharacterIQ[characterIQs.Count - 1];
                    characterIQs.CopyTo(1, listCharactersSought, 0, listCharactersSought.Length);

                    partialResult.AddRange(ApplyFilters(partialResultsCache, stringBuilder, listCharactersSought.ToList(), compareWay));
                }
            }

            return partialResult;
        }

        /// <summary>
        /// Extends every cached partial match for stringPath by one character and caches the result
        /// under the longer path, unless that path is already cached. It recurses until no
        /// characters are left and returns the cached list for the full path. Example: for 'abc'
        /// the caller caches 'a', then 'ab' and 'abc' are built here and the 'abc' list is
        /// returned.
        /// </summary>
        private static IEnumerable<List<CharacterIQ>> ApplyFilters(IDictionary<string, List<List<CharacterIQ>>> cacheListListCharactersIQToSearchFrom, StringBuilder stringBuilderSearchPath, IList<CharacterIQ> listCharactersSought, eCompareType compareWay)
        {
            if (ProcessHelpers.Abort)
            {
                return new List<List<CharacterIQ>>();
            }

            string stringPath = stringBuilderSearchPath.ToString();
            List<List<CharacterIQ>> partialResult = new List<List<CharacterIQ>>();

            // The full path is reached: the cached list itself is returned, not a copy.
            if (listCharactersSought.Count == 0)
            {
                return cacheListListCharactersIQToSearchFrom[stringPath];
            }

            StringBuilder stringBuilderSearchPath2 = new StringBuilder();
            stringBuilderSearchPath2.Append(stringPath);
            stringBuilderSearchPath2.Append(listCharactersSought[0]);
            string stringPath2 = stringBuilderSearchPath2.ToString();

            // Earlier patterns with the same prefix have already built this path, so the extension
            // work is skipped and their cached matches are reused.
            if (cacheListListCharactersIQToSearchFrom.ContainsKey(stringPath2) == false)
            {
                List<List<CharacterIQ>> listOfCharactersIQDict = cacheListListCharactersIQToSearchFrom[stringPath];
                CharacterIQ characterIQPrime = listCharactersSought[0];
                foreach (List<CharacterIQ> listslistOfCharactersIQInDict in listOfCharactersIQDict)
                {
                    if (ProcessHelpers.Abort)
                    {
                        return new List<List<CharacterIQ>>();
                    }

                    // Each partial match ends on its last matched character; the character after
                    // it in the text is the candidate for the next pattern character.
                    CharacterIQ listCharacterIQLast = listslistOfCharactersIQInDict[listslistOfCharactersIQInDict.Count - 1];
                    CharacterIQ listCharacterIQCursor = listCharacterIQLast.NextCharacter;

                    // A match that ends on the last character of the text has no cursor.
                    if (listCharacterIQCursor != null && (listCharacterIQCursor.Word.WordType == eWordType.FieldCode || listCharacterIQCursor.Word.WordType == eWordType.TCCode))
                    {
                        continue;
                    }

                    // The candidate must be the same kind, symbol or plain, as the sought
                    // character; symbols compare code, font and effect, plain characters use the
                    // same equivalences as the text matcher.
                    if (listCharacterIQCursor != null && characterIQPrime.Symbol == listCharacterIQCursor.Symbol)
                    {
                        List<CharacterIQ> listOfCharactersIQToPopulateAppendAndExtract = new List<CharacterIQ>();

                        if (characterIQPrime.Symbol)
                        {
                            if (characterIQPrime.SymbolCode == listCharacterIQCursor.SymbolCode &&
                                characterIQPrime.Font == listCharacterIQCursor.Font &&
                                characterIQPrime.FontEffect == listCharacterIQCursor.FontEffect)
                            {
                                listOfCharactersIQToPopulateAppendAndExtract.AddRange(listslistOfCharactersIQInDict);
                                listOfCharactersIQToPopulateAppendAndExtract.Add(listCharacterIQCursor);

                                if (cacheListListCharactersIQToSearchFrom.ContainsKey(stringPath2) == false)
                                {
                                    cacheListListCharactersIQToSearchFrom.Add(stringPath2, new List<List<CharacterIQ>>());
                                }

                                cacheListListCharactersIQToSearchFrom[stringPath2].Add(listOfCharactersIQToPopulateAppendAndExtract);
                            }
                        }
                        else
                        {
                            char charCharactersSoughtAt = characterIQPrime.Character;
                            if (compareWay == eCompareType.Normalized)
                            {
                                charCharactersSoughtAt = char.ToLower(charCharactersSoughtAt);
                            }

                            char charCharactersSoughtAt2ndStep = listCharacterIQCursor.Character;
                            if (compareWay == eCompareType.Normalized)
                            {
                                charCharactersSoughtAt2ndStep = char.ToLower(charCharactersSoughtAt2ndStep);
                            }

                            if (charCharactersSoughtAt == charCharactersSoughtAt2ndStep ||
                                (charCharactersSoughtAt == SPACE && charCharactersSoughtAt2ndStep == SPACE_NONBREAKING) || (charCharactersSoughtAt == SPACE_NONBREAKING && charCharactersSoughtAt2ndStep == SPACE) ||
                                (charCharactersSoughtAt == HYPHEN && charCharactersSoughtAt2ndStep == HYPHEN_H) || (charCharactersSoughtAt == HYPHEN_H && charCharactersSoughtAt2ndStep == HYPHEN) ||
                                (charCharactersSoughtAt == QUOTE  && charCharactersSoughtAt2ndStep == QUOTE_H)  || (charCharactersSoughtAt == QUOTE_H && charCharactersSoughtAt2ndStep == QUOTE))
                            {
                                listOfCharactersIQToPopulateAppendAndExtract.AddRange(listslistOfCharactersIQInDict);
                                listOfCharactersIQToPopulateAppendAndExtract.Add(listCharacterIQCursor);

                                if (cacheListListCharactersIQToSearchFrom.ContainsKey(stringPath2) == false)
                                {
                                    cacheListListCharactersIQToSearchFrom.Add(stringPath2, new List<List<CharacterIQ>>());
                                }

                                cacheListListCharactersIQToSearchFrom[stringPath2].Add(listOfCharactersIQToPopulateAppendAndExtract);
                            }
                        }
                    }
                }
            }

            // When no partial match could be extended the longer path has no entry, and an empty
            // list comes back.
            if (cacheListListCharactersIQToSearchFrom.ContainsKey(stringPath2))
            {
                // The caller's builder is extended in place, so it holds the path reached so far
                // for the next level.
                stringBuilderSearchPath.Append(listCharactersSought[0]);
                CharacterIQ[] listCharactersSought2 = listCharactersSought.Skip(1).ToArray();
                partialResult.AddRange(ApplyFilters(cacheListListCharactersIQToSearchFrom, stringBuilderSearchPath, listCharactersSought2.ToList(), compareWay));
            }

            return partialResult;
        }
        #endregion

        #region Word, Character Comparisons

        /// <summary>
        /// Calls for reference based comparisons - if Description represents a more complex
        /// object than WordIQ, Integer or Text (string, tex, etc.) this needs to be multiplied 
        /// by the number of objects in the description.
        /// </summary>
        /// <returns></returns>
        public static Comparison<WordIQ> GetComparisonWordNamePosition()
        {
            return (CompareWordsNamePosition);
        }

        /// <summary>
        /// These getters return the private comparisons below as delegates for List.Sort and
        /// similar callers.
        /// </summary>
        public static Comparison<WordIQ> GetComparisonWordPosition()
        {
            return (CompareWordPosition);
        }

        public static Comparison<GroupWordsIQ> GetComparisonGroupTextPosition()
        {
            return (CompareGroupTextPosition);
        }

        public static Comparison<GroupWordsIQ> GetComparisonGroupWeightContent()
        {
            return (CompareGroupWeightContent);
        }

        public static Comparison<GroupWordsIQ> GetComparisonGroupTextLength()
        {
            return (CompareGroupTextLength);
        }

        public static Comparison<GroupWordsIQ> GetComparisonGroupDescriptionPosition()
        {
            return (CompareGroupDescriptionPosition);
        }

        public static Comparison<GroupWordsIQ> GetComparisonGroupPosition()
        {
            return (CompareGroupPosition);
        }

        /// <summary>
        /// Same comparison as GetComparisonGroupTextLength.
        /// </summary>
        public static Comparison<GroupWordsIQ> GetComparisonTermTextLength()
        {
            return (CompareGroupTextLength);
        }

        /// <summary>
        /// Compares two descriptions by the text length of their Definition groups, shortest first.
        /// </summary>
        public static Comparison<DescriptionIQ.DefinitionDescription> GetComparisonDefinitionDescriptionTermTextLength()
        {
            return (CompareGroupTextLength);
        }

        /// <summary>
        /// Sorts the longest string first.
        /// </summary>
        public static Comparison<string> GetComparisonTextLength()
        {
            return (CompareTextLength);
        }

        public static Comparison<DescriptionIQ> GetCompareTermText()
        {
            return (CompareTermText);
        }

        public static Comparison<DescriptionIQ> GetCompareTermName()
        {
            return (CompareTermName);
        }

        public static Comparison<DescriptionIQ> GetCompareTermDefinitionWeightReversed()
        {
            return (CompareTermDefinitionWeightReversed);
        }

        public static Comparison<ParagraphIQ> GetCompareParagraphsPosition()
        {
            return (CompareParagraphsPosition); 
        }

        public static Comparison<CharacterIQ> GetCompareCharacterPosition()
        {
            return (CompareCharacterPosition);
        }

        /// <summary>
        /// Orders paragraphs by where they appear. Two anchored paragraphs compare by their anchor
        /// characters, then by their own positions; when only one is anchored, its anchor's
        /// paragraph position stands in for it; with no anchors the positions compare directly. A
        /// missing Position compares as equal.
        /// </summary>
        private static int CompareParagraphsPosition(ParagraphIQ a, ParagraphIQ b)
        {
            int intReturn = 0;

            if (a.Position != null && b.Position != null)
            {
                if (a.Position.AnchorPosition != null && b.Position.AnchorPosition != null)
                {
                    intReturn = CompareCharPosition(a.Position.AnchorPosition, b.Position.AnchorPosition, a.FirstSentence.FirstWord.FirstCharacter, b.FirstSentence.FirstWord.FirstCharacter);

                    if (intReturn == 0)
                    {
                        intReturn = CompareParagraphsPosition(a.Position, b.Position);
                    }

                }
                else if (a.Position.AnchorPosition != null && b.Position.AnchorPosition == null)
                {
                    //Display after the anchor paragraph even if char index is 0 therefore we supply the anchor instead of b.position
                    intReturn = CompareParagraphsPosition(a.Position.AnchorPosition.WordPosition.SentencePosition.ParagraphPosition, b.Position);
                }
                else if (a.Position.AnchorPosition == null && b.Position.AnchorPosition != null)
                {
                    //Display after the anchor paragraph even if char index is 0 therefore we supply the anchor instead of a.position
                    intReturn = CompareParagraphsPosition(a.Position, b.Position.AnchorPosition.WordPosition.SentencePosition.ParagraphPosition);
                }
                else
                {
                    intReturn = CompareParagraphsPosition(a.Position, b.Position);
                }
            }


            return intReturn;
        }

        /// <summary>
        /// Orders by the StoryType enum value.
        /// </summary>
        private static int CompareStoryPosition(PositionStory a, PositionStory b)
        {
            int intReturn = 0;
            if (a.StoryType < b.StoryType)
            {
                intReturn = -1;
            }
            else if (a.StoryType > b.StoryType)
            {
                intReturn = 1;
            }
            else if (a.StoryType == b.StoryType)
            {
                intReturn = 0;
            }

            return intReturn;
        }

        /// <summary>
        /// Relies on the &lt; and &gt; operators of PositionParagraph.
        /// </summary>
        private static int CompareParagraphsPosition(PositionParagraph a, PositionParagraph b)
        {
            if (a < b)
            {
                return -1;
            }

            if (a > b)
            {
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// Paragraphs of the same story compare by position. Across stories the anchors decide: two
        /// anchors against each other, or one anchor against the other paragraph's first character.
        /// With no anchor across stories the result is 0.
        /// </summary>
        private static int CompareParagraphsPosition(PositionParagraph a, PositionParagraph b, CharacterIQ aFirstChar, CharacterIQ bFirstChar)
        {
            int intReturn;

            if (a.StoryType == b.StoryType)
            {
                if (a < b)
                {
                    intReturn = -1;
                }
                else if (a > b)
                {
                    intReturn = 1;
                }
                else
                {
                    intReturn = 0;
                }
            }
            else if (a.AnchorPosition != null && b.AnchorPosition != null)
            {
                //this routine is if both paragraphs are anchored
                intReturn = CompareCharPosition(a.AnchorPosition, b.AnchorPosition, aFirstChar, bFirstChar);
            }
            else if (a.AnchorPosition != null && b.AnchorPosition == null)
            {
                //this routine is if only one paragraph is anchored
                intReturn = CompareCharPosition(a.AnchorPosition, bFirstChar.Position, aFirstChar, bFirstChar);
            }
            else if (a.AnchorPosition == null && b.AnchorPosition != null)
            {
                //this routine is if only one paragraph is anchored
                intReturn = CompareCharPosition(aFirstChar.Position, b.AnchorPosition, aFirstChar, bFirstChar);
            }
            else
            {
                intReturn = 0;
            }
            return intReturn;
        }

        /// <summary>
        /// Paragraph order first, then sentence index; the word and character comparisons below
        /// build on this the same way.
        /// </summary>
        private static int CompareSentencePosition(PositionSentence a, PositionSentence b, CharacterIQ aFirstChar, CharacterIQ bFirstChar)
        {
            int intReturn = CompareParagraphsPosition(a.ParagraphPosition, b.ParagraphPosition, aFirstChar, bFirstChar);
            if (intReturn == 0)
            {
                if (a.SentenceIndex < b.SentenceIndex)
                {
                    intReturn = -1;
                }
                else if (a.SentenceIndex > b.SentenceIndex)
                {
                    intReturn = 1;
                }
                else
                {
                    intReturn = 0;
                }
            }
            return intReturn;
        }

        private static int CompareWordPosition(PositionWord a, PositionWord b, CharacterIQ aFirstChar, CharacterIQ bFirstChar)
        {
            int intReturn = CompareSentencePosition(a.SentencePosition, b.SentencePosition, aFirstChar, bFirstChar);
            if (intReturn == 0)
            {
                if (a.WordIndex < b.WordIndex)
                {
                    intReturn = -1;
                }
                else if (a.WordIndex > b.WordIndex)
                {
                    intReturn = 1;
                }
                else
                {
                    intReturn = 0;
                }
            }

            return intReturn;
        }

        /// <summary>
        /// Case-insensitive text first, then document position.
        /// </summary>
        private static int CompareWordsNamePosition(WordIQ a, WordIQ b)
        {
            int intReturn = a.Text.ToLower().CompareTo(b.Text.ToLower());
            if (intReturn == 0)
            {
                intReturn = CompareWordPosition(a.Position, b.Position, a.FirstCharacter, b.FirstCharacter);
            }

            return intReturn;
        }

        /// <summary>
        /// A word without a Position sorts before one that has it.
        /// </summary>
        private static int CompareWordPosition(WordIQ a, WordIQ b)
        {
            if (a.Position == null && b.Position == null)
            {
                return 0;
            }

            if (a.Position == null)
            {
                return -1;
            }

            if (b.Position == null)
            {
                return 1;
            }

            return CompareWordPosition(a.Position, b.Position, a.FirstCharacter, b.FirstCharacter);
        }

        private static int CompareCharPosition(PositionCharacter a, PositionCharacter b, CharacterIQ aFirstChar, CharacterIQ bFirstChar)
        {
            int intReturn = CompareWordPosition(a.WordPosition, b.WordPosition, aFirstChar, bFirstChar);
            if (intReturn == 0)
            {
                if (a.CharacterIndex < b.CharacterIndex)
                {
                    intReturn = -1;
                }
                else if (a.CharacterIndex > b.CharacterIndex)
                {
                    intReturn = 1;
                }
                else
                {
                    intReturn = 0;
                }
            }
            return intReturn;
        }

        /// <summary>
        /// Uses each character's word position, then its index within the word.
        /// </summary>
        private static int CompareCharacterPosition(CharacterIQ a, CharacterIQ b)
        {
            int intReturn = CompareWordPosition(a.Word.Position, b.Word.Position, a, b);
            if (intReturn == 0)
            {
                if (a.Position.CharacterIndex < b.Position.CharacterIndex)
                {
                    intReturn = -1;
                }
                else if (a.Position.CharacterIndex > b.Position.CharacterIndex)
                {
                    intReturn = 1;
                }
                else
                {
                    intReturn = 0;
                }
            }

            return intReturn;
        }

        /// <summary>
        /// Case-insensitive group text, then group position.
        /// </summary>
        public static int CompareGroupTextPosition(GroupWordsIQ a, GroupWordsIQ b)
        {
            int intReturn = a.Text.ToLower().CompareTo(b.Text.ToLower());
            if (intReturn == 0)
            {
                intReturn = CompareGroupPosition(a, b);
            }

            return intReturn;
        }

        /// <summary>
        /// Case-sensitive group text, then group position.
        /// </summary>
        public static int CompareGroupTextPositionCaseSensitive(GroupWordsIQ a, GroupWordsIQ b)
        {
            int intReturn = a.Text.CompareTo(b.Text);
            if (intReturn == 0)
            {
                intReturn = CompareGroupPosition(a, b);
            }

            return intReturn;
        }

        private static int CompareGroupTextLength(DescriptionIQ.DefinitionDescription a, DescriptionIQ.DefinitionDescription b)
        {
            return CompareGroupTextLength(a.Definition, b.Definition);
        }

        private static int CompareGroupTextLength(GroupWordsIQ a, GroupWordsIQ b)
        {
            return a.Text.Length.CompareTo(b.Text.Length);
        }

        private static int CompareGroupWeightContent(GroupWordsIQ a, GroupWordsIQ b)
        {
            return a.WeightContent.CompareTo(b.WeightContent);
        }

        /// <summary>
        /// Compares lowercased TextAll ordinally, then group position.
        /// </summary>
        private static int CompareGroupDescriptionPosition(GroupWordsIQ a, GroupWordsIQ b)
        {
            int intReturn = String.Compare(a.TextAll.ToLower(), b.TextAll.ToLower(), StringComparison.Ordinal);
            if (intReturn == 0)
            {
                intReturn = CompareGroupPosition(a, b);
            }
            return intReturn;
        }

        /// <summary>
        /// Orders by the first word's position, then by StartingCharIndexToSelect; a group with
        /// null or no words sorts before one that has words.
        /// </summary>
        private static int CompareGroupPosition(GroupWordsIQ a, GroupWordsIQ b)
        {
            int intReturn = 0;

            if (a.Words != null && b.Words != null)
            {
                if (a.Words.Count != 0 && b.Words.Count != 0)
                {
                    intReturn = CompareWordPosition(a.Words[0], b.Words[0]);
                    if (intReturn == 0)
                    {
                        if (a.StartingCharIndexToSelect == b.StartingCharIndexToSelect)
                        {
                            return 0;
                        }
                        
                        if (a.StartingCharIndexToSelect < b.StartingCharIndexToSelect)
                        {
                            return -1;
                        }

                        if (a.StartingCharIndexToSelect > b.StartingCharIndexToSelect)
                        {
                            return 1;
                        }
                    }
                }
                else if (a.Words.Count == 0 && b.Words.Count == 0)
                {
                    intReturn = 0;
                }
                else if (a.Words.Count == 0)
                {
                    intReturn = -1;
                }
                else if (b.Words.Count == 0)
                {
                    intReturn = 1;
                }

            }
            else if (a.Words == null && b.Words == null)
            {
                intReturn = 0;
            }
            else if (a.Words == null)
            {
                intReturn = -1;
            }
            else if (b.Words == null)
            {
                intReturn = 1;
            }

            return intReturn;
        }
        
        /// <summary>
        /// The result is negated, so longer strings sort first: 'abc' against 'ab' gives -1.
        /// </summary>
        private static int CompareTextLength(string a, string b)
        {
            int intReturn = a.Length.CompareTo(b.Length);
            return intReturn * -1;
        }

        /// <summary>
        /// Compares the joined prefix, body and suffix with the culture-sensitive string.CompareTo,
        /// then falls back to Name.
        /// </summary>
        private static int CompareTermText(DescriptionIQ a, DescriptionIQ b)
        {
            string aWhole = a.PatternPrefix + a.PatternBody + a.PatternSuffix;
            string bWhole = b.PatternPrefix + b.PatternBody + b.PatternSuffix;
            int intReturn = aWhole.CompareTo(bWhole);
            if (intReturn == 0)
            {
                intReturn = CompareTermName(a, b);
            }
            return intReturn;
        }

        private static int CompareTermName(DescriptionIQ a, DescriptionIQ b)
        {
            int intReturn = a.Name.CompareTo(b.Name);
            return intReturn;
        }

        /// <summary>
        /// Higher DefinitionWeight sorts first.
        /// </summary>
        private static int CompareTermDefinitionWeightReversed(DescriptionIQ a, DescriptionIQ b)
        {
            if (a.DefinitionWeight > b.DefinitionWeight)
            {
                return -1;
            }
            if (a.DefinitionWeight < b.DefinitionWeight)
            {
                return 1;
            }

            return 0;
        }
        #endregion

        #region Utils
        public static List<GroupWordsIQ> GetGroupWords(List<WordIQ> words, Dispatcher dispatcher)
        {
            return GetGroupWords(words, false, dispatcher);
        }

        /// <summary>
        /// Sorts the input list in place by position and walks it once. Words the Hashtable already
        /// holds and words with no Position are skipped; each other word joins the current group
        /// when WordIQ.ContinuousWords says it follows the group's last word, and starts a new
        /// group otherwise.
        /// </summary>
        public static List<GroupWordsIQ> GetGroupWords(List<WordIQ> words, bool boolExplodePunctuation, Dispatcher dispatcher)
        {
            List<GroupWordsIQ> groups = new List<GroupWordsIQ>();

            Hashtable hashtable = new Hashtable(words.Count);
            words.Sort(GetComparisonWordPosition());
            GroupWordsIQ groupWordsIQ = null;

            for (int intCounter = 0; intCounter < words.Count; intCounter++)
            {
                if (!hashtable.ContainsKey(words[intCounter]))
                {
                    hashtable.Add(words[intCounter], true);
                    if (words[intCounter].Position != null)
                    {
                        if (groupWordsIQ == null)
                        {
                            groupWordsIQ = new GroupWordsIQ(words[intCounter], eGroupWordsIQType.Other, dispatcher);
                            groups.Add(groupWordsIQ);
                        }
                        else if (words[intCounter].Position != null)
                        {
                            WordIQ wordFirst = words[intCounter];
                            int intWordIndexLast = groupWordsIQ.Words.Count - 1;
                            // boolExplodePunctuation is passed through to decide continuity;
                            // groups follow the sorted order, so each group is a run of document
                            // positions.
                            if (WordIQ.ContinuousWords(groupWordsIQ.Words[intWordIndexLast], wordFirst, boolExplodePunctuation))
                            {
                                groupWordsIQ.AddWord(words[intCounter], eGroupWordsIQType.Other);
                            }
                            else
                            {
                                groupWordsIQ = new GroupWordsIQ(wordFirst, eGroupWordsIQType.Other, dispatcher);
                                groups.Add(groupWordsIQ);
                            }
                        }
                    }
                }
            }

            hashtable.Clear();

            return groups;
        }

        /// <summary>
        /// Flattens groups back into one word list, in group order.
        /// </summary>
        public static List<WordIQ> GetGroupWords(List<GroupWordsIQ> groups)
        {
            List<WordIQ> listWordIQ = new List<WordIQ>();
            for (int intCounter = 0; intCounter < groups.Count; intCounter++)
            {
                listWordIQ.AddRange(groups[intCounter].Words);
            }

            return listWordIQ;
        }

        /// <summary>
        /// Turns each character match into the list of words it touches.
        /// </summary>
        public static List<List<WordIQ>> GetWords(List<List<CharacterIQ>> listsToConvert)
        {
            List<List<WordIQ>> listWordIQToPopulate = new List<List<WordIQ>>();
            foreach (List<CharacterIQ> characterIQs in listsToConvert)
            {
                listWordIQToPopulate.Add(GetWords(characterIQs));
            }

            return listWordIQToPopulate;
        }

        /// <summary>
        /// the makes partial results into full
        /// </summary>
        /// <param name="listToConvert"></param>
        /// <returns></returns>
        private static List<WordIQ> GetWords(IEnumerable<CharacterIQ> listToConvert)
        {
            // Adds a character's word whenever the sentence or word index changes from the
            // previous character, so consecutive characters of one word add it once.
            List<WordIQ> wordsIQ = new List<WordIQ>();
            CharacterIQ characterIQPrevious = null;

            foreach (CharacterIQ characterIQ in listToConvert)
            {
                if (characterIQPrevious == null ||
                    characterIQ.Position.SentenceIndex != characterIQPrevious.Position.SentenceIndex ||
                    characterIQ.Position.WordIndex != characterIQPrevious.Position.WordIndex)
                {
                    wordsIQ.Add(characterIQ.Word);
                }

                characterIQPrevious = characterIQ;
            }

            return wordsIQ;
        }

        #endregion

        #region Complex Modifiers

        /// <summary>
        /// The setter replaces the whole map; InsertTextIQ, DeleteParagraph and DeleteAnchoredData
        /// use whatever map is current.
        /// </summary>
        public Dictionary<string, ParagraphIQ> DictionaryParagraphId
        {
            get { return this._dictionaryParagraphId; }
            set { this._dictionaryParagraphId = value; }
        }

        /// <summary>
        /// Multicast delegate of every live paragraph's Position.ParagraphIndexMove:
        /// InsertParagraph subscribes each new paragraph and DeleteParagraph unsubscribes it.
        /// MoveParagraphIndex calls them all with story, start index and delta, and each position
        /// decides whether it moves.
        /// </summary>
        private PositionMoveIndexParagraph _paragraphIndexMove = null;

        public void MoveParagraphIndex(StoryType storyType, int intStart, int intDelta)
        {
            if (this._paragraphIndexMove != null)
            {
                this._paragraphIndexMove(storyType, intStart, intDelta);
            }
        }

        /// <summary>
        /// Forwards to the paragraph only when the story exists and the index is inside it;
        /// otherwise nothing happens.
        /// </summary>
        public void MoveSentences(StoryType storyType, int intParagraphIndex, int intStart, int intDelta)
        {
            if (this.StoriesParagraphs.ContainsKey(storyType) && this.StoriesParagraphs[storyType].Count - 1 >= intParagraphIndex)
            {
                this.StoriesParagraphs[storyType][intParagraphIndex].MoveSentences(storyType, intStart, intDelta);
            }
        }

        public void MoveWords(StoryType storyType, int intParagraphIndex, int intSentenceIndex, int intStart, int intDelta)
        {
            if (this.StoriesParagraphs.ContainsKey(storyType) && this.StoriesParagraphs[storyType].Count - 1 >= intParagraphIndex)
            {
                this.StoriesParagraphs[storyType][intParagraphIndex].MoveWords(intSentenceIndex, intStart, intDelta);
            }
        }

        /// <summary>
        /// Source of generated paragraph ids, turned into text; it only ever goes up.
        /// </summary>
        private int _intParagraphId = 0;

        /// <summary>
        /// Inserts with the next generated id, '0', '1' and so on, then advances the counter.
        /// </summary>
        public ParagraphIQ InsertParagraph(StoryType storyType, int intParagraphIndex)
        {
            ParagraphIQ paragraphIQ = this.InsertParagraph(storyType, intParagraphIndex, this._intParagraphId.ToString());
            this._intParagraphId++;

            return paragraphIQ;
        }

        /// <summary>
        /// Adds the story on first use. When inserting inside the list, it cuts the links at the
        /// insert point and shifts every paragraph from that index up by one before inserting.
        /// Example: inserting at 2 into five paragraphs moves 2 to 4 up to 3 to 5 and puts the new
        /// one at 2.
        /// </summary>
        public ParagraphIQ InsertParagraph(StoryType storyType, int intParagraphIndex, string stringParagraphId)
        {
            if (!this.StoriesParagraphs.ContainsKey(storyType))
            {
                this.StoriesParagraphs.Add(storyType, new List<ParagraphIQ>(1000));
            }

            //Increase the Capacity
            if (this.StoriesParagraphs[storyType].Capacity == this.StoriesParagraphs[storyType].Count)
            {
                this.StoriesParagraphs[storyType].Capacity += 50;
            }

            if (intParagraphIndex <= this.StoriesParagraphs[storyType].Count - 1)
            {
                // The paragraphs on either side drop their links to each other, as in MoveParagraph.
                if (intParagraphIndex > 0)
                {
                    LinkParagraphs(this.StoriesParagraphs[storyType][intParagraphIndex - 1], this.StoriesParagraphs[storyType][intParagraphIndex]);
                }
                this.MoveParagraphIndex(storyType, intParagraphIndex, 1);
            }

            this.StoriesParagraphs[storyType].Insert(intParagraphIndex, new ParagraphIQ(this, new PositionStory(storyType), intParagraphIndex));
            this.StoriesParagraphs[storyType][intParagraphIndex].Position.Id = stringParagraphId;
            // The new paragraph subscribes only after the shift above, so it is not shifted
            // itself. The first paragraph creates the delegate; later ones are added to it.
            if (this._paragraphIndexMove == null)
            {
                this._paragraphIndexMove = new PositionMoveIndexParagraph(this.StoriesParagraphs[storyType][intParagraphIndex].Position.ParagraphIndexMove);
            }
            else
            {
                this._paragraphIndexMove += this.StoriesParagraphs[storyType][intParagraphIndex].Position.ParagraphIndexMove;
            }

            return this.StoriesParagraphs[storyType][intParagraphIndex];
        }

        public SentenceIQ InsertSentence(StoryType storyType, int intParagraphIndex, short intSenetenceIndex)
        {
            //CONSIDER to prev. incr. data object capacity more even than 1
            if (this.StoriesParagraphs[storyType][intParagraphIndex].Sentences.Capacity == this.StoriesParagraphs[storyType][intParagraphIndex].Sentences.Count)
            {
                this.StoriesParagraphs[storyType][intParagraphIndex].Sentences.Capacity += 1;
            }

            // ParagraphIQ.InsertSentence moves the sentences at or after the new index up by one,
            // so their indexes stay equal to their list positions.
            return this.StoriesParagraphs[storyType][intParagraphIndex].InsertSentence(storyType, intSenetenceIndex);
        }

        /// <summary>
        /// Delegates to the paragraph; positionFromTheBeginningOfParagraph is the kept-character
        /// offset that InsertTextIQ passes in.
        /// </summary>
        public WordIQ InsertWord(WordIQ wordPrevious, StoryType storyType, int intParagraphIndex, int intSentenceIndex, int intWordIndex, int positionFromTheBeginningOfParagraph)
        {
            if (this.StoriesParagraphs[storyType][intParagraphIndex].Sentences[intSentenceIndex].Words.Capacity == this.StoriesParagraphs[storyType][intParagraphIndex].Sentences[intSentenceIndex].Words.Count)
            {
                this.StoriesParagraphs[storyType][intParagraphIndex].Sentences[intSentenceIndex].Words.Capacity += 1;
            }

            return this.StoriesParagraphs[storyType][intParagraphIndex].InsertWord(intSentenceIndex, intWordIndex, positionFromTheBeginningOfParagraph);
        }

        public CharacterIQ InsertCharacter(StoryType storyType, int intParagraphIndex, int intSentenceIndex, int intWordIndex, int intCharacterIndex, char character, string stringSymbolCodeHex, string font, string fontColor, string fontHighlight, eFontEffect fontEffect, eFontStyle fontStyle, eFontUnderlineStyle fontUnderlineStyle, eTrackChanges trackChanges, eFieldCode fieldCode)
        {
            if (this.StoriesParagraphs[storyType][intParagraphIndex].Sentences[intSentenceIndex].Words[intWordIndex].CharactersList.Capacity == this.StoriesParagraphs[storyType][intParagraphIndex].Sentences[intSentenceIndex].Words[intWordIndex].CharactersList.Count)
            {
                this.StoriesParagraphs[storyType][intParagraphIndex].Sentences[intSentenceIndex].Words[intWordIndex].CharactersList.Capacity += 1;
            }

            return this.StoriesParagraphs[storyType][intParagraphIndex].InsertCharacter(intSentenceIndex, intWordIndex, intCharacterIndex, character, stringSymbolCodeHex, font, fontColor, fontHighlight, fontEffect, fontStyle, fontUnderlineStyle, trackChanges, fieldCode);
        }

        /// <summary>
        /// Deletes a paragraph and everything that hangs off it. An index past the story's end, or
        /// an unknown story, does nothing.
        /// </summary>
        public void DeleteParagraph(StoryType storyType, int intParagraphIndex)
        {
            if (this.StoriesParagraphs.ContainsKey(storyType) && this.StoriesParagraphs[storyType].Count > intParagraphIndex)
            {
                ParagraphIQ paragraphIQ = this.StoriesParagraphs[storyType][intParagraphIndex];
                // Paragraphs anchored to this one are deleted first, through DeleteParagraph, so
                // their own anchored paragraphs go with them.
                this.DeleteAnchoredData(paragraphIQ);

                this.RemoveParagraphMetadata(paragraphIQ);

                // The paragraph is unsubscribed before the shift below, so it takes no part in it.
                if (this._paragraphIndexMove != null)
                {
                    this._paragraphIndexMove -= this.StoriesParagraphs[storyType][intParagraphIndex].Position.ParagraphIndexMove;
                }

                paragraphIQ.DeleteSentences();

                if (paragraphIQ.Position != null)
                {
                    this._dictionaryParagraphId.Remove(paragraphIQ.Position.Id);
                }

                paragraphIQ.Dispose();
                paragraphIQ = null;

                List<ParagraphIQ> paragraphsIQ;

                if (this.StoriesParagraphs.TryGetValue(storyType, out paragraphsIQ))
                {
                    paragraphsIQ.RemoveAt(intParagraphIndex);

                    // Only paragraphs after the removed one shift down; removing the last
                    // paragraph shifts nothing.
                    if (intParagraphIndex < paragraphsIQ.Count)
                    {
                        this.MoveParagraphIndex(storyType, intParagraphIndex, -1);
                    }

                    // The paragraphs on either side drop their links into the deleted one, as in
                    // MoveParagraph.
                    if (paragraphsIQ.Count > 0)
                    {
                        LinkParagraphs(intParagraphIndex > 0 ? paragraphsIQ[intParagraphIndex - 1] : null, intParagraphIndex < paragraphsIQ.Count ? paragraphsIQ[intParagraphIndex] : null);
                    }
                }
            }
        }

        /// <summary>
        /// Deletes each paragraph whose id is listed as anchored to this one; ids no longer in the
        /// map are skipped, and the list is emptied afterwards.
        /// </summary>
        private void DeleteAnchoredData(ParagraphIQ paragraph)
        {
            //break the anchor reference to the paragraph
            if (paragraph.AnchoredParagraphsIds != null)
            {
                for (int intCounter = 0; intCounter < paragraph.AnchoredParagraphsIds.Count; intCounter++)
                {
                    string stringId = paragraph.AnchoredParagraphsIds[intCounter];
                    if (paragraph.Document.DictionaryParagraphId.ContainsKey(stringId))
                    {
                        ParagraphIQ paragraphAnchored = paragraph.Document.DictionaryParagraphId[stringId];
                        this.DeleteParagraph(paragraphAnchored.Position.StoryType, paragraphAnchored.Position.ParagraphIndex);
                    }
                }

                paragraph.AnchoredParagraphsIds.Clear();
            }
        }

        /// <summary>
        /// Empties the paragraph but keeps the object, its position and its id. Clearing
        /// IndentInitialiazed lets CalculateParagraphIndent work the indent out again on the next
        /// fill.
        /// </summary>
        public void DeleteText(ParagraphIQ paragraph)
        {
            this.RemoveParagraphMetadata(paragraph);

            paragraph.DeleteSentences();
            paragraph.NumberingPattern = false;
            paragraph.IndentInitialiazed = false;
            paragraph.TableCell = null;
        }

        /// <summary>
        /// Rewrites one paragraph in place: anchored paragraphs and the text are removed,
        /// InsertTextIQ refills the same object from the TextIQ while recording host characters in
        /// the anchor trap, links to the neighbours are cut, and any anchored paragraphs are
        /// rebuilt at the end.
        /// </summary>
        public List<ParagraphIQ> ChangeParagraphTextIQ(ParagraphIQ paragraph, TextIQ textIQ, Dispatcher dispatcher)
        {
            Dictionary<int, CharacterIQ> dictionaryAnchorTrap = new Dictionary<int, CharacterIQ>();
            List<string> listAnchoredParagraphIDs = paragraph.AnchoredParagraphsIds;
            this.DeleteAnchoredData(paragraph);
            this.DeleteText(paragraph);
            List<ParagraphIQ> listParagraphsIQ = this.InsertTextIQ(paragraph, textIQ, listAnchoredParagraphIDs, dictionaryAnchorTrap, dispatcher);
            // The paragraphs on either side drop their links to the old text, as in MoveParagraph.
            LinkParagraphs(paragraph.PreviousParagraph, paragraph);
            LinkParagraphs(paragraph, paragraph.NextParagraph);

            // Anchored paragraphs are rebuilt after the host text, because they need the host
            // characters recorded in the anchor trap. One insert from the first anchored paragraph
            // inserts only the paragraphs in the trap, so it rebuilds each of them once and gives
            // their ids back in order.
            if (dictionaryAnchorTrap.Count > 0)
            {
                textIQ.SetParagraphIndex(dictionaryAnchorTrap.Keys.Min());
                listParagraphsIQ.AddRange(this.InsertTextIQ(null, textIQ, listAnchoredParagraphIDs, dictionaryAnchorTrap, dispatcher));
            }

            return listParagraphsIQ;
        }

        /// <summary>
        /// Looks both indexes up in the story; an index at or past the end gives null, and a null
        /// target appends the paragraph at the end. When only the target exists it is returned
        /// unmoved.
        /// </summary>
        public ParagraphIQ MoveParagraph(StoryType storyType, int intIndex, int intNewIndex)
        {
            ParagraphIQ paragraph = null;
            if (intIndex < this.StoriesParagraphs[storyType].Count)
            {
                paragraph = this.StoriesParagraphs[storyType][intIndex];
            }

            ParagraphIQ paragraphTarget = null;
            if (intNewIndex < this.StoriesParagraphs[storyType].Count)
            {
                paragraphTarget = this.StoriesParagraphs[storyType][intNewIndex];
            }

            if (paragraph == null && paragraphTarget != null)
            {
                return paragraphTarget;
            }

            return this.MoveParagraph(paragraph, paragraphTarget);
        }

        /// <summary>
        /// Removes the paragraph, cuts the links around the gap and shifts later paragraphs down,
        /// then inserts it before the target, shifting from the target's index up, or appends it
        /// when there is no target.
        /// </summary>
        public ParagraphIQ MoveParagraph(ParagraphIQ paragraph, ParagraphIQ paragraphTarget)
        {
            ParagraphIQ paragraphIQPre = paragraph.PreviousParagraph;
            ParagraphIQ paragraphIQPost = paragraph.NextParagraph;

            StoryType storyType = paragraph.Position.StoryType;

            //prep for move
            this.StoriesParagraphs[storyType].Remove(paragraph);
            LinkParagraphs(paragraphIQPre, paragraphIQPost);
            // The moved paragraph is still subscribed, but its own index is set directly
            // afterwards, whatever the shifts did to it.
            this.MoveParagraphIndex(storyType, paragraph.Position.ParagraphIndex, -1);

            if (paragraphTarget == null)
            {
                this.StoriesParagraphs[storyType].Add(paragraph);
                paragraph.Position.ParagraphIndex = this.StoriesParagraphs[storyType].Count - 1;
            }
            else
            {
                StoryType storyTypeTarget = paragraphTarget.Position.StoryType;
                int intParagraphIndexTarget = paragraphTarget.Position.ParagraphIndex;
                this.MoveParagraphIndex(storyTypeTarget, paragraphTarget.Position.ParagraphIndex, 1);
                this.StoriesParagraphs[storyTypeTarget].Insert(intParagraphIndexTarget, paragraph);
                paragraph.Position.ParagraphIndex = intParagraphIndexTarget;
            }

            LinkParagraphs(paragraph.PreviousParagraph, paragraph);
            LinkParagraphs(paragraph, paragraph.NextParagraph);

            return paragraph;
        }

        /// <summary>
        /// Only clears links: on each given paragraph it sets the first word's PreviousWord, the
        /// last word's NextWord and the last character's NextCharacter to null, so word and
        /// character walks stop at paragraph edges. Passing two nulls throws.
        /// </summary>
        public static void LinkParagraphs(ParagraphIQ paragraph1, ParagraphIQ paragraph2)
        {
            if (paragraph1 == null && paragraph2 == null)
            {
                throw new Exception("LinkParagraphs, both parameters are null value");
            }

            if (paragraph1 != null)
            {
                paragraph1.FirstSentence.FirstWord.PreviousWord = null;
                paragraph1.LastSentence.LastWord.NextWord = null;
                paragraph1.LastSentence.LastWord.LastCharacter.NextCharacter = null;
            }

            if (paragraph2 != null)
            {
                paragraph2.FirstSentence.FirstWord.PreviousWord = null;
                paragraph2.LastSentence.LastWord.NextWord = null;
                paragraph2.LastSentence.LastWord.LastCharacter.NextCharacter = null;
            }
        }
        #endregion

        #region Slide

        /// <summary>
        /// Slide to the nth N-word and append all N-words pass the baseWordIndex to the listWordIQ's list
        /// </summary>
        /// <param name="wordIQBase"></param>
        /// <param name="listWordIQToTarget"></param>
        /// <param name="intOccuranceLimit"></param>
        /// <param name="boolForward"></param>
        /// <returns></returns>
        public static WordIQ SlideToNumber(WordIQ wordIQBase, List<WordIQ> listWordIQToTarget, int intOccuranceLimit, bool boolForward)
        {
            // Walks NextWord or PreviousWord from the base, leaving the base out, and adds each
            // word visited until intOccuranceLimit numeric content words have been seen. Returns
            // the word where it stopped, or null when the links run out. Words are appended in
            // both directions, so a backward walk lists the nearest word first; a limit of 0 or
            // less stops after one word.
            WordIQ wordIQIterator = null;

            //set the first word
            if (boolForward)
            {
                wordIQIterator = wordIQBase.NextWord;
            }
            else
            {
                wordIQIterator = wordIQBase.PreviousWord;
            }

            //loop
            int intCounter = 0;
            while (wordIQIterator != null)
            {
                //insert the word; remember to clear the word cross ref data;
                if (boolForward)
                {
                    listWordIQToTarget.Add(wordIQIterator);
                }
                else
                {
                    listWordIQToTarget.Add(wordIQIterator);
                }

                //see if we are done with this slide
                if (wordIQIterator.WordType == eWordType.Content && wordIQIterator.Numeric)
                {
                    intCounter++;
                }
                if (intCounter >= intOccuranceLimit)
                {
                    break;
                }

                //step forward
                if (boolForward)
                {
                    wordIQIterator = wordIQIterator.NextWord;
                }
                else
                {
                    wordIQIterator = wordIQIterator.PreviousWord;
                }
            }

            return wordIQIterator;
        }

        /// <summary>
        /// Slide to the nth N-word and append all N-words pass the baseWordIndex to the listWordIQ's list
        /// </summary>
        /// <param name="wordIQBase"></param>
        /// <param name="listWordIQToTarget"></param>
        /// <param name="intOccuranceLimit"></param>
        /// <param name="boolForward"></param>
        /// <returns></returns>
        public static WordIQ SlideToNumberSameParagraph(WordIQ wordIQBase, List<WordIQ> listWordIQToTarget, int intOccuranceLimit, bool boolForward)
        {
            // Same walk as SlideToNumber over the NextParagraphWord and PreviousParagraphWord
            // links.
            WordIQ wordIQIterator = null;

            //set the first word
            if (boolForward)
            {
                wordIQIterator = wordIQBase.NextParagraphWord;
            }
            else
            {
                wordIQIterator = wordIQBase.PreviousParagraphWord;
            }

            //loop
            int intCounter = 0;
            while (wordIQIterator != null)
            {
                //insert the word; remember to clear the word cross ref data;
                if (boolForward)
                {
                    listWordIQToTarget.Add(wordIQIterator);
                }
                else
                {
                    listWordIQToTarget.Add(wordIQIterator);
                }

                //see if we are done with this slide
                if (wordIQIterator.WordType == eWordType.Content && wordIQIterator.Numeric)
                {
                    intCounter++;
                }

                if (intCounter >= intOccuranceLimit)
                {
                    break;
                }

                //step forward
                if (boolForward)
                {
                    wordIQIterator = wordIQIterator.NextParagraphWord;
                }
                else
                {
                    wordIQIterator = wordIQIterator.PreviousParagraphWord;
                }
            }

            return wordIQIterator;
        }

        /// <summary>
        /// Returns the character intOccurrenceLimit kept characters from the base, or
        /// CHARACTER_NULL past the paragraph's bounds. Without deletion filtering it indexes
        /// directly, and the last character, usually the paragraph end, is never returned: with 10
        /// characters, base 6 and limit 2 give index 8, base 7 gives CHARACTER_NULL.
        /// </summary>
        public static char SlideToNotDeletedCharacter(TextIQ textIQ, int baseCharacterIndex, int intOccurrenceLimit, bool boolForward, bool excludeTrackChangesDeleted)
        {
            //IGNORE REVISIONS
            if (!excludeTrackChangesDeleted)
            {
                if (boolForward)
                {
                    if (baseCharacterIndex < textIQ.ParagraphText.Length - 1 - intOccurrenceLimit)
                    {
                        return textIQ.ParagraphText[baseCharacterIndex + intOccurrenceLimit];
                    }
                    
                    return CHARACTER_NULL;
                }

                if (baseCharacterIndex - intOccurrenceLimit >= 0)
                {
                    return textIQ.ParagraphText[baseCharacterIndex - intOccurrenceLimit];
                }

                return CHARACTER_NULL;
            }

            // With filtering it steps one character at a time, moving textIQ.CharIndex so
            // TrackChanges is read for that character, and counts only characters not marked
            // deleted. Example: base 3, limit 1, index 4 deleted: the walk stops on index 5.
            int _baseCharacterIndex = baseCharacterIndex;
            if (boolForward)
            {
                if (_baseCharacterIndex < textIQ.ParagraphText.Length - 2)
                {
                    _baseCharacterIndex++;
                    textIQ.CharIndex = _baseCharacterIndex;
                }
                else
                {
                    return CHARACTER_NULL;
                }
            }
            else
            {
                if (_baseCharacterIndex - 1 >= 0)
                {
                    _baseCharacterIndex--;
                    textIQ.CharIndex = _baseCharacterIndex;
                }
                else
                {
                    return CHARACTER_NULL;
                }
            }

            int intCounter = 0;
            bool boolTrancateResult = false;
            while (true)
            {
                if (textIQ.TrackChanges != eTrackChanges.Delete)
                {
                    intCounter++;
                }

                if (intCounter >= intOccurrenceLimit)
                {
                    break;
                }

                if (boolForward)
                {
                    if (_baseCharacterIndex < textIQ.ParagraphText.Length - 2)
                    {
                        _baseCharacterIndex++;
                        textIQ.CharIndex = _baseCharacterIndex;
                    }
                    else
                    {
                        boolTrancateResult = true;
                        break;
                    }
                }
                else
                {
                    if (_baseCharacterIndex - 1 >= 0)
                    {
                        _baseCharacterIndex--;
                        textIQ.CharIndex = _baseCharacterIndex;
                    }
                    else
                    {
                        boolTrancateResult = true;
                        break;
                    }
                }
            }

            char characterReturn = boolTrancateResult ? CHARACTER_NULL : textIQ.ParagraphText[_baseCharacterIndex];

            // The TextIQ index is put back on the base before returning, because the caller's loop
            // reads per-character properties at its own index.
            textIQ.CharIndex = baseCharacterIndex;

            return characterReturn;
        }

        /// <summary>
        /// Walks word links from the base, adds every word visited, and stops at the
        /// intOccuranceLimit-th word of the given type, which is included and returned; null means
        /// the links ran out. A backward walk inserts at the front, so the list stays in document
        /// order.
        /// </summary>
        public static WordIQ SlideToWord(WordIQ wordIQBase, List<WordIQ> listWordIQToTarget, eWordType wordType, int intOccuranceLimit, bool boolForward)
        {
            WordIQ wordIQIterator = null;

            //set the first word
            if (boolForward)
            {
                wordIQIterator = wordIQBase.NextWord;
            }
            else
            {
                wordIQIterator = wordIQBase.PreviousWord;
            }

            //loop
            int intCounter = 0;
            while (wordIQIterator != null)
            {
                if (boolForward)
                {
                    listWordIQToTarget.Add(wordIQIterator);
                }
                else
                {
                    listWordIQToTarget.Insert(0, wordIQIterator);
                }
                //see if we are done with this slide
                if (wordIQIterator.WordType == wordType)
                {
                    intCounter++;
                }
                if (intCounter >= intOccuranceLimit)
                {
                    break;
                }

                //step forward
                if (boolForward)
                {
                    wordIQIterator = wordIQIterator.NextWord;
                }
                else
                {
                    wordIQIterator = wordIQIterator.PreviousWord;
                }
            }

            return wordIQIterator;
        }



        /// <summary>
        /// Same walk as SlideToWord, except that a word of the type made of only skippingChar is
        /// collected without being counted.
        /// </summary>
        public static WordIQ SlideToWordSkippingWordsWithOneCharacter(WordIQ wordIQBase, List<WordIQ> listWordIQToTarget, eWordType wordType, int intOccuranceLimit, bool boolForward, char skippingChar)
        {
            WordIQ wordIQIterator = null;

            //set the first word
            if (boolForward)
            {
                wordIQIterator = wordIQBase.NextWord;
            }
            else
            {
                wordIQIterator = wordIQBase.PreviousWord;
            }

            //loop
            int intCounter = 0;
            while (wordIQIterator != null)
            {
                if (boolForward)
                {
                    listWordIQToTarget.Add(wordIQIterator);
                }
                else
                {
                    listWordIQToTarget.Insert(0, wordIQIterator);
                }
                //see if we are done with this slide
                if (wordIQIterator.WordType == wordType)
                {
                    if (!(wordIQIterator.CharactersList.Count == 1 && wordIQIterator.CharactersList[0].Character == skippingChar))
                    {
                        intCounter++;
                    }
                }

                if (intCounter >= intOccuranceLimit)
                {
                    break;
                }

                //step forward
                if (boolForward)
                {
                    wordIQIterator = wordIQIterator.NextWord;
                }
                else
                {
                    wordIQIterator = wordIQIterator.PreviousWord;
                }
            }

            return wordIQIterator;
        }

        /// <summary>
        /// Collects the words between the base and the intOccuranceLimit-th word whose text equals
        /// stringText, in document order, and returns that word; it is taken out of the list but
        /// its characters stay in the count. Leaving the scope empties the list and returns null.
        /// Example: from 'Smith' forward through ' ', '(', 'b', ')' with ')' gives ' ', '(', 'b'
        /// and a count of 4.
        /// </summary>
        public static WordIQ SlideToText(WordIQ wordIQBase, List<WordIQ> listWordIQToTarget, ref int intCharacterlistWordIQToTargetCount, string stringText, int intOccuranceLimit, bool boolForward, eScope scope)
        {
            WordIQ wordIQIterator = null;
            intCharacterlistWordIQToTargetCount = 0;

            int intSentenceIndex = wordIQBase.Position.SentenceIndex;
            int intParagraphIndex = wordIQBase.Position.ParagraphIndex;

            //set the first word
            if (boolForward)
            {
                wordIQIterator = wordIQBase.NextWord;
            }
            else
            {
                wordIQIterator = wordIQBase.PreviousWord;
            }

            //loop
            int intCounter = 0;
            while (wordIQIterator != null)
            {
                if (scope == eScope.Sentence)
                {
                    if (intSentenceIndex != wordIQIterator.Position.SentenceIndex || intParagraphIndex != wordIQIterator.Position.ParagraphIndex)
                    {
                        listWordIQToTarget.Clear();
                        wordIQIterator = null;
                        intCharacterlistWordIQToTargetCount = 0;
                        break;
                    }
                }
                if (scope == eScope.Paragraph)
                {
                    if (intParagraphIndex != wordIQIterator.Position.ParagraphIndex)
                    {
                        listWordIQToTarget.Clear();
                        wordIQIterator = null;
                        intCharacterlistWordIQToTargetCount = 0;
                        break;
                    }
                }

                //insert the word; remember to clear the word cross ref data;
                if (boolForward)
                {
                    listWordIQToTarget.Add(wordIQIterator);
                }
                else
                {
                    listWordIQToTarget.Insert(0, wordIQIterator);
                }
                intCharacterlistWordIQToTargetCount += wordIQIterator.CharactersList.Count;

                //see if we are done with this slide
                if (wordIQIterator.Text == stringText)
                {
                    intCounter++;
                }
                if (intCounter >= intOccuranceLimit)
                {
                    if (boolForward)
                    {
                        listWordIQToTarget.RemoveAt(listWordIQToTarget.Count - 1);
                    }
                    else
                    {
                        listWordIQToTarget.RemoveAt(0);
                    }
                    break;
                }

                //step forward
                if (boolForward)
                {
                    wordIQIterator = wordIQIterator.NextWord;
                }
                else
                {
                    wordIQIterator = wordIQIterator.PreviousWord;
                }
            }

            return wordIQIterator;
        }

        /// <summary>
        /// Joins the texts of the words in scope, with non-breaking spaces and HYPHEN_H turned into
        /// plain spaces and hyphens.
        /// </summary>
        public static string GetTextForProcessing(WordIQ wordIQStart, eSideFilterRegexProcessingScope scope)
        {
            StringBuilder stringBuilder = new StringBuilder();
            foreach (WordIQ word in GetWordsForProcessing(wordIQStart, scope))
            {
                stringBuilder.Append(word.Text);
            }

            return stringBuilder.ToString().Replace(SPACE_NONBREAKING, SPACE).Replace(HYPHEN_H, HYPHEN);
        }

        /// <summary>
        /// Returns the words around a start word in document order for the given scope. The Before
        /// scopes insert at the front to keep that order; ThirtyCharactersBefore and None return an
        /// empty list.
        /// </summary>
        public static List<WordIQ> GetWordsForProcessing(WordIQ wordIQStart, eSideFilterRegexProcessingScope scope)
        {
            List<WordIQ> wordIQsReturn = new List<WordIQ>();
            switch (scope)
            {
                case eSideFilterRegexProcessingScope.Paragraph:
                    //start of paragraph
                    foreach (SentenceIQ sentenceIQ in wordIQStart.Sentence.Paragraph.Sentences)
                    {
                        foreach (WordIQ wordIQ in sentenceIQ.Words)
                        {
                            wordIQsReturn.Add(wordIQ);
                        }
                    }

                    break;
                case eSideFilterRegexProcessingScope.ParagraphAfter:
                    // ParagraphAfter stops before the paragraph's last word, since a word is taken
                    // only while another follows it.
                    for (WordIQ wordIQTemp = wordIQStart.NextParagraphWord; wordIQTemp != null && wordIQTemp.NextParagraphWord != null; wordIQTemp = wordIQTemp.NextParagraphWord)
                    {
                        wordIQsReturn.Add(wordIQTemp);
                    }


                    break;
                case eSideFilterRegexProcessingScope.ParagraphBefore:
                    for (WordIQ wordIQTemp = wordIQStart.PreviousParagraphWord; wordIQTemp != null; wordIQTemp = wordIQTemp.PreviousParagraphWord)
                    {
                        wordIQsReturn.Insert(0, wordIQTemp);
                    }

                    break;
                case eSideFilterRegexProcessingScope.Sentence:
                    //start of sentence
                    foreach (WordIQ wordIQ in wordIQStart.Sentence.Words)
                    {
                        wordIQsReturn.Add(wordIQ);
                    }

                    break;
                case eSideFilterRegexProcessingScope.SentenceAfter:
                    //start of sentence
                    for (WordIQ wordIQTemp = wordIQStart.NextSentenceWord; wordIQTemp != null; wordIQTemp = wordIQTemp.NextSentenceWord)
                    {
                        wordIQsReturn.Add(wordIQTemp);
                    }

                    break;
                case eSideFilterRegexProcessingScope.SentenceBefore:
                    //start of sentence
                    for (WordIQ wordIQTemp = wordIQStart.PreviousSentenceWord; wordIQTemp != null; wordIQTemp = wordIQTemp.PreviousSentenceWord)
                    {
                        wordIQsReturn.Insert(0, wordIQTemp);
                    }

                    break;
                case eSideFilterRegexProcessingScope.ThirtyCharactersBefore:
                    break;
                case eSideFilterRegexProcessingScope.None:
                    break;
            }

            return wordIQsReturn;
        }

        /// <summary>
        /// True when any word's text contains the string; string.Contains is ordinal and
        /// case-sensitive, and an empty list gives false.
        /// </summary>
        public static bool CheckIfContains(List<WordIQ> list, string stringSought)
        {
            bool boolReturnValue = false;
            for (int intCounter = 0; intCounter < list.Count; intCounter++)
            {
                if (list[intCounter].Text.Contains(stringSought))
                {
                    boolReturnValue = true;
                    break;
                }
            }

            return boolReturnValue;
        }
        #endregion

        #region Printer Functions

        /// <summary>
        /// Dunp debug data.
        /// </summary>
        /// <param name="paragraphsIQ"></param>
        /// <param name="dictionaryIQParagraphId"></param>
        [System.Diagnostics.Conditional("DEBUG")]
        private void DebugPrintParagraphInfo(List<ParagraphIQ> paragraphsIQ, Dictionary<string, ParagraphIQ> dictionaryIQParagraphId)
        {
        }

        #endregion
    }
}
