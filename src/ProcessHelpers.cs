using Symenex.IQ.Build.Numbering;
using Symenex.Logging;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Symenex.IQ.Build
{
    /// <summary>
    /// Diverse Helper methods to support Massing Process Engine.
    /// </summary>
    public static class ProcessHelpers
    {
        /// <summary>
        /// Terminating mark for DEFINED TERMS line AbbreviationCatalogs for "In-line Abbreviation in Document Parenthesis"
        /// </summary>
        public const string TERM_INLINE = "IL";
        /// <summary>
        /// Terminating mark for DEFINED TERMS line AbbreviationCatalogs for "Section Abbreviation".
        /// </summary>
        public const string TERM_SECTION = "SE";
        /// <summary>
        /// Terminating mark for DEFINED TERMS line AbbreviationCatalogs for "Table Abbreviation"
        /// </summary>
        public const string TERM_TABLE = "TB";
        public static string COLON = ":";
        /// <summary>
        /// Upper bound on how many non-blank paragraphs after a colon-ended term are taken as its
        /// definition.
        /// </summary>
        public static int MAX_COUNT_OF_PARAGRAPHS_TO_DEFINITION = 2;
        public static bool Abort { get; set; }
        /// <summary>
        /// Adds Paragraph exclusions to the dictionary that contain all exclusions for the numbering collection process.
        /// </summary>
        /// <param name="exclusions">Dictionary that contain all exclusions for the numbering collection process.</param>
        /// <param name="exclusionCandidate">Paragraph exclusions grouped by pattern key.</param>
        public static void LoadExclusions(Dictionary<int, bool> exclusions, Dictionary<int, bool> exclusionCandidate)
        {
            // Add Exclusions.
            if (exclusionCandidate.Count > 0)
            {
                var iterator = exclusionCandidate.GetEnumerator();
                while (iterator.MoveNext())
                {
                    // Check whether Paragraph exclusion is being considered to not add doubles.
                    if (!exclusions.ContainsKey(iterator.Current.Key))
                    {
                        // Add Paragraph exclusion to hashtable.
                        exclusions.Add(iterator.Current.Key, iterator.Current.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Adds Paragraph exclusions based on paragraph related to defined terms for which at least one instance exists in the document.
        /// This process use the words colection that define a defined term (i.e. "Consultant") until the Paragraph
        /// that have the colection key (i.e. "Agreement").
        /// </summary>
        /// <param name="exclusions">Dictionary that contain all exclusions for the numbering collection process.</param>
        /// <param name="exclusions1">Dictionary that contain all exclusions for the references resolver process.</param>
        /// <param name="definitionTermsParagraphs">Colection of Paragraphs that contain termd definitions.</param>
        public static void LoadExclusionsDefs(Dictionary<int, bool> exclusions, Dictionary<int, bool> exclusions1, Dictionary<GroupWordsIQ, Hashtable> definitionTermsParagraphs)
        {
            // Every paragraph that holds a definition is excluded from both processes, so the
            // definition text is not numbered or taken as a reference. A null dictionary is
            // skipped.
            if (definitionTermsParagraphs != null && definitionTermsParagraphs.Count > 0)
            {
                foreach (KeyValuePair<GroupWordsIQ, Hashtable> kvp in definitionTermsParagraphs)
                {
                    var paragraphIterator = kvp.Value.GetEnumerator();
                    while (paragraphIterator.MoveNext())
                    {
                        // Hashtable keys are cast to int, so every key must be an int paragraph
                        // hash.
                        if (exclusions != null && !exclusions.ContainsKey((int)paragraphIterator.Key))
                        {
                            exclusions.Add((int)paragraphIterator.Key, true);
                        }
                        if (exclusions1 != null && !exclusions1.ContainsKey((int)paragraphIterator.Key))
                        {
                            exclusions1.Add((int)paragraphIterator.Key, true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Load the DataResult object that together contain DOCUMENTS DICTIONARY.
        /// </summary>
        /// <param name="dataResult">Data result object instance.</param>
        /// <param name="dictionaryAllInstances">Colection of DEFINED TERMS in the data set.</param>
        /// <param name="dictionaryLinkedDefinitionsByText">Dictionary of defined terms by text.</param>
        /// <param name="listDefinitionTypesToProcess">List of types of defined terms to process.</param>
        /// <param name="comparisonGroups">Comparison among diferent groups.</param>
        /// <param name="dictionaryParagraphsEclusions">ParagraphS Exclusions Dictionary colection reference.</param>
        /// <param name="intMaxLengthDescription">Parameter for filtering terms by maximun number of words.</param>
        /// <param name="boolClearParentsWithNoChildren">Flag for controlling if colection have Parents with no childrens.</param>
        /// <param name="dispatcher">Underlying Thread of the Dispatcher structure.</param>
        /// <returns>DataResult object instance loaded.</returns>
        public static DataResult LoadResultsTermsDefinedCatalogInstances
            (DataResult dataResult, Dictionary<GroupWordsIQ, Dictionary<GroupWordsIQ, GroupWordsIQ>> dictionaryAllInstances,
            Dictionary<string, List<GroupWordsIQ>> dictionaryLinkedDefinitionsByText, Hashtable listDefinitionTypesToProcess,
            Comparison<GroupWordsIQ> comparisonGroups, Dictionary<int, bool> dictionaryParagraphsEclusions,
            int intMaxLengthDescription, bool boolClearParentsWithNoChildren, System.Windows.Threading.Dispatcher dispatcher)
        {
            // A copy of the keys is sorted, so dictionaryAllInstances itself is not reordered and
            // can still be indexed by each item below.
            List<GroupWordsIQ> listGroupWordsIQs = (dictionaryAllInstances.Keys.ToList());

            // This search all document identifying  words conform a defined term for search it below 
            // in order to add it as a sub-result line of defined terms. 
            FindDefinitionsForDefinedTerms(listGroupWordsIQs);
            listGroupWordsIQs.Sort(comparisonGroups);

            Hashtable characterMap = (Hashtable)DataObjectIQ.SideFilters[eSideFilterType.Abbreviations_US]["CharacterMap"][eSideFilterTriggersCollectionType.Hashtable];

            // Loop instances of defined terms and fill in the Result object with instances of definition type.
            for (int i = 0; i < listGroupWordsIQs.Count; i++)
            {
                string hashCodeString = listGroupWordsIQs[i].Text;

                GroupWordsIQ groupWordsIQ;

                // Check first Documment being proccess.
                if (listGroupWordsIQs[i].DocumentNumber <= 1)
                {
                    // Create new Instances and fill-in with links.
                    groupWordsIQ = new GroupWordsIQ(hashCodeString, listGroupWordsIQs[i].TextAll, dispatcher);
                    groupWordsIQ.AddWords(listGroupWordsIQs[i].Words, eGroupWordsIQType.ResultTextDefault);
                    groupWordsIQ.Identifier = listGroupWordsIQs[i].Identifier;
                    groupWordsIQ.DocumentName = listGroupWordsIQs[i].DocumentName;
                    groupWordsIQ.DocumentNumber = listGroupWordsIQs[i].DocumentNumber;
                    groupWordsIQ.TextExtended = listGroupWordsIQs[i].TextExtended;
                    groupWordsIQ.TextAllExtended = listGroupWordsIQs[i].TextAllExtended;
                    groupWordsIQ.CharacterTranslation = characterMap;
                    // When an equal line already exists, the new instance is not added; the
                    // existing line is then looked up and reused.
                    if (!dataResult.Results.ContainsKey(groupWordsIQ))
                    {
                        dataResult.AddGroupWordsIQ(ref groupWordsIQ);
                    }
                }
                else
                {
                    groupWordsIQ = new GroupWordsIQ(hashCodeString, hashCodeString, dispatcher);
                    groupWordsIQ.Identifier = listGroupWordsIQs[i].Identifier;
                    groupWordsIQ.DocumentName = listGroupWordsIQs[i].DocumentName;
                    groupWordsIQ.DocumentNumber = listGroupWordsIQs[i].DocumentNumber;

                    if (!dataResult.Results.ContainsKey(groupWordsIQ))
                    {
                        dataResult.AddGroupWordsIQ(ref groupWordsIQ);
                        groupWordsIQ.TextAll = listGroupWordsIQs[i].TextAll;
                        groupWordsIQ.HashCodeIsValid = true;
                    }
                }

                // resultLine is the stored instance, which may differ from groupWordsIQ when an
                // equal line was already present.
                GroupWordsIQ resultLine = dataResult.Results[groupWordsIQ];
                resultLine.ExistsInCurrentResult = true;
                // For later documents the extended texts are set on the new instance, which is
                // only the stored line when it was newly added.
                if (listGroupWordsIQs[i].DocumentNumber > 1)
                {
                    groupWordsIQ.TextExtended = listGroupWordsIQs[i].TextExtended;
                    groupWordsIQ.TextAllExtended = listGroupWordsIQs[i].TextAllExtended;
                    groupWordsIQ.CharacterTranslation = characterMap;
                }

                // Check whether it is the first instance for the corresponding identifier.
                if (resultLine.LinkedList == null || resultLine.LinkedList.Count == 0)
                {
                    // Add main instance of defined term as a link.
                    List<GroupWordsIQ> linkedList = new List<GroupWordsIQ>();
                    // Terms that are themselves linked definitions are not linked as their own
                    // main entry.
                    if (listGroupWordsIQs[i].ParentDescription == null || !listGroupWordsIQs[i].ParentDescription.Linked)
                    {
                        linkedList.Add(listGroupWordsIQs[i]);
                    }

                    if (listDefinitionTypesToProcess != null && dictionaryLinkedDefinitionsByText != null && dictionaryLinkedDefinitionsByText.ContainsKey(listGroupWordsIQs[i].Text))
                    {
                        // Check the content in LLD Tags based on the DEFINED TERM to add additional lines for this instance.
                        List<GroupWordsIQ> definitionList = dictionaryLinkedDefinitionsByText[listGroupWordsIQs[i].Text];
                        foreach (GroupWordsIQ definition in definitionList)
                        {
                            // Only process the abbreviations that correspond to the types defined in the Application Settibgs.
                            if (listDefinitionTypesToProcess.ContainsKey(definition.Identifier))
                            {
                                linkedList.Add(definition);
                            }
                        }
                    }
                    resultLine.LinkedList = linkedList;
                }

                // Check for other customary phrases for the defined terms and add a result line for each new.
                foreach (KeyValuePair<GroupWordsIQ, GroupWordsIQ> kvp in dictionaryAllInstances[listGroupWordsIQs[i]])
                {
                    GroupWordsIQ word1 = kvp.Value;
                    // Each later use becomes a child, unless its paragraph is excluded. A use with
                    // no words skips the exclusion check, since it has no start position to check.
                    if (word1.Words.Count <= 0 || !dictionaryParagraphsEclusions.ContainsKey(word1.PositionStart.SentencePosition.ParagraphPosition.ParagraphPositionHash))
                    {
                        GroupWordsIQ subchild = new GroupWordsIQ(word1.Words, eGroupWordsIQType.ResultTextSection, dispatcher);
                        subchild.Type = eGroupWordsIQType.ResultTextSection;
                        subchild.Identifier = listGroupWordsIQs[i].Identifier;
                        TextExtendedIQ textExtended = null;
                        TextExtendedIQ textAllExtended = null;
                        if (word1.HasSymbols)
                        {
                            textExtended = new TextExtendedIQ(word1.RunsWordML, eCompareTypeSpacesHyphenes.Normalized);
                            textAllExtended = new TextExtendedIQ(word1.RunsWordML, eCompareTypeSpacesHyphenes.Normalized);
                        }
                        else
                        {
                            textExtended = null;
                            textAllExtended = null;
                        }
                        subchild.TextExtended = textExtended;
                        subchild.TextAllExtended = textAllExtended;
                        subchild.CharacterTranslation = (textExtended == null ? null : characterMap);
                        // A child equal to an existing one only marks that child as still present;
                        // the new instance is disposed and never stored.
                        if (!resultLine.Children.ContainsKey(subchild))
                        {
                            resultLine.AddGroupWordsIQ(subchild);
                        }
                        else
                        {
                            resultLine.Children[subchild].ExistsInCurrentResult = true;
                            subchild.Dispose();
                        }
                    }
                }

                // Remove if groupWordsIQ (Parent) do not have childrens.
                if (boolClearParentsWithNoChildren)
                {
                    if (resultLine.Children == null || resultLine.Children.Count == 0)
                    {
                        dispatcher.Invoke(new Function_Void_1P_GroupWordsIQ(dataResult.ResultsWatchRemove), resultLine);
                        dataResult.Results.Remove(resultLine);
                        resultLine.Dispose();
                        resultLine = null;
                    }
                }
            }

            return dataResult;
        }
        /// <summary>
        /// Search and add the TermDefinition Text to the related DEFINED TERM.
        /// </summary>
        /// <param name="groupWordsIQs">Colection of results Line items.</param>
        public static void FindDefinitionsForDefinedTerms(List<GroupWordsIQ> groupWordsIQs)
        {
            // Retrieve an ordered list of paragraphs and then perform a usual binary search on this list.
            List<int> paragraphsWithDefinitions = GetParagraphsWithDefinitions(groupWordsIQs);// Obtiene una lista ordenada de paragrafos
            // Loop each instance of defined term found to search the description in the next paragraph.
            foreach (GroupWordsIQ groupWordsIQ in groupWordsIQs)
            {
                // Only main terms that have a description get a definition; linked definitions
                // keep their own text.
                if (groupWordsIQ.ParentDescription != null && !groupWordsIQ.ParentDescription.Linked) //Si tiene una descripción el termino en mayusculas y es el termino princupal.
                {
                    // All words, sentences, paragraphs and sections are related on the following structure,
                    // This aids in moving backwards and forwards within the parent document, section, paragraph, sentence, or words.

                    // Extraing Definition text from subsequent paragraph.
                    if (groupWordsIQ.FirstWord == null) //Termino en mayusculas, suele ser el comienzo del termino Ej: "Act: " - "Architect: "
                    {
                        throw new ArgumentException("Need documentIQ to achieve the sentence.");
                    }

                    string strDefinition = string.Empty;
                    List<CharacterIQ> characterIQList = new List<CharacterIQ>();
                    // A table term takes as its definition the first non-empty cell to its right
                    // in the same row, skipping control cells. If there is none, the definition
                    // stays empty.
                    if (groupWordsIQ.Identifier == TERM_TABLE)
                    {
                        //Tabla con los terminos.
                        TableCell tableCell = groupWordsIQ.FirstWord.Sentence.Paragraph.TableCell;
                        if (tableCell == null)
                        {
                            throw new ArgumentException("Type of groupWords is set incorrectly in 'TABLE'.");
                        }
                        else
                        {
                            for (ParagraphIQ paragraphIQ = groupWordsIQ.FirstWord.Sentence.Paragraph.NextParagraph; paragraphIQ != null && paragraphIQ.InsideTable && paragraphIQ.TableCell.TableId == tableCell.TableId && paragraphIQ.TableCell.Row == tableCell.Row && paragraphIQ.TableCell.Column > tableCell.Column; paragraphIQ = paragraphIQ.NextParagraph)
                            {
                                if (!paragraphIQ.TableCell.ControlCharacter && !string.IsNullOrWhiteSpace(paragraphIQ.Text))
                                {
                                    strDefinition = paragraphIQ.Text;
                                    characterIQList = paragraphIQ.CharactersList;
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        // The term's own paragraph is always in the list, so FindIndex is expected
                        // to succeed.
                        int intParagraphIndex = paragraphsWithDefinitions.FindIndex(i => i == groupWordsIQ.PositionStart.ParagraphIndex);
                        // The colon form applies when the term is alone in a one-sentence
                        // paragraph ending in ":", and the next paragraph is not itself a term.
                        if (!paragraphsWithDefinitions.Contains(groupWordsIQ.PositionStart.ParagraphIndex + 1) &&
                            groupWordsIQ.FirstWord.Sentence.Paragraph.Sentences.Count == 1 &&
                            groupWordsIQ.FirstWord.Sentence.Text.EndsWith(COLON, StringComparison.OrdinalIgnoreCase))
                        {
                            StringBuilder stringBuilder = new StringBuilder();
                            int intCountParagraphs = 0;
                            // Example: term paragraphs at 10 and 13 leave 2 paragraphs between
                            // them, within the cap of 2. The last term, with no next one, gives 0
                            // and also takes 2.
                            if (paragraphsWithDefinitions.Count > (intParagraphIndex + 1))
                            {
                                intCountParagraphs = paragraphsWithDefinitions[intParagraphIndex + 1] - paragraphsWithDefinitions[intParagraphIndex] - 1;
                            }
                            if (intCountParagraphs > MAX_COUNT_OF_PARAGRAPHS_TO_DEFINITION || intCountParagraphs == 0)
                            {
                                intCountParagraphs = MAX_COUNT_OF_PARAGRAPHS_TO_DEFINITION;
                            }
                            // Blank paragraphs are skipped and do not count toward the limit.
                            for (ParagraphIQ paragraph = groupWordsIQ.FirstWord.Sentence.Paragraph.NextParagraph; paragraph != null && intCountParagraphs > 0; paragraph = paragraph.NextParagraph)
                            {
                                if (!string.IsNullOrWhiteSpace(paragraph.Text))
                                {
                                    stringBuilder.Append(paragraph.TextAll);
                                    characterIQList.AddRange(paragraph.CharactersList);
                                    intCountParagraphs--;
                                }
                            }
                            stringBuilder.Replace(DocumentIQ.PARAGRAPH_END, DocumentIQ.SPACE);
                            strDefinition = stringBuilder.ToString();
                            stringBuilder.Clear();
                            stringBuilder.Capacity = 0;
                            stringBuilder = null;
                        }
                        else if (groupWordsIQ.Identifier == TERM_SECTION)
                        {
                            StringBuilder stringBuilder = new StringBuilder();
                            // A section term's definition is the rest of its sentence after the
                            // term. If the next content word lies in another sentence or
                            // paragraph, or there is none, the whole sentence is used.
                            WordIQ wordNext = DocumentIQ.SlideToWord((groupWordsIQ.LastWord), new List<WordIQ>(), eWordType.Content, 1, true);
                            if (wordNext == null || wordNext.Position.SentenceIndex != groupWordsIQ.LastWord.Position.SentenceIndex || wordNext.Position.ParagraphIndex != groupWordsIQ.LastWord.Position.ParagraphIndex)
                            {
                                wordNext = groupWordsIQ.LastWord.Sentence.FirstWord;
                            }
                            while (wordNext != null)
                            {
                                stringBuilder.Append(wordNext.Text);
                                characterIQList.AddRange(wordNext.CharactersList);
                                wordNext = wordNext.NextSentenceWord;
                            }
                            stringBuilder.Replace(DocumentIQ.PARAGRAPH_END.ToString(CultureInfo.InvariantCulture), string.Empty);
                            strDefinition = stringBuilder.ToString();
                            stringBuilder.Clear();
                            stringBuilder.Capacity = 0;
                            stringBuilder = null;
                        }
                        else
                        {
                            // Any other term takes its whole sentence as the definition.
                            strDefinition = groupWordsIQ.FirstWord.Sentence.Text;
                            characterIQList.AddRange(groupWordsIQ.FirstWord.Sentence.CharactersList);
                        }
                    }

                    // Trim line and erease aditional spaces.
                    groupWordsIQ.TextAll = strDefinition.Trim();
                    strDefinition = string.Empty;
                    strDefinition = null;

                    // Prepare the TextExtendedIQ, coping the original symbols if set.
                    if (ProcessHelpers.CheckIfCharactersContainSymbol(characterIQList) || groupWordsIQ.HasSymbols)
                    {
                        groupWordsIQ.TextExtended = new TextExtendedIQ(groupWordsIQ.Words, eCompareTypeSpacesHyphenes.Normalized);
                        // Without collected characters, the extended text is built from TextAll;
                        // otherwise leading punctuation and spaces are trimmed from the
                        // characters.
                        groupWordsIQ.TextAllExtended = (characterIQList.Count == 0 ? new TextExtendedIQ(groupWordsIQ.TextAll, eCompareTypeSpacesHyphenes.Normalized) : new TextExtendedIQ(ProcessHelpers.TrimTermDefinition(characterIQList), eCompareTypeSpacesHyphenes.Normalized));
                    }
                }
            }
        }
        private static List<CharacterIQ> TrimTermDefinition(List<CharacterIQ> characterList)
        {
            // Only leading punctuation and spaces are removed; trailing ones are kept.
            return characterList.SkipWhile(c => c.CharacterType == eCharacterType.Punctuation || c.CharacterType == eCharacterType.Space).ToList();
        }
        /// <summary>
        /// Check for symbols in a colection of characters.
        /// </summary>
        /// <param name="characters">Colection of caharacters for check en ros originals symbols.</param>
        /// <returns>True if there is a symbol otherwise false</returns>
        public static bool CheckIfCharactersContainSymbol(List<CharacterIQ> characters)
        {
            if (characters != null)
            {
                foreach (CharacterIQ characterIQ in characters)
                {
                    // A character counts if it was marked as a symbol or if char.IsSymbol is true
                    // for it, such as currency or math signs.
                    if (characterIQ.Symbol || char.IsSymbol(characterIQ.Character))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Make a list of paragraph indexe from defined terms paragraphs indexes
        /// </summary>
        /// <param name="groupWordsIQs">Colection of results Line items.</param>
        /// <returns>List of unique paragraph indexes of colected list of definde terms.</returns>
        private static List<int> GetParagraphsWithDefinitions(IEnumerable<GroupWordsIQ> groupWordsIQs)
        {
            var paragraphIndex = from groupWordsIQ in groupWordsIQs
                                 select groupWordsIQ.PositionStart.ParagraphIndex;
            List<int> paragraphsWithDefinitions = paragraphIndex.Distinct().ToList();
            paragraphsWithDefinitions.Sort();
            return paragraphsWithDefinitions;
        }
        /// <summary>
        /// Retrieve cross-references from a specify Document.
        /// This method initiate a asynchronous process on the background.
        /// </summary>
        /// <param name="document">Instace of the specified document from wich collect cross-references.</param>
        /// <returns>Colectin of cross-reference found on the document or subdocumnent.</returns>
        public static Dictionary<GroupWordsIQ, GroupWordsIQ> GetReferences 
            (List<ParagraphIQ> listParagraphs, Dictionary<int, bool> dictionaryParagraphsExclusions, System.Windows.Threading.Dispatcher dispatcher, List<GroupWordsIQ> legislationsFound)
        {
            // Words that belong to found legislation, other than rule words, are kept out of
            // single references so that legislation citations are not taken as section references.
            var legislationWords = new HashSet<WordIQ>(
                legislationsFound
                .SelectMany(x => x.Words)
                .Where(w => !LegislationRulePattern.IsItRule(w.Text)));

            // Enumerate for reference pattern on a paraph.
            Dictionary<GroupWordsIQ, GroupWordsIQ> dictionaryGroupWordIQParagraphReferences = new Dictionary<GroupWordsIQ, GroupWordsIQ>();
            for (int i = 0; i < listParagraphs.Count; i++)
            {
                // Enumerate for paragraph that has a reference pattern on it.
                ParagraphIQ paragraphIQ = listParagraphs[i];
                // Excluded paragraphs, such as those that hold term definitions, are never scanned
                // for references.
                if (!(dictionaryParagraphsExclusions.ContainsKey(paragraphIQ.Position.ParagraphPositionHash)))
                {
                    if (paragraphIQ.ReferencePattern)
                    {
                        List<WordIQ> accumulator = new List<WordIQ>();

                        for (int j = 0; j < paragraphIQ.Sentences.Count; j++)
                        {
                            // Get sentence of the paragraph that has the reference pattern.
                            SentenceIQ sentenceIQ = paragraphIQ.Sentences[j];
                            if (sentenceIQ.ReferencePattern)
                            {
                                // Get words of the sentence that have the reference pattern on it.
                                for (int k = 0; k < sentenceIQ.Words.Count; k++)
                                {
                                    // The merger may move k forward past the words it consumed;
                                    // only when it fails is the word tried on its own.
                                    if (!ReferenceToLegislationMerger.TryCollectMergedReferencesToLegislation(accumulator, sentenceIQ, ref k, legislationWords))
                                    {
                                        CollectSingleReferences(accumulator, sentenceIQ, k, legislationWords);
                                    }

                                } // Word

                            }

                        } // Sentence

                        // All pattern words of one paragraph are grouped together; the accumulator
                        // is cleared after every paragraph, so no group spans two paragraphs.
                        List<GroupWordsIQ> listGroupWordsIQReferences = DocumentIQ.GetGroupWords(accumulator, dispatcher);
                        for (int k = 0; k < listGroupWordsIQReferences.Count; k++)
                        {
                            // Groups that compare equal to one already found are kept only once,
                            // by their first occurrence.
                            if (!dictionaryGroupWordIQParagraphReferences.ContainsKey(listGroupWordsIQReferences[k]))
                            {
                                dictionaryGroupWordIQParagraphReferences.Add(listGroupWordsIQReferences[k], listGroupWordsIQReferences[k]);
                            }
                        }
                        accumulator.Clear();

                    }

                } // Paragraph

            }

            return dictionaryGroupWordIQParagraphReferences;

        }

        private static void CollectSingleReferences(List<WordIQ> accumulator, SentenceIQ sentenceIQ, int indexWords, HashSet<WordIQ> legislationWords)
        {
            if (IsAReferencePatternAndNotInLegislation(sentenceIQ.Words[indexWords], legislationWords))
            {
                // A punctuation mark that is the last word of a sentence is left out, so that a
                // closing period does not join the reference.
                if (!ItIsTheLastWordInTheSentence(indexWords, sentenceIQ) || !WordIsAPunctuation(sentenceIQ, indexWords))
                {
                    accumulator.Add(sentenceIQ.Words[indexWords]);
                }
            }
        }

        private static bool IsAReferencePatternAndNotInLegislation(WordIQ word, ISet<WordIQ> legislationWords)
        {
            // A space is dropped when the word before it belongs to legislation, so that no stray
            // space starts a reference.
            return word.ReferencePattern && !legislationWords.Contains(word) && (word.WordType != eWordType.Space || !legislationWords.Contains(word.PreviousWord));
        }

        private static bool WordIsAPunctuation(SentenceIQ sentenceIQ, int indexWords)
        {
            return sentenceIQ.Words[indexWords].WordType == eWordType.Punctuation;
        }

        private static bool ItIsTheLastWordInTheSentence(int indexWords, SentenceIQ sentenceIQ)
        {
            return indexWords + 1 == sentenceIQ.Words.Count;
        }

        /// <summary>
        /// Method to get cross-reference based on keyword following a cross-reference previous instance.
        /// </summary>
        /// <param name="groupWordIQToFollow">CrossReference instance to follow.</param>
        /// <returns>GroupWordIQ corresponding to the folloing cross-reference of the groupWordIQInstance parameter</returns>
        public static GroupWordsIQ GetFollowingReference(GroupWordsIQ groupWordIQToFollow, System.Windows.Threading.Dispatcher dispatcher)
        {
            List<WordIQ> words = new List<WordIQ>();

            WordIQ wordIQ = groupWordIQToFollow.LastWord.NextParagraphWord;

            var referenceHasContent = false;

            // Spaces are kept inside the reference until content has started; after that, a space
            // that is not a pattern word ends it. Leading spaces are gathered too.
            for (; wordIQ != null; wordIQ = wordIQ.NextParagraphWord)
            {
                // Notes that managing two condition inde the cycle to deal with cases like "Section 00001 -/- 00003"
                if (wordIQ.WordType != eWordType.Space)
                {
                    if (!wordIQ.ReferencePattern)
                    {
                        break;
                    }

                    referenceHasContent = true;
                }
                else if (referenceHasContent && !wordIQ.ReferencePattern)
                {
                    break;
                }

                words.Add(wordIQ);
            }

            GroupWordsIQ groupWordsIQFollowingReference = null;
            // Returns null when only spaces, or nothing, followed the reference before a
            // non-pattern word.
            if (referenceHasContent)
            {
                groupWordsIQFollowingReference = new GroupWordsIQ(words, eGroupWordsIQType.Other, dispatcher);
            }

            return groupWordsIQFollowingReference;

        }

        #region Filters Methods
        /// <summary>
        /// Filters by Paragraph exclusion a colection of numbering elements.
        /// </summary>
        /// <param name="listNumberingElements">Colection of Numbering Elements to filter.</param>
        /// <param name="numberingEngine">Instance of the current Numbering Engine Process.</param>
        /// <param name="dictionaryParagraphsExclusions">Colection of exclusions to filter.</param>
        /// <returns>List of filtered numbering elements.</returns>
        public static List<NumberingElement> FilterByParagraphExclusions(List<NumberingElement> listNumberingElements, NumberingEngine numberingEngine, Dictionary<int, bool> dictionaryParagraphsExclusions)
        {
            if (listNumberingElements != null)
            {
                // Runs backwards so that in-place removal keeps the indexes valid; the same list
                // instance is returned.
                for (int j = listNumberingElements.Count - 1; j >= 0; j--)
                {
                    // Check for paragraph exclusions to the current irocessing of numbering reference pattern.
                    if (dictionaryParagraphsExclusions.ContainsKey(numberingEngine.AllNumberingElements[listNumberingElements[j]].Position.ParagraphPositionHash))
                    {
                        listNumberingElements.RemoveAt(j);
                    }
                }
            }
            return listNumberingElements;
        }
        /// <summary>
        /// Filters a colection of numbering elements by a reference locator trigger.
        /// </summary>
        /// <param name="listNumberingElements">Colection of Numbering Elements to filter.</param>
        /// <param name="groupWordsIQInstance">Refferences from Document.</param>
        /// <param name="numberingEngine">Instance of the current Numbering Engine Process.</param>
        /// <param name="boolAbove">Flag to set direction above or below the cross reference.</param>
        /// <returns>Filt.</returns>
        public static List<NumberingElement> FilterByLocator(List<NumberingElement> listNumberingElements, GroupWordsIQ groupWordsIQInstance,
            NumberingEngine numberingEngine, bool boolAbove)
        {
            List<NumberingElement> selectedNumberingElements = new List<NumberingElement>();
            int paragraphIndexGroupWordIQInstance = groupWordsIQInstance.FirstWord.Position.ParagraphIndex;
            NumberingElement selectedNumberingElement = null;
            int paragraphIndexSelectedNumberingElement = 0;
            bool firstLocatorMatch = true;
            if (boolAbove)
            {
                // Colect based in elements that are above the location is set.
                for (int j = 0; j < listNumberingElements.Count; j++)
                {
                    int paragraphIndexNumberingElement = numberingEngine.AllNumberingElements[listNumberingElements[j]].Position.ParagraphIndex;
                    // Above means strictly earlier paragraphs; below includes the reference's own
                    // paragraph. Because of this, an element in the same paragraph can only be
                    // picked by a "below" locator.
                    if (paragraphIndexNumberingElement < paragraphIndexGroupWordIQInstance)
                    {
                        int paragraphDifference = paragraphIndexGroupWordIQInstance - paragraphIndexNumberingElement;
                        if (firstLocatorMatch)
                        {
                            selectedNumberingElement = listNumberingElements[j];
                            paragraphIndexSelectedNumberingElement = paragraphDifference;
                            firstLocatorMatch = false;
                        }
                        else
                        {
                            // Uses <=, so on a tie in distance the later element in the list wins.
                            if (paragraphDifference <= paragraphIndexSelectedNumberingElement)
                            {
                                selectedNumberingElement = listNumberingElements[j];
                                paragraphIndexSelectedNumberingElement = paragraphDifference;
                            }
                        }
                    }
                }
            }
            else
            {
                // Colect based in elements that are below the location is set.
                for (int j = 0; j < listNumberingElements.Count; j++)
                {
                    int paragraphIndexNumberingElement = numberingEngine.AllNumberingElements[listNumberingElements[j]].Position.ParagraphIndex;
                    if (paragraphIndexNumberingElement >= paragraphIndexGroupWordIQInstance)
                    {
                        int paragraphDifference = paragraphIndexNumberingElement - paragraphIndexGroupWordIQInstance;
                        if (firstLocatorMatch)
                        {
                            selectedNumberingElement = listNumberingElements[j];
                            paragraphIndexSelectedNumberingElement = paragraphDifference;
                            firstLocatorMatch = false;
                        }
                        else
                        {
                            if (paragraphDifference <= paragraphIndexSelectedNumberingElement)
                            {
                                selectedNumberingElement = listNumberingElements[j];
                                paragraphIndexSelectedNumberingElement = paragraphDifference;
                            }
                        }
                    }
                }
            }
            // Add selected to the filter list.
            if (selectedNumberingElement != null)
            {
                selectedNumberingElements.Add(selectedNumberingElement);
            }

            // The result holds at most one element: the nearest in the chosen direction. It is
            // empty when no element lies on that side.
            return selectedNumberingElements;
        }
        /// <summary>
        /// Filters a colection of numbering elements by a reference locator trigger.
        /// </summary>
        /// <param name="listNumberingElements">List of Numbering Elements.</param>
        /// <param name="groupWordsIQInstance">Instance of words conform a Cross-Reference.</param>
        /// <param name="numberingEngine">Instance of the current Numbering Engine Process.</param>
        /// <returns>List of NumberingElements filtered by a reference locator trigger.</returns>
        public static List<NumberingElement> FilterByLocatorTrigger(List<NumberingElement> listNumberingElements, GroupWordsIQ groupWordsIQInstance, NumberingEngine numberingEngine)
        {
            if (listNumberingElements != null)
            {
                // Slide the previous Word to check for presence of locator mark.
                WordIQ wordIQPrevious = groupWordsIQInstance.LastWord;

                // Slide from a referencePattern word to check if there a involved trigger identifier word. 
                while (wordIQPrevious != null && wordIQPrevious.Position.ParagraphIndex == groupWordsIQInstance.LastWord.Position.ParagraphIndex &&
                    (wordIQPrevious.ReferencePattern || global::Symenex.Helpers.Numbering.HashtableReferenceLinkingWords.ContainsKey(wordIQPrevious.TextNormalized)))
                {
                    wordIQPrevious = DocumentIQ.SlideToWordSkippingWordsWithOneCharacter(wordIQPrevious, new List<WordIQ>(), eWordType.Content, 1, true, DocumentIQ.LEFT_TO_RIGHT_MARK);
                }

                if (wordIQPrevious != null)
                {
                    // Check for trigger words.
                    if (NumberingEngine.HashtableReferenceTriggerLocatorAbove.ContainsKey(wordIQPrevious.TextNormalized))
                    {
                        listNumberingElements = ProcessHelpers.FilterByLocator(listNumberingElements, groupWordsIQInstance, numberingEngine, true /*Above*/);
                    }
                    else if (NumberingEngine.HashtableReferenceTriggerLocatorBelow.ContainsKey(wordIQPrevious.TextNormalized))
                    {
                        listNumberingElements = ProcessHelpers.FilterByLocator(listNumberingElements, groupWordsIQInstance, numberingEngine, false /*Below*/);
                    }
                }
            }
            return listNumberingElements;
        }
        public static List<NumberingElement> CheckReferences(GroupWordsIQ groupWordIQReference, Dictionary<string, List<NumberingElement>> numberingElementsByRawPatternNoPunctuationDictionary,
            Dictionary<string, List<NumberingElement>> numberingElementsByPattern, Dictionary<NumberingElement, int> AllNumberingElementsIndexByNumberingElement, List<NumberingElement> AllNumberingElements,
            System.Windows.Threading.Dispatcher dispatcher)
        {
            List<NumberingElement> numberingElements = null;
            List<string> patternArray = null;
            List<string> patternArrayRawNoPunctuation = null;
            List<eNumberingPatternType> patternArrayTypes = null;
            List<string> patternArrayNumberingKeyWordsOmited = null;
            List<eNumberingPatternType> patternArrayNumberingKeyWordsOmitedTypes = null;
            List<eNumberingPatternType> patternArrayRawNoPunctuationTypes = null;

            if (groupWordIQReference != null)
            {
                // The lookup is tried up to four times: the full pattern, then with numbering
                // keywords left out, then both again on the text with no leading symbol. The first
                // non-empty result wins.
                string stringReferencePattern = groupWordIQReference.TextAllReferenceSingularizeFirstWord;
                // patternArrayRawNoPunctuationTypes is filled by the parse, but the types passed
                // on are patternArrayTypes.
                NumberingElement.ParseNumberingPattern(stringReferencePattern, eNumberingType.None, NumberingEngine.HashtableNumberingKeyWords, ref patternArray, ref patternArrayRawNoPunctuationTypes /*NotUsed*/, ref patternArrayRawNoPunctuation, ref patternArrayTypes, ref patternArrayNumberingKeyWordsOmited, ref patternArrayNumberingKeyWordsOmitedTypes, "CheckReferences");
                // Lookup uses the raw no-punctuation dictionary; numberingElementsByPattern is not
                // consulted.
                numberingElements = CheckReferences(patternArrayRawNoPunctuation, patternArrayTypes, numberingElementsByRawPatternNoPunctuationDictionary, AllNumberingElementsIndexByNumberingElement, AllNumberingElements, dispatcher);
                if (numberingElements == null || numberingElements.Count == 0)
                {
                    if (patternArrayNumberingKeyWordsOmited != null && patternArrayNumberingKeyWordsOmited.Count > 0)
                    {
                        numberingElements = CheckReferences(patternArrayNumberingKeyWordsOmited, patternArrayNumberingKeyWordsOmitedTypes, numberingElementsByRawPatternNoPunctuationDictionary, AllNumberingElementsIndexByNumberingElement, AllNumberingElements, dispatcher);
                    }
                }
                if (numberingElements == null || numberingElements.Count == 0)
                {
                    stringReferencePattern = groupWordIQReference.TextAllReferenceSingularizeFirstWordNoLeadingSymbol;
                    if (!string.IsNullOrEmpty(stringReferencePattern))
                    {
                        NumberingElement.ParseNumberingPattern(stringReferencePattern, eNumberingType.None, NumberingEngine.HashtableNumberingKeyWords, ref patternArray, ref patternArrayRawNoPunctuationTypes, ref patternArrayRawNoPunctuation, ref patternArrayTypes, ref patternArrayNumberingKeyWordsOmited, ref patternArrayNumberingKeyWordsOmitedTypes, "CheckReferences");
                        numberingElements = CheckReferences(patternArrayRawNoPunctuation, patternArrayTypes, numberingElementsByRawPatternNoPunctuationDictionary, AllNumberingElementsIndexByNumberingElement, AllNumberingElements, dispatcher);
                        if (numberingElements == null || numberingElements.Count == 0)
                        {
                            if (patternArrayNumberingKeyWordsOmited != null && patternArrayNumberingKeyWordsOmited.Count > 0)
                            {
                                numberingElements = CheckReferences(patternArrayNumberingKeyWordsOmited, patternArrayNumberingKeyWordsOmitedTypes, numberingElementsByRawPatternNoPunctuationDictionary, AllNumberingElementsIndexByNumberingElement, AllNumberingElements, dispatcher);
                            }
                        }
                    }
                }
            }
            return numberingElements;
        }
        private static List<NumberingElement> CheckReferences(List<string> patternArray, List<eNumberingPatternType> patternArrayTypes, Dictionary<string, List<NumberingElement>> numberingElementsByPattern,
            Dictionary<NumberingElement, int> AllNumberingElementsIndexByNumberingElement, List<NumberingElement> AllNumberingElements, System.Windows.Threading.Dispatcher dispatcher)
        {
            List<NumberingElement> numberingElements = null;
            List<NumberingElement> numberingElementsSelected = null;
            int intIndex = 0;
            // Tries the longest key first and then drops trailing parts one by one, so the deepest
            // matching level is found first.
            for (int iMin = patternArray.Count - 1; iMin >= 0; iMin--)
            {
                // intIndex stays 0, so every key tried here is a prefix of the pattern.
                string stringKeyMaximo = NumberingElement.GenerateReferenceKey(patternArray, patternArrayTypes, intIndex, iMin);
                if (numberingElementsByPattern.ContainsKey(stringKeyMaximo))
                {
                    numberingElements = numberingElementsByPattern[stringKeyMaximo];
                }
                if (numberingElements != null)
                {   // The first NumberingElement that enter here is the one taht is deeper in the pattern path. That is the reason for iMin from the largest and decreasing.
                    // When the whole pattern matched directly, every element under that key is the
                    // result and no descent is needed.
                    if (iMin == patternArray.Count - 1)
                    {   // Note that common numberingElements have equal patterns so that assigns all of them in only one assignment.
                        numberingElementsSelected = numberingElements;
                        break;
                    }
                    else
                    {
                        // For a partial prefix match, the remaining parts are searched among the
                        // elements that follow each candidate. Duplicates found through different
                        // candidates are added once.
                        for (int x = 0; x < numberingElements.Count; x++)
                        {
                            NumberingElement numberingElement = numberingElements[x];
                            int intIndexNumberingElement = AllNumberingElementsIndexByNumberingElement[numberingElement];
                            List<NumberingElement> numberingElements1 = CheckReferences(intIndexNumberingElement, patternArray, patternArrayTypes, iMin + 1, AllNumberingElementsIndexByNumberingElement, AllNumberingElements);
                            if (numberingElements1 != null && numberingElements1.Count > 0)
                            {
                                if (numberingElementsSelected == null)
                                {
                                    numberingElementsSelected = new List<NumberingElement>();
                                }
                                foreach (NumberingElement numberingElement1 in numberingElements1)
                                {
                                    if (!(numberingElementsSelected.Contains(numberingElement1)))
                                    {
                                        numberingElementsSelected.Add(numberingElement1);
                                    }
                                }
                            }
                        }
                        // Only the longest matching prefix is used; shorter prefixes are never
                        // tried once one has been found.
                        break;
                    }
                }
            }
            return numberingElementsSelected;
        }
        private static List<NumberingElement> CheckReferences(int indexNumberingElement, List<string> patternArray, List<eNumberingPatternType> patternArrayTypes,
            int indexFrom, Dictionary<NumberingElement, int> AllNumberingElementsIndexByNumberingElement, List<NumberingElement> listAllNumberingElements)
        {
            List<NumberingElement> numberingElements = null;
            int iMax = patternArray.Count - 1;
            NumberingElement myNumberingElement = listAllNumberingElements[indexNumberingElement];
            string stringReferenceKeyMaximo = NumberingElement.GenerateReferenceKey(patternArray, patternArrayTypes, 0, iMax);
            string stringKeyRawNoPunctuationParentPath = myNumberingElement.KeyBasedOnPatternRawNoPunctuationFullPath;
            while (iMax >= indexFrom)
            {
                string stringKey = NumberingElement.GenerateReferenceKey(patternArray, patternArrayTypes, indexFrom, iMax);
                // Only elements after the parent candidate are searched, since children come after
                // their parent in AllNumberingElements.
                for (int j = indexNumberingElement + 1; j < listAllNumberingElements.Count; j++)
                {
                    NumberingElement numberingElement1 = listAllNumberingElements[j];
                    if (numberingElement1.KeyBasedOnPattern == stringKey)
                    {
                        // Any of these key relations accepts the element as a child on the path;
                        // the last one accepts an element whose own key equals its full path,
                        // which means a top-level element.
                        if (numberingElement1.KeyBasedOnPatternFullPath == stringReferenceKeyMaximo ||
                            numberingElement1.KeyBasedOnPatternRawNoPunctuationFullPath == stringReferenceKeyMaximo ||
                            numberingElement1.KeyBasedOnPatternFullPathNoParentDuplication == stringReferenceKeyMaximo ||
                            numberingElement1.KeyBasedOnPatternRawNoPunctuationFullPath.EndsWith(stringReferenceKeyMaximo) ||
                            numberingElement1.KeyBasedOnPatternRawNoPunctuationFullPath.StartsWith(stringKeyRawNoPunctuationParentPath) ||
                            numberingElement1.KeyBasedOnPattern == numberingElement1.KeyBasedOnPatternRawNoPunctuationFullPath
                            )
                        {
                            // Reaching the last part completes the match with this single element;
                            // otherwise it recurses from the next part. The first element that
                            // passes the key test ends the scan, whether or not the recursion
                            // finds anything.
                            if (iMax == patternArray.Count - 1)
                            {
                                numberingElements = new List<NumberingElement>();
                                numberingElements.Add(numberingElement1);
                                break;
                            }
                            List<NumberingElement> numberingElements1 = CheckReferences(j, patternArray, patternArrayTypes, iMax + 1, AllNumberingElementsIndexByNumberingElement, listAllNumberingElements);
                            if (numberingElements1 != null && numberingElements1.Count > 0)
                            {
                                if (numberingElements == null)
                                {
                                    numberingElements = new List<NumberingElement>();
                                }
                                numberingElements.AddRange(numberingElements1);
                                break;
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                }
                if (numberingElements != null)
                {
                    break;
                }
                else
                {
                    // When no element matches the part range ending at iMax, the range is
                    // shortened by one from the end and the scan is repeated.
                    iMax--;
                }
            }
            return numberingElements;
        }

        public static bool CheckIfNumberingElementsAreLike(NumberingElement ne1, NumberingElement ne2)
        {
            bool booLikeNumberingElement = true;
            // Chack rules: 1. That have identical level, 2. Have the same pattern type values that indicate identical patter format .
            if (ne1.IlvlGUI != ne2.IlvlGUI)
            {
                booLikeNumberingElement = false;
            }
            else if (ne1.PatternArrayRawNoPunctuationTypes.Count != ne2.PatternArrayRawNoPunctuationTypes.Count)
            {
                booLikeNumberingElement = false;
            }
            else
            {
                booLikeNumberingElement = ProcessHelpers.CheckIfNumberingElementsAreLike(ne1.PatternArrayRawNoPunctuationTypes, ne2.PatternArrayRawNoPunctuationTypes);
            }
            return booLikeNumberingElement;
        }

        public static bool CheckIfNumberingElementsAreLike(List<eNumberingPatternType> l1, List<eNumberingPatternType> l2)
        {
            bool booLikeNumberingElement = true;
            // Counts and values must match in order; two empty lists count as like.
            if (l1.Count != l2.Count)
            {
                booLikeNumberingElement = false;
            }
            else
            {
                for (int x = 0; x < l1.Count; x++)
                {
                    if (l1[x] != l2[x])
                    {
                        booLikeNumberingElement = false;
                        break;
                    }
                }
            }
            return booLikeNumberingElement;
        }

        public static void RemoveReferencesThatExists(Dictionary<GroupWordsIQ, GroupWordsIQ> dictionaryGroupWordIQParagraphReferences, List<NumberingElement> listAllNumberingElements)
        {
            // Keys are copied first so that entries can be removed while looping.
            List<GroupWordsIQ> groupwordsIQ = dictionaryGroupWordIQParagraphReferences.Keys.ToList();
            foreach (GroupWordsIQ groupWordIQ in groupwordsIQ)
            {

                List<string> patternArray = null;
                List<string> patternArrayRawNoPunctuation = null;
                List<eNumberingPatternType> patternArrayTypes = null;
                List<string> patternArrayNumberingKeyWordsOmited = null;
                List<eNumberingPatternType> patternArrayNumberingKeyWordsOmitedTypes = null;
                List<eNumberingPatternType> patternArrayRawNoPunctuationTypes = null;
                string stringReferencePattern = groupWordIQ.TextAllReferenceSingularizeFirstWord;
                NumberingElement.ParseNumberingPattern(stringReferencePattern, eNumberingType.None, NumberingEngine.HashtableNumberingKeyWords, ref patternArray, ref patternArrayRawNoPunctuationTypes /*NotUsed*/, ref patternArrayRawNoPunctuation, ref patternArrayTypes, ref patternArrayNumberingKeyWordsOmited, ref patternArrayNumberingKeyWordsOmitedTypes, "RemoveReferencesThatExists");

                int indexFrom = 0;
                // If the pattern parses to no parts, indexMax is -1 and the key covers an empty
                // range.
                int indexMax = patternArrayRawNoPunctuation.Count - 1;
                string stringKey = NumberingElement.GenerateReferenceKey(patternArrayRawNoPunctuation, patternArrayTypes, indexFrom, indexMax);

                // Check if the reference MATCHES at least partially some of the numbering elements.
                if (PatternIsAReference(listAllNumberingElements, stringKey))
                {
                    dictionaryGroupWordIQParagraphReferences.Remove(groupWordIQ);
                }
                // As in CheckReferences, the pattern is tried again with the numbering keywords left out: "clause 1.1" names "1.1".
                else if (patternArrayNumberingKeyWordsOmited.Count > 0 && PatternIsAReference(listAllNumberingElements, NumberingElement.GenerateReferenceKey(patternArrayNumberingKeyWordsOmited, patternArrayNumberingKeyWordsOmitedTypes)))
                {
                    dictionaryGroupWordIQParagraphReferences.Remove(groupWordIQ);
                }
            }
        }

        private static bool PatternIsAReference(IEnumerable<NumberingElement> listAllNumberingElements, string stringKey)
        {
            foreach (NumberingElement numberingElement in listAllNumberingElements)
            {
                if (numberingElement.KeyBasedOnPatternRawNoPunctuationFullPath.Contains(stringKey))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Remove numbering elements that do not match the path reference.
        /// </summary>
        /// <param name="numberingElements">List of numbering elments where to remove elements from.</param>
        /// <param name="groupWordsIQInstance">Instance of words conform a Cross-Reference.</param>
        public static void RemoveElementsWhoseEndPathDoNotMatch(List<NumberingElement> numberingElements, GroupWordsIQ groupWordsIQInstance)
        {
            List<string> patternArray = null;
            List<string> patternArrayRawNoPunctuation = null;
            List<eNumberingPatternType> patternArrayTypes = null;
            List<string> patternArrayNumberingKeyWordsOmited = null;
            List<eNumberingPatternType> patternArrayNumberingKeyWordsOmitedTypes = null;
            List<eNumberingPatternType> patternArrayRawNoPunctuationTypes = null;
            if (groupWordsIQInstance != null)
            {
                string stringReferencePattern = groupWordsIQInstance.TextAllReferenceSingularizeFirstWord;
                NumberingElement.ParseNumberingPattern(stringReferencePattern, eNumberingType.None, NumberingEngine.HashtableNumberingKeyWords, ref patternArray, ref patternArrayRawNoPunctuationTypes, ref patternArrayRawNoPunctuation, ref patternArrayTypes, ref patternArrayNumberingKeyWordsOmited, ref patternArrayNumberingKeyWordsOmitedTypes, "RemoveElementsWhoseEndPathDoNotMatch");

                // Check whether with number omitted is still a reference pattern.
                if (patternArrayNumberingKeyWordsOmited != null && patternArrayNumberingKeyWordsOmited.Count > 0)
                {
                    string stringReferenceKeyMaximo = NumberingElement.GenerateReferenceKey(patternArrayNumberingKeyWordsOmited, patternArrayNumberingKeyWordsOmitedTypes, 0, patternArrayNumberingKeyWordsOmited.Count - 1);
                    string stringReferenceKeyMaximoRawNoPucntuation = NumberingElement.GenerateReferenceKey(patternArrayRawNoPunctuation, patternArrayTypes, 0, patternArrayRawNoPunctuation.Count - 1);
                    // Alows removing exclamation mark but nit the section character that be sure that is at the begining of the element. 
                    if (stringReferenceKeyMaximo.StartsWith(DocumentIQ.SECTION_CHAR.ToString(CultureInfo.InvariantCulture) + DocumentIQ.SECTION_CHAR.ToString(CultureInfo.InvariantCulture)))
                    {
                        stringReferenceKeyMaximo = stringReferenceKeyMaximo.Substring(1, stringReferenceKeyMaximo.Length - 1);
                    }
                    if (stringReferenceKeyMaximoRawNoPucntuation.StartsWith(DocumentIQ.SECTION_CHAR.ToString(CultureInfo.InvariantCulture) + DocumentIQ.SECTION_CHAR.ToString(CultureInfo.InvariantCulture)))
                    {
                        stringReferenceKeyMaximoRawNoPucntuation = stringReferenceKeyMaximoRawNoPucntuation.Substring(1, stringReferenceKeyMaximoRawNoPucntuation.Length - 1);
                    }
                    // Runs backwards so that RemoveAt does not shift elements still to be visited.
                    for (int k = numberingElements.Count - 1; k >= 0; k--)
                    {
                        if (!PatternMathes(numberingElements[k], stringReferenceKeyMaximo, stringReferenceKeyMaximoRawNoPucntuation))
                        {
                            numberingElements.RemoveAt(k);
                        }
                    }
                }
            }
        }

        private static bool PatternMathes(NumberingElement numberingElement, string stringKey, string stringRawNoPucntuationKey)
        {
            // norma (::5::5::5) matches norma (45.16.56) - section omitted that even name vary.
            if (numberingElement.KeyBasedOnPatternRawNoPunctuationFullPath == stringKey || numberingElement.KeyBasedOnPatternRawNoPunctuationFullPath == stringRawNoPucntuationKey)
            {
                return true;
            }

            // Check for any suffix match.
            if (!numberingElement.KeyBasedOnPatternRawNoPunctuationFullPath.EndsWith(stringKey))
            {
                return false;
            }

            // The prefix length is taken from the "WithMainParts" key but sized by the plain
            // full-path key, so the two keys are assumed to share the same leading part; if
            // "WithMainParts" is shorter than that difference, Substring throws.
            string stringRawNoPucntuationKeyStart = numberingElement.KeyBasedOnPatternRawNoPunctuationFullPathWithMainParts.Substring(0, numberingElement.KeyBasedOnPatternRawNoPunctuationFullPath.Length - stringKey.Length);

            // norma (45.16.56) matches norma (45.16.56.7.5.5.5) if (45.16) match is inside a section so that is 45.16! (Named section).
            // Presence of exclamation mark (!) behind top section collected. Notes that is not allowed to create a match with hierachy missing 
            // for main section (double section mark ::), but it does allowed to create a match with a colector name missing normed as GUIType (i.e. 45.16!5.5.5, 45.16!5)
            bool isStartRawNoPunctuationPartEndsWithExclamationMark = IsStartRawNoPunctuationPartEndsWithExclamationMark(numberingElement, stringRawNoPucntuationKey);
            // A match through a shorter suffix is accepted only when what comes before it ends in
            // "!" or is a single section character; a bare ":: " hierarchy gap is never accepted
            // here.
            return stringRawNoPucntuationKeyStart.EndsWith("!") ||
                isStartRawNoPunctuationPartEndsWithExclamationMark ||
                stringRawNoPucntuationKeyStart == DocumentIQ.SECTION_CHAR.ToString(CultureInfo.InvariantCulture);
        }

        private static bool IsStartRawNoPunctuationPartEndsWithExclamationMark(NumberingElement numberingElement, string stringRawNoPucntuationKey)
        {
            // Guards the Substring below, which would throw with a negative length when the
            // full-path key is shorter than the raw key.
            if (numberingElement.KeyBasedOnPatternRawNoPunctuationFullPathWithMainParts.Length < stringRawNoPucntuationKey.Length)
            {
                return false;
            }

            string stringRawNoPucntuationKeyStart = numberingElement.KeyBasedOnPatternRawNoPunctuationFullPathWithMainParts.Substring
            (0, numberingElement.KeyBasedOnPatternRawNoPunctuationFullPathWithMainParts.Length - stringRawNoPucntuationKey.Length);
            return stringRawNoPucntuationKeyStart.EndsWith("!");
        }

        /// <summary>
        /// Carries the preceding numbering key word (e.g. "Section") of a previous cross-reference in the same paragraph
        /// over to the present cross-reference, or completes the present cross-reference with the words of the previous one.
        /// </summary>
        /// <param name="groupWordsIQPreviousInstance">Instance of previous cross-reference.</param>
        /// <param name="groupWordsIQInstance">Instance of the present cross-reference.</param>
        public static void ProcessReferenceForPreceedingKeyWord(GroupWordsIQ groupWordsIQPreviousInstance,
           GroupWordsIQ groupWordsIQInstance, Hashtable hashtableNumberingKeyWords)
        {
            // Check that same paragraph.
            if (groupWordsIQPreviousInstance.FirstWord.Position.ParagraphIndex == groupWordsIQInstance.FirstWord.Position.ParagraphIndex)
            {
                // Three cases: the previous reference starts with a keyword, so that keyword is
                // carried over; the previous reference already had a borrowed prefix, so that
                // prefix is passed on; or neither, and this reference may be completed from the
                // previous one's words.
                if (hashtableNumberingKeyWords.Contains(groupWordsIQPreviousInstance.FirstWord.TextNormalized))
                {
                    if (!hashtableNumberingKeyWords.Contains(groupWordsIQInstance.FirstWord.TextNormalized))
                    {
                        WordIQ wordIQSlide = groupWordsIQPreviousInstance.LastWord.NextParagraphWord;
                        // Make sure that there are not added at the end content.
                        bool booCommaFound = false;
                        bool bokOkToAdd = true;
                        // Walks the words between the two references. The first content word, or
                        // any content word right after a "/", is allowed as the separator; a
                        // second plain content word means other text lies between them, and the
                        // keyword is not carried over.
                        while (wordIQSlide != null && (object)wordIQSlide != groupWordsIQInstance.FirstWord)
                        {
                            if (!NumberingEngine.IsWordLeftToRightCharacter(wordIQSlide) && wordIQSlide.WordType == eWordType.Content)
                            {
                                // Reads the first character of the previous word, so it assumes
                                // every word has at least one character.
                                if (booCommaFound == false || (wordIQSlide.PreviousWord.CharactersList[0].Character == '/'))
                                {
                                    booCommaFound = true;
                                }
                                else
                                {
                                    bokOkToAdd = false;
                                    break;
                                }
                            }
                            wordIQSlide = wordIQSlide.NextParagraphWord;
                        }
                        if (bokOkToAdd)
                        {
                            // The space after the keyword is carried along with it, so that
                            // "Section" + " " + "4.3" still reads as one reference. The space is
                            // inserted first, and the keyword in front of it.
                            if (groupWordsIQPreviousInstance.FirstWord.NextParagraphWord.WordType == eWordType.Space)
                            {
                                groupWordsIQInstance.ReferencePrefix.Insert(0, groupWordsIQPreviousInstance.FirstWord.NextParagraphWord);
                            }
                            groupWordsIQInstance.ReferencePrefix.Insert(0, groupWordsIQPreviousInstance.FirstWord);
                            // Short return to avoid the reference prefix assignation past to be tested.
                            return;
                        }
                    }
                }
                else if (groupWordsIQPreviousInstance.ReferencePrefix.Count > 0)
                {
                    // The prefix is copied only when the current reference has no keyword of its
                    // own; its order is kept.
                    if (!hashtableNumberingKeyWords.Contains(groupWordsIQInstance.FirstWord.TextNormalized))
                    {
                        for (int x = 0; x < groupWordsIQPreviousInstance.ReferencePrefix.Count; x++)
                        {
                            groupWordsIQInstance.ReferencePrefix.Add(groupWordsIQPreviousInstance.ReferencePrefix[x]);
                        }
                        // Short return to avoid the reference prefix assignation past to be tested.
                        return;
                    }
                }
                else
                {
                    WordIQ wordIQSlide = DocumentIQ.SlideToWord(groupWordsIQInstance.FirstWord, new List<WordIQ>(), eWordType.Content, 1, false);
                    // Check whether the slide reanches a content but it is not in the reference pattern. 
                    while (wordIQSlide != null && wordIQSlide.Position.ParagraphIndex == groupWordsIQInstance.FirstWord.Position.ParagraphIndex && (wordIQSlide.ReferencePattern || global::Symenex.Helpers.Numbering.HashtableReferenceLinkingWords.ContainsKey(wordIQSlide.TextNormalized)) && !wordIQSlide.ReferencePattern)
                    {
                        wordIQSlide = DocumentIQ.SlideToWord(wordIQSlide, new List<WordIQ>(), eWordType.Content, 1, false);
                    }
                    // Completion applies only when the slide lands inside the previous reference
                    // and the previous numbering pattern ends with this one, e.g. "Section 4.2 and
                    // 4.3" where "4.3" borrows the leading words of "Section 4.2".
                    if (groupWordsIQPreviousInstance.Contains(wordIQSlide) && groupWordsIQPreviousInstance.PatternNumbering.EndsWith(groupWordsIQInstance.PatternNumbering))
                    {
                        // Check if the reference of cross-references is included in the present numbering element.
                        // Complete pattern with keyWords.
                        int intIndex = groupWordsIQInstance.Words.Count - 1;
                        // The two word lists are walked from their ends; previous words are
                        // inserted at the front only once this reference has run out of its own
                        // words. For example, 4 previous words and 2 own words give the first 2
                        // previous words prepended, in their original order.
                        for (int i = groupWordsIQPreviousInstance.Words.Count - 1; i >= 0; i--)
                        {
                            if (intIndex < 0)
                            {
                                groupWordsIQInstance.InsertWord(groupWordsIQPreviousInstance.Words[i], 0);
                            }
                            intIndex--;
                        }
                    }
                }
            }
        }
        #endregion

    }
}
