using System.Collections.Generic;

namespace Symenex.IQ.Build
{
    /// <summary>
    /// Service to merge word collection to one group 
    /// when Reference to Legislation were found in IQ Sense topical list
    /// </summary>
    public static class ReferenceToLegislationMerger
    {
        /// <summary>
        /// Searchs collection of words for one of possible pattern defined in technical specification:
        /// REFERENCE TO LEGISLATION (trigger) + SPACE + REFERENCE (0-* times)
        /// REFERENCE (0-* times) + SPACE + LEGISLATION (trigger)
        /// </summary>
        /// <param name="accumulator">Found possibly mergable group of words</param>
        /// <param name="sentenceIQ">All text</param>
        /// <param name="indexWords">Index of word (checked) indside sentence body</param>
        /// <param name="legislationWords">Locally saved list of Legislation words searched for</param>
        /// <returns>True = possible merger was found, false otherwise</returns>
        public static bool TryCollectMergedReferencesToLegislation( List<WordIQ>                accumulator, 
                                                                    SentenceIQ                  sentenceIQ, 
                                                                ref int                         indexWords, 
                                                                    HashSet<WordIQ>             legislationWords )
        {
            // 1) trigger (REFERENCE TO LEGISTLATION), SPACE, REFERENCE END
            if( TryCollectReferenceAfterLegislation( accumulator, sentenceIQ, ref indexWords, legislationWords ) )                     
            {
                // The legislation-first pattern is tried before the reference-first one, so a word
                // in both the trigger set and the reference pattern is grouped the first way.
                return true;
            }
            // 2) REFERENCE START, SPACE, trigger (REFERENCE TO LEGISTLATION)
            if (TryCollectLegislationAfterReference( accumulator, sentenceIQ, ref indexWords, legislationWords ) )
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Search for Reference after Legislation               
        /// </summary>
        /// <param name="accumulator">Found possibly mergable group of words</param>
        /// <param name="sentenceIQ">All text</param>
        /// <param name="indexWords">Index of word (checked) indside sentence body</param>
        /// <param name="legislationWords">Locally saved list of Legislation words searched for</param>
        /// <returns>True = possible mergers were found, false otherwise</returns>
        private static bool TryCollectReferenceAfterLegislation(
                                                                            List<WordIQ>                accumulator, 
                                                                            SentenceIQ                  sentenceIQ, 
                                                                        ref int                         indexWords, 
                                                                            HashSet<WordIQ>             legislationWords )
        {
            // search for legislation trigger (Ex: Act)
            int indexWord = indexWords;
            // Only a word in legislationWords can start this pattern; indexWords must be a valid
            // index into sentenceIQ.Words.
            if( !legislationWords.Contains(sentenceIQ.Words[indexWord] ) )
            {
                return false;
            }
            // legislation trigger found, gather all legislation participants 
            // in one list (Ex: Act 127.3)
            List<WordIQ> candidates = new List<WordIQ>();
            // After this call indexWord points at the first word past the legislation run, or at
            // Count.
            CollectWordsWhileLegislation( candidates, sentenceIQ, ref indexWord, legislationWords );
            // check if SPACE + REFERENCE follows
            if( TryAddFollowingReference(candidates, sentenceIQ, ref indexWord ) )
            {
                // SPACE + REFERENCE added to candidates
                // jump to reference index before exit
                accumulator.AddRange(candidates);
                // move index (one less, or infinite loop happens)
                indexWords = indexWord-1;
                // The caller is expected to advance by one after a match, so this leaves the index
                // on the last collected word. For example, words 3 to 6 collected give indexWord 7
                // and indexWords 6.
                return true;
            }
            // On failure nothing is added to accumulator and indexWords is unchanged, because all
            // collecting went into a local list.
            return false;
        }


        /// <summary>
        /// Search for Legislation after Reference               
        /// </summary>
        /// <param name="accumulator">Found possibly mergable group of words</param>
        /// <param name="sentenceIQ">All text</param>
        /// <param name="indexWords">Index of word (checked) indside sentence body</param>
        /// <param name="legislationWords">Locally saved list of Legislation words searched for</param>
        /// <returns>True = possible mergers were found, false otherwise</returns>
        private static bool TryCollectLegislationAfterReference(    
                                                                     List<WordIQ>                accumulator, 
                                                                    SentenceIQ                  sentenceIQ,
                                                                ref int                         indexWords, 
                                                                    HashSet<WordIQ>             legislationWords)
        {
            // check if word is Reference (starts collection)
            int indexWord = indexWords;
            // Only a word matching the reference pattern can start this pattern.
            if( !sentenceIQ.Words[indexWord].ReferencePattern )
            {
                return false;
            }
            // Reference pattern found, gather all Reference words 
            // in one list (Ex: 127.3)
            List<WordIQ> candidates = new List<WordIQ>();
            // The three follow-ups are tried in order and stop at the first match. The plain SPACE
            // + LEGISLATION form wins over "of" and "of the".
            CollectWordsWhileReferencePattern( candidates, sentenceIQ, ref indexWord );
            // check if SPACE + legislation pattern follows
            if( TryAddFollowingLegislation( candidates, sentenceIQ, ref indexWord, legislationWords ) ||
                // check for of...
                TryAddFollowingOfLegislation( candidates, sentenceIQ, ref indexWord, legislationWords ) || 
                // check for of the...

                TryAddFollowingOfTheLegislation( candidates, sentenceIQ, ref indexWord, legislationWords ) )
            {
                // SPACE + LEGISTLATION added to candidates
                accumulator.AddRange( candidates );
                // move index
                indexWords = indexWord-1;
                
                // An additional catch - "where used<CR><SPACE><REF><CR><SPACE>legislation<CR><Legislation>" is an IQ sense construct that causes us to miss the "<Legislation>"
                // This next method catches that scenario.  It catches up till the point the js code of engine has a chance to make the "<Legislation>" CR into a legalLink.
                AddLegislationInNextSentence(accumulator, sentenceIQ, indexWords, legislationWords);

                // Words added from the next sentence do not move indexWords.
                return true;
            }
            return false;
        }

        /// <summary>
        /// Follows NextWord links past the end of the sentence and adds each word found in
        /// legislationWords until the first word that is not in it or until null.
        /// </summary>
        private static void AddLegislationInNextSentence(List<WordIQ> accumulator, SentenceIQ sentenceIQ, int indexWords, HashSet<WordIQ> legislationWords)
        {
            // Runs only when the last collected word is the final word of the sentence.
            if (indexWords != (sentenceIQ.Words.Count -1)) //only need to runs if we are at the end of the sentence, otherwise there is nothing to do
            {
                return;
            }

            WordIQ nextWord = sentenceIQ.Words[indexWords].NextWord;
            while (nextWord != null && legislationWords.Contains(nextWord))
            {
                accumulator.Add(nextWord);
                nextWord = nextWord.NextWord;
            }
        }

        /// <summary>
        /// Adds reference candidates if match (SPACE + REFERENCE)
        /// </summary>
        /// <param name="candidates">Legislation candidates to help build string</param>
        /// <param name="sentenceIQ">All text</param>
        /// <param name="index">Index of word (checked) indside sentence body</param>
        /// <returns>True = added Legislation to Reference </returns>
        private static bool TryAddFollowingReference( List<WordIQ> candidates, SentenceIQ sentenceIQ, ref int index)
        {
            // 1) SPACE FOLLOWS START
            if (index < sentenceIQ.Words.Count - 1
                && sentenceIQ.Words[index].WordType == eWordType.Space 
                // 2) REFERENCE FOLLOWS
                && sentenceIQ.Words[index+1].ReferencePattern ) 
            {
                // add space + reference start
                candidates.Add(sentenceIQ.Words[index++]);
                // The first Add takes the space and the second takes the first reference word; the
                // guard has already checked both.
                candidates.Add(sentenceIQ.Words[index++]);
                // gather following reference
                CollectWordsWhileReferencePattern(candidates, sentenceIQ, ref index);
                // On success index is one past the last collected reference word.
                return true;
            }
            return false;
        }

        /// <summary>
        /// Adds next (following) Legislation candidates when match (SPACE + LEGISLATION)
        /// </summary>
        /// <param name="candidates">Legislation candidates to help build string</param>
        /// <param name="sentenceIQ">All text</param>
        /// <param name="index">Index of word (checked) indside sentence body</param>
        /// <param name="legislationWords">Locally saved list of Legislation words searched for</param>
        /// <returns>True = added Legislation to existing Legislation </returns>
        private static bool TryAddFollowingLegislation( List<WordIQ>    candidates, 
                                                        SentenceIQ      sentenceIQ, 
                                                    ref int             index, 
                                                        HashSet<WordIQ> legislationWords )
        {
            // 1) SPACE FOLLOWS
            // 2) LEGISLATION FOLLOWS
            if (index < sentenceIQ.Words.Count - 1
                && sentenceIQ.Words[index].WordType == eWordType.Space 
                && legislationWords.Contains(sentenceIQ.Words[index+1]) ) 
            {
                // add space + legislation start
                candidates.Add(sentenceIQ.Words[index++]);
                // Adds the space and the first legislation word; collecting then goes on from the
                // word after it.
                candidates.Add(sentenceIQ.Words[index++]);
                // gather following legislation
                CollectWordsWhileLegislation(candidates, sentenceIQ, ref index, legislationWords);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Add Legislation candidates if match (SPACE + 'OF' + LEGISLATION)
        /// </summary>
        /// <param name="candidates">Legislation candidates to help build string</param>
        /// <param name="sentenceIQ">All text</param>
        /// <param name="index">Index of word (checked) inside sentence body</param>
        /// <param name="legislationWords">Locally saved list of Legislation words searched for</param>
        /// <returns>True = added Legislation to Reference </returns>
        private static bool TryAddFollowingOfLegislation( List<WordIQ>     candidates, 
                                                          SentenceIQ      sentenceIQ, 
                                                      ref int             index, 
                                                          HashSet<WordIQ> legislationWords )
        {
            // 1) SPACE FOLLOWS START
            // 2) 'OF' FOLLOWS
            // 3) SPACE FOLLOWS
            // 4) LEGISLATION FOLLOWS
            if (index < sentenceIQ.Words.Count - 3
                && sentenceIQ.Words[index].WordType == eWordType.Space 
                && sentenceIQ.Words[index+1].TextNormalized == "of"
                && sentenceIQ.Words[index+2].WordType == eWordType.Space
                && legislationWords.Contains(sentenceIQ.Words[index+3] ) ) 
            {
                // add space + 'of' + space
                candidates.Add(sentenceIQ.Words[index++]);
                // The guard needs four words from index (space, "of", space, legislation).
                // TextNormalized is compared exactly with "of".
                candidates.Add(sentenceIQ.Words[index++]);
                // Leaves index on the legislation word, so CollectWordsWhileLegislation collects
                // it first.
                candidates.Add(sentenceIQ.Words[index++]); 
                // gather following legislation
                CollectWordsWhileLegislation(candidates, sentenceIQ, ref index, legislationWords);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Add Legislation candidates if match (SPACE + 'OF' + SPACE + 'THE' + SPACE + LEGISLATION)
        /// </summary>
        /// <param name="candidates">Legislation candidates to help build string</param>
        /// <param name="sentenceIQ">All text</param>
        /// <param name="index">Index of word (checked) indside sentence body</param>
        /// <param name="legislationWords">Locally saved list of Legislation words searched for</param>
        /// <returns>True = added Legislation to Reference </returns>
        private static bool TryAddFollowingOfTheLegislation( List<WordIQ>   candidates, 
                                                             SentenceIQ     sentenceIQ, 
                                                         ref int            index, 
                                                             HashSet<WordIQ> legislationWords )
        {
            // 1) SPACE FOLLOWS START
            // 2) 'OF' FOLLOWS
            // 3) SPACE FOLLOWS
            // 4) 'THE' FOLLOWS
            // 5) SPACE FOLLOWS
            // 6) LEGISLATION FOLLOWS
            if (index < sentenceIQ.Words.Count - 5
                && sentenceIQ.Words[index].WordType == eWordType.Space 
                && sentenceIQ.Words[index+1].TextNormalized == "of"
                && sentenceIQ.Words[index+2].WordType == eWordType.Space
                && sentenceIQ.Words[index+3].TextNormalized == "the"
                && sentenceIQ.Words[index+4].WordType == eWordType.Space
                && legislationWords.Contains(sentenceIQ.Words[index+5] ) ) 
            {
                // add space + 'of' + space
                candidates.Add(sentenceIQ.Words[index++]);
                // Needs six words from index. The five fixed words are added here, and the
                // legislation run is collected after them.
                candidates.Add(sentenceIQ.Words[index++]);
                candidates.Add(sentenceIQ.Words[index++]); 
                // add 'the' + space
                candidates.Add(sentenceIQ.Words[index++]);
                // Leaves index on the legislation word checked by the guard.
                candidates.Add(sentenceIQ.Words[index++]); 
                // gather following legislation
                CollectWordsWhileLegislation(candidates, sentenceIQ, ref index, legislationWords);
                return true;
            }
            return false;
        }
       
        /// <summary>
        /// Gathers while Reference pattern follows
        /// </summary>
        private static void CollectWordsWhileReferencePattern( List<WordIQ>     candidates, 
                                                               SentenceIQ       sentenceIQ, 
                                                           ref int              index)
        {
            // Stops at the end of the sentence or at the first non-reference word. If nothing
            // matches, index is unchanged.
            while (index < sentenceIQ.Words.Count 
                && sentenceIQ.Words[index].ReferencePattern) 
            {
                candidates.Add(sentenceIQ.Words[index]);
                ++index;
            }
        }

        private static void CollectWordsWhileLegislation( List<WordIQ>     candidates, 
                                                          SentenceIQ       sentenceIQ, 
                                                      ref int              index,
                                                          HashSet<WordIQ>  legislationWords )
        {
            // Membership in legislationWords depends on how WordIQ implements equality and
            // hashing.
            while (index < sentenceIQ.Words.Count 
                && legislationWords.Contains(sentenceIQ.Words[index]) ) 
            {
                candidates.Add(sentenceIQ.Words[index]);
                ++index;
            }
        }
   }
}
