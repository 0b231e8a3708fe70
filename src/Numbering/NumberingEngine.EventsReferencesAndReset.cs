/*
 * Keeps a NumberingEngine's per-paragraph numbering data in step with each paragraph's life cycle,
 * links adjacent distinct references, and clears the engine's caches. Event handlers fire when a
 * ParagraphIQ restarts or is disposed. Each handler detaches itself, removes that paragraph's
 * entry from NumberingElements (lowering its pattern count) or from _dictionaryListNums, and then
 * calls ResetNumberingData. CombineDistinctAdjacentReferencesAsOne uses GetReferences to split a
 * sentence into runs of reference words before it flags the space between two runs. Reset empties
 * the instance dictionaries and drops the derived lookups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;

namespace Symenex.IQ.Build.Numbering
{
    /// <summary>
    /// Numbering Engine.
    /// </summary>
    public partial class NumberingEngine
    {
        /// <summary>
        /// This field is static and not readonly, so every engine shares this character and any
        /// code can replace it.
        /// </summary>
        public static char SectionChar = Convert.ToChar(167);

        #region "Fields"
        /// <summary>
        /// These four sets are static, so one copy serves every NumberingEngine. Readonly fixes
        /// only the reference, so words added through one engine are visible to all, and Reset does
        /// not clear them.
        /// </summary>
        private static readonly HashSet<string> ListNumExclusionsOfPreviousWords = new HashSet<string>();
        private static readonly HashSet<string> ListNumExclusionsOfCurrentWords = new HashSet<string>();
        private static readonly HashSet<string> ParagraphExclusionsOfFollowingWords = new HashSet<string>();
        private static readonly HashSet<string> ParagraphExclusionsOfCurrentWords = new HashSet<string>();

        #endregion Fields

        #region "Methods"
        #region "DisposeNumbering"
        /// <summary>
        /// The handler detaches itself first, so each subscription handles at most one restart.
        /// _dictionaryNumberingElementsPatterns works as a count per pattern: a count of 2 drops to
        /// 1 and the entry stays, while a count of 1 reaches 0 and the entry is removed. The
        /// paragraph leaves NumberingElements only when its pattern is counted. ResetNumberingData
        /// runs in every case.
        /// </summary>
        private void NumberingElement_paragraphIQ_Restarted(object sender, IQEventArgsPosition e)
        {
            ParagraphIQ obj = sender as ParagraphIQ;
            obj.Restarted -= NumberingElement_paragraphIQ_Restarted;
            if (this.NumberingElements.ContainsKey(obj))
            {
                NumberingElement numberingElement = this.NumberingElements[obj];
                if (this._dictionaryNumberingElementsPatterns.ContainsKey(numberingElement.Pattern))
                {
                    this._dictionaryNumberingElementsPatterns[numberingElement.Pattern]--;
                    if (this._dictionaryNumberingElementsPatterns[numberingElement.Pattern] == 0)
                    {
                        this._dictionaryNumberingElementsPatterns.Remove(numberingElement.Pattern);
                    }
                    this.NumberingElements.Remove(obj);
                }
            }
            this.ResetNumberingData();
        }

        /// <summary>
        /// Does the same bookkeeping as the restart handler, for a paragraph being disposed. The
        /// two subscriptions are separate, so each handler detaches only itself.
        /// </summary>
        private void NumberingElement_paragraphIQ_OnDispose(object sender, IQEventArgsPosition e)
        {
            ParagraphIQ obj = sender as ParagraphIQ;
            obj.OnDispose -= NumberingElement_paragraphIQ_OnDispose;
            if (this.NumberingElements.ContainsKey(obj))
            {
                NumberingElement numberingElement = this.NumberingElements[obj];
                if (this._dictionaryNumberingElementsPatterns.ContainsKey(numberingElement.Pattern))
                {
                    this._dictionaryNumberingElementsPatterns[numberingElement.Pattern]--;
                    if (this._dictionaryNumberingElementsPatterns[numberingElement.Pattern] == 0)
                    {
                        this._dictionaryNumberingElementsPatterns.Remove(numberingElement.Pattern);
                    }
                    this.NumberingElements.Remove(obj);
                }
            }
            this.ResetNumberingData();
        }

        /// <summary>
        /// Detaches itself, then removes the paragraph's list-numbering entry. The ContainsKey
        /// guard turns an unknown paragraph into a no-op, apart from the reset that follows.
        /// </summary>
        private void ListNums_paragraphIQ_Restarted(object sender, IQEventArgsPosition e)
        {
            ParagraphIQ obj = sender as ParagraphIQ;
            obj.Restarted -= ListNums_paragraphIQ_Restarted;

            if (this._dictionaryListNums.ContainsKey(obj))
            {
                this._dictionaryListNums.Remove(obj);
            }
            this.ResetNumberingData();
        }

        /// <summary>
        /// Disposal counterpart of the restart handler above, with the same guard and the same
        /// reset.
        /// </summary>
        private void ListNums_paragraphIQ_OnDispose(object sender, IQEventArgsPosition e)
        {
            ParagraphIQ obj = sender as ParagraphIQ;
            obj.OnDispose -= ListNums_paragraphIQ_OnDispose;

            if (this._dictionaryListNums.ContainsKey(obj))
            {
                this._dictionaryListNums.Remove(obj);
            }
            this.ResetNumberingData();
        }
        #endregion "DisposeNumbering"

        #region "PutNumberingReferences"
        /// <summary>
        /// Tries to find combined References with Number as One. Marks the space between adjacent distinct '§','¶' references as part of the reference.
        /// </summary>
        /// <param name="paragraphsIQ"></param>
        internal void CombineDistinctAdjacentReferencesAsOne(List<ParagraphIQ> paragraphsIQ)
        {
            // Works in place and returns nothing. Only sentences flagged ReferencePattern inside
            // paragraphs that are also flagged get scanned. Two neighbouring reference runs from
            // GetReferences are joined only when three things hold: their first words differ in
            // text, both lower-cased first words pass HashtableNumberingKeyWords.Contains, and
            // exactly one space word separates them. Runs that start with the same keyword stay
            // apart.
            for (int ii = 0; ii < paragraphsIQ.Count; ii++)
            {
                ParagraphIQ paragraphIQ = paragraphsIQ[ii];

                if (paragraphIQ.ReferencePattern)
                {
                    foreach (SentenceIQ sentenceIQ in paragraphIQ.Sentences)
                    {
                        if (sentenceIQ.ReferencePattern)
                        {
                            List<GroupWordsIQ> references = this.GetReferences(sentenceIQ);

                            for (int jj = 0; jj < references.Count; jj++)
                            {
                                if ((jj + 1) < references.Count)
                                {
                                    String firstRef = references[jj].FirstWord.Text;
                                    String secondRef = references[jj + 1].FirstWord.Text;

                                    if (firstRef != secondRef)
                                    {
                                        if ((HashtableNumberingKeyWords.Contains(firstRef.ToLower())) && (HashtableNumberingKeyWords.Contains(secondRef.ToLower())))
                                        {
                                            WordIQ lastWord = references[jj].LastWord;
                                            WordIQ firstWord = references[jj + 1].FirstWord;

                                            // This is true when exactly one word sits between the
                                            // runs, because then the word after the first run is
                                            // also the word before the second. If two or more
                                            // words lie between, the references differ and nothing
                                            // is marked.
                                            if (lastWord.NextWord == firstWord.PreviousWord)
                                            {
                                                if (lastWord.NextWord.WordType == eWordType.Space)
                                                {
                                                    // Flagging the gap makes the words from the start of
                                                    // the first run to the end of the second one
                                                    // unbroken span of reference words. A later
                                                    // GetReferences call on this sentence therefore
                                                    // returns them as a single group.
                                                    lastWord.NextWord.ReferencePattern = true;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion "PutNumberingReferences"

        #region "NumberingStuff"

        /// <summary>
        /// Gets the references.
        /// </summary>
        /// <returns></returns>
        private List<GroupWordsIQ> GetReferences(SentenceIQ sentenceIQ)
        {
            // Returns an empty list when the sentence is not flagged. Otherwise it collects
            // maximal runs of consecutive ReferencePattern words, in order, and any non-reference
            // word closes the open group. For words flagged r, r, n, r, r the result is two
            // groups: the first two words and the last two.
            List<GroupWordsIQ> ret = new List<GroupWordsIQ>();

            if (sentenceIQ.ReferencePattern)
            {
                GroupWordsIQ gr = null;
                foreach (WordIQ wordIQ in sentenceIQ.Words)
                {
                    if (wordIQ.ReferencePattern)
                    {
                        if (gr == null)
                        {
                            gr = new GroupWordsIQ(wordIQ, eGroupWordsIQType.Other, null);
                        }
                        else
                        {
                            gr.AddWord(wordIQ);
                        }
                    }
                    else
                    {
                        if (gr != null)
                        {
                            ret.Add(gr);
                            gr = null;
                        }
                    }
                }
                // Closes a run that reaches the end of the sentence, since the loop only closes a
                // group when it meets a non-reference word.
                if (gr != null)
                {
                    ret.Add(gr);
                }
            }

            return ret;
        }

        #endregion "NumberingStuff"

        #region "Reset"
        /// <summary>
        /// Clears _dictionaryListNums and _dictionaryNumberingElementsPatterns but keeps their
        /// instances. The other lookups are emptied and set to null, so code that uses them
        /// afterwards must rebuild them or check for null. Handlers already attached to paragraphs
        /// stay attached. If they fire later, their lookups find nothing and only
        /// ResetNumberingData runs.
        /// </summary>
        public void Reset()
        {
            this._dictionaryListNums.Clear();

            if (this._dictionaryParagraphsExclusions != null)
            {
                this._dictionaryParagraphsExclusions.Clear();
                this._dictionaryParagraphsExclusions = null;
            }

            this._dictionaryNumberingElementsPatterns.Clear();

            if (this._numberingElementsByPattern != null)
            {
                this._numberingElementsByPattern.Clear();
                this._numberingElementsByPattern = null;
            }

            if (this._numberingElementsByRawPatternNoPunctuation != null)
            {
                this._numberingElementsByRawPatternNoPunctuation.Clear();
                this._numberingElementsByRawPatternNoPunctuation = null;
            }

            if (this._allNumberingElements != null)
            {
                this._allNumberingElements.Clear();
                this._allNumberingElements = null;
            }

            if (this._allNumberingElementsIndexByNumberingElement != null)
            {
                this._allNumberingElementsIndexByNumberingElement.Clear();
                this._allNumberingElementsIndexByNumberingElement = null;
            }

            if (this.NumberingElements != null && this.NumberingElements.Count > 0)
            {
                this.NumberingElements.Clear();
            }
        }

        #endregion "Reset"
        #endregion "Methods"

    }
}
