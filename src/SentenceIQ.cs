/*
 * Models one sentence as an ordered list of words, with text, length and capitalization tests that
 * scan that list. A second list, WordsTrimmed, holds the same word objects from the first
 * non-space word onward. Partial words are kept apart and take no part in text, length or hashing.
 * Word indexes stay in step through wordMove, a combined delegate of each word's WordIndexMove:
 * inserts and deletes invoke it to shift the words after the change point. A hash code is cached
 * and reset on every change to the word list, and Dispose raises OnDispose before emptying all
 * lists.
 */
#region Using Directives

using System;
using System.Linq;
using System.Text;
using System.Collections;
using System.Collections.Generic;

#endregion

namespace Symenex.IQ.Build
{
    public class SentenceIQ : IDisposable
    {
        #region Fields (14)

        /// <summary>
        /// Cached result of GetHashCode; 0 means not yet computed, so AddWord, InsertWord and
        /// DeleteWord reset it to 0, and a computed hash that is itself 0 is rebuilt on each call.
        /// </summary>
        private int _hashCode;

        private PositionParagraph _absolutePosition;

        private List<WordIQ> _listAllWords = new List<WordIQ>();
        private List<WordIQ> _listAllPartialWords = new List<WordIQ>();
        /// <summary>
        /// Shares word objects with _listAllWords but skips any leading space words; once the first
        /// non-space word is in, every later word is kept, spaces included.
        /// </summary>
        private List<WordIQ> _listAllWordsTrimmed = new List<WordIQ>();

        private bool _boolInsideTable;

        private PositionSentence _position;
        private ParagraphIQ _paragraph;

        private bool _boolReferencePattern;

        /// <summary>
        /// Null until the first word is subscribed; each word's WordIndexMove is combined in, so
        /// one Invoke(start, delta) reaches every subscribed word.
        /// </summary>
        private PositionMoveIndex wordMove;

        #endregion Fields

        #region Events

        /// <summary>
        /// Raised by Dispose with this sentence's Position, before the word lists are cleared.
        /// </summary>
        public event IQ_ActionRequestPosition OnDispose;

        #endregion Events

        #region Constructors (1)

        /// <summary>
        /// The sentence position is built from the owning paragraph's position plus this sentence's
        /// coordinate.
        /// </summary>
        public SentenceIQ(ParagraphIQ paragraph, int coordinate)
        {
            _position = new PositionSentence(paragraph.Position, coordinate);
            _paragraph = paragraph;

            // HeadingParts is static and loaded once for all sentences; if the settings entry is
            // not a Hashtable, the cast gives null and the next constructor tries the lookup
            // again.
            if (HeadingParts == null)
            {
                HeadingParts = DataObjectIQ.SideFilters[eSideFilterType.Settings]["Heading_Part"][eSideFilterTriggersCollectionType.Hashtable] as Hashtable;
            }
        }

        #endregion Constructors

        #region Properties (24)

        public List<WordIQ> Words
        {
            get { return _listAllWords; }
        }

        public List<WordIQ> WordsPartial
        {
            get { return _listAllPartialWords; }
        }

        public List<WordIQ> WordsTrimmed
        {
            get { return _listAllWordsTrimmed; }
        }

        public bool InsideTable
        {
            get { return _boolInsideTable; }
            set { _boolInsideTable = value; }
        }

        public ParagraphIQ Paragraph
        {
            set { _paragraph = value; }
            get { return _paragraph; }
        }

        public PositionSentence Position
        {
            set { _position = value; }
            get { return _position; }
        }

        /// <summary>
        /// Keeps only Content, Space and Punctuation words, so other word types appear in TextAll
        /// but not here.
        /// </summary>
        public string Text
        {
            get
            {
                StringBuilder builder = new StringBuilder();
                if (_listAllWords != null)
                {
                    for (int i = 0; i < _listAllWords.Count; i++)
                    {
                        if (_listAllWords[i].WordType == eWordType.Content
                            || _listAllWords[i].WordType == eWordType.Space
                            || _listAllWords[i].WordType == eWordType.Punctuation)
                        {
                            builder.Append(_listAllWords[i].Text);
                        }
                    }
                }
                return builder.ToString();
            }
        }

        public string TextAll
        {
            get
            {
                StringBuilder builder = new StringBuilder();
                if (_listAllWords != null)
                {
                    for (int i = 0; i < _listAllWords.Count; i++)
                    {
                        builder.Append(_listAllWords[i].Text);
                    }
                }
                return builder.ToString();
            }
        }

        /// <summary>
        /// Sums the lengths of words of every type, not only those that Text includes.
        /// </summary>
        public int Length
        {
            get
            {
                if (_listAllWords == null)
                {
                    return 0;
                }
                int intReturnValue = 0;
                foreach (WordIQ word in _listAllWords)
                {
                    intReturnValue += word.Length;
                }
                return intReturnValue;
            }
        }

        /// <summary>
        /// Title-case test: a content word fails if it is neither Capitalized nor CapitalizedMixed
        /// and is either the very first entry of the list or longer than 3 and missing from
        /// HeadingParts. For "Guide to the Setup" the lowercase "to" and "the" have length at most
        /// 3, so the result is true; a sentence with no content words is also true.
        /// </summary>
        public bool Capitalized
        {
            get
            {
                bool boolReturnValue = true;
                for (int i = 0; i < _listAllWords.Count; i++)
                {
                    if (_listAllWords[i].WordType == eWordType.Content)
                    {
                        if (!_listAllWords[i].Capitalized)
                        {
                            if (!_listAllWords[i].CapitalizedMixed)
                            {
                                // Index 0 is the first entry of the whole list, so a sentence that
                                // opens with a space gives its first content word the short-word
                                // allowance.
                                if (i == 0)
                                {
                                    boolReturnValue = false;
                                    break;
                                }
                                if (_listAllWords[i].Length > 3)
                                {
                                    if (HeadingParts == null || !HeadingParts.ContainsKey(_listAllWords[i].TextNormalized))
                                    {
                                        boolReturnValue = false;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                return boolReturnValue;
            }
        }

        /// <summary>
        /// Same test as Capitalized but also accepts uppercase words, and takes its long-word
        /// exceptions from DocumentIQ.CapitalizationExceptions instead of HeadingParts.
        /// </summary>
        public bool CapitalizedOrCapitalizedMixedOrUppercase
        {
            get
            {
                bool boolReturnValue = true;
                for (int i = 0; i < _listAllWords.Count; i++)
                {
                    if (_listAllWords[i].WordType == eWordType.Content)
                    {
                        if (!_listAllWords[i].Capitalized)
                        {
                            if (!_listAllWords[i].CapitalizedMixed)
                            {
                                if (!_listAllWords[i].Uppercase)
                                {
                                    if (i == 0)
                                    {
                                        boolReturnValue = false;
                                        break;
                                    }
                                    if (i == _listAllWords.Count)
                                    {
                                        boolReturnValue = false;
                                        break;
                                    }
                                    if (_listAllWords[i].Length > 3)
                                    {
                                        if (!DocumentIQ.CapitalizationExceptions.ContainsKey(_listAllWords[i].TextNormalized))
                                        {
                                            boolReturnValue = false;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                return boolReturnValue;
            }
        }

        /// <summary>
        /// True when every non-numeric content word is uppercase; "ABC 123" passes because 123 is
        /// skipped, and a sentence with no content words is true.
        /// </summary>
        public bool Uppercase
        {
            get
            {
                bool boolReturnValue = true;
                for (int i = 0; i < _listAllWords.Count; i++)
                {
                    if (_listAllWords[i].WordType == eWordType.Content)
                    {
                        if (!_listAllWords[i].Numeric)
                        {
                            if (!_listAllWords[i].Uppercase)
                            {
                                boolReturnValue = false;
                                break;
                            }
                        }
                    }
                }
                return boolReturnValue;
            }
        }

        public int WordCountContent
        {
            get { return WordCount(eWordType.Content); }
        }

        /// <summary>
        /// Counts characters only in content words, via each word's CharactersList, so spaces and
        /// punctuation add nothing.
        /// </summary>
        public int WeightContent
        {
            get
            {
                int intReturnValue = 0;
                for (int i = 0; i < _listAllWords.Count; i++)
                {
                    if (_listAllWords[i].WordType == eWordType.Content)
                    {
                        intReturnValue = intReturnValue + _listAllWords[i].CharactersList.Count;
                    }
                }
                return intReturnValue;
            }
        }

        /// <summary>
        /// A new list is built on each call, with characters in word order.
        /// </summary>
        public List<CharacterIQ> CharactersList
        {
            get
            {
                List<CharacterIQ> returnValue = new List<CharacterIQ>();
                for (int i = 0; i < Words.Count; i++)
                {
                    returnValue.AddRange(Words[i].CharactersList);
                }
                return returnValue;
            }
        }

        public static Hashtable HeadingParts { get; private set; }

        public bool IsDeleted { get; set; }

        public bool ReferencePattern
        {
            set { _boolReferencePattern = value; }
            get { return _boolReferencePattern; }
        }

        public WordIQ FirstWord
        {
            get
            {
                if (_listAllWords.Count > 0)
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
                if (_listAllWords.Count > 0)
                {
                    return _listAllWords[_listAllWords.Count - 1];
                }
                return null;
            }
        }

        #endregion Properties

        #region Methods (21)

        // Public Methods (14) 

        public void AddWord(WordIQ word)
        {
            _listAllWords.Add(word);

            if (wordMove == null)
            {
                wordMove = new PositionMoveIndex(word.Position.WordIndexMove);
            }
            else
            {
                wordMove += new PositionMoveIndex(word.Position.WordIndexMove);
            }

            // Example: adding " ", " ", "Hi", " " leaves WordsTrimmed as "Hi", " ", since only
            // leading spaces are dropped.
            if (_listAllWordsTrimmed.Count > 0 || (_listAllWordsTrimmed.Count == 0 && word.WordType != eWordType.Space))
            {
                _listAllWordsTrimmed.Add(word);
            }

            _hashCode = 0;
        }

        /// <summary>
        /// Groups words by exact Text; the inner dictionary maps each word to itself and serves as
        /// a set.
        /// </summary>
        public Dictionary<string, Dictionary<WordIQ, WordIQ>> GetWords()
        {
            Dictionary<string, Dictionary<WordIQ, WordIQ>> returnValue = new Dictionary<string, Dictionary<WordIQ, WordIQ>>();
            return GetWords(returnValue, false);
        }

        public Dictionary<string, Dictionary<WordIQ, WordIQ>> GetWordsNormalized()
        {
            Dictionary<string, Dictionary<WordIQ, WordIQ>> returnValue = new Dictionary<string, Dictionary<WordIQ, WordIQ>>();
            return GetWords(returnValue, true);
        }

        /// <summary>
        /// Accepts a caller's dictionary so words from several sentences can be gathered into one
        /// map; passing the same dictionary twice for this sentence makes the inner Add throw on
        /// the repeated word key.
        /// </summary>
        public Dictionary<string, Dictionary<WordIQ, WordIQ>> GetWords(Dictionary<string, Dictionary<WordIQ, WordIQ>> returnValue, bool boolNormalized)
        {
            if (_listAllWords == null)
            {
                return returnValue;
            }
            for (int i = 0; i < _listAllWords.Count; i++)
            {
                string stringValue = string.Empty;
                if (boolNormalized)
                {
                    stringValue = _listAllWords[i].TextNormalized;
                }
                else
                {
                    stringValue = _listAllWords[i].Text;
                }
                if (!returnValue.ContainsKey(stringValue))
                {
                    returnValue.Add(stringValue, new Dictionary<WordIQ, WordIQ>());
                }
                returnValue[stringValue].Add(_listAllWords[i], _listAllWords[i]);
            }
            return returnValue;
        }


        public int WordCount(eWordType wordType)
        {
            int returnValue = 0;
            for (int i = 0; i < _listAllWords.Count; i++)
            {
                if (_listAllWords[i].WordType == wordType)
                {
                    returnValue++;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Counts content words whose NumberingPattern flag is false, so words flagged as numbering
        /// are left out of the count.
        /// </summary>
        public int WordCountContentNotNumbering()
        {
            int returnValue = 0;
            for (int i = 0; i < _listAllWords.Count; i++)
            {
                if (_listAllWords[i].WordType == eWordType.Content)
                {
                    if (!_listAllWords[i].NumberingPattern)
                    {
                        returnValue++;
                    }
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Forwards straight to wordMove, so at least one word must be subscribed or the call fails
        /// on null.
        /// </summary>
        public void MoveWords(int intStart, int intDelta)
        {
            wordMove.Invoke(intStart, intDelta);
        }

        /// <summary>
        /// Existing words are shifted up by one before the new word is inserted, so the new word
        /// keeps intWordIndex and is not shifted itself. The new word is then subscribed to wordMove.
        /// </summary>
        public WordIQ InsertWord(int intWordIndex, int positionFromTheBeginningOfParagraph)
        {
            // Appending at Count needs no shift and no link changes; an index above Count makes
            // List.Insert throw.
            if (intWordIndex < _listAllWords.Count)
            {
                // The word at the insert point and the word before it drop their links to each
                // other, so both find the new word.
                if (_listAllWords[intWordIndex].PreviousWord != null)
                {
                    _listAllWords[intWordIndex].PreviousWord.NextWord = null;
                }
                _listAllWords[intWordIndex].PreviousWord = null;
                wordMove.Invoke(intWordIndex, 1);
            }
            _listAllWords.Insert(intWordIndex, new WordIQ(this, intWordIndex, positionFromTheBeginningOfParagraph));
            wordMove += new PositionMoveIndex(_listAllWords[intWordIndex].Position.WordIndexMove);
            _hashCode = 0;
            return _listAllWords[intWordIndex];
        }

        /// <summary>
        /// The partial word is kept only in WordsPartial, so it has no place in Words,
        /// WordsTrimmed, Text or the hash, and no word index moves.
        /// </summary>
        public WordIQ AddPartialWord(int intWordIndex, int positionFromTheBeginningOfParagraph)
        {
            _listAllPartialWords.Add(new WordIQ(this, intWordIndex, positionFromTheBeginningOfParagraph));
            return _listAllPartialWords.LastOrDefault();
        }

        public CharacterIQ InsertCharacter(int intWordIndex, int intCharacterIndex, char character, string stringSymbolCodeHex, string font, string fontColor, string fontHighlight, eFontEffect fontEffect, eFontStyle fontStyle, eFontUnderlineStyle fontUnderlineStyle, eTrackChanges trackChanges, eFieldCode fieldCode)
        {
            CharacterIQ returnValue = null;
            // An index past the last word returns null and changes nothing.
            if (_listAllWords.Count - 1 >= intWordIndex)
            {
                returnValue = _listAllWords[intWordIndex].InsertCharacter(intCharacterIndex, character, stringSymbolCodeHex, font, fontColor, fontHighlight, fontEffect, fontStyle, fontUnderlineStyle, trackChanges,fieldCode);
                // A word joins WordsTrimmed with its first character, by the rule of AddWord, after
                // the last trimmed word before it (the end, when it is appended).
                if (_listAllWords[intWordIndex].CharactersList.Count == 1 && (_listAllWordsTrimmed.Count > 0 || !CharacterIQ.IsSpace(character)))
                {
                    // FindLastIndex gives -1 when no trimmed word lies before the index, so the
                    // word goes to the front. Example: with trimmed words at indexes 2 and 5, a
                    // first character in word 4 finds word 2 at slot 0 and inserts at slot 1.
                    _listAllWordsTrimmed.Insert(_listAllWordsTrimmed.FindLastIndex(x => x.Position.WordIndex < intWordIndex) + 1, _listAllWords[intWordIndex]);
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Runs from last to first, so each DeleteWord removes the tail word and no index shift is
        /// needed.
        /// </summary>
        public void DeleteWords()
        {
            if (_listAllWords == null)
            {
                return;
            }
            for (int i = _listAllWords.Count - 1; i >= 0; i--)
            {
                DeleteWord(i);
            }
        }

        public void DeleteWord(int intWordIndex)
        {
            if (_listAllWords == null)
            {
                return;
            }
            // The index must be valid for the word list, or the indexer throws.
            WordIQ word = _listAllWords[intWordIndex];
            _listAllWordsTrimmed.Remove(word);
            // Its characters leave the paragraph's search indexes with it.
            foreach (List<CharacterIQ> characters in Paragraph.CharacterDictionary.Values.Concat(Paragraph.CharacterNormalizedDictionary.Values).Concat(Paragraph.CharacterSymbolDictionary.Values))
            {
                characters.RemoveAll(x => x.Word == word);
            }
            // The word is unsubscribed before the shift so it does not move itself.
            if (wordMove != null)
            {
                wordMove -= new PositionMoveIndex(word.Position.WordIndexMove);
            }
            // Deleting the last word shifts nothing; otherwise the words after it move by -1, so
            // with four words, deleting index 1 moves the words at 2 and 3.
            if (intWordIndex < _listAllWords.Count - 1)
            {
                wordMove.Invoke(intWordIndex, -1);
            }
            _listAllWords.RemoveAt(intWordIndex);
            _hashCode = 0;
            // The word is disposed only after it has left every list and index.
            word.Dispose();
            word = null;
        }

        public void DeletePartialWords()
        {
            if (_listAllPartialWords == null)
            {
                return;
            }
            for (int i = _listAllPartialWords.Count - 1; i >= 0; i--)
            {
                DeletePartialWord(i);
            }
        }

        public void DeletePartialWord(int intWordIndex)
        {
            WordIQ word = _listAllPartialWords[intWordIndex];
            if (wordMove != null)
            {
                wordMove -= new PositionMoveIndex(word.Position.WordIndexMove);
            }
            // Partial words hold no place in Words, so no word index moves.
            _listAllPartialWords.RemoveAt(intWordIndex);
            // As in DeleteWord, the word is disposed after it leaves the list.
            word.Dispose();
            word = null;
        }

        /// <summary>
        /// Returns null, not an empty list, when no word carries anchored ids; ids found in several
        /// words are appended as often as they occur.
        /// </summary>
        public List<string> AnchoredParagraphsIds
        {
            get
            {
                List<string> returnValue = null;
                if(_listAllWords != null)
                {
                    for(int i = 0; i < _listAllWords.Count; i++)
                    {
                        if(_listAllWords[i].AnchoredParagraphsIds != null)
                        {
                            if(returnValue == null)
                            {
                                returnValue = new List<string>();
                            }
                            returnValue.AddRange(_listAllWords[i].AnchoredParagraphsIds);
                        }
                    }
                }
                return returnValue;
            }
        }

        #endregion Methods
        
        #region IDisposable
        
        /// <summary>
        /// The event fires first, while Position is still set; the lists are then cleared and
        /// nulled, but the words in them are not disposed here, unlike DeleteWords.
        /// </summary>
        public void Dispose()
        {
             if(OnDispose != null)
             {
                using (IQEventArgsPosition args = new IQEventArgsPosition(Position))
                {
                    OnDispose(this, args);
                }
             }

            if(_listAllWords != null)
            {
                _listAllWords.Clear();
            }

	        _listAllWords = null;
            
            if(_listAllPartialWords != null)
            {
                _listAllPartialWords.Clear();
            }
            _listAllPartialWords = null;
            
            if(_listAllWordsTrimmed != null)
            {
                _listAllWordsTrimmed.Clear();
            }
            _listAllWordsTrimmed = null;

            _absolutePosition = null;
            _position = null;
            _paragraph = null;
        }
        
        #endregion

        #region Custom
        /// <summary>
        /// The hash joins every word's hash with '|' and hashes that string, so the same words in
        /// another order give a different value.
        /// </summary>
        public override int GetHashCode()
        {
            if (_hashCode == 0)
            {
                StringBuilder mvarStringBuilder = new StringBuilder();
                for (int i = 0; i < _listAllWords.Count; i++)
                {
                    mvarStringBuilder.Append(_listAllWords[i].GetHashCode());
                    mvarStringBuilder.Append('|');
                }
                _hashCode = mvarStringBuilder.ToString().GetHashCode();
            }
            return _hashCode;
        }
        #endregion
    }
}
