/*
 * Models one character of a document word together with its formatting, symbol code, and
 * tracked-change and field flags. Both constructors run the same classification. It folds space
 * and hyphen variants to the plain SPACE or HYPHEN in Character and keeps the variant in
 * CharacterRaw, so comparisons can use Character while the source glyph survives. Characters built
 * with a WordIQ get a PositionCharacter, which PreviousCharacter and NextCharacter use to walk the
 * word, sentence, paragraph and story lists reachable from that word. Characters built without
 * one, every Copy included, have no Position, so both walks return null unless NextCharacter was
 * set. AnchorParagraph records paragraphs tied to this character, and Dispose drops all held
 * references.
 */
using Symenex.Helpers;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows.Threading;

namespace Symenex.IQ.Build
{
    /// <summary>
    /// The debugger view shows the normalized Character, not CharacterRaw, so a non-breaking space
    /// appears here as a plain space.
    /// </summary>
    [DebuggerDisplay("CharacterIQ({Character} FS = {FontStyle} FUS = {FontUnderlineStyle} FE = {FontEffect} FC = {FontColor})")]
    public class CharacterIQ : IDisposable
    {
        #region Members

        #region Public Members

        /// <remarks>Required</remarks>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public CharacterIQ(WordIQ word,
                           char character,
                           int intCharacterIndex,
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
            // Builds a character that belongs to word at intCharacterIndex. word must not be null,
            // because its Position is read further down to build this character's position.
            Font = font;
            FontHighlight = fontHighlight;

            // Defaults come first so each branch below only overrides what it needs; TrackChanges,
            // FontStyle and FontUnderlineStyle are overwritten from the arguments at the end.
            SymbolCodeHex = string.Empty;
            SymbolCode = 0;
            Symbol = false;
            AnchoredParagraphsIds = null;
            TrackChanges = eTrackChanges.None;
            FontUnderlineStyle = eFontUnderlineStyle.None;
            FontStyle = eFontStyle.Regular;

            // A non-empty hex code makes this a symbol whatever the passed char is. In this
            // constructor Character keeps the passed char, whereas the detached constructor
            // replaces it with (char)SymbolCode.
            if (!string.IsNullOrEmpty(stringSymbolCodeHex))
            {
                CharacterType = eCharacterType.Symbol;
                Symbol = true;
                // Left-padding to four digits and upper-casing normalizes the text before parsing,
                // e.g. "b7" becomes "00B7" and SymbolCode 183. Longer codes are not cut, and text
                // that is not hexadecimal makes int.Parse throw a FormatException.
                SymbolCodeHex = stringSymbolCodeHex.PadLeft(4, '0').ToUpper();
                SymbolCode = int.Parse(SymbolCodeHex, NumberStyles.HexNumber);
            }
            else
                if (character == DocumentIQ.SPACE || character == DocumentIQ.SPACE_NONBREAKING || character == DocumentIQ.SPACE_M || character == DocumentIQ.SPACE_N || character == DocumentIQ.SPACE_14_M)
                {
                    // All five space variants are stored as SPACE in Character. For any variant
                    // other than SPACE itself, the source char goes into CharacterRaw, which
                    // otherwise keeps its default value.
                    CharacterType = eCharacterType.Space;
                    if (character != DocumentIQ.SPACE)
                    {
                        CharacterRaw = character;
                        character = DocumentIQ.SPACE;
                    }
                }
                else
                    if (character == DocumentIQ.HYPHEN || character == DocumentIQ.HYPHEN_H || character == DocumentIQ.HYPHEN_M || character == DocumentIQ.HYPHEN_N)
                    {
                        // The plain hyphen and its H, M and N variants are Punctuation and fold to
                        // HYPHEN, with the variant saved in CharacterRaw.
                        CharacterType = eCharacterType.Punctuation;
                        if (character != DocumentIQ.HYPHEN)
                        {
                            CharacterRaw = character;
                            character = DocumentIQ.HYPHEN;
                        }
                    }
                    else
                        if (character == DocumentIQ.HYPHEN_HH)
                        {
                            CharacterType = eCharacterType.Punctuation;
                            // HYPHEN_HH is recorded as HYPHEN_H in CharacterRaw rather than as
                            // itself, so a Copy of it is rebuilt from HYPHEN_H.
                            CharacterRaw = DocumentIQ.HYPHEN_H;
                            character = DocumentIQ.HYPHEN;
                        }
                        else
                            if (character == DocumentIQ.HYPHEN_SOFT)
                            {
                                // The soft hyphen is classed as Control, unlike the other hyphens,
                                // yet Character still reads HYPHEN; only CharacterType tells it
                                // apart from a visible hyphen.
                                CharacterType = eCharacterType.Control;
                                CharacterRaw = character;
                                character = DocumentIQ.HYPHEN;
                            }
                            else
                                if (Char.IsControl(character))
                                {
                                    // Remaining chars follow the .NET Unicode categories: control
                                    // chars first, then punctuation, and everything else counts as
                                    // Content, so letters, digits and math symbols such as '+'
                                    // (not punctuation to Char.IsPunctuation) are Content.
                                    CharacterType = eCharacterType.Control;
                                }
                                else
                                    if (Char.IsPunctuation(character))
                                    {
                                        CharacterType = eCharacterType.Punctuation;
                                    }
                                    else
                                    {
                                        CharacterType = eCharacterType.Content;
                                    }

            Character = character;
            // The position combines the word's position with this index; PreviousCharacter and
            // NextCharacter read CharacterIndex, WordIndex, ParagraphIndex and StoryType from it.
            Position = new PositionCharacter(word.Position, intCharacterIndex);
            Word = word;
            FontEffect = fontEffect;
            FontStyle = fontStyle;

            // Undefined is mapped to the enum's zero value, so FontUnderlineStyle never reads back
            // as Undefined from either constructor.
            FontUnderlineStyle = fontUnderlineStyle != eFontUnderlineStyle.Undefined ? fontUnderlineStyle : 0;

            TrackChanges = trackChanges;
            FieldCode = fieldCode;
        }

        /// <summary>
        /// A plain character with no word and no formatting.
        /// </summary>
        public CharacterIQ(char character)
            : this(character, string.Empty, string.Empty, string.Empty, string.Empty, eFontEffect.None, eFontStyle.Regular, eFontUnderlineStyle.None, eTrackChanges.None, eFieldCode.None)
        {
        }

        /// <summary>
        /// Builds a detached character with no Word and no Position, used by the one-argument
        /// constructor and by Copy; its classification matches the word-based constructor except
        /// for symbols.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public CharacterIQ(char character,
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
            SymbolCodeHex = string.Empty;
            SymbolCode = 0;
            Symbol = false;
            AnchoredParagraphsIds = null;
            TrackChanges = eTrackChanges.None;
            FontStyle = eFontStyle.Regular;
            FontUnderlineStyle = eFontUnderlineStyle.None;

            if (!string.IsNullOrEmpty(stringSymbolCodeHex))
            {
                CharacterType = eCharacterType.Symbol;
                Symbol = true;
                SymbolCodeHex = stringSymbolCodeHex.PadLeft(4, '0').ToUpper();
                SymbolCode = int.Parse(SymbolCodeHex, NumberStyles.HexNumber);
                // A symbol's Character becomes the char with the parsed code, e.g. 183 gives the
                // char of value 183; in the default unchecked context a code above 0xFFFF keeps
                // only its low 16 bits.
                character = (char)SymbolCode;
            }
            else
                if (character == DocumentIQ.SPACE || character == DocumentIQ.SPACE_NONBREAKING || character == DocumentIQ.SPACE_M || character == DocumentIQ.SPACE_N || character == DocumentIQ.SPACE_14_M)
                {
                    CharacterType = eCharacterType.Space;
                    if (character != DocumentIQ.SPACE)
                    {
                        CharacterRaw = character;
                        character = DocumentIQ.SPACE;
                    }
                }
                else
                    if (character == DocumentIQ.HYPHEN || character == DocumentIQ.HYPHEN_H || character == DocumentIQ.HYPHEN_M || character == DocumentIQ.HYPHEN_N)
                    {
                        CharacterType = eCharacterType.Punctuation;
                        if (character != DocumentIQ.HYPHEN)
                        {
                            CharacterRaw = character;
                            character = DocumentIQ.HYPHEN;
                        }
                    }
                    else
                        if (character == DocumentIQ.HYPHEN_HH)
                        {
                            CharacterType = eCharacterType.Punctuation;
                            CharacterRaw = DocumentIQ.HYPHEN_H;
                            character = DocumentIQ.HYPHEN;
                        }
                        else
                            if (character == DocumentIQ.HYPHEN_SOFT)
                            {
                                CharacterType = eCharacterType.Control;
                                CharacterRaw = character;
                                character = DocumentIQ.HYPHEN;
                            }
                            else
                                if (Char.IsControl(character))
                                {
                                    CharacterType = eCharacterType.Control;
                                }
                                else
                                    if (Char.IsPunctuation(character))
                                    {
                                        CharacterType = eCharacterType.Punctuation;
                                    }
                                    else
                                    {
                                        CharacterType = eCharacterType.Content;
                                    }

            // Font and highlight are assigned after classification here and before it in the
            // word-based constructor; the order has no effect because classification does not read
            // them.
            Character = character;
            Font = font;
            FontHighlight = fontHighlight;
            FontEffect = fontEffect;
            FontStyle = fontStyle;

            FontUnderlineStyle = fontUnderlineStyle != eFontUnderlineStyle.Undefined ? fontUnderlineStyle : 0;

            TrackChanges = trackChanges;
            FieldCode = fieldCode;
        }

        /// <summary>
        /// Created on the first AnchorParagraph call, so it stays null for characters that never
        /// anchored a paragraph; Dispose clears it and sets it back to null.
        /// </summary>
        public List<string> AnchoredParagraphsIds { get; private set; }

        /// <summary>
        /// Effect it <B> Bold, <I> Italic and <L> Lined.
        /// </summary>
        public eFontEffect FontEffect { get; set; }

        /// <summary>
        /// Style of the font <B> Bold, <I> Italic and <L> Lined.
        /// </summary>
        public eFontStyle FontStyle { get; set; }

        /// <summary>
        /// Only the constructors assign this, and both replace Undefined with the zero value.
        /// </summary>
        public eFontUnderlineStyle FontUnderlineStyle { get; private set; }

        /// <summary>
        /// Regular / Insert / Delete
        /// </summary>
        public eTrackChanges TrackChanges { get; private set; }

        /// <summary>
        /// Normal / Start / End
        /// </summary>
        public eFieldCode FieldCode { get; private set; }

        /// <summary>
        /// Is the current character has a Symbol?
        /// </summary>
        public bool Symbol { get; private set; }

        /// <summary>
        /// Returns the number of the symbol code => i.e. 8226.
        /// </summary>
        public int SymbolCode { get; private set; }

        /// <summary>
        /// Returns the hexadecimal value of the symbol code => i.e. 2022.
        /// </summary>
        public string SymbolCodeHex { get; private set; }

        /// <summary>
        /// Font in which the character was written.
        /// </summary>
        public string Font { get; private set; }

        /// <summary>
        /// Backing field for FontHighlight; null or empty means no highlight.
        /// </summary>
        private string _fontHighlight = null;
        public string FontHighlight
        {
            get
            {
                // The getter never returns null or empty, and Copy passes this substituted text
                // on, so a copy of an unhighlighted character stores "NoHighlight" literally.
                return string.IsNullOrEmpty(_fontHighlight) ? "NoHighlight" : _fontHighlight;
            }
            set
            {
                _fontHighlight = value;
            }
        }

        /// <summary>
        /// Character holds the normalized form and is publicly settable; CharacterRaw holds the
        /// source char only when the constructor changed it.
        /// </summary>
        public char Character { get; set; }
        public char CharacterRaw { get; private set; }

        /// <summary>
        /// To parse and detect the type of a single letter
        /// </summary>
        public eCharacterType CharacterType { get; private set; }

        /// <summary>
        /// Stores this CHARACTER IQ and his position within the WORD IQ
        /// </summary>
        public PositionCharacter Position { get; private set; }

        /// <summary>
        ///  Stores the WORD IQ to which this CHARACTER IQ belongs
        /// </summary>
        public WordIQ Word { get; private set; }

        /// <summary>
        /// Links the paragraph to a character and word boundary
        /// </summary>
        public void AnchorParagraph(ParagraphIQ paragraphIQ)
        {
            // The list is built on first use, and each paragraph Id is stored at most once.
            if (AnchoredParagraphsIds == null)
            {
                AnchoredParagraphsIds = new List<string>();
            }

            if (!AnchoredParagraphsIds.Contains(paragraphIQ.Position.Id))
            {
                AnchoredParagraphsIds.Add(paragraphIQ.Position.Id);
                // A repeat call for the same paragraph on this character leaves its AnchorPosition
                // unchanged, but anchoring the same paragraph from another character overwrites
                // it. On a detached character this assigns null.
                paragraphIQ.Position.AnchorPosition = Position;
            }
        }

        /// <summary>
        /// Returns the previous character in the document
        /// NOTE: This does not slide into other info graphics.
        /// </summary>
        public CharacterIQ PreviousCharacter
        {
            get
            {
                // Steps back one level at a time: the previous char in the word, else the last
                // char of the previous word, else the last char of the previous sentence, else the
                // last char of the previous paragraph in the same story. It returns null for the
                // first character of a story and for a detached character.
                CharacterIQ characterPrevious = null;

                if (Position != null)
                {
                    int intCharacterIndex = Position.CharacterIndex;
                    if (intCharacterIndex > 0)
                    {
                        // On the in-word step only, the previous character's NextCharacter cache
                        // is pointed at this character, so a later NextCharacter read on it skips
                        // the lookup.
                        Word.CharactersList[intCharacterIndex - 1].NextCharacter = this;
                        characterPrevious = Word.CharactersList[intCharacterIndex - 1];

                    }
                    else
                        if (Word.Position.WordIndex > 0)
                        {
                            characterPrevious = Word.Sentence.Words[Word.Position.WordIndex - 1].LastCharacter;
                        }
                        else
                            if (Word.Sentence.Position.SentenceIndex > 0)
                            {
                                characterPrevious = Word.Sentence.Paragraph.Sentences[Word.Sentence.Position.SentenceIndex - 1].LastWord.LastCharacter;
                            }
                            else
                                if (Word.Sentence.Paragraph.Position.ParagraphIndex > 0)
                                {
                                    // The story list is chosen by Word.Position.StoryType, whereas
                                    // NextCharacter uses this character's own Position.StoryType.
                                    characterPrevious = Word.Sentence.Paragraph.Document.StoriesParagraphs[Word.Position.StoryType][Word.Sentence.Paragraph.Position.ParagraphIndex - 1].LastSentence.LastWord.LastCharacter;
                                }
                }
                return characterPrevious;
            }
        }


        /// <summary>
        /// Cache for NextCharacter, filled by its getter, its setter or by PreviousCharacter on the
        /// following character. A null result is not remembered, so at a story end the lookup is
        /// repeated on every read.
        /// </summary>
        CharacterIQ _characterExtendedNext = null;

        /// <summary>
        /// Returns the next character in the document
        /// NOTE: This does not slide into other info graphics! (unless we wish adding to an existing code)
        /// </summary>
        public CharacterIQ NextCharacter
        {
            get
            {
                // The walk mirrors PreviousCharacter: the next char in the word, else the first
                // char of the next word, of the next sentence, and then of the next paragraph in
                // the same story.
                if (_characterExtendedNext == null)
                {
                    if (Position != null)
                    {
                        int intCharacterIndex = Position.CharacterIndex;
                        // Bounds come from the last element's own index; e.g. when the word's last
                        // character has CharacterIndex 4, indices 0 to 3 take the in-word step.
                        if (intCharacterIndex < Word.LastCharacter.Position.CharacterIndex)
                        {
                            _characterExtendedNext = Word.CharactersList[intCharacterIndex + 1];
                        }
                        else
                            if (Word.Position.WordIndex < Word.Sentence.LastWord.Position.WordIndex)
                            {
                                _characterExtendedNext = Word.Sentence.Words[Word.Position.WordIndex + 1].FirstCharacter;
                            }
                            else
                                if (Word.Sentence.Position.SentenceIndex < Word.Sentence.Paragraph.LastSentence.Position.SentenceIndex)
                                {
                                    _characterExtendedNext = Word.Sentence.Paragraph.Sentences[Word.Sentence.Position.SentenceIndex + 1].FirstWord.FirstCharacter;
                                }
                                else
                                    if (Word.Sentence.Paragraph.Position.ParagraphIndex < Word.Sentence.Paragraph.Document.StoriesParagraphs[Position.StoryType].Count - 1)
                                    {
                                        if (Word.Sentence.Paragraph.Document.StoriesParagraphs.ContainsKey(Position.StoryType))
                                        {
                                            _characterExtendedNext = Word.Sentence.Paragraph.Document.StoriesParagraphs[Position.StoryType][Position.ParagraphIndex + 1].FirstSentence.FirstWord.FirstCharacter;
                                        }
                                    }
                                    else
                                    {
                                        _characterExtendedNext = null;
                                    }
                    }
                }

                return _characterExtendedNext;
            }
            // A set value overrides the computed neighbour; setting null makes the getter compute
            // it again on the next read.
            set
            {
                _characterExtendedNext = value;
            }
        }

        public void Dispose()
        {
            // After this, PreviousCharacter and NextCharacter return null because Position is
            // null; paragraphs anchored here keep the AnchorPosition they were given.
            Position = null;
            Word = null;
            _characterExtendedNext = null;
            if (AnchoredParagraphsIds != null)
            {
                AnchoredParagraphsIds.Clear();
                AnchoredParagraphsIds = null;
            }
        }
        #endregion 

        #region Internal Members

        public CharacterIQ Copy
        {
            get
            {
                // Unless CharacterRaw equals DocumentIQ.CHARACTER_NULL, the copy is built from the
                // raw char, so the constructor reclassifies the source glyph and restores both
                // Character and CharacterRaw. Passing SymbolCodeHex keeps symbols as symbols. The
                // copy has no Word or Position and gets an empty font color.
                if (CharacterRaw != DocumentIQ.CHARACTER_NULL)
                {
                    return new CharacterIQ(CharacterRaw, SymbolCodeHex, Font, string.Empty, FontHighlight, FontEffect, FontStyle, FontUnderlineStyle, TrackChanges, FieldCode);
                }

                return new CharacterIQ(Character, SymbolCodeHex, Font, string.Empty, FontHighlight, FontEffect, FontStyle, FontUnderlineStyle, TrackChanges, FieldCode);
            }
        }

        public string SymbolKey
        {
            get
            {
                // Example: SymbolCode 183 in font F gives "183|F", so the same code in two fonts
                // yields two different keys.
                return string.Format("{0}|{1}", SymbolCode, Font);
            }
        }

        /// <summary>
        /// The character, or the symbol key for a symbol (the search cache keys on it).
        /// </summary>
        public override string ToString()
        {
            return Symbol ? SymbolKey : Character.ToString();
        }

        #region Static
        public static bool IsSpace(char charCandidate)
        {
            // Matches the same five space variants the constructors fold into SPACE.
            return charCandidate == DocumentIQ.SPACE_NONBREAKING || charCandidate == DocumentIQ.SPACE || charCandidate == DocumentIQ.SPACE_14_M || charCandidate == DocumentIQ.SPACE_M || charCandidate == DocumentIQ.SPACE_N;
        }

        public static bool IsHyphen(char charCandidate)
        {
            // Covers all six hyphen forms the constructors fold into HYPHEN, including HYPHEN_HH
            // and the soft hyphen that they type as Control.
            return charCandidate == DocumentIQ.HYPHEN || charCandidate == DocumentIQ.HYPHEN_H || charCandidate == DocumentIQ.HYPHEN_HH || charCandidate == DocumentIQ.HYPHEN_M || charCandidate == DocumentIQ.HYPHEN_N || charCandidate == DocumentIQ.HYPHEN_SOFT;
        }
        #endregion

        #endregion
        #endregion
    }
}
