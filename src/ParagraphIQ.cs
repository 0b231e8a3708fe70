/*
 * Models one paragraph of a document as an ordered list of SentenceIQ objects and keeps lookup
 * indexes over its content. Sentences, words and characters are added through InsertSentence,
 * InsertWord and InsertCharacter, which forward to the sentence at the given index;
 * InsertCharacter also files each new character into per-character and per-symbol lists. Word
 * lookups by text are built from the sentences the first time they are read and are kept until
 * DeleteSentences clears them. Read-only properties build plain text, formatting maps and
 * neighbour paragraphs on demand from the sentences, the owning DocumentIQ and its numbering
 * engine. DeleteSentences empties the paragraph so it can be filled again, while Dispose raises
 * OnDispose and then drops its references to the position, document, sentences, indexes and table
 * cell.
 */
namespace Symenex.IQ.Build
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Text;

    /// <summary>
    /// The debugger view shows the assembled Text together with the paragraph index and id from
    /// Position, so hovering an instance runs the Text getter, which calls the document's numbering
    /// engine.
    /// </summary>
    [DebuggerDisplay("ParagraphIQ(Text = {Text} PInd = {Position.ParagraphIndex}  PId = {Position.Id})")]
    public class ParagraphIQ : IDisposable
    {
        #region Fields

        bool _insideTable;

        /// <summary>
        /// Multicast delegate. InsertSentence subscribes each new sentence's
        /// Position.SentenceIndexMove to it, and MoveSentences invokes every subscriber with a
        /// start index and a delta. It stays null until the first sentence is inserted.
        /// </summary>
        private PositionMoveIndexParagraph sentenceMove;

        /// <summary>
        /// Cache for the Words property, keyed by word text. The getter fills it only while it is
        /// empty, and DeleteSentences clears it so the next read rebuilds it from the current
        /// sentences.
        /// </summary>
        private Dictionary<string, Dictionary<WordIQ, WordIQ>> _dictionaryParagraphWords = 
            new Dictionary<string, Dictionary<WordIQ, WordIQ>>();
        /// <summary>
        /// Cache for WordsNormalized. It follows the same lazy fill-when-empty rule as the Words
        /// cache and is cleared at the same points.
        /// </summary>
        private Dictionary<string, Dictionary<WordIQ, WordIQ>> _dictionaryParagraphWordsNormalized = 
            new Dictionary<string, Dictionary<WordIQ, WordIQ>>();
        #endregion

        #region Constructors

        /// <summary>
        /// Builds an empty paragraph: no sentences, empty character indexes, no table cell,
        /// Justification set to Unknown, and Indent set to Single.MinValue instead of 0. The
        /// coordinate is passed straight to the new PositionParagraph along with the story
        /// position.
        /// </summary>
        public ParagraphIQ(DocumentIQ documentIQ, PositionStory storyPosition, int coordinate)
        {
            this.NumberingPattern = false;
            this.ReferencePattern = false;
            this.ForceReprocessing = false;
            this.Tabs = new List<Numbering.Tab>();
            this.StyleId = string.Empty; //DX0DOCQA-2171
            this.TableCell = null;
            this.Sentences = new List<SentenceIQ>();
            this.CharacterDictionary = new Dictionary<char, List<CharacterIQ>>();
            this.CharacterNormalizedDictionary = new Dictionary<char, List<CharacterIQ>>();
            this.CharacterSymbolDictionary = new Dictionary<string, List<CharacterIQ>>(); //IQA-175
            this.Document = documentIQ;
            this.Position = new PositionParagraph(storyPosition, coordinate);
            this.Justification = eJustfication.Unknown;
            this.Indent = Single.MinValue;

            //DX0DOCQA-2201
            this.TrackChangesDeletedCorrections = new List<int[]>();
        }
        #endregion

        #region Properties

        public bool NumberingPattern { get; set; }
        public bool ReferencePattern { get; set; }
        public bool ForceReprocessing { get; set; }
        /// <summary>
        /// This property returns a hash of the words in the paragraph this 
        /// the key and the words behind them this the values.
        /// </summary>
        public Dictionary<string, Dictionary<WordIQ, WordIQ>> Words
        {
            get
            {
                #region Construct dictionaryParagraphWords from each sentence
                // Dispose sets the field to null, so it is recreated here if the property is read
                // again afterwards.
                if (_dictionaryParagraphWords == null)
                {
                    _dictionaryParagraphWords = new Dictionary<string, Dictionary<WordIQ, WordIQ>>();
                }

                // The merge runs only while the cache is empty. A paragraph whose sentences yield
                // no words is therefore re-scanned on every read, and any words added after the
                // first non-empty build are not picked up until DeleteSentences clears the cache.
                if (_dictionaryParagraphWords.Count == 0)
                {
                    for (int intSentenceIndex = 0; intSentenceIndex < Sentences.Count; intSentenceIndex++)
                    {
                        Dictionary<string, Dictionary<WordIQ, WordIQ>> dictionarySentenceWords =
                            Sentences[intSentenceIndex].GetWords();

                        foreach (KeyValuePair<string, Dictionary<WordIQ, WordIQ>> keyValuePairSentenceWords in
                            dictionarySentenceWords)
                        {
                            // When a key is first seen, the inner dictionary returned by the
                            // sentence is stored as is, not copied. Words with the same key from
                            // later sentences are then added into that same object.
                            if (!_dictionaryParagraphWords.ContainsKey(keyValuePairSentenceWords.Key))
                            {
                                _dictionaryParagraphWords.Add(keyValuePairSentenceWords.Key,
                                    keyValuePairSentenceWords.Value);
                            }
                            else
                            {
                                foreach (KeyValuePair<WordIQ, WordIQ> value in keyValuePairSentenceWords.Value)
                                {
                                    // Each word is used as both key and value, so the inner
                                    // dictionary works as a set of WordIQ instances sharing the
                                    // same text key.
                                    _dictionaryParagraphWords[keyValuePairSentenceWords.Key].Add(value.Value, value.Value);
                                }
                            }
                        }
                    }
                }
                #endregion

                return _dictionaryParagraphWords;
            }
        }

        /// <summary>
        /// This property returns a hash of the words formatted to lowercase in the paragraph this 
        /// the key and the words behind them this the values.
        /// </summary>
        public Dictionary<string, Dictionary<WordIQ, WordIQ>> WordsNormalized
        {
            get
            {
                #region Construct dictionaryParagraphWordsNormalized from each sentence
                if (_dictionaryParagraphWordsNormalized == null)
                {
                    _dictionaryParagraphWordsNormalized =
                        new Dictionary<string, Dictionary<WordIQ, WordIQ>>();
                }

                // Unlike Words, this getter checks Sentences for null, so after Dispose it returns
                // an empty dictionary instead of failing.
                if (Sentences != null && _dictionaryParagraphWordsNormalized.Count == 0)
                {
                    foreach (SentenceIQ sentenceIQ in Sentences)
                    {
                        Dictionary<string, Dictionary<WordIQ, WordIQ>> dictionarySentenceWordsNormalized =
                            sentenceIQ.GetWordsNormalized();

                        foreach (KeyValuePair<string, Dictionary<WordIQ, WordIQ>> keyValuePairSentenceWordsNormalized in
                            dictionarySentenceWordsNormalized)
                        {
                            // Merges in the same way as Words: the first sentence's inner
                            // dictionary for a key is stored by reference, and later words with
                            // that key are added into it.
                            if (!_dictionaryParagraphWordsNormalized.ContainsKey(keyValuePairSentenceWordsNormalized.Key))
                            {
                                _dictionaryParagraphWordsNormalized.Add(keyValuePairSentenceWordsNormalized.Key,
                                    keyValuePairSentenceWordsNormalized.Value);
                            }
                            else
                            {
                                foreach (KeyValuePair<WordIQ, WordIQ> value in keyValuePairSentenceWordsNormalized.Value)
                                {
                                    _dictionaryParagraphWordsNormalized[keyValuePairSentenceWordsNormalized.Key].Add(value.Value, value.Value);
                                }
                            }
                        }
                    }
                }
                #endregion

                return _dictionaryParagraphWordsNormalized;
            }
        }

        /// <summary>
        /// This property returns a list with all the chars of all the sentences of this paragraph.
        /// </summary>
        public List<CharacterIQ> CharactersList
        {
            // Builds a new list on each read by concatenating every sentence's CharactersList in
            // sentence order. Changing the returned list does not change the paragraph.
            get
            {
                List<CharacterIQ> listCharacters = new List<CharacterIQ>();
                for (int intSentenceIndex = 0; intSentenceIndex < this.Sentences.Count; intSentenceIndex++)
                {
                    // Grows capacity by each sentence's count before AddRange. For example,
                    // sentences with 4 and 6 characters raise capacity to 4 and then 10.
                    listCharacters.Capacity += Sentences[intSentenceIndex].CharactersList.Count;
                    listCharacters.AddRange(Sentences[intSentenceIndex].CharactersList);
                }

                return listCharacters;
            }
        }

        /// <summary>
        /// These three indexes are filled only by InsertCharacter and emptied by DeleteSentences
        /// and Dispose. Symbol characters are filed only in CharacterSymbolDictionary, and every
        /// other character goes into both of the char-keyed dictionaries.
        /// </summary>
        public Dictionary<char, List<CharacterIQ>> CharacterDictionary { get; private set; }
        public Dictionary<char, List<CharacterIQ>> CharacterNormalizedDictionary { get; private set; }
        public Dictionary<string, List<CharacterIQ>> CharacterSymbolDictionary { get; private set; }
        /// <summary>
        /// PreviousParagraph, NextParagraph and the debugger view read the story type and paragraph
        /// index from here. Dispose sets it to null.
        /// </summary>
        public PositionParagraph Position { get; set; }
        public bool InsideTable
        {
            get
            {
                // Derived only from TableCell, so assigning or clearing TableCell is what moves a
                // paragraph in or out of a table.
                return this.TableCell != null;
            }
        }
        public List<SentenceIQ> Sentences { get; set; }
        public DocumentIQ Document { get; set; }
        public ParagraphIQ PreviousParagraph
        {
            get
            {
                // Finds the neighbour by position in the document's paragraph list for this story.
                // ParagraphIndex must match the paragraph's slot in
                // Document.StoriesParagraphs[Position.StoryType]. For example, index 3 returns the
                // element at index 2, and index 0 returns null.
                if (Position.ParagraphIndex > 0)
                {
                    return Document.StoriesParagraphs[Position.StoryType][Position.ParagraphIndex - 1];
                }
                else
                {
                    return null;
                }
            }
        }
        public ParagraphIQ NextParagraph
        {
            get
            {
                List<ParagraphIQ> listParagraph = Document.StoriesParagraphs[Position.StoryType];
                // For example, in a story with 5 paragraphs, index 4 is the last one and returns
                // null, while index 3 returns the element at index 4.
                if (Position.ParagraphIndex < listParagraph.Count - 1)
                {
                    return listParagraph[Position.ParagraphIndex + 1];
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Gets the Text, prefixed by the list numbering when there is one.
        /// </summary>
        public string Text
        {
            get
            {
                StringBuilder sb = new StringBuilder();

                // Only the NumberingList kind of numbering element adds its text T and a
                // separating space in front of the sentence text; any other kind adds nothing.
                Numbering.NumberingElement nel = Document.NumberingEngine.GetNumberingElement(this);
                if (nel != null && nel.Type == Numbering.eNumberingType.NumberingList)
                {
                    sb.Append(nel.T);
                    sb.Append(DocumentIQ.SPACE);
                }

                if (this.Sentences != null)
                {
                    foreach (var s in Sentences)
                    {
                        sb.Append(s.Text);
                    }
                }

                return sb.ToString();
            }
        }
        /// <summary>
        /// Gets the text of this paragraph, this property also returns the sentence and word delimitier.
        /// </summary>
        public string TextAll
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                if (Sentences != null)
                {
                    foreach (var s in Sentences)
                    {
                        sb.Append(s.TextAll);
                    }

                    // Table paragraphs end with an '\a' control character after their sentences.
                    // It is added only when Sentences is not null, so a disposed paragraph yields
                    // an empty string.
                    if (InsideTable)
                    {
                        sb.Append('\a');
                    }
                }

                return sb.ToString();
            }
        }

        /// <summary>
        /// This property returns true if all the words in this paragraph are capitalized.
        /// </summary>
        public bool Capitalized
        {
            get
            {
                // Starts true and is cleared by the first sentence that is not capitalized, so a
                // paragraph with no sentences reports true.
                bool blnCapitalized = true;

                foreach (SentenceIQ sentenceIQ in Sentences)
                {
                    if (!sentenceIQ.Capitalized)
                    {
                        blnCapitalized = false;
                        break;
                    }
                }

                return blnCapitalized;
            }
        }
        /// <summary>
        /// This property returns true if all the words in this paragraph are upper cased.
        /// </summary>
        public bool Uppercase
        {
            get
            {
                // Same rule as Capitalized: an empty sentence list gives true.
                bool blnUppercase = true;

                foreach (SentenceIQ sentenceIQ in Sentences)
                {
                    if (!sentenceIQ.Uppercase)
                    {
                        blnUppercase = false;
                        break;
                    }
                }

                return blnUppercase;
            }
        }
        public TextIQ TextIQ
        {
            get
            {
                // Once Dispose has cleared Document this returns null. With a Document present,
                // Sentences must not be null, because the loop below reads it.
                if (Document == null) { return null; }
                Dictionary<int, Dictionary<int, string[]>> symbolList =
                    new Dictionary<int, Dictionary<int, string[]>>();
                Dictionary<int, Dictionary<int, eFontEffect>> fontEffectList =
                    new Dictionary<int, Dictionary<int, eFontEffect>>();
                Dictionary<int, Dictionary<int, eFontStyle>> fontStyleList =
                    new Dictionary<int, Dictionary<int, eFontStyle>>();
                Dictionary<int, Dictionary<int, eFontUnderlineStyle>> fontUnderlineStyleList =
                    new Dictionary<int, Dictionary<int, eFontUnderlineStyle>>();
                Dictionary<int, Dictionary<int, eTrackChanges>> trackChangesList =
                    new Dictionary<int, Dictionary<int, eTrackChanges>>();
                Dictionary<int, string> textList =
                    new Dictionary<int, string>();
                Dictionary<int, Hashtable> fieldText =
                    new Dictionary<int, Hashtable>();
                Dictionary<int, Hashtable> footnoteText =
                    new Dictionary<int, Hashtable>();

                Dictionary<int, Numbering.NumberingElement> paragraphNumberingList =
                    new Dictionary<int, Numbering.NumberingElement>();
                // Each collection passed to TextIQ uses the single key 0, which stands for this
                // one paragraph. The numbering engine is queried twice, once to test and once to
                // store.
                if (Document.NumberingEngine.GetNumberingElement(this) != null)
                {
                    paragraphNumberingList.Add(0, Document.NumberingEngine.GetNumberingElement(this));
                }

                Dictionary<int, Dictionary<int, Numbering.NumberingElement>> listNumingList =
                    new Dictionary<int, Dictionary<int, Numbering.NumberingElement>>();
                if (Document.NumberingEngine.GetListNums(this) != null)
                {
                    listNumingList.Add(0, Document.NumberingEngine.GetListNums(this));
                }

                StringBuilder sbTextLine = new StringBuilder();
                // Only characters reachable through each sentence's Words are appended. Each
                // attribute map records the offset of the character just appended, which is Length
                // - 1 after Append. For example, with words "Ab" and "c" and only "c" bold, the
                // text is "Abc" and fontStyleList[0] holds {2: that style}.
                foreach (SentenceIQ sentenceIQ in Sentences)
                {
                    foreach (WordIQ wordIQ in sentenceIQ.Words)
                    {
                        foreach (CharacterIQ characterIQ in wordIQ.CharactersList)
                        {
                            sbTextLine.Append(characterIQ.Character);

                            #region Symbol
                            if (characterIQ.CharacterType == eCharacterType.Symbol)
                            {
                                // A per-attribute inner dictionary is created only on first use,
                                // so attributes that no character carries are passed to TextIQ as
                                // empty outer dictionaries.
                                if (!symbolList.ContainsKey(0))
                                {
                                    symbolList.Add(0,
                                        new Dictionary<int, string[]>());
                                }
                                // For symbols, the value is a two-element array holding the font
                                // name and the hex symbol code, in that order.
                                symbolList[0].Add(
                                    sbTextLine.Length - 1,
                                    new string[] {
                                        characterIQ.Font,
                                        characterIQ.SymbolCodeHex
                                    });
                            }
                            #endregion
                            #region FontEffect
                            if (characterIQ.FontEffect != eFontEffect.None)
                            {
                                if (!fontEffectList.ContainsKey(0))
                                {
                                    fontEffectList.Add(0,
                                        new Dictionary<int, eFontEffect>());
                                }
                                fontEffectList[0].Add(
                                    sbTextLine.Length - 1,
                                    characterIQ.FontEffect);
                            }
                            #endregion
                            #region FontStyle
                            if (characterIQ.FontStyle != eFontStyle.Regular)
                            {
                                if (!fontStyleList.ContainsKey(0))
                                {
                                    fontStyleList.Add(0,
                                        new Dictionary<int, eFontStyle>());
                                }
                                fontStyleList[0].Add(
                                    sbTextLine.Length - 1,
                                    characterIQ.FontStyle);
                            }
                            #endregion
                            #region FontUnderlineStyle
                            if (characterIQ.FontUnderlineStyle != eFontUnderlineStyle.None)
                            {
                                if (!fontUnderlineStyleList.ContainsKey(0))
                                {
                                    fontUnderlineStyleList.Add(0,
                                        new Dictionary<int, eFontUnderlineStyle>());
                                }
                                fontUnderlineStyleList[0].Add(
                                    sbTextLine.Length - 1,
                                    characterIQ.FontUnderlineStyle);
                            }
                            #endregion
                            #region TrackChanges
                            if (characterIQ.TrackChanges != eTrackChanges.None)
                            {
                                if (!trackChangesList.ContainsKey(0))
                                {
                                    trackChangesList.Add(0,
                                        new Dictionary<int, eTrackChanges>());
                                }
                                trackChangesList[0].Add(
                                    sbTextLine.Length - 1,
                                    characterIQ.TrackChanges);
                            }
                            #endregion
                        }
                    }
                }
                textList.Add(0, sbTextLine.ToString());

                Dictionary<int, TableCell> tableCellList =
                    new Dictionary<int, TableCell>();
                // The table cell is included under key 0 only for table paragraphs. The remaining
                // arguments to TextIQ are new empty collections and a new NumberingFactory.
                if (TableCell != null)
                {
                    tableCellList.Add(0, TableCell);
                }

                TextIQ ret = new TextIQ(
                    textList,
                    new Dictionary<int, StoryType>(),
                    new Dictionary<int, Dictionary<int, List<int>>>(),
                    symbolList,
                    fontEffectList,
                    fontStyleList,
                    fontUnderlineStyleList,
                    trackChangesList,
                    paragraphNumberingList,
                    listNumingList,
                    fieldText,
                    footnoteText,
                    tableCellList,
                    new Numbering.NumberingFactory(),
                    new Dictionary<int, Dictionary<int, string>>(),
                    new Dictionary<int, Dictionary<int, string>>(),
                    new Dictionary<int, Dictionary<int, string>>(),
                    new Dictionary<int, eJustfication>(),
                    new Dictionary<int, float>());

                return ret;
            }
        }
        /// <summary>
        /// The paragraph owns this cell: Dispose disposes it and sets it to null.
        /// </summary>
        public TableCell TableCell { get; set; }

        /// <summary>
        /// This property returns the sum of the length of all the sentences within this class
        /// </summary>
        public int WeightContent
        {
            // Adds up each sentence's WeightContent. It expects Sentences to be non-null, so it is
            // not usable after Dispose.
            get
            {
                int weight = 0;
                foreach (SentenceIQ sentenceIQ in Sentences)
                {
                    weight += sentenceIQ.WeightContent;
                }

                return weight;
            }
        }
        /// <summary>
        /// This property returns the sum of the word count of all the sentences within this class
        /// </summary>
        public int WordCountContent
        {
            get
            {
                // Adds up each sentence's WordCountContent and, like WeightContent, expects a
                // non-null Sentences.
                int wordCount = 0;

                foreach (SentenceIQ sentenceIQ in Sentences)
                {
                    wordCount += sentenceIQ.WordCountContent;
                }

                return wordCount;
            }
        }
        public List<WordIQ> WordsAll
        {
            get
            {
                // Returns a new flat list of words in sentence order. A null Sentences list or a
                // sentence with null Words contributes nothing instead of failing.
                List<WordIQ> list = new List<WordIQ>();

                if (Sentences == null)
                {
                    return list;
                }
                foreach (SentenceIQ sentenceIQ in Sentences)
                {
                    if (sentenceIQ.Words != null)
                    {
                        list.AddRange(sentenceIQ.Words);
                    }
                }

                return list;
            }
        }

        public bool IndentInitialiazed { get; set; }

        /// <summary>
        /// Gets and Ssets the last paragraph style id.
        /// </summary>
        public string StyleId { get; set; } //DX0DOCQA-2171

        /// <summary>
        /// Initialised empty in the constructor and added to through AddTab.
        /// </summary>
        public List<Numbering.Tab> Tabs { get; set; }

        public SentenceIQ FirstSentence
        {
            get
            {
                // Returns null for a paragraph with no sentences. Like LastSentence, it needs
                // Sentences to be non-null.
                if (Sentences.Count > 0)
                {
                    return Sentences[0];
                }
                return null;
            }
        }

        public SentenceIQ LastSentence
        {
            get
            {
                if (Sentences.Count > 0)
                {
                    return Sentences[Sentences.Count - 1];
                }
                return null;
            }
        }

        /// <summary>
        /// Gets the AnchoredParagraphsIds.
        /// </summary>
        public List<string> AnchoredParagraphsIds
        {
            get
            {
                // Returns null, not an empty list, when no sentence has anchored ids, so callers
                // must check for null. Ids from several sentences are concatenated in sentence
                // order without removing duplicates.
                List<string> result = null;
                foreach (var item in Sentences)
                {
                    if (item.AnchoredParagraphsIds != null)
                    {
                        if (result == null)
                        {
                            result = new List<string>();
                        }
                        result.AddRange(item.AnchoredParagraphsIds);
                    }
                }
                return result;
            }
        }

        #region IQA-3022
        public ParagraphIdIQ ParagraphId
        {
            get
            {
                // Builds a new ParagraphIdIQ from the current state on each read, so two reads
                // give separate instances.
                return new ParagraphIdIQ(this);
            }
        }

        //DX0DOCQA-2201
        public List<int[]> TrackChangesDeletedCorrections { get; set; }
        public eJustfication Justification { get; set; }
        /// <summary>
        /// Starts at Single.MinValue from the constructor until something assigns it.
        /// </summary>
        public float Indent { get; set; }

        public string Font { get; set; }
        public string FontColor { get; set; }
        public string FontHighlight { get; set; }
        #endregion

        #endregion

        #region Methods

        public void AddTab(Numbering.Tab tab)
        {
            this.Tabs.Add(tab);
        }
        /// <summary>
        /// Does nothing until at least one sentence has been inserted, because only InsertSentence
        /// subscribes handlers. What each handler does with storyType, intStart and intDelta is up
        /// to SentenceIndexMove.
        /// </summary>
        public void MoveSentences(StoryType storyType, int intStart, int intDelta)
        {
            if (this.sentenceMove != null)
            {
                this.sentenceMove(storyType, intStart, intDelta);
            }
        }
        public void MoveWords(int intSentenceIndex, int intStart, int intDelta)
        {
            // An index past the last sentence is ignored silently. The shift of words inside the
            // sentence is done by SentenceIQ.MoveWords.
            if (Sentences.Count - 1 >= intSentenceIndex)
            {
                Sentences[intSentenceIndex].MoveWords(intStart, intDelta);
            }
        }
        public SentenceIQ InsertSentence(StoryType storyType, short intSenetenceIndex)
        {
            // When inserting inside the existing range, subscribers are told to shift by 1
            // starting at the target index before the list changes. Appending at index Count skips
            // the shift. For example, with 3 sentences, inserting at 1 signals (storyType, 1, 1),
            // while inserting at 3 signals nothing.
            if (Sentences.Count - 1 >= intSenetenceIndex)
            {
                this.MoveSentences(storyType, intSenetenceIndex, 1);
            }

            Sentences.Insert(intSenetenceIndex, new SentenceIQ(this, intSenetenceIndex));
            // The new sentence subscribes only after the shift, so its own position is not moved
            // by its own insertion, and it will receive every later shift.
            this.sentenceMove += Sentences[intSenetenceIndex].Position.SentenceIndexMove;
            return Sentences[intSenetenceIndex];
        }
        public WordIQ InsertWord(int intSentenceIndex, int intWordIndex, int positionFromTheBeginningOfParagraph)
        {
            WordIQ wordIQ = null;
            // Returns null when the sentence index is beyond the last sentence; otherwise the word
            // is created by that sentence's InsertWord.
            if (Sentences.Count - 1 >= intSentenceIndex)
            {
                wordIQ = Sentences[intSentenceIndex].InsertWord(
                   intWordIndex, positionFromTheBeginningOfParagraph);
            }
            return wordIQ;
        }
        public CharacterIQ InsertCharacter(
            int intSentenceIndex,
            int intWordIndex,
            int intCharacterIndex,
            char character,
            string stringSymbolCodeHex,
            string font,
            string fontColor,
            string fontHighlight,
            eFontEffect fontEffect,
            eFontStyle fontStyle,
            eFontUnderlineStyle fontUnderlineStyle,
            eTrackChanges trackChanges,
            eFieldCode fieldCode)
        {
            CharacterIQ characterIQ = null;
            // Returns null without changing any index when the sentence index is out of range.
            // Otherwise the sentence creates the character, and this method then files it into the
            // paragraph-level lookup dictionaries.
            if (Sentences.Count - 1 >= intSentenceIndex)
            {
                characterIQ = Sentences[intSentenceIndex].InsertCharacter(
                    intWordIndex,
                    intCharacterIndex,
                    character,
                    stringSymbolCodeHex,
                    font,
                    fontColor,
                    fontHighlight,
                    fontEffect,
                    fontStyle,
                    fontUnderlineStyle,
                    trackChanges,
                    fieldCode
                    );

                // Symbol characters are keyed by their SymbolKey string and are kept out of the
                // char-keyed indexes.
                if (characterIQ.Symbol)
                {
                    string key = characterIQ.SymbolKey;
                    if (!CharacterSymbolDictionary.ContainsKey(key))
                    {
                        CharacterSymbolDictionary.Add(key, new List<CharacterIQ>());
                    }
                    CharacterSymbolDictionary[key].Add(characterIQ);
                }
                else
                {
                    char characterIqCharacter = characterIQ.Character;
                    if (!CharacterDictionary.ContainsKey(characterIqCharacter))
                    {
                        CharacterDictionary.Add(characterIqCharacter, new List<CharacterIQ>());
                    }
                    CharacterDictionary[characterIqCharacter].Add(characterIQ);

                    // The normalized key is the lowercased first character of the character's
                    // string form. For example, 'A' is filed under 'A' in CharacterDictionary and
                    // under 'a' in CharacterNormalizedDictionary, while 'a' lands under 'a' in
                    // both.
                    characterIqCharacter = characterIqCharacter.ToString(System.Globalization.CultureInfo.InvariantCulture).ToLower()[0];
                    if (!CharacterNormalizedDictionary.ContainsKey(characterIqCharacter))
                    {
                        CharacterNormalizedDictionary.Add(characterIqCharacter, new List<CharacterIQ>());
                    }
                    CharacterNormalizedDictionary[characterIqCharacter].Add(characterIQ);
                }

            }
            return characterIQ;
        }

        #region events

        #region Restarted

        public event IQ_ActionRequestPosition Restarted;

        /// <summary>
        /// The event argument is disposed as soon as the handlers return, so handlers must not keep
        /// it for later.
        /// </summary>
        public void RaiseRestarted()
        {
            if (Restarted != null)
            {
                using (IQEventArgsPosition a = new IQEventArgsPosition(this.Position))
                {
                    Restarted(this, a);
                }
            }
        }
        #endregion

        #region Dispose

        /// <summary>
        /// Raised at the start of Dispose, while Position is still set, so handlers can still read
        /// it.
        /// </summary>
        public event IQ_ActionRequestPosition OnDispose;

        #endregion

        #endregion


        /// <summary>
        /// Resets the paragraph so it can be filled again. It raises Restarted the same way
        /// RaiseRestarted does, empties the character indexes, word caches and deleted-change
        /// corrections, deletes each sentence, and finally empties the list. The object itself
        /// stays usable.
        /// </summary>
        public void DeleteSentences()
        {
            #region Restarted
            if (Restarted != null)
            {
                using (IQEventArgsPosition a = new IQEventArgsPosition(this.Position))
                {
                    Restarted(this, a);
                }
            }
            #endregion

            #region remove all character already inserted for this page
            foreach (KeyValuePair<char, List<CharacterIQ>> keyValuePairChar in CharacterDictionary)
            {
                keyValuePairChar.Value.Clear();
            }
            CharacterDictionary.Clear();

            foreach (KeyValuePair<char, List<CharacterIQ>> keyValuePairChar in CharacterNormalizedDictionary)
            {
                keyValuePairChar.Value.Clear();
            }
            CharacterNormalizedDictionary.Clear();

            foreach (KeyValuePair<string, List<CharacterIQ>> keyValuePairSym in CharacterSymbolDictionary)
            {
                keyValuePairSym.Value.Clear();
            }
            CharacterSymbolDictionary.Clear();
            #endregion

            #region Clear the word collections.
            // Each inner dictionary, which may be the same object a sentence's GetWords returned,
            // is emptied before the outer cache. Leaving the cache empty makes the next read of
            // Words rebuild it.
            foreach (KeyValuePair<string, Dictionary<WordIQ, WordIQ>> keyValuePairParagraphWord in this._dictionaryParagraphWords)
            {
                keyValuePairParagraphWord.Value.Clear();
            }
            this._dictionaryParagraphWords.Clear();

            foreach (KeyValuePair<string, Dictionary<WordIQ, WordIQ>> keyValuePairParagraphWordNormalized in 
                this._dictionaryParagraphWordsNormalized)
            {
                keyValuePairParagraphWordNormalized.Value.Clear();
            }
            this._dictionaryParagraphWordsNormalized.Clear();

            #region DX0DOCQA-2201
            if (TrackChangesDeletedCorrections != null)
            {
                TrackChangesDeletedCorrections.Clear();
            }
            #endregion
            #endregion

            #region Delete the sentences
            if (Sentences != null)
            {
                // Walks from the last sentence to the first. DeleteSentence leaves the list in
                // place, so the indexes stay valid throughout, and the list is cleared only
                // afterwards.
                for (int intSentenceIndex = Sentences.Count - 1; intSentenceIndex >= 0;
                    intSentenceIndex--)
                {
                    this.DeleteSentence(intSentenceIndex);
                }
            }
            #endregion

            if (Sentences != null)
            {
                Sentences.Clear();
            }

        }
        private void DeleteSentence(int intSentenceIndex)
        {
            // Does nothing for a null list or an index at or past Count.
            if (this.Sentences != null && this.Sentences.Count > intSentenceIndex)
            {
                SentenceIQ sentenceIQ = this.Sentences[intSentenceIndex];

                // IsDeleted stays true while the sentence removes its words and partial words and
                // is disposed, and is reset to false afterwards. The sentence object is not
                // removed from the list here.
                sentenceIQ.IsDeleted = true;

                sentenceIQ.DeleteWords();
                sentenceIQ.DeletePartialWords();

                #region Dispose
                sentenceIQ.Dispose();
                #endregion

                sentenceIQ.IsDeleted = false;
                sentenceIQ = null;
            }
        }


        #region IDisposable Members

        /// <summary>
        /// Raises OnDispose first, while Position is still set, and then releases state. After
        /// this, members that use Document, Position or Sentences without null checks will fail,
        /// and TextIQ returns null.
        /// </summary>
        public void Dispose()
        {
            #region Dispose Event
            if (OnDispose != null)
            {
                using (IQEventArgsPosition a = new IQEventArgsPosition(this.Position))
                {
                    OnDispose(this, a);
                }
            }
            #endregion

            this.Position = null;
            this.Document = null;

            #region Sentences
            if (Sentences != null)
            {
                // The sentences are dropped without calling Dispose on them; DeleteSentences is
                // the path that disposes each one.
                this.Sentences.Clear();
            }
            this.Sentences = null;
            #endregion

            #region characters from text
            if (CharacterDictionary != null)
            {
                foreach (KeyValuePair<char, List<CharacterIQ>> item in CharacterDictionary)
                {
                    item.Value.Clear();
                }
                CharacterDictionary.Clear();
                CharacterDictionary = null;
            }

            if (CharacterNormalizedDictionary != null)
            {
                foreach (KeyValuePair<char, List<CharacterIQ>> keyValuePairChar in CharacterNormalizedDictionary)
                {
                    keyValuePairChar.Value.Clear();
                }
                CharacterNormalizedDictionary.Clear();
                CharacterNormalizedDictionary = null;
            }

            if (CharacterSymbolDictionary != null)
            {
                foreach (KeyValuePair<string, List<CharacterIQ>> item in CharacterSymbolDictionary)
                {
                    item.Value.Clear();
                }
                CharacterSymbolDictionary.Clear();
                CharacterSymbolDictionary = null;
            }
            #endregion

            #region Words
            if (_dictionaryParagraphWords != null)
            {
                foreach (KeyValuePair<string, Dictionary<WordIQ, WordIQ>> item in _dictionaryParagraphWords)
                {
                    item.Value.Clear();
                }
                _dictionaryParagraphWords.Clear();
                _dictionaryParagraphWords = null;
            }

            if (_dictionaryParagraphWordsNormalized != null)
            {
                foreach (KeyValuePair<string, Dictionary<WordIQ, WordIQ>> item in _dictionaryParagraphWordsNormalized)
                {
                    item.Value.Clear();
                }
                _dictionaryParagraphWordsNormalized.Clear();
                _dictionaryParagraphWordsNormalized = null;
            }

            if (TableCell != null)
            {
                TableCell.Dispose();
                TableCell = null;
            }
            #endregion

            #region DX0DOCQA-2201
            // This list is only emptied, not set to null, so it can still be used after Dispose.
            if (TrackChangesDeletedCorrections != null)
            {
                TrackChangesDeletedCorrections.Clear();
            }
            #endregion
        }
        #endregion

        #endregion
    }
}
