/*
 * Models one word of a parsed document as an ordered list of CharacterIQ objects, tied to its
 * sentence and linked to neighbouring words through PreviousWord and NextWord links that are
 * looked up on first use and can cross sentence and paragraph boundaries within one story.
 * Instance properties derive text forms, casing tests, shape patterns and formatting flags from
 * the character list on every read; only PatternNumbering is cached. A large set of static
 * predicates test a word or its neighbours, and each writes its boolean result through LogStatus
 * when logging is enabled, passing level + 1 to nested checks so log lines show call depth. Static
 * helpers split raw text into tokens, classify numbering candidates and decide whether a word
 * starts a sentence or sits in a title. Each instance gets a sequential id from a shared static
 * counter; this id is its hash code and the key the Hashtable lookups use.
 */
namespace Symenex.IQ.Build {
    using System;
    using System.Collections;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using Symenex.IQ.Build.Numbering;

    /// <summary>
    /// A word owns its CharacterIQ objects: DeleteCharacter and Dispose dispose of them, so a
    /// character must not be shared with another word. Neighbour links, the owning sentence and the
    /// position are dropped on Dispose, after which most properties can no longer be read.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("WordIQ(Text = {Text})")]
    public class WordIQ : IDisposable {
        /// <summary>
        /// Format templates for log lines. MessageWithWord has seven slots ({0} to {6}),
        /// MessageWithFilterAndWord nine, MessageWithFilterWordAndGroupWord eleven and
        /// MessageWithFilterGroupWordAndWords thirteen, so a string.Format call with fewer values
        /// throws FormatException. They are public and writable, so a change made anywhere affects
        /// every later log line.
        /// </summary>
        public static string MessageWithWord = "{0} Lvl: {1} {2}: ({3}) ({4}) {5} {6}";
        public static string MessageWithFilterAndWord = "{0} Lvl: {1} Filter: {2} {3} ({4}) ({5}) {6} {7} {8}";
        public static string MessageWithFilterWordAndGroupWord = "{0} Lvl: {1} Filter: {2} {3} ({4}) ({5}) {6} {7} {8} {9} {10}";
        public static string MessageWithFilterGroupWordAndWords = "{0} Lvl: {1} Filter: {2} {3} ({4}) ({5}) {6} {7} {8} {9} {10} {11} {12}";

        /// <summary>
        /// Section labels placed in the group-word log line, one before the group's text and one
        /// before the list of its word ids, so each part can be found when reading the log.
        /// </summary>
        public static string GroupWords = "##GroupWords##";
        public static string Words = "##Words##";
        public static string Info = "##INFO##";

        #region Private Variables

        /// <summary>
        /// The word's characters in reading order. Every text, casing, pattern and formatting
        /// property is rebuilt from this list on each read; Dispose sets it to null.
        /// </summary>
        private List<CharacterIQ> _characters = new List<CharacterIQ>();
        /// <summary>
        /// Owning sentence, used to reach the paragraph and document for neighbour lookups and to
        /// propagate the NumberingPattern and ReferencePattern flags.
        /// </summary>
        private SentenceIQ _sentence;
        /// <summary>
        /// Paragraph, sentence and word indices and story type that PreviousWord and NextWord turn
        /// into list lookups; it is also printed in log lines.
        /// </summary>
        private PositionWord _position;

        private eWordType _wordType;

        /// <summary>
        /// Cached neighbour links. Null means not yet resolved or cleared, and the getters then
        /// recompute the neighbour from Position on the next read.
        /// </summary>
        private WordIQ _previousWord;
        private WordIQ _nextWord;

        /// <summary>
        /// Cache for PatternNumbering. The empty string means "not computed yet", so a word with no
        /// characters recomputes it on every read.
        /// </summary>
        private string _stringPatternNumbering = string.Empty;

        /// <summary>
        /// Plain stored definition data; nothing in this class derives or reads these two values.
        /// </summary>
        private bool _boolPartOfDefinition = false;
        private int _intDefinitionHash = 0;
        /// <summary>
        /// Word-level flags whose setters also raise the matching flag on the paragraph (and, for
        /// references, the sentence) when set to true.
        /// </summary>
        private bool _boolNumberingPattern = false;
        private bool _boolReferencePattern = false;

        /// <summary>
        /// Set once by the constructor and exposed read-only through
        /// PositionFromTheBeginningOfParagraph.
        /// </summary>
        private int _intPositionFromTheBeginningOfParagraph;

        /// <summary>
        /// Counter shared by all WordIQ instances. It starts at int.MinValue, so the first word
        /// constructed gets int.MinValue + 1.
        /// </summary>
        private static int _hashcode = int.MinValue;
        #endregion

        /// <summary>
        /// Returns the per-instance id from the constructor rather than anything derived from Text,
        /// so two words with the same text hash differently. HashText, HashTextRaw and
        /// HashTextNormalized give text-based values instead. ContinuousWords, AnInstance,
        /// AlreadyProcessed and the log lines all identify a word by this id.
        /// </summary>
        public override int GetHashCode()
        {
            return this.Hashcode;
        }

        #region Public Properties

        /// <summary>
        /// Returns PreviousWord only when it is in the same paragraph and sentence, so the first
        /// word of a sentence gets null even though PreviousWord would point to the last word of
        /// the preceding sentence. Reading it resolves and caches PreviousWord as a side effect.
        /// </summary>
        public WordIQ PreviousSentenceWord
        {
            get
            {
                if (this.PreviousWord != null
                        && this.PreviousWord.Position != null
                        && this.Position != null
                        && this.Position.ParagraphIndex == this.PreviousWord.Position.ParagraphIndex
                        && this.Position.SentenceIndex == this.PreviousWord.Position.SentenceIndex)
                {
                    return this.PreviousWord;
                }

                return null;
            }
        }

        /// <summary>
        /// Forward counterpart of PreviousSentenceWord: for the last word of a sentence it returns
        /// null, while NextWord already points into the next sentence.
        /// </summary>
        public WordIQ NextSentenceWord
        {
            get
            {
                if (this.NextWord != null
                        && this.NextWord.Position != null
                        && this.Position.ParagraphIndex == this.NextWord.Position.ParagraphIndex
                        && this.Position.SentenceIndex == this.NextWord.Position.SentenceIndex)
                {
                    return this.NextWord;
                }

                return null;
            }
        }

        /// <summary>
        /// Compares only ParagraphIndex, so it crosses sentence boundaries but stops at the
        /// paragraph start. The backward walk in CheckIfFollowsNumbering and the colon checks use
        /// this to stay inside one paragraph.
        /// </summary>
        public WordIQ PreviousParagraphWord
        {
            get
            {
                if (this.PreviousWord != null
                        && this.PreviousWord.Position != null
                        && this.Position.ParagraphIndex == this.PreviousWord.Position.ParagraphIndex)
                {
                    return this.PreviousWord;
                }

                return null;
            }
        }

        /// <summary>
        /// Forward counterpart of PreviousParagraphWord: null once the next word belongs to another
        /// paragraph or does not exist.
        /// </summary>
        public WordIQ NextParagraphWord
        {
            get
            {
                if (this.NextWord != null
                        && this.NextWord.Position != null
                        && this.Position.ParagraphIndex == this.NextWord.Position.ParagraphIndex)
                {
                    return this.NextWord;
                }

                return null;
            }
        }

        /// <summary>
        /// Resolved on first read, then cached in _previousWord. The lookup steps back one word in
        /// the sentence; failing that, it takes the last word of the previous sentence; failing
        /// that, the last word of the previous paragraph of the same story, found through
        /// StoriesParagraphs keyed by StoryType. The first word of a story gets null.
        /// </summary>
        public WordIQ PreviousWord
        {
            get
            {
                // Only computes while nothing is cached. A word without a Position cannot be
                // placed and returns whatever is cached, possibly null.
                if (_previousWord == null && this.Position != null)
                {
                    int currentWordIndex = this.Position.WordIndex;
                    if (currentWordIndex > 0)
                    {
                        // Example: WordIndex 3 gives Sentence.Words[2].
                        _previousWord = this.Sentence.Words[currentWordIndex - 1];
                    }
                    else if (this.Position.SentenceIndex > 0)
                    {
                        // Last word of the previous sentence in the same paragraph. This relies on
                        // that sentence holding at least one word; an empty one would produce
                        // index -1.
                        _previousWord = this.Sentence.Paragraph.Sentences[this.Position.SentenceIndex - 1].Words[this.Sentence.Paragraph.Sentences[this.Position.SentenceIndex - 1].Words.Count - 1];
                    }
                    else if (this.Position.ParagraphIndex > 0)
                    {
                        // Same step one level up: the last sentence of the previous paragraph in
                        // this story, then that sentence's last word. It needs that paragraph and
                        // sentence to be non-empty.
                        _previousWord = this.Sentence.Paragraph.Document.StoriesParagraphs[this.Position.StoryType][this.Position.ParagraphIndex - 1].Sentences[this.Sentence.Paragraph.Document.StoriesParagraphs[this.Position.StoryType][this.Position.ParagraphIndex - 1].Sentences.Count - 1].Words[this.Sentence.Paragraph.Document.StoriesParagraphs[this.Position.StoryType][this.Position.ParagraphIndex - 1].Sentences[this.Sentence.Paragraph.Document.StoriesParagraphs[this.Position.StoryType][this.Position.ParagraphIndex - 1].Sentences.Count - 1].Words.Count - 1];
                    }

                    // Writes the back link on the neighbour at once, so the neighbour's NextWord
                    // getter returns this word without its own index walk. The setter only stores
                    // the value, so the two getters cannot recurse into each other.
                    if (_previousWord != null)
                    {
                        _previousWord.NextWord = this;
                    }
                }

                return _previousWord;
            }

            // Stores the value without resolving anything or linking back. Setting null makes the
            // getter recompute the neighbour from Position on the next read; Dispose relies on
            // this to detach a word.
            set
            {
                _previousWord = value;
            }
        }
        /// <summary>
        /// Forward counterpart of PreviousWord. It returns the next word in the sentence, else the
        /// first word of the next sentence, else the first word of the next paragraph in the same
        /// story. At the end of the story it returns null. The result is cached and linked back the
        /// same way.
        /// </summary>
        public WordIQ NextWord
        {
            get
            {
                if (_nextWord == null && this.Position != null)
                {
                    int currentWordIndex = this.Position.WordIndex;
                    // Count - 1 > WordIndex means a later word exists. In a five-word sentence,
                    // WordIndex 3 gives Words[4], while WordIndex 4 moves on to the next sentence.
                    if ((this.Sentence.Words.Count - 1) > currentWordIndex)
                    {
                        _nextWord = this.Sentence.Words[currentWordIndex + 1];
                    }
                    else if ((this.Sentence.Paragraph.Sentences.Count - 1) > this.Position.SentenceIndex)
                    {
                        // Words[0] of the following sentence; this relies on that sentence not
                        // being empty.
                        _nextWord = this.Sentence.Paragraph.Sentences[this.Position.SentenceIndex + 1].Words[0];
                    }
                    else if ((this.Sentence.Paragraph.Document.StoriesParagraphs[this.Position.StoryType].Count - 1) > this.Position.ParagraphIndex)
                    {
                        // First word of the first sentence of the next paragraph in the same
                        // story; paragraphs of other stories are never reached.
                        _nextWord = this.Sentence.Paragraph.Document.StoriesParagraphs[this.Position.StoryType][this.Position.ParagraphIndex + 1].Sentences[0].Words[0];
                    }

                    if (_nextWord != null)
                    {
                        // Links back so the neighbour's PreviousWord getter finds this word
                        // without recomputing.
                        _nextWord.PreviousWord = this;
                    }
                }

                return _nextWord;
            }

            set
            {
                _nextWord = value;
            }
        }

        /// <summary>
        /// Id assigned once in the constructor; GetHashCode returns it unchanged for the whole
        /// lifetime of the object.
        /// </summary>
        private int Hashcode
        {
            get;
            set;
        }
        #endregion

        #region Constructor / Destructor

        /// <summary>
        /// Builds the word's PositionWord from the sentence's position and the given coordinate,
        /// and draws the next id from the shared counter. The characters list starts empty and is
        /// filled through InsertCharacter.
        /// </summary>
        public WordIQ(SentenceIQ sentence, int coordinate, int positionFromTheBeginningOfParagraph)
        {
            _sentence = sentence;
            _position = new PositionWord(sentence.Position, coordinate);
            _intPositionFromTheBeginningOfParagraph = positionFromTheBeginningOfParagraph;

            // Each construction advances the shared counter by one, so ids follow construction
            // order.
            _hashcode++;

            // Wrap-around: when the counter reaches int.MaxValue it is reset to int.MinValue, and
            // that word gets int.MinValue. So int.MaxValue is never issued, and after about 4.29
            // billion constructions ids begin to repeat.
            if (_hashcode == int.MaxValue)
            {
                _hashcode = int.MinValue;
            }

            this.Hashcode = _hashcode;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Category of the word, set by the code that builds words. The values tested in this class
        /// are Content, Space, Punctuation, Control, FieldCode and TCCode, all through
        /// WordTypeIsEqual or ContinuousWords.
        /// </summary>
        public eWordType WordType
        {
            get
            {
                return _wordType;
            }
            set
            {
                _wordType = value;
            }
        }
        /// <summary>
        /// Read by the neighbour lookups, the same-sentence and same-paragraph tests and the log
        /// formatting. Dispose sets it to null, after which the log helpers can no longer print it.
        /// </summary>
        public PositionWord Position
        {
            get
            {
                return _position;
            }
            set
            {
                _position = value;
            }
        }

        /// <summary>
        /// Value passed to the constructor; there is no setter, so it cannot change afterwards.
        /// </summary>
        public int PositionFromTheBeginningOfParagraph
        {
            get
            {
                return _intPositionFromTheBeginningOfParagraph;
            }
        }

        /// <summary>
        /// Setting true also sets the paragraph's NumberingPattern, which
        /// ParagraphHasTypedNumbering reads. Setting false clears only this word and never resets
        /// the paragraph flag, so the paragraph stays flagged once any of its words was.
        /// </summary>
        public bool NumberingPattern
        {
            get
            {
                return _boolNumberingPattern;
            }
            set
            {
                _boolNumberingPattern = value;
                if (_boolNumberingPattern)
                {
                    this.Sentence.Paragraph.NumberingPattern = _boolNumberingPattern;
                }
            }
        }
        /// <summary>
        /// Setting true marks both the paragraph and the sentence. Setting false changes only this
        /// word and leaves those flags as they were.
        /// </summary>
        public bool ReferencePattern
        {
            get
            {
                return _boolReferencePattern;
            }
            set
            {
                _boolReferencePattern = value;
                if (_boolReferencePattern)
                {
                    this.Sentence.Paragraph.ReferencePattern = _boolReferencePattern;
                    this.Sentence.ReferencePattern = _boolReferencePattern;
                }
            }
        }
        /// <summary>
        /// Stored flag with no side effects, unlike NumberingPattern and ReferencePattern.
        /// </summary>
        public bool PartOfDefinition
        {
            get
            {
                return _boolPartOfDefinition;
            }
            set
            {
                _boolPartOfDefinition = value;
            }
        }
        /// <summary>
        /// Stored value with no side effects; it is not derived from the text.
        /// </summary>
        public int DefinitionHash
        {
            get
            {
                return _intDefinitionHash;
            }
            set
            {
                _intDefinitionHash = value;
            }
        }
        /// <summary>
        /// True when the first character is uppercase and no later character is an uppercase
        /// letter. "Hello" and "H." pass, while "HeLlo", "HELLO", "hello" and "1st" fail. Digits
        /// and punctuation after the first character do not matter, and an empty word is false.
        /// </summary>
        public bool Capitalized
        {
            get
            {
                bool booleanResult = false;

                int charactersCount = _characters.Count;
                if (charactersCount > 0)
                {
                    booleanResult = char.IsUpper(_characters[0].Character);
                    // The scan starts at index 1 because the first character has already been
                    // tested; a one-character word such as "A" is decided by that test alone.
                    if (booleanResult && charactersCount > 1)
                    {
                        for (int i = 1; i < charactersCount; i++)
                        {
                            if (char.IsUpper(_characters[i].Character) && char.IsLetter(_characters[i].Character) && _characters[i].CharacterType != eCharacterType.Punctuation)
                            {
                                booleanResult = false;
                                break;
                            }
                        }
                    }
                }

                return booleanResult;
            }
        }
        /// <summary>
        /// True when no letter is lowercase. Non-letters are skipped, so "ABC-1" and even "123",
        /// which has no letters at all, count as uppercase. An empty word is false.
        /// </summary>
        public bool Uppercase
        {
            get
            {
                bool booleanResult = true;

                int charactersCount = _characters.Count;
                if (charactersCount > 0)
                {
                    for (int i = 0; i < charactersCount; i++)
                    {
                        if (!char.IsUpper(_characters[i].Character) && char.IsLetter(_characters[i].Character) && _characters[i].CharacterType != eCharacterType.Punctuation)
                        {
                            booleanResult = false;
                            break;
                        }
                    }
                }
                else
                {
                    // Without this branch the initial true would make an empty word count as
                    // uppercase.
                    booleanResult = false;
                }

                return booleanResult;
            }
        }
        /// <summary>
        /// Tests only the first character. Unlike Capitalized, later uppercase letters do not
        /// matter, so "HELLO" is true here.
        /// </summary>
        public bool IsFirstCharUpper
        {
            get
            {
                bool result = false;
                if (this.CharactersList.Count > 0 && (char.IsUpper(this.CharactersList[0].Character)))
                {
                    result = true;
                }

                return result;
            }
        }

        // It is expensive calling the property DocumentIQ.Abbreviations which we use to check if it is an abbreviation so we only will fire this property when needed.
        public bool Abbreviation
        {
            // A word is an abbreviation when its Text is a key in DocumentIQ.Abbreviations.
            // Failing that, it must contain at least one '.', at least one letter, and no digit or
            // symbol. "e.g." has two letters and two dots, so it passes; "No.5" has a digit and
            // fails; "." alone has no letter and fails.
            get
            {
                bool booleanResult = false;

                if (DocumentIQ.Abbreviations.ContainsKey(this.Text))
                {
                    booleanResult = true;
                }
                else
                {
                    // Counts dots with the shared static helper; only a word with at least one dot
                    // goes on to the character-class test.
                    int intMissingDotCount = CheckIfWordContains(this, '.');
                    if (intMissingDotCount > 0)
                    {
                        // Numbers cannot be part of an Abbreviation.
                        int intLetter = 0;
                        int intDigit = 0;
                        int intPunctuation = 0;
                        int intSeparator = 0;
                        int intSymbol = 0;

                        // Each character falls into the first matching class only. Only the
                        // letter, digit and symbol counts take part in the decision below.
                        foreach (CharacterIQ character in _characters)
                        {
                            if (char.IsLetter(character.Character))
                            {
                                intLetter++;
                            }
                            else if (char.IsDigit(character.Character))
                            {
                                intDigit++;
                            }
                            else if (char.IsPunctuation(character.Character))
                            {
                                intPunctuation++;
                            }
                            else if (char.IsSeparator(character.Character))
                            {
                                intSeparator++;
                            }
                            else if (char.IsSymbol(character.Character))
                            {
                                intSymbol++;
                            }
                        }

                        // Punctuation and spaces may appear freely, so "U. S." passes with two
                        // letters, two dots and a separator.
                        if (intLetter > 0 && intDigit == 0 && intSymbol == 0)
                        {
                            booleanResult = true;
                        }
                    }
                }

                return booleanResult;
            }
        }

        // It is expensive calling the property DocumentIQ.AbbreviationsCompany which we use to check if it is an abbreviation so we only will fire this property when needed.
        public bool AbbreviationCompany
        {
            // Only a lookup of the full Text in DocumentIQ.AbbreviationsCompany. Unlike
            // Abbreviation, there is no fallback test on dots and letters.
            get
            {
                bool booleanResult = false;

                if (DocumentIQ.AbbreviationsCompany.ContainsKey(this.Text))
                {
                    booleanResult = true;
                }

                return booleanResult;
            }
        }
        /// <summary>
        /// Delegates to the static string overload on Text, so left-to-right marks are left out of
        /// the test.
        /// </summary>
        public bool NumberingCandidate
        {
            get
            {
                return IsNumberingCandidate(this.Text);
            }
        }
        /// <summary>
        /// True when the first character is uppercase and the remaining letters include at least
        /// one uppercase and one lowercase letter. "McDonald" is true. "Hello" (only lowercase
        /// after the first letter), "HELLO" (only uppercase) and any one-character word are false.
        /// </summary>
        public bool CapitalizedMixed
        {
            get
            {
                bool booleanResult = false;

                bool booleanUpper = false;
                bool booleanLower = false;

                int charactersCount = _characters.Count;
                if (charactersCount > 0)
                {
                    bool booleanFirstLetter = char.IsUpper(_characters[0].Character);
                    if (booleanFirstLetter && charactersCount > 1)
                    {
                        for (int i = 1; i < charactersCount; i++)
                        {
                            if (char.IsLetter(_characters[i].Character))
                            {
                                if (char.IsUpper(_characters[i].Character))
                                {
                                    booleanUpper = true;
                                }
                                else
                                {
                                    booleanLower = true;
                                }

                                // Stops scanning once both cases have been seen, since the answer
                                // cannot change after that.
                                if (booleanUpper && booleanLower)
                                {
                                    break;
                                }
                            }
                        }

                        if (booleanUpper && booleanLower)
                        {
                            booleanResult = true;
                        }
                    }
                }

                return booleanResult;
            }
        }
        /// <summary>
        /// True when the word has at least two characters and contains both an uppercase and a
        /// lowercase letter anywhere, the first character included. "hEllo" and "Hello" are true;
        /// "hello" and "HELLO" are false.
        /// </summary>
        public bool Mixed
        {
            get
            {
                bool booleanUpper = false;
                bool booleanLower = false;

                int charactersCount = _characters.Count;
                if (charactersCount > 1)
                {
                    for (int index = 0; index < charactersCount; index++)
                    {
                        if (char.IsLetter(_characters[index].Character))
                        {
                            if (char.IsUpper(_characters[index].Character))
                            {
                                booleanUpper = true;
                            }
                            else
                            {
                                booleanLower = true;
                            }

                            if (booleanUpper && booleanLower)
                            {
                                return true;
                            }
                        }
                    }
                }

                return false;
            }
        }
        /// <summary>
        /// Uses double.TryParse with the current culture and default number styles. Besides plain
        /// digits it accepts signs, a decimal point, exponents and culture-specific thousands
        /// separators, e.g. "-1.5" or "1e3", so the result can depend on the culture.
        /// </summary>
        public bool Numeric
        {
            get
            {
                double value;
                return double.TryParse(Text, out value);
            }
        }
        /// <summary>
        /// False for an empty word and true for a single character. Otherwise it is true only when
        /// every character equals the last one: "---" is true, "-.-" is false.
        /// </summary>
        public bool AllCharactersIdentical
        {
            get
            {
                bool booleanResult = true;

                if (this.CharactersList == null || this.CharactersList.Count == 0)
                {
                    booleanResult = false;
                }
                else
                {
                    List<char> charactersList = this.CharactersList.Select(x => x.Character).ToList();
                    booleanResult = CheckIfAllCharactersIdentical(charactersList);
                }

                return booleanResult;
            }
        }

        /// <summary>
        /// Builds the text from the characters on every read and drops
        /// DocumentIQ.LEFT_TO_RIGHT_MARK. As a result Text.Length can be smaller than Length, which
        /// counts every character. After Dispose the list is null and this returns an empty string.
        /// </summary>
        public String Text
        {
            get
            {
                if (_characters == null)
                {
                    return string.Empty;
                }

                var markToSkip = DocumentIQ.LEFT_TO_RIGHT_MARK;

                var sb = new StringBuilder(_characters.Count);
                for (var index = 0; index < _characters.Count; index++)
                {
                    CharacterIQ character = _characters[index];
                    if (character.Character != markToSkip) {
                        
                        sb.Append(character.Character);
                    }
                }

                return sb.ToString();
            }
        }

        /// <summary>
        /// string.GetHashCode of Text: equal texts give equal values, unlike GetHashCode, which is
        /// per instance. String hash codes are not guaranteed to be the same across processes.
        /// </summary>
        public int HashText
        {
            get
            {
                return this.Text.GetHashCode();
            }
        }

        /// <summary>
        /// Prefers each character's CharacterRaw and falls back to Character when CharacterRaw
        /// equals DocumentIQ.CHARACTER_NULL. Unlike Text, it keeps left-to-right marks.
        /// </summary>
        public String TextRaw
        {
            get
            {
                var stringBuilder = new System.Text.StringBuilder();
                if (_characters != null)
                {
                    foreach (CharacterIQ character in _characters)
                    {
                        stringBuilder.Append(character.CharacterRaw != Symenex.IQ.Build.DocumentIQ.CHARACTER_NULL ? character.CharacterRaw : character.Character);
                    }
                }

                return stringBuilder.ToString();
            }
        }

        /// <summary>
        /// Hash of TextRaw, so it can differ from HashText for the same word when raw and display
        /// characters differ.
        /// </summary>
        public int HashTextRaw
        {
            get
            {
                return this.TextRaw.GetHashCode();
            }
        }

        /// <summary>
        /// Lowercases Text with the current culture. WordIsAnd, WordIsAM,
        /// APredefinedNumberingKeyword and similar checks compare against this form.
        /// </summary>
        public String TextNormalized
        {
            get
            {
                return this.Text.ToLower();
            }
        }

        /// <summary>
        /// Text-based hash of the lowercased form, so "And" and "and" hash alike.
        /// </summary>
        public int HashTextNormalized
        {
            get
            {
                return this.TextNormalized.GetHashCode();
            }
        }
        /// <summary>
        /// Counts every character, left-to-right marks included. IsASingleLetterWord uses this
        /// count, while LengthLessThan4 and LengthLessThan5 use Text.Length.
        /// </summary>
        public int Length
        {
            get
            {
                return _characters.Count;
            }
        }

        /// <summary>
        /// True if any character is flagged Symbol on its CharacterIQ or is a Unicode symbol by
        /// char.IsSymbol (math, currency, modifier and other symbols). False for a null or empty
        /// list.
        /// </summary>
        public bool HasSymbol
        {
            get
            {
                if (_characters != null)
                {
                    foreach (CharacterIQ character in _characters)
                    {
                        if (character.Symbol || char.IsSymbol(character.Character))
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Builds a new dictionary on each read that groups the characters by their char value,
        /// each list in word order. Example: "added" gives 'a' with one entry, 'd' with three and
        /// 'e' with one.
        /// </summary>
        public Dictionary<char, List<CharacterIQ>> CharacterDictionary
        {
            get
            {
                Dictionary<char, List<CharacterIQ>> characterDictionary = new Dictionary<char, List<CharacterIQ>>();
                char key;

                foreach (CharacterIQ character in _characters)
                {
                    key = character.Character;
                    if (!characterDictionary.ContainsKey(key))
                    {
                        characterDictionary.Add(key, new List<CharacterIQ>());
                    }

                    // Grows a full list by exactly one slot instead of letting List<T> double its
                    // capacity, so each list's capacity ends up equal to its count.
                    if (characterDictionary[key].Capacity == characterDictionary[key].Count)
                    {
                        characterDictionary[key].Capacity = characterDictionary[key].Capacity + 1;
                    }

                    characterDictionary[key].Add(character);
                }

                return characterDictionary;
            }
        }
        /// <summary>
        /// Same grouping, but keys are lowercased with char.ToLower, so "Aa" gives one key 'a'
        /// holding both characters, each keeping its own case.
        /// </summary>
        public Dictionary<char, List<CharacterIQ>> CharacterNormalizedDictionary
        {
            get
            {
                Dictionary<char, List<CharacterIQ>> characterDictionary = new Dictionary<char, List<CharacterIQ>>();
                char key;

                foreach (CharacterIQ character in _characters)
                {
                    key = char.ToLower(character.Character);
                    if (!characterDictionary.ContainsKey(key))
                    {
                        characterDictionary.Add(key, new List<CharacterIQ>());
                    }

                    if (characterDictionary[key].Capacity == characterDictionary[key].Count)
                    {
                        characterDictionary[key].Capacity = characterDictionary[key].Capacity + 1;
                    }

                    characterDictionary[key].Add(character);
                }

                return characterDictionary;
            }
        }

        /// <summary>
        /// Returns the live list, not a copy. Changes made through it skip InsertCharacter and
        /// DeleteCharacter, and they do not refresh an already cached PatternNumbering.
        /// </summary>
        public List<CharacterIQ> CharactersList
        {
            get
            {
                return _characters;
            }
        }

        /// <summary>
        /// Owning sentence given to the constructor; null after Dispose.
        /// </summary>
        public SentenceIQ Sentence
        {
            get
            {
                return _sentence;
            }
        }
        /// <summary>
        /// Maps every letter to "A" regardless of case and every digit to "N", and keeps any other
        /// character, one output character per input. "Ab1." gives "AAN.". The PatternCapitalized*
        /// predicates compare against this form.
        /// </summary>
        public string PatternCapitalized
        {
            get
            {
                StringBuilder stringBuilder = new StringBuilder();

                foreach (CharacterIQ character in _characters)
                {
                    if (char.IsLetter(character.Character))
                    {
                        stringBuilder.Append("A");
                    }
                    else if (char.IsDigit(character.Character))
                    {
                        stringBuilder.Append("N");
                    }
                    else
                    {
                        stringBuilder.Append(character.Character);
                    }
                }

                return stringBuilder.ToString();
            }
        }

        /// <summary>
        /// Like PatternCapitalized but keeps case: uppercase letters become "A" and lowercase ones
        /// "a", so "Ab1." gives "AaN.".
        /// </summary>
        public string Pattern
        {
            get
            {
                StringBuilder stringBuilder = new StringBuilder();

                foreach (CharacterIQ character in _characters)
                {
                    if (char.IsLetter(character.Character))
                    {
                        stringBuilder.Append(char.IsUpper(character.Character) ? "A" : "a");
                    }
                    else if (char.IsDigit(character.Character))
                    {
                        stringBuilder.Append("N");
                    }
                    else
                    {
                        stringBuilder.Append(character.Character);
                    }
                }

                return stringBuilder.ToString();
            }
        }

        /// <summary>
        /// Same mapping as Pattern, but a mapped value equal to the one before it is dropped, so
        /// runs collapse. "12.a)" gives "N.a)" and "10..b" gives "N.a". The result is cached after
        /// the first non-empty computation, so later character changes are not reflected.
        /// </summary>
        public string PatternNumbering
        {
            get
            {
                if (_stringPatternNumbering == string.Empty)
                {
                    StringBuilder stringBuilder = new StringBuilder();
                    char characterLast = '#';
                    char characterConverted;

                    foreach (CharacterIQ character in _characters)
                    {
                        if (char.IsLetter(character.Character))
                        {
                            if (char.IsUpper(character.Character))
                            {
                                characterConverted = 'A';
                            }
                            else
                            {
                                characterConverted = 'a';
                            }
                        }
                        else if (char.IsDigit(character.Character))
                        {
                            characterConverted = 'N';
                        }
                        else
                        {
                            characterConverted = character.Character;
                        }

                        // Appends on the first character, or when the mapped value differs from
                        // the previous mapped value. Because characterLast holds mapped values,
                        // "Ab" maps to "Aa" and keeps both characters, while "AB" collapses to
                        // "A".
                        if (((stringBuilder.Length > 0) && (characterLast != characterConverted)) || stringBuilder.Length == 0)
                        {
                            stringBuilder.Append(characterConverted);
                        }

                        characterLast = characterConverted;
                    }

                    _stringPatternNumbering = stringBuilder.ToString();
                }

                return _stringPatternNumbering;
            }
        }

        /// <summary>
        /// Null when the list is null (after Dispose) or empty, instead of throwing.
        /// </summary>
        public CharacterIQ FirstCharacter
        {
            get
            {
                if (_characters == null)
                {
                    return null;
                }

                if (_characters.Count <= 0)
                {
                    return null;
                }

                return _characters[0];
            }
        }

        /// <summary>
        /// Null under the same conditions as FirstCharacter; otherwise the final character,
        /// left-to-right mark included.
        /// </summary>
        public CharacterIQ LastCharacter
        {
            get
            {
                if (_characters == null)
                {
                    return null;
                }

                if (_characters.Count <= 0)
                {
                    return null;
                }

                return _characters[_characters.Count - 1];
            }
        }

        /// <summary>
        /// Concatenates the AnchoredParagraphsIds of all characters in word order and keeps
        /// duplicates. It returns null, not an empty list, when no character has any, so callers
        /// must test for null.
        /// </summary>
        public List<string> AnchoredParagraphsIds
        {
            get
            {
                List<string> anchoredTextIds = null;

                foreach (var characterIQ in _characters)
                {
                    if (characterIQ.AnchoredParagraphsIds != null)
                    {
                        if (anchoredTextIds == null)
                        {
                            anchoredTextIds = new List<string>();
                        }

                        anchoredTextIds.AddRange(characterIQ.AnchoredParagraphsIds);
                    }
                }

                return anchoredTextIds;
            }
        }

        #endregion

        #region Functions

        /// <summary>
        /// ORs the FontEffect flags of all characters. continuous stays true only while each
        /// character's effect equals the OR accumulated so far: two characters with the same effect
        /// keep it true, while a second character with a different effect sets it false. An empty
        /// word returns None with continuous true.
        /// </summary>
        public eFontEffect GetFlagFontEffect(out bool continuous)
        {
            eFontEffect result = eFontEffect.None;

            continuous = true;
            for (int index = 0; index < CharactersList.Count; index++)
            {
                CharacterIQ characterIQ = CharactersList[index];
                if (index > 0)
                {
                    if (result != characterIQ.FontEffect)
                    {
                        continuous = false;

                    }
                }

                result |= characterIQ.FontEffect;
            }

            return result;
        }

        /// <summary>
        /// Same OR and continuity logic for FontStyle. It also reports whether every character has
        /// the Italic flag and whether every one has Bold, using HasFlag, so Bold|Italic counts for
        /// both. Because both start at true, an empty word reports all-italic and all-bold.
        /// </summary>
        public eFontStyle GetFlagFontStyle(out bool continuous, out bool isAllItalic, out bool isAllBold)
        {
            eFontStyle result = eFontStyle.Regular;

            continuous = true;
            isAllItalic = true;
            isAllBold = true;
            for (int index = 0; index < CharactersList.Count; index++)
            {
                CharacterIQ characterIQ = CharactersList[index];
                if (index > 0)
                {
                    if (result != characterIQ.FontStyle)
                    {
                        continuous = false;
                    }
                }

                if (!characterIQ.FontStyle.HasFlag(eFontStyle.Italic))
                {
                    isAllItalic = false;
                }

                if (!characterIQ.FontStyle.HasFlag(eFontStyle.Bold))
                {
                    isAllBold = false;
                }

                result |= characterIQ.FontStyle;
            }

            return result;
        }

        /// <summary>
        /// Collapses consecutive equal underline styles, then removes repeats. The styles None,
        /// None, Single, None give [None, Single, None] after the loop, and [None, Single] after
        /// Intersect, which yields each distinct element once in order of first appearance. An
        /// empty word gives an empty list.
        /// </summary>
        public IEnumerable<eFontUnderlineStyle> GetFlagFontUnderlineStyle()
        {
            List<eFontUnderlineStyle> resultList = new List<eFontUnderlineStyle>();

            for (int index = 0; index < CharactersList.Count; index++)
            {
                CharacterIQ characterIQ = CharactersList[index];
                if (index == 0)
                {
                    resultList.Add(characterIQ.FontUnderlineStyle);
                }
                else
                {
                    if (resultList[resultList.Count() - 1] != characterIQ.FontUnderlineStyle)
                    {
                        resultList.Add(characterIQ.FontUnderlineStyle);
                    }
                }
            }

            if (resultList.Count > 1)
            {
                resultList = resultList.Intersect(resultList).ToList();
            }

            return resultList;
        }

        /// <summary>
        /// Same OR and continuity logic as GetFlagFontEffect, applied to each character's
        /// FieldCode.
        /// </summary>
        public eFieldCode GetFlagFieldCode(out bool continuous)
        {
            eFieldCode result = eFieldCode.None;

            continuous = true;
            for (int index = 0; index < CharactersList.Count; index++)
            {
                CharacterIQ characterIQ = CharactersList[index];
                if (index > 0)
                {
                    if (result != characterIQ.FieldCode)
                    {
                        continuous = false;
                    }
                }

                result |= characterIQ.FieldCode;
            }

            return result;
        }

        /// <summary>
        /// Discards the continuity result; CheckIfMatchItalicBoldUnderlineStyleName compares the
        /// combined value with eFieldCode.FieldCode.
        /// </summary>
        public eFieldCode GetFlagFieldCode()
        {
            bool continuous;

            return GetFlagFieldCode(out continuous);
        }

        /// <summary>
        /// Same collapsing as GetFlagFontUnderlineStyle for TrackChanges values, but repeats are
        /// removed with Distinct.
        /// </summary>
        public IEnumerable<eTrackChanges> GetFlagTrackChanges()
        {
            List<eTrackChanges> resultList = new List<eTrackChanges>();

            for (int index = 0; index < CharactersList.Count; index++)
            {
                CharacterIQ characterIQ = CharactersList[index];
                if (index == 0)
                {
                    resultList.Add(characterIQ.TrackChanges);
                }
                else
                {
                    // Compares with the last entry added, so only a change of state adds one.
                    if (resultList[resultList.Count - 1] != characterIQ.TrackChanges)
                    {
                        resultList.Add(characterIQ.TrackChanges);
                    }
                }
            }

            if (resultList.Count > 1)
            {
                resultList = resultList.Distinct().ToList();
            }

            return resultList;
        }

        /// <summary>
        /// Orders words by Text with string.CompareTo, which compares by the current culture. A
        /// null other throws NullReferenceException.
        /// </summary>
        public int CompareTo(WordIQ other)
        {
            return this.Text.CompareTo(other.Text);
        }
        #endregion

        #region Business Logic

        /// <summary>
        /// Wraps the character and its formatting in a new CharacterIQ owned by this word and
        /// returns it. It is inserted at intCharacterIndex, which must be between 0 and Count
        /// inclusive or List.Insert throws ArgumentOutOfRangeException. The same index is passed to
        /// the CharacterIQ constructor.
        /// </summary>
        public CharacterIQ InsertCharacter(int intCharacterIndex, char character, string stringSymbolCodeHex, string font, string fontColor, string fontHighlight, eFontEffect fontEffect, eFontStyle fontStyle, eFontUnderlineStyle fontUnderlineStyle, eTrackChanges trackChanges, eFieldCode fieldCode)
        {
            CharacterIQ insertedCharacterIQ = null;
            _characters.Insert(intCharacterIndex, new CharacterIQ(this, character, intCharacterIndex, stringSymbolCodeHex, font, fontColor, fontHighlight, fontEffect, fontStyle, fontUnderlineStyle, trackChanges, fieldCode));
            insertedCharacterIQ = _characters[intCharacterIndex];

            return insertedCharacterIQ;
        }

        /// <summary>
        /// Walks from the end so that each RemoveAt leaves the indexes still to visit unchanged;
        /// every character is also disposed.
        /// </summary>
        public void DeleteCharacters()
        {
            for (int intCharacterIndex = _characters.Count - 1; intCharacterIndex >= 0; intCharacterIndex--)
            {
                DeleteCharacter(intCharacterIndex);
            }
        }
        /// <summary>
        /// Removes the character from the list before disposing it, so the list never holds a
        /// disposed object. An index outside 0..Count-1 throws ArgumentOutOfRangeException.
        /// </summary>
        public void DeleteCharacter(int intCharacterIndex)
        {
            CharacterIQ characterIQ = _characters[intCharacterIndex];

            _characters.RemoveAt(intCharacterIndex);
            characterIQ.Dispose();
            characterIQ = null;
        }

        /// <summary>
        /// Raised with this word as sender when it is released. ReleaseFromResultsTerm carries an
        /// IQEventOperation; ReleaseFromResultsGui carries an IQEventArgsPosition built from
        /// Position.
        /// </summary>
        public event IQ_ActionRequest ReleaseFromResultsTerm;
        public event IQ_ActionRequestPosition ReleaseFromResultsGui;

        /// <summary>
        /// Raises the term event with eOperation.Delete. RunReleaseFromResultsTermsInstance raises
        /// the same event with eOperation.DeleteInstance, so handlers can tell the two apart.
        /// Neither does anything without a handler.
        /// </summary>
        public void RunReleaseFromResultsTerm()
        {
            if (ReleaseFromResultsTerm != null)
            {
                ReleaseFromResultsTerm(this, new IQEventOperation(eOperation.Delete, false));
            }
        }

        /// <summary>
        /// Instance variant of the term release; Dispose never raises it, so callers must invoke it
        /// themselves.
        /// </summary>
        public void RunReleaseFromResultsTermsInstance()
        {
            if (ReleaseFromResultsTerm != null)
            {
                ReleaseFromResultsTerm(this, new IQEventOperation(eOperation.DeleteInstance, false));
            }
        }

        /// <summary>
        /// Drops every ReleaseFromResultsTerm handler at once. ReleaseFromResultsGui handlers stay
        /// attached, and a later Dispose still raises that event.
        /// </summary>
        public void Unsubscribe_ReleaseFromResultsTerm()
        {
            ReleaseFromResultsTerm = null;
        }

        /// <summary>
        /// The args object is disposed as soon as the handlers return, so a handler must copy what
        /// it needs rather than keep the args.
        /// </summary>
        public void RunReleaseFromResultsGui()
        {
            if (ReleaseFromResultsGui != null)
            {
                using (IQEventArgsPosition IQEventArgsPosition = new IQEventArgsPosition(this.Position))
                {
                    ReleaseFromResultsGui(this, IQEventArgsPosition);
                }
            }
        }

        /// <summary>
        /// Same as the parameterless overload, with the target string added to the args.
        /// </summary>
        public void RunReleaseFromResultsGui(string target)
        {
            if (ReleaseFromResultsGui != null)
            {
                using (IQEventArgsPosition IQEventArgsPosition = new IQEventArgsPosition(this.Position, target))
                {
                    ReleaseFromResultsGui(this, IQEventArgsPosition);
                }
            }
        }

        /// <summary>
        /// The order matters. Both release events fire first, while Position and the characters are
        /// still available to handlers; only then are the links cleared, the characters disposed
        /// and all references dropped. It reads the cached fields, not the PreviousWord and
        /// NextWord properties, so it never starts a neighbour lookup.
        /// </summary>
        public void Dispose()
        {
            RunReleaseFromResultsTerm();
            RunReleaseFromResultsGui();
            // The words on either side drop their links to it, so both find their new neighbour.
            if (_previousWord != null)
            {
                _previousWord.NextWord = null;
            }
            if (_nextWord != null)
            {
                _nextWord.PreviousWord = null;
            }

            // Each character is disposed and its slot set to null before the list is cleared and
            // released.
            for (int index = 0; index < _characters.Count; index++)
            {
                if (_characters[index] != null)
                {
                    _characters[index].Dispose();
                    _characters[index] = null;
                }
            }

            _characters.Clear();
            _characters = null;
            _sentence = null;
            _position = null;
            _previousWord = null;
            _nextWord = null;
        }

        /// <summary>
        /// Splits a plain string without exploding punctuation; the rules are given on the
        /// TextExtendedIQ overload.
        /// </summary>
        public static List<string> ParseStringIntoWordStrings(String stringToParse)
        {
            return ParseStringIntoWordStrings(stringToParse, false);
        }
        /// <summary>
        /// Wraps each char in a CharacterIQ with empty font, colour and highlight and no effects,
        /// runs the character-level splitter, and returns each token's Text. A null stringToParse
        /// throws ArgumentNullException from the query.
        /// </summary>
        public static List<string> ParseStringIntoWordStrings(String stringToParse, bool boolExplodePunctuation)
        {
            return (from item in ParseStringIntoWordStrings(new TextExtendedIQ((from c in stringToParse select new CharacterIQ(c, string.Empty, string.Empty, string.Empty, string.Empty, eFontEffect.None, eFontStyle.Regular, eFontUnderlineStyle.None, eTrackChanges.None, eFieldCode.None)).ToList(), eCompareTypeSpacesHyphenes.Normalized), boolExplodePunctuation) select item.Text).ToList();
        }
        /// <summary>
        /// Character-level split with punctuation kept inside words where possible.
        /// </summary>
        public static List<TextExtendedIQ> ParseStringIntoWordStrings(TextExtendedIQ stringToParse)
        {
            return ParseStringIntoWordStrings(stringToParse, false);
        }
        /// <summary>
        /// Splits characters into tokens: runs of word characters, single whitespace characters and
        /// single punctuation marks. "end. Next" gives "end", ".", " ", "Next". A mark between a
        /// word run and a following letter or digit stays inside the word, so "e.g" and "3.14" stay
        /// whole. boolExplodePunctuation turns this off, and every mark becomes its own token.
        /// </summary>
        public static List<TextExtendedIQ> ParseStringIntoWordStrings(TextExtendedIQ stringToParse, bool boolExplodePunctuation)
        {
            List<TextExtendedIQ> texts = new List<TextExtendedIQ>();
            List<CharacterIQ> chars = new List<CharacterIQ>();
            // True while the current chunk began with a space or non-breaking space. It is not
            // reset when a punctuation token is emitted, so it still describes the chunk before
            // that token.
            bool booleanSpace = false;
            for (int i = 0; i < stringToParse.CharacterList.Count; i++)
            {
                CharacterIQ currentCharacter = stringToParse.CharacterList[i];
                char character = stringToParse.CharacterList[i].Character;

                // The first character always starts a chunk. If it is punctuation it is emitted
                // alone at once, even DocumentIQ.QUOTE or QUOTE_H, which later positions treat as
                // ordinary characters; chars is then empty for the next character.
                if (i == 0)
                {
                    chars.Add(currentCharacter);
                    if (character == DocumentIQ.SPACE || character == DocumentIQ.SPACE_NONBREAKING)
                    {
                        booleanSpace = true;
                    }
                    else
                    {
                        booleanSpace = false;

                        if (char.IsPunctuation(character))
                        {
                            if (chars.Count > 0)
                            {
                                texts.Add(new TextExtendedIQ(chars, eCompareTypeSpacesHyphenes.Normalized));
                            }
                            chars = new List<CharacterIQ>();
                        }
                    }
                }
                else
                {
                    // DocumentIQ.QUOTE and QUOTE_H are excluded here, so after the first position
                    // they fall to the else branch and join the surrounding run.
                    if (char.IsPunctuation(character) && character != DocumentIQ.QUOTE && character != DocumentIQ.QUOTE_H)
                    {
                        if (chars.Count > 0)
                        {
                            // Keeps the mark inside the current word only when the chunk is not
                            // whitespace, another character follows, that character is a letter or
                            // digit, and exploding is off. So "a.b" stays one token, while "a. b"
                            // and "a." do not.
                            if (!booleanSpace && i + 1 < stringToParse.CharacterList.Count && char.IsLetterOrDigit(stringToParse.CharacterList[i + 1].Character) && !boolExplodePunctuation)
                            {
                                chars.Add(currentCharacter);
                                continue;
                            }
                            else
                            {
                                if (chars.Count > 0)
                                {
                                    texts.Add(new TextExtendedIQ(chars, eCompareTypeSpacesHyphenes.Normalized));
                                }
                                chars = new List<CharacterIQ>();
                            }
                        }

                        // The mark becomes a one-character token. When chars was already empty,
                        // for example right after another mark, nothing is flushed first, so
                        // "a..b" gives "a", ".", ".", "b".
                        texts.Add(new TextExtendedIQ(new List<CharacterIQ>() { currentCharacter }, eCompareTypeSpacesHyphenes.Normalized));
                    }
                    else
                    {
                        // Taken together, the four clauses start a new chunk before every space or
                        // non-breaking space and before the first character after one. Each
                        // whitespace character therefore becomes its own token: "a  b" gives "a",
                        // " ", " ", "b".
                        if ((character != DocumentIQ.SPACE && booleanSpace != false) ||
                            (character == DocumentIQ.SPACE && booleanSpace == false) ||
                            (character != DocumentIQ.SPACE_NONBREAKING && booleanSpace != false) ||
                            (character == DocumentIQ.SPACE_NONBREAKING && booleanSpace == false))
                        {
                            if (chars.Count > 0)
                            {
                                texts.Add(new TextExtendedIQ(chars, eCompareTypeSpacesHyphenes.Normalized));
                            }
                            chars = new List<CharacterIQ>();
                        }

                        // The character joins the current chunk, which may just have been reset by
                        // the test above.
                        chars.Add(currentCharacter);

                        if (character == DocumentIQ.SPACE || character == DocumentIQ.SPACE_NONBREAKING)
                        {
                            booleanSpace = true;
                        }
                        else
                        {
                            booleanSpace = false;
                        }
                    }
                }
            }

            // Flushes the last open chunk; an empty input returns an empty list.
            if (chars.Count > 0)
            {
                texts.Add(new TextExtendedIQ(chars, eCompareTypeSpacesHyphenes.Normalized));
            }

            return texts;
        }

        /// <summary>
        /// Counts the characters whose Character (not CharacterRaw) equals the given char exactly,
        /// case included; 0 when there are none. Abbreviation uses it to count dots.
        /// </summary>
        public static int CheckIfWordContains(WordIQ word, char character)
        {
            int result = 0;

            for (int index = 0; index < word.CharactersList.Count; index++)
            {
                if (word.CharactersList[index].Character == character)
                {
                    result++;
                }
            }

            return result;
        }
        /// <summary>
        /// True when the string has at least one letter, digit or symbol and at least one
        /// punctuation mark or separator. Hyphens, as judged by CharacterIQ.IsHyphen, and the two
        /// DocumentIQ quote characters do not count as punctuation. "1." and "a)" are true; "12",
        /// "." and the empty string are false. A space is a separator, so "1 2" also qualifies.
        /// </summary>
        public static bool IsNumberingCandidate(String stringCandidate)
        {
            bool booleanResult = false;

            int intLetter = 0;
            int intDigit = 0;
            int intPunctuation = 0;
            int intSeparator = 0;
            int intSymbol = 0;

            for (int index = 0; index < stringCandidate.Length; index++)
            {
                if (char.IsLetter(stringCandidate[index]))
                {
                    intLetter++;
                }
                else if (char.IsDigit(stringCandidate[index]))
                {
                    intDigit++;
                }
                else if (char.IsPunctuation(stringCandidate[index]))
                {
                    if (!CharacterIQ.IsHyphen(stringCandidate[index]) &&
                        stringCandidate[index] != DocumentIQ.QUOTE &&
                        stringCandidate[index] != DocumentIQ.QUOTE_H)
                    {
                        intPunctuation++;
                    }
                }
                else if (char.IsSeparator(stringCandidate[index]))
                {
                    intSeparator++;
                }
                else if (char.IsSymbol(stringCandidate[index]))
                {
                    intSymbol++;
                }
            }

            if ((intLetter + intDigit + intSymbol) > 0 && (intPunctuation + intSeparator) > 0)
            {
                booleanResult = true;
            }

            return booleanResult;
        }

        /// <summary>
        /// Concatenates the words' Text with nothing in between and tests the result, so ["1", "."]
        /// is a candidate although neither word qualifies alone.
        /// </summary>
        public static bool IsNumberingCandidate(List<WordIQ> listWordIQ)
        {
            StringBuilder stringBuilder = new StringBuilder();

            for (int index = 0; index < listWordIQ.Count; index++)
            {
                stringBuilder.Append(listWordIQ[index].Text);
            }

            return IsNumberingCandidate(stringBuilder.ToString());
        }

        /// <summary>
        /// True when wordSecond directly follows wordFirst within one paragraph: same
        /// ParagraphIndex, and each is the other's neighbour by id. Passing the words in reverse
        /// order gives false. Reading NextWord and PreviousWord may resolve and cache those links.
        /// </summary>
        public static bool ContinuousWords(WordIQ wordFirst, WordIQ wordSecond, bool boolExplodePunctuation)
        {
            bool booleanResult = true;

            if (boolExplodePunctuation)
            {
                //Words "Nombre_de_m" and ".u" are two different words.
                if (wordFirst.WordType == eWordType.Punctuation || wordSecond.WordType == eWordType.Punctuation)
                {
                    return false;
                }
            }

            // The paragraph test runs first, so pairs split by a paragraph break are rejected even
            // though NextWord links them across it.
            if (wordFirst.Position.ParagraphIndex != wordSecond.Position.ParagraphIndex)
            {
                booleanResult = false;
            }
            else if (wordFirst.NextWord == null || wordSecond.PreviousWord == null
                     || wordFirst.NextWord.GetHashCode() != wordSecond.GetHashCode()
                     || wordSecond.PreviousWord.GetHashCode() != wordFirst.GetHashCode())
            {
                return false;
            }

            return booleanResult;
        }

        /// <summary>
        /// Converts the string to a char list and applies the list rule; a null string throws from
        /// ToCharArray.
        /// </summary>
        public static bool CheckIfAllCharactersIdentical(String stringText)
        {
            bool booleanResult = true;

            List<char> characters = stringText.ToCharArray().ToList();
            booleanResult = CheckIfAllCharactersIdentical(characters);

            return booleanResult;
        }
        /// <summary>
        /// Compares each entry with the last one. Null or empty gives false, and a single element
        /// gives true.
        /// </summary>
        public static bool CheckIfAllCharactersIdentical(List<char> charactersList)
        {
            bool booleanResult = true;

            if (charactersList == null || charactersList.Count == 0)
            {
                booleanResult = false;
            }
            else
            {
                char characterLast = charactersList[charactersList.Count - 1];
                for (int i = 0; i < charactersList.Count; i++)
                {
                    if (characterLast != charactersList[i])
                    {
                        booleanResult = false;
                        break;
                    }
                }
            }

            return booleanResult;
        }

        /// <summary>
        /// Not a digits-only test: anything double.TryParse accepts under the current culture
        /// passes, such as "-2.5" or "1e3", while "12a" fails.
        /// </summary>
        public static bool CheckIfAllCharactersNumeric(String stringText)
        {
            double value = 0;
            return double.TryParse(stringText, out value);
        }

        /// <summary>
        /// Acts only when the word's paragraph is flagged NumberingPattern. It then walks back
        /// through earlier words of the same paragraph, skipping every non-Content word, and the
        /// first Content word found decides: true if that word has NumberingPattern, false
        /// otherwise. An unflagged paragraph, or one with no earlier Content word, gives false.
        /// </summary>
        public static bool CheckIfFollowsNumbering(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = false;

            // Nested checks log one level deeper than this method's own line, written at the
            // caller's level at the end.
            int newLevel = level + 1;
            if (ParagraphHasTypedNumbering(rootFunction, newLevel, word, filter, callingFunction))
            {
                for (WordIQ wordPrevious = word.PreviousParagraphWord; WordExists(wordPrevious); wordPrevious = wordPrevious.PreviousParagraphWord)
                {
                    if (WordTypeIsEqual(rootFunction, newLevel, wordPrevious, eWordType.Content, filter, callingFunction))
                    {
                        if (!HasTypedNumbering(rootFunction, newLevel, wordPrevious, filter, callingFunction))
                        {
                            break;
                        }
                        else
                        {
                            result = true;
                            break;
                        }
                    }
                }
            }

            LogStatus(rootFunction, level, word, "CheckIfFollowsNumbering", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Null test used as the loop condition of the backward walks.
        /// </summary>
        static bool WordExists(WordIQ word)
        {
            return word != null;
        }

        /// <summary>
        /// Reads the word's own NumberingPattern flag and logs it as WordHasTypedNumbering.
        /// IsNumberingPattern reads the same flag under a different log name.
        /// </summary>
        public static bool HasTypedNumbering(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = word.NumberingPattern;

            LogStatus(rootFunction, level, word, "WordHasTypedNumbering", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// The paragraph flag becomes true as soon as any of its words has NumberingPattern set to
        /// true, and stays true afterwards.
        /// </summary>
        static bool ParagraphHasTypedNumbering(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = word.Sentence.Paragraph.NumberingPattern;

            LogStatus(rootFunction, level, word, "ParagraphHasTypedNumbering", result, filter, callingFunction);
            return result;
        }


        /// <summary>
        /// Walks back over the earlier words of the same sentence. It returns false at the first
        /// Content word that is not Numeric and has neither NumberingPattern nor ListnumPattern
        /// set; every other word is passed over. The first word of a sentence gets true. After a
        /// Content word "Hello" the result is false; if the only earlier Content word is "12", it
        /// is true.
        /// </summary>
        public static bool CheckIfFollowsNoContentNoNumbersInSentence(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool booleanResult = true;

            int newLevel = level + 1;
            for (WordIQ wordPrevious = word.PreviousSentenceWord; WordExists(wordPrevious); wordPrevious = wordPrevious.PreviousSentenceWord)
            {
                if (WordTypeIsEqual(rootFunction, newLevel, wordPrevious, eWordType.Content, filter, callingFunction) &&
                        !wordPrevious.Numeric &&
                        !wordPrevious.NumberingPattern &&
                        !wordPrevious.ListnumPattern &&
                        wordPrevious.WordType != eWordType.Space)
                {
                    booleanResult = false;
                    break;
                }
            }

            LogStatus(rootFunction, level, word, "CheckIfFollowsNoContentNoNumbersInSentence", booleanResult, filter, callingFunction);
            return booleanResult;
        }

        /// <summary>
        /// Writes a line only when DataObjectIQ.LoggingEnabled is set. The caller evaluates the
        /// arguments, including any neighbour lookups, before this test, so disabling logging skips
        /// formatting but not those lookups. Without a word the line shows #EMPTY#, id 0 and
        /// position P: -1 S: -1 W: -1.
        /// </summary>
        public static void LogStatus(string rootFunction, int level, String functionName, bool status, string filter, string callingFunction)
        {
            if (DataObjectIQ.LoggingEnabled)
            {
                string message = GetFormattedMessageWithFilterAndWord(rootFunction, level, null, filter, callingFunction, functionName, status);

                Symenex.Logging.Logger.Write(message);
            }
        }

        /// <summary>
        /// Word overload used by the predicates after they compute their result. The word passed is
        /// often a neighbour rather than the word tested, and it may be null.
        /// </summary>
        public static void LogStatus(string rootFunction, int level, WordIQ word, String functionName, bool status, string filter, string callingFunction)
        {
            if (DataObjectIQ.LoggingEnabled)
            {
                string message = GetFormattedMessageWithFilterAndWord(rootFunction, level, word, filter, callingFunction, functionName, status);

                Symenex.Logging.Logger.Write(message);
            }
        }

        /// <summary>
        /// Adds the group's text and the ids of its non-space words. groupWord must not be null,
        /// since GetGroupWordAsString reads its Text.
        /// </summary>
        public static void LogStatus(string rootFunction, int level, GroupWordsIQ groupWord, WordIQ word, String functionName, bool status, string filter, string callingFunction)
        {
            if (DataObjectIQ.LoggingEnabled)
            {
                string message = GetFormattedMessageWithFilterWordAndGroupWord(rootFunction, level, groupWord, word, filter, callingFunction, functionName, status);

                Symenex.Logging.Logger.Write(message);
            }
        }

        /// <summary>
        /// Fills MessageWithFilterAndWord with rootFunction, level, filter, callingFunction, a
        /// display form of the word, its id, its position, functionName and status. The display
        /// form turns empty text into #EMPTY#, whitespace-only text into #Space#, and a lone "(" or
        /// ")" into LeftParen or RightParen.
        /// </summary>
        public static string GetFormattedMessageWithFilterAndWord(string rootFunction, int level, WordIQ word, string filter, string callingFunction, String functionName, bool status)
        {
            string wordAsString = "#EMPTY#";
            if (word != null)
            {
                if (string.IsNullOrEmpty(word.Text))
                {
                    wordAsString = "#EMPTY#";
                }
                else if (string.IsNullOrWhiteSpace(word.Text))
                {
                    wordAsString = "#Space#";
                }
                else
                {
                    wordAsString = word.Text;
                }

                if (wordAsString == "(")
                {
                    wordAsString = "LeftParen";
                }
                else if (wordAsString == ")")
                {
                    wordAsString = "RightParen";
                }
            }

            int wordHashCode = word != null ? word.GetHashCode() : 0;

            // For a non-null word, Position must be set, since ToString is called on it; after
            // Dispose it is null.
            String wordPosition = word != null ? word.Position.ToString() : "P: -1 S: -1 W: -1";

            return string.Format(MessageWithFilterAndWord, rootFunction, level.ToString(), filter, callingFunction, wordAsString, wordHashCode, wordPosition, functionName, status.ToString());
        }


        /// <summary>
        /// Same word handling, but fills the thirteen slots of MessageWithFilterGroupWordAndWords,
        /// adding the GroupWords label, the group as "text (id)", the Words label and the
        /// comma-separated ids of the group's non-space words.
        /// </summary>
        public static string GetFormattedMessageWithFilterWordAndGroupWord(string rootFunction, int level, GroupWordsIQ groupWord, WordIQ word, string filter, string callingFunction, String functionName, bool status)
        {
            string wordAsString = "#EMPTY#";
            if (word != null)
            {
                if (string.IsNullOrEmpty(word.Text))
                {
                    wordAsString = "#EMPTY#";
                }
                else if (string.IsNullOrWhiteSpace(word.Text))
                {
                    wordAsString = "#Space#";
                }
                else
                {
                    wordAsString = word.Text;
                }

                if (wordAsString == "(")
                {
                    wordAsString = "LeftParen";
                }
                else if (wordAsString == ")")
                {
                    wordAsString = "RightParen";
                }
            }

            string groupWordAsString = GetGroupWordAsString(groupWord);
            string groupWordHashCodes = GetWordsAsHashcodes(groupWord);

            int wordHashCode = word != null ? word.GetHashCode() : 0;

            String wordPosition = word != null ? word.Position.ToString() : "P: -1 S: -1 W: -1";

            return string.Format(MessageWithFilterGroupWordAndWords, rootFunction, level.ToString(), filter, callingFunction, wordAsString, wordHashCode, wordPosition, functionName, status.ToString(), GroupWords, groupWordAsString, Words, groupWordHashCodes);
        }

        /// <summary>
        /// Shorter seven-slot MessageWithWord line. It uses raw Text without the #EMPTY#, #Space#
        /// or parenthesis substitutions, and an empty position rather than the placeholder when
        /// word is null.
        /// </summary>
        public static string GetFormattedMessage(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            string text = word != null ? word.Text : string.Empty;

            int wordHashCode = word != null ? word.GetHashCode() : 0;

            String wordPosition = word != null ? word.Position.ToString() : string.Empty;

            return string.Format(MessageWithWord, rootFunction, level.ToString(), filter, text, wordHashCode, wordPosition, callingFunction);
        }
        /// <summary>
        /// Lists the ids of the group's non-space words, each followed by ", ", the last one
        /// included, e.g. "12, 15, ". It returns an empty string when all words are spaces.
        /// </summary>
        static string GetWordsAsHashcodes(GroupWordsIQ gWord)
        {
            var wordsAsString = new StringBuilder();

            foreach (WordIQ word in gWord.Words)
            {
                if (word.WordType != eWordType.Space)
                {
                    wordsAsString.Append(word.GetHashCode());
                    wordsAsString.Append(", ");
                }
            }

            return wordsAsString.ToString();
        }
        /// <summary>
        /// Formats a word as its Text, a space and its id in parentheses, e.g. "Hello (42)"; a null
        /// word throws.
        /// </summary>
        public static String GetWordAsString(WordIQ word)
        {
            var wordAsString = new System.Text.StringBuilder();
            wordAsString.Append(word.Text);
            wordAsString.Append(" ");
            wordAsString.Append("(");
            wordAsString.Append(word.GetHashCode());
            wordAsString.Append(")");
            return wordAsString.ToString();
        }

        /// <summary>
        /// Same "text (id)" format for a group, using GroupWordsIQ.Text and the group's
        /// GetHashCode.
        /// </summary>
        public static String GetGroupWordAsString(GroupWordsIQ word)
        {
            var wordAsString = new System.Text.StringBuilder();
            wordAsString.Append(word.Text);
            wordAsString.Append(" ");
            wordAsString.Append("(");
            wordAsString.Append(word.GetHashCode());
            wordAsString.Append(")");
            return wordAsString.ToString();
        }

        /// <summary>
        /// Starts from true and returns false only when CheckIfFollowsNoContentNoNumbersInSentence
        /// finds a plain Content word before this one. That test is reached only if every gate
        /// passes: a previous word in the paragraph; not after a colon, or followed by a
        /// capitalized word; a sentence that is not the paragraph's first or is not capitalized; no
        /// preceding numbering; a previous word in the sentence. Failing any gate leaves the result
        /// true.
        /// </summary>
        public static bool CheckIfFirstWord(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool booleanResult = true;
            int newLevel = level + 1;
            if (PreviousWordInParagraphExists(rootFunction, newLevel, word, filter, callingFunction))
            {
                bool booleanisWordAfterColon = WordIsAfterColon(rootFunction, newLevel, word, filter, callingFunction);
                // Short-circuit order: when the word is not after a colon,
                // WordIsFollowedByCapitalizedWord is never called and writes no log line.
                if (!booleanisWordAfterColon || (booleanisWordAfterColon && WordIsFollowedByCapitalizedWord(rootFunction, newLevel, word, filter, callingFunction)))
                {
                    if (SentenceIsNotTheFirstSentenceInTheParagraph(rootFunction, newLevel, word, filter, callingFunction) ||
                        !SentenceIsCapitalizedOrCapitalizedMixedOrUpperCase(rootFunction, newLevel, word, filter, callingFunction))
                    {
                        if (!CheckIfFollowsNumbering(rootFunction, newLevel, word, filter, callingFunction))
                        {
                            // Example: for "sat" in the paragraph's second sentence "The cat sat",
                            // the gates pass unless numbering precedes it, and the Content word
                            // "cat" before it makes the result false.
                            if (PreviousWordInSentenceExists(rootFunction, newLevel, word, filter, callingFunction))
                            {
                                booleanResult = CheckIfFollowsNoContentNoNumbersInSentence(rootFunction, newLevel, word, filter, callingFunction);
                            }
                        }
                    }
                }
            }

            LogStatus(rootFunction, level, word, "CheckIfFirstWord", booleanResult, filter, callingFunction);
            return booleanResult;
        }

        /// <summary>
        /// Reads SentenceIndex from the sentence's own Position; 0 marks the first sentence of its
        /// paragraph.
        /// </summary>
        private static bool SentenceIsNotTheFirstSentenceInTheParagraph(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = word.Sentence.Position.SentenceIndex != 0;

            LogStatus(rootFunction, level, word, "SentenceIsNotTheFirstSentenceInTheParagraph", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Delegates to SentenceIQ.CapitalizedOrCapitalizedMixedOrUppercase, so the casing rules
        /// applied are the sentence's.
        /// </summary>
        private static bool SentenceIsCapitalizedOrCapitalizedMixedOrUpperCase(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = word.Sentence.CapitalizedOrCapitalizedMixedOrUppercase;

            LogStatus(rootFunction, level, word, "SentenceIsCapitalizedOrCapitalizedMixedOrUpperCase", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Logs the neighbour rather than the word itself; when there is none, the line shows the
        /// null-word placeholders.
        /// </summary>
        public static bool PreviousWordInSentenceExists(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = word.PreviousSentenceWord != null;

            LogStatus(rootFunction, level, word.PreviousSentenceWord, "PreviousWordInSentenceExists", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Writes up to three lines: WordTypeIsEqual two levels down when the neighbour exists,
        /// PreviousWordInSentenceTypeMatches one level down, and this method at the caller's level.
        /// </summary>
        public static bool PreviousWordInSentenceATcCode(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            int newLevel = level + 1;
            bool result = PreviousWordInSentenceTypeMatches(rootFunction, newLevel, word, eWordType.TCCode, filter, callingFunction);

            LogStatus(rootFunction, level, word.PreviousSentenceWord, "PreviousWordInSentenceATcCode", result, filter, callingFunction);
            return result;
        }
        /// <summary>
        /// False, not an exception, when no earlier word exists in the sentence.
        /// </summary>
        public static bool PreviousWordInSentenceASpace(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            int newLevel = level + 1;
            bool result = PreviousWordInSentenceTypeMatches(rootFunction, newLevel, word, eWordType.Space, filter, callingFunction);

            LogStatus(rootFunction, level, word.PreviousSentenceWord, "PreviousWordInSentenceASpace", result, filter, callingFunction);
            return result;
        }
        /// <summary>
        /// False without an exception when there is no previous word in the sentence, because
        /// WordTypeIsEqual returns false for null.
        /// </summary>
        private static bool PreviousWordInSentenceTypeMatches(string rootFunction, int level, WordIQ word, eWordType wordType, string filter, string callingFunction)
        {
            int newLevel = level + 1;
            bool result = WordTypeIsEqual(rootFunction, newLevel, word.PreviousSentenceWord, wordType, filter, callingFunction);

            LogStatus(rootFunction, level, word.PreviousSentenceWord, "PreviousWordInSentenceTypeMatches", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Negates PreviousWordInSentenceAQuote; both write a log line, the inner one a level
        /// deeper.
        /// </summary>
        public static bool PreviousWordInSentenceNotAQuote(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            int newLevel = level + 1;
            bool result = !PreviousWordInSentenceAQuote(rootFunction, newLevel, word, filter, callingFunction);

            LogStatus(rootFunction, level, word.PreviousSentenceWord, "PreviousWordInSentenceNotAQuote", result, filter, callingFunction);
            return result;
        }
        /// <summary>
        /// Needs an existing previous word in the sentence, since TextMatches reads its Text. The
        /// whole text must equal the DocumentIQ.QUOTE character, ignoring case.
        /// </summary>
        public static bool PreviousWordInSentenceAQuote(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = TextMatches(word.PreviousSentenceWord, DocumentIQ.QUOTE.ToString(CultureInfo.InvariantCulture));

            LogStatus(rootFunction, level, word.PreviousSentenceWord, "PreviousWordInSentenceAQuote", result, filter, callingFunction);
            return result;
        }
        /// <summary>
        /// Negation of PreviousWordInSentenceAQuote_H, with the same need for an existing previous
        /// word.
        /// </summary>
        public static bool PreviousWordInSentenceNotAQuote_H(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            int newLevel = level + 1;
            bool result = !PreviousWordInSentenceAQuote_H(rootFunction, newLevel, word, filter, callingFunction);

            LogStatus(rootFunction, level, word.PreviousSentenceWord, "PreviousWordInSentenceNotAQuote_H", result, filter, callingFunction);
            return result;
        }
        /// <summary>
        /// Same whole-text test against DocumentIQ.QUOTE_H.
        /// </summary>
        public static bool PreviousWordInSentenceAQuote_H(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = TextMatches(word.PreviousSentenceWord, DocumentIQ.QUOTE_H.ToString(CultureInfo.InvariantCulture));

            LogStatus(rootFunction, level, word.PreviousSentenceWord, "PreviousWordInSentenceAQuote_H", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Tests word.PreviousWord.PreviousWord, so it crosses sentence and paragraph boundaries.
        /// word.PreviousWord must exist, since the log call reads PreviousWord.PreviousWord; a
        /// missing second word only makes the type test false.
        /// </summary>
        public static bool PreviousPreviousWordTypeAContent(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            int newLevel = level + 1;
            bool result = PreviousWordTypeMatches(rootFunction, newLevel, word.PreviousWord, eWordType.Content, filter, callingFunction);

            LogStatus(rootFunction, level, word.PreviousWord.PreviousWord, "PreviousPreviousWordTypeAContent", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// word.PreviousSentenceWord must exist; only the second step back may be missing.
        /// </summary>
        public static bool PreviousPreviousWordInSentenceExists(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = word.PreviousSentenceWord.PreviousSentenceWord != null;

            LogStatus(rootFunction, level, word.PreviousSentenceWord.PreviousSentenceWord, "PreviousPreviousWordInSentenceExists", result, filter, callingFunction);
            return result;
        }
        /// <summary>
        /// Applies the one-step type test to the previous word, so the type compared is that of the
        /// word two places back in the same sentence. It is false when that word is missing, but
        /// the previous word itself must exist.
        /// </summary>
        public static bool PreviousPreviousWordInSentenceAContent(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            int newLevel = level + 1;
            bool result = PreviousWordInSentenceTypeMatches(rootFunction, newLevel, word.PreviousSentenceWord, eWordType.Content, filter, callingFunction);

            LogStatus(rootFunction, level, word.PreviousSentenceWord.PreviousSentenceWord, "PreviousPreviousWordInSentenceAContent", result, filter, callingFunction);
            return result;
        }
        /// <summary>
        /// TCCode variant of the two-steps-back type test, with the same need for an existing
        /// previous word.
        /// </summary>
        public static bool PreviousPreviousWordInSentenceATcCode(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            int newLevel = level + 1;
            bool result = PreviousWordInSentenceTypeMatches(rootFunction, newLevel, word.PreviousSentenceWord, eWordType.TCCode, filter, callingFunction);

            LogStatus(rootFunction, level, word.PreviousSentenceWord.PreviousSentenceWord, "PreviousPreviousWordInSentenceATcCode", result, filter, callingFunction);
            return result;
        }
        /// <summary>
        /// Both earlier words in the sentence must exist. Uppercase treats a word with no letters,
        /// such as "42", as uppercase.
        /// </summary>
        public static bool PreviousPreviousWordInSentenceAnUppercase(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = word.PreviousSentenceWord.PreviousSentenceWord.Uppercase;

            LogStatus(rootFunction, level, word.PreviousSentenceWord.PreviousSentenceWord, "PreviousPreviousWordInSentenceAnUppercase", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Length counts every character of the word two places back, left-to-right marks included.
        /// </summary>
        public static bool PreviousPreviousWordInSentenceLengthGreaterThanOne(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = word.PreviousSentenceWord.PreviousSentenceWord.Length > 1;

            LogStatus(rootFunction, level, word.PreviousSentenceWord.PreviousSentenceWord, "PreviousPreviousWordInSentenceLengthGreaterThanOne", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// The &amp;&amp; chain is ordered so each step guards the next: the next word in the
        /// sentence must exist and be Space, the one after must exist and be Content, and only then
        /// is it tested for Capitalized or CapitalizedMixed, which would throw on a missing word.
        /// For ":" in "Note: Apply now", with " " typed Space and "Apply" Content, this is true.
        /// </summary>
        private static bool WordIsFollowedByCapitalizedWord(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            int newLevel = level + 1;
            bool result = NextWordInSentenceExists(rootFunction, newLevel, word, filter, callingFunction) &&
                NextWordInSentenceASpace(rootFunction, newLevel, word, filter, callingFunction) &&
                NextNextWordInSentenceExists(rootFunction, newLevel, word, filter, callingFunction) &&
                NextNextWordInSentenceAContent(rootFunction, newLevel, word, filter, callingFunction) &&
                (NextNextWordInSentenceCapitalized(rootFunction, newLevel, word, filter, callingFunction) ||
                 NextNextWordInSentenceCapitalizedMixed(rootFunction, newLevel, word, filter, callingFunction));

            LogStatus(rootFunction, level, word, "WordIsFollowedByCapitalizedWord", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// word.NextWord must exist. The lookup crosses sentence and paragraph boundaries, so the
        /// word two ahead may lie in another paragraph.
        /// </summary>
        public static bool NextNextWordExists(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = word.NextWord.NextWord != null;

            LogStatus(rootFunction, level, word.NextWord.NextWord, "NextNextWordExists", result, filter, callingFunction);
            return result;
        }
        /// <summary>
        /// Both following words in the sentence must exist; NextNextWordInSentenceExists can
        /// confirm the second one.
        /// </summary>
        public static bool NextNextWordInSentenceCapitalized(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = word.NextSentenceWord.NextSentenceWord.Capitalized;

            LogStatus(rootFunction, level, word.NextSentenceWord.NextSentenceWord, "NextNextWordInSentenceCapitalized", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Same preconditions as NextNextWordInSentenceCapitalized, using the mixed-capitalization
        /// rule.
        /// </summary>
        public static bool NextNextWordInSentenceCapitalizedMixed(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = word.NextSentenceWord.NextSentenceWord.CapitalizedMixed;

            LogStatus(rootFunction, level, word.NextSentenceWord.NextSentenceWord, "NextNextWordInSentenceCapitalizedMixed", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Same preconditions. Uppercase also counts a word with no letters, so a number two places
        /// ahead passes.
        /// </summary>
        public static bool NextNextWordInSentenceUpperCase(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = word.NextSentenceWord.NextSentenceWord.Uppercase;

            LogStatus(rootFunction, level, word.NextSentenceWord.NextSentenceWord, "NextNextWordInSentenceUpperCase", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Same preconditions. The number test is double.TryParse under the current culture.
        /// </summary>
        public static bool NextNextWordInSentenceNumeric(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = word.NextSentenceWord.NextSentenceWord.Numeric;

            LogStatus(rootFunction, level, word.NextSentenceWord.NextSentenceWord, "NextNextWordInSentenceNumeric", result, filter, callingFunction);
            return result;
        }
        /// <summary>
        /// Applies the one-step type test to the next word, so it inspects the word two places
        /// ahead. word.NextSentenceWord must exist; a missing second word gives false.
        /// </summary>
        public static bool NextNextWordInSentenceASpace(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            int newLevel = level + 1;
            bool result = NextWordInSentenceTypeMatches(rootFunction, newLevel, word.NextSentenceWord, eWordType.Space, filter, callingFunction);

            LogStatus(rootFunction, level, word.NextSentenceWord.NextSentenceWord, "NextNextWordInSentenceASpace", result, filter, callingFunction);
            return result;
        }
        /// <summary>
        /// Content variant of the two-steps-ahead type test, used by
        /// WordIsFollowedByCapitalizedWord after both existence checks.
        /// </summary>
        private static bool NextNextWordInSentenceAContent(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            int newLevel = level + 1;
            bool result = NextWordInSentenceTypeMatches(rootFunction, newLevel, word.NextSentenceWord, eWordType.Content, filter, callingFunction);

            LogStatus(rootFunction, level, word.NextSentenceWord.NextSentenceWord, "NextNextWordInSentenceAContent", result, filter, callingFunction);
            return result;
        }
        /// <summary>
        /// word.NextSentenceWord must exist; NextWordInSentenceExists is the check that guards it
        /// in WordIsFollowedByCapitalizedWord.
        /// </summary>
        public static bool NextNextWordInSentenceExists(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = word.NextSentenceWord.NextSentenceWord != null;

            LogStatus(rootFunction, level, word.NextSentenceWord.NextSentenceWord, "NextNextWordInSentenceExists", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Both following words in the sentence must exist. The candidate rule is
        /// IsNumberingCandidate on that word's Text.
        /// </summary>
        public static bool NextNextWordInSentenceANumberingCandidate(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = word.NextSentenceWord.NextSentenceWord.NumberingCandidate;

            LogStatus(rootFunction, level, word.NextSentenceWord.NextSentenceWord, "NextNextWordInSentenceANumberingCandidate", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Words without letters, such as "123", count as uppercase.
        /// </summary>
        public static bool IsUppercase(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = (word.Uppercase);

            LogStatus(rootFunction, level, word, "IsUppercase", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Negation of IsNumberingPattern; both log, the inner one a level deeper.
        /// </summary>
        public static bool IsNotANumberingPattern(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            int newLevel = level + 1;
            bool result = !IsNumberingPattern(rootFunction, newLevel, word, filter, callingFunction);

            LogStatus(rootFunction, level, word, "IsNotANumberingPattern", result, filter, callingFunction);
            return result;
        }
        /// <summary>
        /// Reads the flag set through the NumberingPattern property, not a text test.
        /// </summary>
        public static bool IsNumberingPattern(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = word.NumberingPattern;

            LogStatus(rootFunction, level, word, "IsNumberingPattern", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Negation of the logged candidate test; the inner call binds to the five-argument
        /// overload, not the string overload.
        /// </summary>
        public static bool IsNotANumberingCandidate(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            int newLevel = level + 1;
            bool result = !IsNumberingCandidate(rootFunction, newLevel, word, filter, callingFunction);

            LogStatus(rootFunction, level, word, "IsNotANumberingCandidate", result, filter, callingFunction);
            return result;
        }
        /// <summary>
        /// Text test from IsNumberingCandidate(string): something alphanumeric or symbolic plus
        /// punctuation or a separator.
        /// </summary>
        public static bool IsNumberingCandidate(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = word.NumberingCandidate;

            LogStatus(rootFunction, level, word, "IsNumberingCandidate", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Negation of IsAnAbbreviation, so a word like "x.y" that is not in the list but has a dot
        /// and letters is still treated as an abbreviation.
        /// </summary>
        public static bool IsNotAnAbbreviation(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            int newLevel = level + 1;
            bool result = !IsAnAbbreviation(rootFunction, newLevel, word, filter, callingFunction);

            LogStatus(rootFunction, level, word, "IsNotAnAbbreviation", result, filter, callingFunction);
            return result;
        }
        /// <summary>
        /// Uses the full Abbreviation rule: the list lookup first, then the dot-and-letters
        /// fallback.
        /// </summary>
        public static bool IsAnAbbreviation(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = word.Abbreviation;

            LogStatus(rootFunction, level, word, "IsAnAbbreviation", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// These type tests return false for a null word, and in that case only the outer method
        /// writes a line.
        /// </summary>
        public static bool TypeASpace(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            int newLevel = level + 1;
            bool result = WordTypeIsEqual(rootFunction, newLevel, word, eWordType.Space, filter, callingFunction);

            LogStatus(rootFunction, level, word, "TypeASpace", result, filter, callingFunction);
            return result;
        }
        /// <summary>
        /// Logged as NotAContent. It is true for a null word, because the inner test returns false.
        /// </summary>
        public static bool TypeNotAContent(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            int newLevel = level + 1;
            bool result = !WordTypeIsEqual(rootFunction, newLevel, word, eWordType.Content, filter, callingFunction);

            LogStatus(rootFunction, level, word, "NotAContent", result, filter, callingFunction);
            return result;
        }
        /// <summary>
        /// Content type test; false for null.
        /// </summary>
        public static bool TypeAContent(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            int newLevel = level + 1;
            bool result = WordTypeIsEqual(rootFunction, newLevel, word, eWordType.Content, filter, callingFunction);

            LogStatus(rootFunction, level, word, "TypeAContent", result, filter, callingFunction);
            return result;
        }
        /// <summary>
        /// Control type test; false for null.
        /// </summary>
        public static bool TypeAControl(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            int newLevel = level + 1;
            bool result = WordTypeIsEqual(rootFunction, newLevel, word, eWordType.Control, filter, callingFunction);

            LogStatus(rootFunction, level, word, "TypeAControl", result, filter, callingFunction);
            return result;
        }
        /// <summary>
        /// Punctuation type test; false for null.
        /// </summary>
        public static bool TypeAPunctuation(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            int newLevel = level + 1;
            bool result = WordTypeIsEqual(rootFunction, newLevel, word, eWordType.Punctuation, filter, callingFunction);

            LogStatus(rootFunction, level, word, "TypeAPunctuation", result, filter, callingFunction);
            return result;
        }
        /// <summary>
        /// FieldCode type test; false for null.
        /// </summary>
        public static bool TypeAFieldCode(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            int newLevel = level + 1;
            bool result = WordTypeIsEqual(rootFunction, newLevel, word, eWordType.FieldCode, filter, callingFunction);

            LogStatus(rootFunction, level, word, "TypeAFieldCode", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// True only for a one-character word that is one of &lt; &gt; ( ) { } [ ], so "()" and
        /// "(a" are false. Logged as IsParentheses.
        /// </summary>
        public static bool IsFromParenthesesFamily(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = false;

            if ((word.CharactersList != null))
            {
                if (word.CharactersList.Count == 1)
                {
                    char character = word.CharactersList[0].Character;
                    switch (character)
                    {
                        case '<':
                        case '>':
                        case '(':
                        case ')':
                        case '{':
                        case '}':
                        case '[':
                        case ']':
                            result = true;
                            break;
                        default:
                            break;
                    }
                }
            }

            LogStatus(rootFunction, level, word, "IsParentheses", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Opening members only: &lt; ( { [. Logged as IsParenthesesOpen.
        /// </summary>
        public static bool IsFromParenthesesOpenFamily(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = false;

            if ((word.CharactersList != null))
            {
                if (word.CharactersList.Count == 1)
                {
                    char character = word.CharactersList[0].Character;
                    switch (character)
                    {
                        case '<':
                        case '(':
                        case '{':
                        case '[':
                            result = true;
                            break;
                        default:
                            break;
                    }
                }
            }

            LogStatus(rootFunction, level, word, "IsParenthesesOpen", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Negation of IsCapitalized, so it is true for an empty word as well as for "hello" or
        /// "HELLO".
        /// </summary>
        public static bool IsNotCapitalized(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            int newLevel = level + 1;
            bool result = !IsCapitalized(rootFunction, newLevel, word, filter, callingFunction);

            LogStatus(rootFunction, level, word, "IsNotCapitalized", result, filter, callingFunction);
            return result;
        }
        /// <summary>
        /// Capitalized rule: uppercase first character and no later uppercase letter.
        /// </summary>
        public static bool IsCapitalized(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = word.Capitalized;

            LogStatus(rootFunction, level, word, "IsCapitalized", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// CapitalizedMixed rule: uppercase first character, then both cases among the remaining
        /// letters.
        /// </summary>
        public static bool IsCapitalizedMixed(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = word.CapitalizedMixed;

            LogStatus(rootFunction, level, word, "IsCapitalizedMixed", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// PatternCapitalized maps every letter to "A", so this is true only for words with no
        /// letters; digits, punctuation and symbols do not matter.
        /// </summary>
        public static bool PatternCapitalizedDoesNotContainA(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = !word.PatternCapitalized.Contains("A");

            LogStatus(rootFunction, level, word, "PatternCapitalizedDoesNotContainA", result, filter, callingFunction);
            return result;
        }
        /// <summary>
        /// True when the word has no digit, since every digit maps to "N"; a letter N maps to "A"
        /// and cannot affect the result.
        /// </summary>
        public static bool PatternCapitalizedDoesNotContainN(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = !word.PatternCapitalized.Contains("N");

            LogStatus(rootFunction, level, word, "PatternCapitalizedDoesNotContainN", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// True when the first character is a digit.
        /// </summary>
        public static bool PatternCapitalizedStartsWithN(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = word.PatternCapitalized.StartsWith("N");

            LogStatus(rootFunction, level, word, "PatternCapitalizedStartsWithN", result, filter, callingFunction);
            return result;
        }
        /// <summary>
        /// The pattern must equal "AN" exactly: one letter, then one digit, e.g. "B2".
        /// </summary>
        public static bool PatternCapitalizedIsAN(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = word.PatternCapitalized.CompareTo("AN") == 0;

            LogStatus(rootFunction, level, word, "PatternCapitalizedIsAN", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Exactly one letter then two digits, e.g. "A12".
        /// </summary>
        public static bool PatternCapitalizedIsANN(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = word.PatternCapitalized.CompareTo("ANN") == 0;

            LogStatus(rootFunction, level, word, "PatternCapitalizedIsANN", result, filter, callingFunction);
            return result;
        }
        /// <summary>
        /// Exactly two letters then one digit, e.g. "AB3".
        /// </summary>
        public static bool PatternCapitalizedIsAAN(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = word.PatternCapitalized.CompareTo("AAN") == 0;

            LogStatus(rootFunction, level, word, "PatternCapitalizedIsAAN", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Exactly two letters then two digits, e.g. "AB12".
        /// </summary>
        public static bool PatternCapitalizedIsAANN(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = word.PatternCapitalized.CompareTo("AANN") == 0;

            LogStatus(rootFunction, level, word, "PatternCapitalizedIsAANN", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Two letters, a digit, then a letter, e.g. "AB1C".
        /// </summary>
        public static bool PatternCapitalizedIsAANA(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = word.PatternCapitalized.CompareTo("AANA") == 0;

            LogStatus(rootFunction, level, word, "PatternCapitalizedIsAANA", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Negation of Numeric, so a culture-dependent number format can make it true or false.
        /// </summary>
        public static bool IsNotNumeric(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = !word.Numeric;

            LogStatus(rootFunction, level, word, "IsNotNumeric", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Letter, digit, letter, e.g. "A1B".
        /// </summary>
        public static bool PatternCapitalizedIsANA(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = word.PatternCapitalized.CompareTo("ANA") == 0;

            LogStatus(rootFunction, level, word, "PatternCapitalizedIsANA", result, filter, callingFunction);
            return result;
        }


        /// <summary>
        /// Unlike the other predicates it accepts null and returns false without writing a log
        /// line.
        /// </summary>
        public static bool IsNumeric(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            if (word == null)
            {
                return false;
            }

            bool result = word.Numeric;

            LogStatus(rootFunction, level, word, "IsNumeric", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Next word in the same paragraph; it may lie in a later sentence.
        /// </summary>
        public static bool NextWordInParagraphExists(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = word.NextParagraphWord != null;

            LogStatus(rootFunction, level, word.NextParagraphWord, "NextWordInParagraphExists", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Logs the next word in the sentence, or the null placeholders when there is none.
        /// </summary>
        public static bool NextWordInSentenceExists(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = word.NextSentenceWord != null;

            LogStatus(rootFunction, level, word.NextSentenceWord, "NextWordInSentenceExists", result, filter, callingFunction);
            return result;
        }
        /// <summary>
        /// Type of the next word in the same sentence; false when there is none.
        /// </summary>
        public static bool NextWordInSentenceASpace(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            int newLevel = level + 1;
            bool result = NextWordInSentenceTypeMatches(rootFunction, newLevel, word, eWordType.Space, filter, callingFunction);

            LogStatus(rootFunction, level, word.NextSentenceWord, "NextWordInSentenceASpace", result, filter, callingFunction);
            return result;
        }
        /// <summary>
        /// Content type of the next word in the sentence; false when there is none.
        /// </summary>
        public static bool NextWordInSentenceAContent(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            int newLevel = level + 1;
            bool result = NextWordInSentenceTypeMatches(rootFunction, newLevel, word, eWordType.Content, filter, callingFunction);

            LogStatus(rootFunction, level, word.NextSentenceWord, "NextWordInSentenceAContent", result, filter, callingFunction);
            return result;
        }
        /// <summary>
        /// Control type of the next word in the sentence; false when there is none.
        /// </summary>
        public static bool NextWordInSentenceAControl(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            int newLevel = level + 1;
            bool result = NextWordInSentenceTypeMatches(rootFunction, newLevel, word, eWordType.Control, filter, callingFunction);

            LogStatus(rootFunction, level, word.NextSentenceWord, "NextWordInSentenceAControl", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// List lookup only, with no dot-and-letters fallback.
        /// </summary>
        public static bool AnAbbreviationCompany(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = word.AbbreviationCompany;

            LogStatus(rootFunction, level, word, "AnAbbreviationCompany", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Can differ from IsNotAnAbbreviation: for "x.y", not in the list, this is true while
        /// IsNotAnAbbreviation is false.
        /// </summary>
        public static bool IsNotAPredefinedAbbreviation(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            int newLevel = level + 1;
            bool result = !IsAPredefinedAbbreviation(rootFunction, newLevel, word, filter, callingFunction);

            LogStatus(rootFunction, level, word, "IsNotAPredefinedAbbreviation", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Only the dictionary lookup from Abbreviation, using the exact Text.
        /// </summary>
        public static bool IsAPredefinedAbbreviation(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = DocumentIQ.Abbreviations.ContainsKey(word.Text);

            LogStatus(rootFunction, level, word, "IsAPredefinedAbbreviation", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Counts characters of any kind, left-to-right marks included, so "." or "7" also pass.
        /// </summary>
        public static bool IsASingleLetterWord(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = word.Length == 1;

            LogStatus(rootFunction, level, word, "IsASingleLetterWord", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Short-circuit &amp;&amp;: the two abbreviation checks run and log only when
        /// CheckIfFirstWord returns true.
        /// </summary>
        public static bool IsFirstWordAndNotAnAbbreviation(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            int newLevel = level + 1;
            bool result = (CheckIfFirstWord(rootFunction, newLevel, word, filter, callingFunction) &&
                          IsNotAnAbbreviation(rootFunction, newLevel, word, filter, callingFunction) &&
                          IsNotAPredefinedAbbreviation(rootFunction, newLevel, word, filter, callingFunction));

            LogStatus(rootFunction, level, word, "IsFirstWordAndNotAnAbbreviation", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Uses Text.Length, which leaves out left-to-right marks, unlike Length.
        /// </summary>
        public static bool LengthLessThan5(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = word.Text.Length < 5;

            LogStatus(rootFunction, level, word, "LengthLessThan5", result, filter, callingFunction);
            return result;
        }
        /// <summary>
        /// Same Text-based length, with a limit of 4.
        /// </summary>
        public static bool LengthLessThan4(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = word.Text.Length < 4;

            LogStatus(rootFunction, level, word, "LengthLessThan4", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Looks up the lowercased text in NumberingEngine.HashtableNumberingKeyWords, so "Article"
        /// and "ARTICLE" both match a key stored as "article".
        /// </summary>
        public static bool APredefinedNumberingKeyword(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = NumberingEngine.HashtableNumberingKeyWords.ContainsKey(word.TextNormalized);

            LogStatus(rootFunction, level, word, "APredefinedNumberingKeyword", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Looks up the word's id, boxed as an int key, in a Hashtable supplied by the caller, not
        /// the WordIQ object itself; the table must be keyed by GetHashCode values.
        /// </summary>
        public static bool AnInstance(string rootFunction, int level, Hashtable hashtableInstances, WordIQ word, string filter, string callingFunction)
        {
            int hashCode = word.GetHashCode();
            bool result = hashtableInstances.ContainsKey(hashCode);

            LogStatus(rootFunction, level, word, "AnInstance", result, filter, callingFunction);
            return result;
        }
        /// <summary>
        /// Same id lookup against the caller's table of processed words.
        /// </summary>
        public static bool AlreadyProcessed(string rootFunction, int level, Hashtable hashtableProcessed, WordIQ word, string filter, string callingFunction)
        {
            int hashCode = word.GetHashCode();
            bool result = hashtableProcessed.ContainsKey(hashCode);

            LogStatus(rootFunction, level, word, "AlreadyProcessed", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// The next word in the sentence must exist.
        /// </summary>
        public static bool NextWordInSentenceCapitalized(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = word.NextSentenceWord.Capitalized;

            LogStatus(rootFunction, level, word.NextSentenceWord, "NextWordInSentenceCapitalized", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// The next word in the sentence must exist; it is tested with the mixed-capitalization
        /// rule.
        /// </summary>
        public static bool NextWordInSentenceCapitalizedMixed(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = word.NextSentenceWord.CapitalizedMixed;

            LogStatus(rootFunction, level, word.NextSentenceWord, "NextWordInSentenceCapitalizedMixed", result, filter, callingFunction);
            return result;
        }


        /// <summary>
        /// False for a missing next word in the sentence, since WordTypeIsEqual returns false for
        /// null.
        /// </summary>
        private static bool NextWordInSentenceTypeMatches(string rootFunction, int level, WordIQ word, eWordType wordType, string filter, string callingFunction)
        {
            int newLevel = level + 1;
            bool result = WordTypeIsEqual(rootFunction, newLevel, word.NextSentenceWord, wordType, filter, callingFunction);

            LogStatus(rootFunction, level, word.NextSentenceWord, "NextWordInSentenceTypeMatches", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// True when the previous word in the paragraph ends with ":", or when exactly one Space,
        /// FieldCode, TCCode or Control word, or a lone "(", lies between the word and one ending
        /// in ":". With spaces typed Space, "Note: Apply" gives "Apply" true, while "Note:  Apply"
        /// has two space tokens between them and gives false.
        /// </summary>
        public static bool WordIsAfterColon(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            int newLevel = level + 1;
            bool result = false;

            if (PreviousWordInParagraphExists(rootFunction, newLevel, word, filter, callingFunction) &&
                PreviousWordInParagraphEndsWithColon(rootFunction, newLevel, word, ":", filter, callingFunction))
            {
                result = true;
            }
            else if (PreviousWordInParagraphExists(rootFunction, newLevel, word, filter, callingFunction))
            {
                // The alternatives are tried in order and stop at the first match; the last one
                // compares Text with DocumentIQ.OPEN_PARENTHESIS.
                if (PreviousWordInParagraphASpace(rootFunction, newLevel, word, filter, callingFunction) ||
                    PreviousWordInParagraphAFieldCode(rootFunction, newLevel, word, filter, callingFunction) ||
                    PreviousWordInParagraphATcCode(rootFunction, newLevel, word, filter, callingFunction) ||
                    PreviousWordInParagraphAControl(rootFunction, newLevel, word, filter, callingFunction) ||
                    PreviousWordInParagraphAnOpenParenthesis(rootFunction, newLevel, word, filter, callingFunction))
                {
                    if (PreviousPreviousWordInParagraphExists(rootFunction, newLevel, word, filter, callingFunction) &&
                        PreviousPreviousWordInParagraphEndsWithColon(rootFunction, newLevel, word, ":", filter, callingFunction))
                    {
                        result = true;
                    }
                }
            }

            LogStatus(rootFunction, level, word, "WordIsAfterColon", result, filter, callingFunction);
            return result;
        }
        /// <summary>
        /// Uses PreviousWord, which crosses sentence and paragraph boundaries, so only the first
        /// word of a story gets false.
        /// </summary>
        public static bool PreviousWordExists(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = word.PreviousWord != null;

            LogStatus(rootFunction, level, word.PreviousWord, "PreviousWordExists", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Space type of PreviousWord; false when there is none.
        /// </summary>
        public static bool PreviousWordTypeASpace(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            int newLevel = level + 1;
            bool result = PreviousWordTypeMatches(rootFunction, newLevel, word, eWordType.Space, filter, callingFunction);

            LogStatus(rootFunction, level, word.PreviousWord, "PreviousWordTypeASpace", result, filter, callingFunction);
            return result;
        }
        /// <summary>
        /// Punctuation type of PreviousWord; false when there is none.
        /// </summary>
        public static bool PreviousWordTypeAPunctuation(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            int newLevel = level + 1;
            bool result = PreviousWordTypeMatches(rootFunction, newLevel, word, eWordType.Punctuation, filter, callingFunction);

            LogStatus(rootFunction, level, word.PreviousWord, "PreviousWordTypeAPunctuation", result, filter, callingFunction);
            return result;
        }
        /// <summary>
        /// Control type of PreviousWord; false when there is none.
        /// </summary>
        public static bool PreviousWordTypeAControl(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            int newLevel = level + 1;
            bool result = PreviousWordTypeMatches(rootFunction, newLevel, word, eWordType.Control, filter, callingFunction);

            LogStatus(rootFunction, level, word.PreviousWord, "PreviousWordTypeAControl", result, filter, callingFunction);
            return result;
        }
        /// <summary>
        /// word.PreviousWord must exist and have at least one character, because its first
        /// character is read directly.
        /// </summary>
        public static bool FirstCharacterOfPreviousWordAParagraphEnd(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            int newLevel = level + 1;
            bool result = FirstCharacterOfWordAParagraphEnd(rootFunction, newLevel, word.PreviousWord, filter, callingFunction);

            LogStatus(rootFunction, level, word.PreviousWord, "FirstCharacterOfPreviousWordAParagraphEnd", result, filter, callingFunction);
            return result;
        }
        /// <summary>
        /// FirstCharacter must not be null, so the word needs at least one character; it is
        /// compared with DocumentIQ.PARAGRAPH_END.
        /// </summary>
        public static bool FirstCharacterOfWordAParagraphEnd(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = word.FirstCharacter.Character == DocumentIQ.PARAGRAPH_END;

            LogStatus(rootFunction, level, word, "FirstCharacterOfWordAParagraphEnd", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// The previous word must exist and have at least one character; PreviousWordHasCharacters
        /// tests the second condition.
        /// </summary>
        public static bool LastCharacterOfPreviousWordIsColon(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = word.PreviousWord.LastCharacter.Character == ':';

            LogStatus(rootFunction, level, word.PreviousWord, "LastCharacterOfPreviousWordIsColon", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// word.PreviousWord must exist.
        /// </summary>
        public static bool PreviousWordHasCharacters(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = word.PreviousWord.CharactersList.Count > 0;

            LogStatus(rootFunction, level, word.PreviousWord, "PreviousWordHasCharacters", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Compares the types of the words on either side of this one, and both must exist. They
        /// come from NextWord and PreviousWord, so they may lie in other sentences or paragraphs.
        /// </summary>
        public static bool PreviousAndNextWordTypeAreSame(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = word.NextWord.WordType == word.PreviousWord.WordType;

            LogStatus(rootFunction, level, word, "PreviousAndNextWordTypeAreSame", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// False for a missing previous word, since WordTypeIsEqual handles null.
        /// </summary>
        private static bool PreviousWordTypeMatches(string rootFunction, int level, WordIQ word, eWordType wordType, string filter, string callingFunction)
        {
            int newLevel = level + 1;
            bool result = WordTypeIsEqual(rootFunction, newLevel, word.PreviousWord, wordType, filter, callingFunction);

            LogStatus(rootFunction, level, word.PreviousWord, "PreviousWordTypeMatches", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// word.PreviousWord must exist; the word two back may be missing.
        /// </summary>
        public static bool PreviousPreviousWordExists(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = word.PreviousWord.PreviousWord != null;

            LogStatus(rootFunction, level, word.PreviousWord.PreviousWord, "PreviousPreviousWordExists", result, filter, callingFunction);
            return result;
        }
        /// <summary>
        /// Both earlier words must exist.
        /// </summary>
        public static bool PreviousPreviousWordCapitalized(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = word.PreviousWord.PreviousWord.Capitalized;

            LogStatus(rootFunction, level, word.PreviousWord.PreviousWord, "PreviousPreviousWordCapitalized", result, filter, callingFunction);
            return result;
        }
        /// <summary>
        /// Both earlier words must exist; uses the mixed-capitalization rule.
        /// </summary>
        public static bool PreviousPreviousWordCapitalizedMixed(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = word.PreviousWord.PreviousWord.CapitalizedMixed;

            LogStatus(rootFunction, level, word.PreviousWord.PreviousWord, "PreviousPreviousWordCapitalizedMixed", result, filter, callingFunction);
            return result;
        }
        /// <summary>
        /// Both earlier words must exist; culture-dependent number test.
        /// </summary>
        public static bool PreviousPreviousWordNumeric(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = word.PreviousWord.PreviousWord.Numeric;

            LogStatus(rootFunction, level, word.PreviousWord.PreviousWord, "PreviousPreviousWordNumeric", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// The previous word in the paragraph must exist. EndsWith(string) compares by the current
        /// culture.
        /// </summary>
        private static bool PreviousWordInParagraphEndsWithColon(string rootFunction, int level, WordIQ word, string colon, string filter, string callingFunction)
        {
            bool result = word.PreviousParagraphWord.Text.EndsWith(colon);

            LogStatus(rootFunction, level, word.PreviousParagraphWord, "PreviousWordInParagraphEndsWithColon", result, filter, callingFunction);
            return result;
        }
        /// <summary>
        /// Paragraph-bounded existence check that gates the colon tests.
        /// </summary>
        private static bool PreviousWordInParagraphExists(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = word.PreviousParagraphWord != null;

            LogStatus(rootFunction, level, word.PreviousParagraphWord, "PreviousWordInParagraphExists", result, filter, callingFunction);
            return result;
        }
        /// <summary>
        /// Space type of the previous word in the paragraph; false when there is none.
        /// </summary>
        private static bool PreviousWordInParagraphASpace(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            int newLevel = level + 1;
            bool result = PreviousWordInParagraphTypeMatches(rootFunction, newLevel, word, eWordType.Space, filter, callingFunction);

            LogStatus(rootFunction, level, word.PreviousParagraphWord, "PreviousWordInParagraphASpace", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// FieldCode type of the previous word in the paragraph; false when there is none.
        /// </summary>
        private static bool PreviousWordInParagraphAFieldCode(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            int newLevel = level + 1;
            bool result = PreviousWordInParagraphTypeMatches(rootFunction, newLevel, word, eWordType.FieldCode, filter, callingFunction);

            LogStatus(rootFunction, level, word.PreviousParagraphWord, "PreviousWordInParagraphAFieldCode", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// TCCode type of the previous word in the paragraph; false when there is none.
        /// </summary>
        private static bool PreviousWordInParagraphATcCode(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            int newLevel = level + 1;
            bool result = PreviousWordInParagraphTypeMatches(rootFunction, newLevel, word, eWordType.TCCode, filter, callingFunction);

            LogStatus(rootFunction, level, word.PreviousParagraphWord, "PreviousWordInParagraphATcCode", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Control type of the previous word in the paragraph; false when there is none.
        /// </summary>
        private static bool PreviousWordInParagraphAControl(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            int newLevel = level + 1;
            bool result = PreviousWordInParagraphTypeMatches(rootFunction, newLevel, word, eWordType.Control, filter, callingFunction);

            LogStatus(rootFunction, level, word.PreviousParagraphWord, "PreviousWordInParagraphAControl", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// False when there is no previous word in the paragraph.
        /// </summary>
        private static bool PreviousWordInParagraphTypeMatches(string rootFunction, int level, WordIQ word, eWordType wordType, string filter, string callingFunction)
        {
            int newLevel = level + 1;
            bool result = WordTypeIsEqual(rootFunction, newLevel, word.PreviousParagraphWord, wordType, filter, callingFunction);

            LogStatus(rootFunction, level, word.PreviousParagraphWord, "PreviousWordInParagraphTypeMatches", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Returns false for a null word before logging, so callers can pass a neighbour that may
        /// be missing; only the non-null case writes a line.
        /// </summary>
        private static bool WordTypeIsEqual(string rootFunction, int level, WordIQ word, eWordType wordType, string filter, string callingFunction)
        {
            if (word == null)
            {
                return false;
            }

            bool result = word.WordType == wordType;

            LogStatus(rootFunction, level, word, "WordTypeIsEqual", result, filter, callingFunction);
            return result;
        }
        /// <summary>
        /// Needs an existing previous word in the paragraph. Its whole Text must equal the
        /// open-parenthesis character exactly, using string ==, which is ordinal.
        /// </summary>
        private static bool PreviousWordInParagraphAnOpenParenthesis(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = word.PreviousParagraphWord.Text == DocumentIQ.OPEN_PARENTHESIS.ToString(CultureInfo.InvariantCulture);

            LogStatus(rootFunction, level, word.PreviousParagraphWord, "PreviousWordInParagraphAnOpenParenthesis", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Both previous words in the paragraph must exist; WordIsAfterColon checks the second with
        /// PreviousPreviousWordInParagraphExists earlier in the same &amp;&amp; chain.
        /// </summary>
        private static bool PreviousPreviousWordInParagraphEndsWithColon(string rootFunction, int level, WordIQ word, string colon, string filter, string callingFunction)
        {
            bool result = word.PreviousParagraphWord.PreviousParagraphWord.Text.EndsWith(colon);

            LogStatus(rootFunction, level, word.PreviousParagraphWord.PreviousParagraphWord, "PreviousPreviousWordInParagraphEndsWithColon", result, filter, callingFunction);
            return result;
        }
        /// <summary>
        /// The previous word in the paragraph must exist.
        /// </summary>
        private static bool PreviousPreviousWordInParagraphExists(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = word.PreviousParagraphWord.PreviousParagraphWord != null;

            LogStatus(rootFunction, level, word.PreviousParagraphWord.PreviousParagraphWord, "PreviousPreviousWordInParagraphExists", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Uses NextWord, which crosses boundaries, so only the last word of a story gets false.
        /// </summary>
        public static bool NextWordExists(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = word.NextWord != null;

            LogStatus(rootFunction, level, word.NextWord, "NextWordExists", result, filter, callingFunction);
            return result;
        }
        /// <summary>
        /// True when there is no next word, since the inner type test returns false for null.
        /// </summary>
        public static bool NextWordTypeNotASpace(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            int newLevel = level + 1;
            bool result = !NextWordTypeMatches(rootFunction, newLevel, word, eWordType.Space, filter, callingFunction);

            LogStatus(rootFunction, level, word.NextWord, "NextWordTypeNotASpace", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Space type of NextWord; false when there is none.
        /// </summary>
        public static bool NextWordTypeASpace(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            int newLevel = level + 1;
            bool result = NextWordTypeMatches(rootFunction, newLevel, word, eWordType.Space, filter, callingFunction);

            LogStatus(rootFunction, level, word.NextWord, "NextWordTypeASpace", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Punctuation type of NextWord; false when there is none.
        /// </summary>
        public static bool NextWordTypeAPunctuation(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            int newLevel = level + 1;
            bool result = NextWordTypeMatches(rootFunction, newLevel, word, eWordType.Punctuation, filter, callingFunction);

            LogStatus(rootFunction, level, word.NextWord, "NextWordTypeAPunctuation", result, filter, callingFunction);
            return result;
        }
        /// <summary>
        /// False for a missing next word.
        /// </summary>
        private static bool NextWordTypeMatches(string rootFunction, int level, WordIQ word, eWordType wordType, string filter, string callingFunction)
        {
            int newLevel = level + 1;
            bool result = WordTypeIsEqual(rootFunction, newLevel, word.NextWord, wordType, filter, callingFunction);

            LogStatus(rootFunction, level, word.NextWord, "NextWordTypeMatches", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// word.NextWord must exist. A next word whose list was dropped by Dispose gives false.
        /// </summary>
        public static bool ThereAreCharactersInNextWord(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            int newLevel = level + 1;
            bool result = ThereAreCharactersInWord(rootFunction, newLevel, word.NextWord, filter, callingFunction);

            LogStatus(rootFunction, level, word.NextWord, "ThereAreCharactersInNextWord", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// False for an empty word or one whose list is null after Dispose; word itself must not be
        /// null.
        /// </summary>
        public static bool ThereAreCharactersInWord(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = (word.CharactersList != null && word.CharactersList.Count > 0);

            LogStatus(rootFunction, level, word, "ThereAreCharactersInWord", result, filter, callingFunction);
            return result;
        }
        /// <summary>
        /// Whole-text comparison, ignoring case, with the DocumentIQ.QUOTE character.
        /// </summary>
        public static bool WordAQuote(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = TextMatches(word, DocumentIQ.QUOTE.ToString(CultureInfo.InvariantCulture));

            LogStatus(rootFunction, level, word, "WordAQuote", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Whole-text comparison, ignoring case, with DocumentIQ.QUOTE_H.
        /// </summary>
        public static bool WordAQuote_H(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = TextMatches(word, DocumentIQ.QUOTE_H.ToString(CultureInfo.InvariantCulture));

            LogStatus(rootFunction, level, word, "WordAQuote_H", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Ordinal, case-insensitive comparison of the whole Text; word must not be null.
        /// </summary>
        private static bool TextMatches(WordIQ word, string text)
        {
            return String.Compare(word.Text, text, StringComparison.OrdinalIgnoreCase) == 0;
        }

        /// <summary>
        /// Ordinal comparison of the lowercased text with a fixed lowercase word, so "AND", "And"
        /// and "and" match, but a longer word such as "andes" does not.
        /// </summary>
        public static bool WordIsAnd(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = string.CompareOrdinal(word.TextNormalized, "and") == 0;

            LogStatus(rootFunction, level, word, "WordIsAnd", result, filter, callingFunction);
            return result;
        }
        /// <summary>
        /// Whole-word, case-insensitive match for "the".
        /// </summary>
        public static bool WordIsThe(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = string.CompareOrdinal(word.TextNormalized, "the") == 0;

            LogStatus(rootFunction, level, word, "WordIsThe", result, filter, callingFunction);
            return result;
        }
        /// <summary>
        /// Whole-word, case-insensitive match for "or".
        /// </summary>
        public static bool WordIsOr(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = string.CompareOrdinal(word.TextNormalized, "or") == 0;

            LogStatus(rootFunction, level, word, "WordIsOr", result, filter, callingFunction);
            return result;
        }
        /// <summary>
        /// Whole-word, case-insensitive match for "of".
        /// </summary>
        public static bool WordIsOf(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = string.CompareOrdinal(word.TextNormalized, "of") == 0;

            LogStatus(rootFunction, level, word, "WordIsOf", result, filter, callingFunction);
            return result;
        }
        /// <summary>
        /// Whole-word, case-insensitive match for "box".
        /// </summary>
        public static bool WordIsBox(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = string.CompareOrdinal(word.TextNormalized, "box") == 0;

            LogStatus(rootFunction, level, word, "WordIsBox", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Matches "po" in any case, without dots.
        /// </summary>
        public static bool WordIsPO(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = string.CompareOrdinal(word.TextNormalized, "po") == 0;

            LogStatus(rootFunction, level, word, "WordIsPO", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Dotted form without a trailing dot; the dot between letters stays inside one token when
        /// text is split by ParseStringIntoWordStrings.
        /// </summary>
        public static bool WordIsPDotO(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = string.CompareOrdinal(word.TextNormalized, "p.o") == 0;

            LogStatus(rootFunction, level, word, "WordIsPDotO", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Dotted form with a trailing dot, in any case.
        /// </summary>
        public static bool WordIsPDotODot(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = string.CompareOrdinal(word.TextNormalized, "p.o.") == 0;

            LogStatus(rootFunction, level, word, "WordIsPDotODot", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Single letter "p" in either case.
        /// </summary>
        public static bool WordIsP(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = string.CompareOrdinal(word.TextNormalized, "p") == 0;

            LogStatus(rootFunction, level, word, "WordIsP", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Single letter "o" in either case.
        /// </summary>
        public static bool WordIsO(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = string.CompareOrdinal(word.TextNormalized, "o") == 0;

            LogStatus(rootFunction, level, word, "WordIsO", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Ordinal comparison on Text, not TextNormalized, so only "NW" matches, not "nw" or "Nw".
        /// </summary>
        public static bool WordIsNW(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = string.CompareOrdinal(word.Text, "NW") == 0;

            LogStatus(rootFunction, level, word, "WordIsNW", result, filter, callingFunction);
            return result;
        }
        /// <summary>
        /// Case-sensitive, so only "NE" matches.
        /// </summary>
        public static bool WordIsNE(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = string.CompareOrdinal(word.Text, "NE") == 0;

            LogStatus(rootFunction, level, word, "WordIsNE", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Case-sensitive, so only "SW" matches.
        /// </summary>
        public static bool WordIsSW(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = string.CompareOrdinal(word.Text, "SW") == 0;

            LogStatus(rootFunction, level, word, "WordIsSW", result, filter, callingFunction);
            return result;
        }
        /// <summary>
        /// Case-sensitive, so only "SE" matches.
        /// </summary>
        public static bool WordIsSE(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = string.CompareOrdinal(word.Text, "SE") == 0;

            LogStatus(rootFunction, level, word, "WordIsSE", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Case-sensitive dotted form, exactly "N.W".
        /// </summary>
        public static bool WordIsNDotW(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = string.CompareOrdinal(word.Text, "N.W") == 0;

            LogStatus(rootFunction, level, word, "WordIsNDotW", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Case-sensitive dotted form, exactly "N.E".
        /// </summary>
        public static bool WordIsNDotE(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = string.CompareOrdinal(word.Text, "N.E") == 0;

            LogStatus(rootFunction, level, word, "WordIsNDotE", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Case-sensitive dotted form, exactly "S.W".
        /// </summary>
        public static bool WordIsSDotW(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = string.CompareOrdinal(word.Text, "S.W") == 0;

            LogStatus(rootFunction, level, word, "WordIsSDotW", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Case-sensitive dotted form, exactly "S.E".
        /// </summary>
        public static bool WordIsSDotE(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = string.CompareOrdinal(word.Text, "S.E") == 0;

            LogStatus(rootFunction, level, word, "WordIsSDotE", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Dotted form with a trailing dot; case and every dot must match.
        /// </summary>
        public static bool WordIsNDotWDot(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = string.CompareOrdinal(word.Text, "N.W.") == 0;

            LogStatus(rootFunction, level, word, "WordIsNDotWDot", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Exactly "N.E.", trailing dot included.
        /// </summary>
        public static bool WordIsNDotEDot(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = string.CompareOrdinal(word.Text, "N.E.") == 0;

            LogStatus(rootFunction, level, word, "WordIsNDotEDot", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Exactly "S.W.", trailing dot included.
        /// </summary>
        public static bool WordIsSDotWDot(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = string.CompareOrdinal(word.Text, "S.W.") == 0;

            LogStatus(rootFunction, level, word, "WordIsSDotWDot", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Exactly "S.E.", trailing dot included.
        /// </summary>
        public static bool WordIsSDotEDot(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = string.CompareOrdinal(word.Text, "S.E.") == 0;

            LogStatus(rootFunction, level, word, "WordIsSDotEDot", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Dashed form, compared ordinally, so only the ASCII hyphen-minus matches.
        /// </summary>
        public static bool WordIsNDashW(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = string.CompareOrdinal(word.Text, "N-W") == 0;

            LogStatus(rootFunction, level, word, "WordIsNDashW", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Exactly "N-E" with an ASCII hyphen-minus.
        /// </summary>
        public static bool WordIsNDashE(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = string.CompareOrdinal(word.Text, "N-E") == 0;

            LogStatus(rootFunction, level, word, "WordIsNDashE", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Exactly "S-W" with an ASCII hyphen-minus.
        /// </summary>
        public static bool WordIsSDashW(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = string.CompareOrdinal(word.Text, "S-W") == 0;

            LogStatus(rootFunction, level, word, "WordIsSDashW", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Exactly "S-E" with an ASCII hyphen-minus.
        /// </summary>
        public static bool WordIsSDashE(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = string.CompareOrdinal(word.Text, "S-E") == 0;

            LogStatus(rootFunction, level, word, "WordIsSDashE", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Dashed form with a trailing dot, exact case.
        /// </summary>
        public static bool WordIsNDashWDot(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = string.CompareOrdinal(word.Text, "N-W.") == 0;

            LogStatus(rootFunction, level, word, "WordIsNDashWDot", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Exactly "N-E." with a trailing dot.
        /// </summary>
        public static bool WordIsNDashEDot(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = string.CompareOrdinal(word.Text, "N-E.") == 0;

            LogStatus(rootFunction, level, word, "WordIsNDashEDot", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Exactly "S-W." with a trailing dot.
        /// </summary>
        public static bool WordIsSDashWDot(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = string.CompareOrdinal(word.Text, "S-W.") == 0;

            LogStatus(rootFunction, level, word, "WordIsSDashWDot", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Exactly "S-E." with a trailing dot.
        /// </summary>
        public static bool WordIsSDashEDot(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = string.CompareOrdinal(word.Text, "S-E.") == 0;

            LogStatus(rootFunction, level, word, "WordIsSDashEDot", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Matches "am" in any case, as a whole word.
        /// </summary>
        public static bool WordIsAM(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = string.CompareOrdinal(word.TextNormalized, "am") == 0;

            LogStatus(rootFunction, level, word, "WordIsAM", result, filter, callingFunction);
            return result;
        }
        /// <summary>
        /// Matches "pm" in any case, as a whole word.
        /// </summary>
        public static bool WordIsPM(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = string.CompareOrdinal(word.TextNormalized, "pm") == 0;

            LogStatus(rootFunction, level, word, "WordIsPM", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Prefix test on the lowercased text, so "a.m", "a.m." and "A.M.," all pass.
        /// StartsWith(string) compares by the current culture.
        /// </summary>
        public static bool WordStartWithADotM(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = word.TextNormalized.StartsWith("a.m");

            LogStatus(rootFunction, level, word, "WordStartWithADotM", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Prefix test for "p.m" on the lowercased text; longer texts with that start also pass.
        /// </summary>
        public static bool WordStartWithPDotM(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = word.TextNormalized.StartsWith("p.m");

            LogStatus(rootFunction, level, word, "WordStartWithPDotM", result, filter, callingFunction);
            return result;
        }
        /// <summary>
        /// Stricter prefix including the second dot, so "a.m" alone fails here but passes
        /// WordStartWithADotM.
        /// </summary>
        public static bool WordStartWithADotMDot(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = word.TextNormalized.StartsWith("a.m.");

            LogStatus(rootFunction, level, word, "WordStartWithADotMDot", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Stricter prefix "p.m." including the second dot.
        /// </summary>
        public static bool WordStartWithPDotMDot(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = word.TextNormalized.StartsWith("p.m.");

            LogStatus(rootFunction, level, word, "WordStartWithPDotMDot", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Whole lowercased text must be "am.".
        /// </summary>
        public static bool WordIsAMDot(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = string.CompareOrdinal(word.TextNormalized, "am.") == 0;

            LogStatus(rootFunction, level, word, "WordIsAMDot", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Whole lowercased text must be "pm.".
        /// </summary>
        public static bool WordIsPMDot(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = string.CompareOrdinal(word.TextNormalized, "pm.") == 0;

            LogStatus(rootFunction, level, word, "WordIsPMDot", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Negation of CheckIfWordInTitle; both write a log line.
        /// </summary>
        public static bool WordIsNotInTitle(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            int newLevel = level + 1;
            bool result = !CheckIfWordInTitle(rootFunction, newLevel, word, filter, callingFunction);

            LogStatus(rootFunction, level, word, "WordIsNotInTitle", result, filter, callingFunction);
            return result;
        }
        /// <summary>
        /// Only the first sentence of a paragraph can be a title. For a paragraph with a
        /// NumberingElements entry, an uppercase, capitalized or mixed-capitalized first sentence
        /// is a title when the paragraph has more sentences; otherwise it is not when a previous or
        /// next paragraph has one sentence, a numbering entry and the same level, and it is a title
        /// in the remaining cases. A table-cell sentence ending in ":" is never a title.
        /// </summary>
        public static bool CheckIfWordInTitle(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            SentenceIQ sentence = word.Sentence;
            ParagraphIQ paragraph = sentence.Paragraph;
            NumberingEngine numberingEngine = paragraph.Document.NumberingEngine;
            int newLevel = level + 1;
            bool booleanTitle = false;
            bool booleanTitleDecided = false;

            // Every test reads only the word's sentence and paragraph, so all words of one
            // sentence get the same answer.
            if (ParagraphHasNumbering(rootFunction, newLevel, numberingEngine, word, filter, callingFunction) &&
                ItIsTheFirstSentence(rootFunction, newLevel, word, filter, callingFunction))
            {
                if (SentenceIsUppecase(rootFunction, newLevel, word, filter, callingFunction) ||
                        SentenceIsCapitalized(rootFunction, newLevel, word, filter, callingFunction) ||
                        SentenceIsCapitalizedOrCapitalizedMixedOrUpperCase(rootFunction, newLevel, word, filter, callingFunction))
                {
                    booleanTitleDecided = true;

                    // More than one sentence decides at once; the neighbour comparisons below run
                    // only for single-sentence paragraphs.
                    if (ThereIsMoreThanOneSentence(rootFunction, newLevel, word, filter, callingFunction))
                    {
                        booleanTitle = true;
                    }
                    else if (PreviousParagraphExists(rootFunction, newLevel, word, filter, callingFunction) &&
                             ThereIsAtleastOneSentenceInPreviousParagraph(rootFunction, newLevel, word, filter, callingFunction) &&
                             PreviousParagraphHasNumbering(rootFunction, newLevel, numberingEngine, word, filter, callingFunction) &&
                             PreviousAndCurrentParagraphAreInTheSameGuiLevel(rootFunction, newLevel, numberingEngine, word, filter, callingFunction))
                    {
                        // A single-sentence numbered paragraph next to a numbered single-sentence
                        // paragraph at the same level is not treated as a title; the previous
                        // paragraph is checked before the next.
                        booleanTitle = false;
                    }
                    else if (NextParagraphExists(word) && ThereIsAtleastOneSentenceInNextParagraph(rootFunction, newLevel, word, filter, callingFunction) &&
                             NextParagraphHasNumbering(rootFunction, newLevel, numberingEngine, word, filter, callingFunction) &&
                             CurrentAndNextParagraphAreInTheSameGuiLevel(rootFunction, newLevel, numberingEngine, word, filter, callingFunction))
                    {
                        booleanTitle = false;
                    }
                    else
                    {
                        booleanTitle = true;
                    }
                }
            }

            // For a numbered paragraph the block above already ran the same tests, so this block
            // only changes the result for paragraphs without a numbering entry.
            if (!booleanTitleDecided && ItIsTheFirstSentence(rootFunction, newLevel, word, filter, callingFunction))
            {
                if (SentenceIsUppecase(rootFunction, newLevel, word, filter, callingFunction) ||
                    SentenceIsCapitalized(rootFunction, newLevel, word, filter, callingFunction) ||
                    SentenceIsCapitalizedOrCapitalizedMixedOrUpperCase(rootFunction, newLevel, word, filter, callingFunction))
                {
                    booleanTitle = true;
                }
            }

            // Applied last, so it overrides both blocks. EndsWith(string) on the sentence text
            // compares by the current culture.
            if (booleanTitle && paragraph.InsideTable && sentence.Text.EndsWith(":"))
            {
                booleanTitle = false;
            }

            LogStatus(rootFunction, level, word, "CheckIfWordInTitle", booleanTitle, filter, callingFunction);
            return booleanTitle;
        }

        /// <summary>
        /// Indexes NumberingElements directly, so both paragraphs must have entries.
        /// CheckIfWordInTitle calls this only after ParagraphHasNumbering and
        /// PreviousParagraphHasNumbering have returned true.
        /// </summary>
        private static bool PreviousAndCurrentParagraphAreInTheSameGuiLevel(string rootFunction, int level, NumberingEngine numberingEngine, WordIQ word, string filter, string callingFunction)
        {
            NumberingElement numberingElement = numberingEngine.NumberingElements[word.Sentence.Paragraph.PreviousParagraph];
            NumberingElement numberingElementCurrent = numberingEngine.NumberingElements[word.Sentence.Paragraph];

            int previousParagraphLevel = GetLevel(numberingElement);
            int currentParagraphLevel = GetLevel(numberingElementCurrent);
            bool result = previousParagraphLevel == currentParagraphLevel;

            LogStatus(rootFunction, level, word, "PreviousAndCurrentParagraphAreInTheSameGuiLevel", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Uses Ilvl for eNumberingType.NumberingList elements and IlvlGUI for every other type;
        /// both neighbour comparisons go through it.
        /// </summary>
        static int GetLevel(NumberingElement numberingElement)
        {
            return numberingElement.Type == eNumberingType.NumberingList
                    ? numberingElement.Ilvl
                    : numberingElement.IlvlGUI;
        }

        /// <summary>
        /// Here previousParagraphLevel holds the next paragraph's level. Both paragraphs need
        /// entries, which the caller establishes with ParagraphHasNumbering and
        /// NextParagraphHasNumbering first.
        /// </summary>
        private static bool CurrentAndNextParagraphAreInTheSameGuiLevel(string rootFunction, int level, NumberingEngine numberingEngine, WordIQ word, string filter, string callingFunction)
        {
            NumberingElement numberingElement = numberingEngine.NumberingElements[word.Sentence.Paragraph.NextParagraph];
            NumberingElement numberingElementCurrent = numberingEngine.NumberingElements[word.Sentence.Paragraph];

            int previousParagraphLevel = GetLevel(numberingElement);
            int currentParagraphLevel = GetLevel(numberingElementCurrent);
            bool result = previousParagraphLevel == currentParagraphLevel;

            LogStatus(rootFunction, level, word, "CurrentAndNextParagraphAreInTheSameGuiLevel", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Unlike the previous-paragraph check, this one writes no log line.
        /// </summary>
        private static bool NextParagraphExists(WordIQ word)
        {
            return word.Sentence.Paragraph.NextParagraph != null;
        }

        /// <summary>
        /// NextParagraph must not be null; NextParagraphExists runs before it in the same chain.
        /// </summary>
        private static bool ThereIsAtleastOneSentenceInNextParagraph(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = word.Sentence.Paragraph.NextParagraph.Sentences.Count == 1;

            LogStatus(rootFunction, level, word, "ThereIsAtleastOneSentenceInNextParagraph", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// ContainsKey with the next paragraph as key; NextParagraphExists is evaluated earlier in
        /// the chain.
        /// </summary>
        private static bool NextParagraphHasNumbering(string rootFunction, int level, NumberingEngine numberingEngine, WordIQ word, string filter, string callingFunction)
        {
            bool result = numberingEngine.NumberingElements.ContainsKey(word.Sentence.Paragraph.NextParagraph);

            LogStatus(rootFunction, level, word, "NextParagraphHasNumbering", result, filter, callingFunction);
            return result;
        }
        /// <summary>
        /// ContainsKey with the previous paragraph as key; PreviousParagraphExists is evaluated
        /// earlier in the chain.
        /// </summary>
        private static bool PreviousParagraphHasNumbering(string rootFunction, int level, NumberingEngine numberingEngine, WordIQ word, string filter, string callingFunction)
        {
            bool result = numberingEngine.NumberingElements.ContainsKey(word.Sentence.Paragraph.PreviousParagraph);

            LogStatus(rootFunction, level, word, "PreviousParagraphHasNumbering", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// PreviousParagraph must not be null; PreviousParagraphExists runs first in the same
        /// chain.
        /// </summary>
        private static bool ThereIsAtleastOneSentenceInPreviousParagraph(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = word.Sentence.Paragraph.PreviousParagraph.Sentences.Count == 1;

            LogStatus(rootFunction, level, word, "ThereIsAtleastOneSentenceInPreviousParagraph", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Gate for the previous-paragraph comparisons in CheckIfWordInTitle.
        /// </summary>
        private static bool PreviousParagraphExists(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = word.Sentence.Paragraph.PreviousParagraph != null;

            LogStatus(rootFunction, level, word, "PreviousParagraphExists", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Counts the sentences of the word's own paragraph.
        /// </summary>
        private static bool ThereIsMoreThanOneSentence(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = word.Sentence.Paragraph.Sentences.Count > 1;

            LogStatus(rootFunction, level, word, "ThereIsMoreThanOneSentence", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Delegates to SentenceIQ.Uppercase.
        /// </summary>
        private static bool SentenceIsUppecase(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = word.Sentence.Uppercase;

            LogStatus(rootFunction, level, word, "SentenceIsUppecase", result, filter, callingFunction);
            return result;
        }
        /// <summary>
        /// Delegates to SentenceIQ.Capitalized.
        /// </summary>
        private static bool SentenceIsCapitalized(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = word.Sentence.Capitalized;

            LogStatus(rootFunction, level, word, "SentenceIsCapitalized", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Same index test as SentenceIsNotTheFirstSentenceInTheParagraph, inverted and logged
        /// under its own name.
        /// </summary>
        private static bool ItIsTheFirstSentence(string rootFunction, int level, WordIQ word, string filter, string callingFunction)
        {
            bool result = word.Sentence.Position.SentenceIndex == 0;

            LogStatus(rootFunction, level, word, "ItIsTheFirstSentence", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// True when the NumberingEngine has an entry for the word's paragraph, independent of the
        /// paragraph's NumberingPattern flag.
        /// </summary>
        static bool ParagraphHasNumbering(string rootFunction, int level, NumberingEngine numberingEngine, WordIQ word, string filter, string callingFunction)
        {
            bool result = numberingEngine.NumberingElements.ContainsKey(word.Sentence.Paragraph);
            LogStatus(rootFunction, level, word, "ParagraphHasNumbering", result, filter, callingFunction);
            return result;
        }

        /// <summary>
        /// Fails on the first Content word longer than four characters that is not Capitalized;
        /// shorter words such as "and" or "of" are ignored. "Terms and Conditions" passes, while
        /// "Terms and conditions" fails on "conditions". A passing result is then set to false when
        /// the paragraph is not flagged NumberingPattern and this is its first sentence.
        /// </summary>
        public static bool SentenceCapitalized(string rootFunction, int level, WordIQ word, String filter, string callingFunction)
        {
            bool booleanTitle = true;

            for (int indexWord = 0; indexWord < word.Sentence.Words.Count; indexWord++)
            {
                if (word.Sentence.Words[indexWord].WordType == eWordType.Content &&
                       word.Sentence.Words[indexWord].Capitalized == false &&
                        word.Sentence.Words[indexWord].Text.Length > 4)
                {
                    booleanTitle = false;
                    break;
                }
                if (booleanTitle == false)
                {
                    break;
                }
            }

            if (booleanTitle && !word.Sentence.Paragraph.NumberingPattern && word.Sentence.Position.SentenceIndex == 0)
            {
                booleanTitle = false;
            }

            LogStatus(rootFunction, level, word, "SentenceCapitalized", booleanTitle, filter, callingFunction);
            return booleanTitle;
        }

        /// <summary>
        /// Checks a word against the formatting a DescriptionIQ requires. A word whose combined
        /// field-code flags equal eFieldCode.FieldCode never matches. Otherwise Italic and Bold
        /// require every character to carry that flag, Underline requires every underline style in
        /// the word to be Single, and a non-empty StyleName must equal the paragraph's StyleId.
        /// Each check runs only while the result is still true.
        /// </summary>
        public static bool CheckIfMatchItalicBoldUnderlineStyleName(DescriptionIQ descriptionIQ, WordIQ wordIQ)
        {
            bool result = true;

            if (wordIQ.GetFlagFieldCode() == eFieldCode.FieldCode)
            {
                result = false;
            }
            else
            {
                bool continuous;
                bool isAllItalic;
                bool isAllBold;
                // Only the italic and bold answers are used; the combined style and continuity
                // results are discarded.
                wordIQ.GetFlagFontStyle(out continuous, out isAllItalic, out isAllBold);

                if (descriptionIQ.Italic && isAllItalic == false)
                {
                    result = false;
                }

                if (result == true)
                {
                    if (descriptionIQ.Bold && isAllBold == false)
                    {
                        result = false;
                    }
                }

                if (result == true)
                {
                    // Any character that is not single-underlined, including one with no
                    // underline, brings a non-Single style into the list and fails the word.
                    if (descriptionIQ.Underline)
                    {
                        IEnumerable<eFontUnderlineStyle> enumerable = wordIQ.GetFlagFontUnderlineStyle();
                        foreach (var item in enumerable)
                        {
                            if (item != eFontUnderlineStyle.Single)
                            {
                                result = false;
                                break;
                            }
                        }
                    }
                }

                if (result == true)
                {
                    if (string.IsNullOrEmpty(descriptionIQ.StyleName) == false)
                    {
                        // Ordinal, case-sensitive string equality between the paragraph's StyleId
                        // and the requested style name.
                        if (wordIQ.Sentence.Paragraph.StyleId != descriptionIQ.StyleName)
                        {
                            result = false;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Groups this word's characters into runs with GroupWordsIQ.GetRuns, using normalized
        /// spaces and hyphens, and renders them with GroupWordsIQ.GetWordMLRuns; withFormattings is
        /// passed through unchanged.
        /// </summary>
        public string GetWordMlRuns(bool withFormattings = true)
        {
            return GroupWordsIQ.GetWordMLRuns(GroupWordsIQ.GetRuns(this.CharactersList, eCompareTypeSpacesHyphenes.Normalized), withFormattings);
        }

        /// <summary>
        /// Plain flag set by callers; no member of this class reads it.
        /// </summary>
        public bool Instance
        {
            get;
            set;
        }

        /// <summary>
        /// Plain flag. CheckIfFollowsNoContentNoNumbersInSentence treats an earlier Content word
        /// with this flag set like a number and passes over it.
        /// </summary>
        public bool ListnumPattern
        {
            get;
            set;
        }
        #endregion
    }
}
