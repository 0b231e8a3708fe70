/*
 * Finds personal names among words by looking them up in last-name, male and female first-name and
 * salutation hashtables, then sliding across neighbouring content words to build a GroupWordsIQ
 * around each hit. GetNameData supplies the tables from DataObjectIQ. When no last names are
 * cached, it loads them from the Names_US side filter and stores them back. The list overload
 * scans words from the end, files each found group under a tag and removes the grouped words from
 * the list. The public per-word overload lets the caller disable name parts by substituting empty
 * tables, which also changes when a single word counts as a name. CreatePerformanceOutput is a
 * DEBUG-only helper that records a duration in a file name.
 */
using Symenex.Helpers;
using Symenex.Logging;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Threading;

namespace Symenex.IQ.Build
{
    public class CommonFunctions
    {
        /// <summary>
        /// Keys under which the four tables are cached in DataObjectIQ; HASHTABLE_SALUTATIONS also
        /// serves as the side-filter key for salutations in GetNameData.
        /// </summary>
        private const string HASHTABLE_LAST_NAMES = "Last_Names";
        private const string HASHTABLE_LAST_FIRST_NAMES_M = "First_Names_M";
        private const string HASHTABLE_LAST_FIRST_NAMES_F = "First_Names_F";
        private const string HASHTABLE_SALUTATIONS = "Salutations";

        /// <summary>
        /// Tested with bitwise AND only. None is its own bit (1) and enables neither pass. Forward
        /// runs the pass whose words are appended after the start word, and Backward the pass whose
        /// words are inserted before it.
        /// </summary>
        [Flags]
        public enum eNameDetectionSlideDirection
        {
            None = 1,
            Forward = 2,
            Backward = 4
        }

        /// <summary>
        /// Selects which tables the public per-word DetectName keeps; each unset part is replaced
        /// by an empty Hashtable. E.g. FirstName_M | FirstName_F (3) drops last names and
        /// salutations, so any word found in a first-name table is accepted on its own.
        /// </summary>
        [Flags]
        public enum eNamePart
        {
            FirstName_M = 1,
            FirstName_F = 2,
            LastName = 4,
            Salutation = 8
        }

        /// <summary>
        /// Runs detection on the remaining words, last to first, with both slide directions.
        /// stringTag may be replaced by GetNameData when it loads the Names_US tag. Groups are kept
        /// only when groupWordsSided is given and the tag is non-empty; otherwise nothing is added
        /// and listWords is left unchanged.
        /// </summary>
        public static void DetectName(List<WordIQ> listWords, SortedList<string, List<GroupWordsIQ>> groupWordsSided, string stringTag, Dispatcher dispatcher)
        {
            Hashtable hashtableLastNames = null;
            Hashtable hashtableFirstNamesM = null;
            Hashtable hashtableFirstNamesF = null;
            Hashtable hashtableSalutations = null;

            GetNameData(out hashtableLastNames, out hashtableFirstNamesM, out hashtableFirstNamesF, out hashtableSalutations, ref stringTag);

            // Iterating from the end means words removed above the current index were already
            // visited; removals below it are offset by lowering index.
            for (int index = listWords.Count - 1; index >= 0; index--)
            {
                GroupWordsIQ groupWordsIQ = DetectName(listWords[index],
                                                       eNameDetectionSlideDirection.Forward | eNameDetectionSlideDirection.Backward,
                                                       hashtableLastNames,
                                                       hashtableFirstNamesM,
                                                       hashtableFirstNamesF,
                                                       hashtableSalutations,
                                                       dispatcher);

                if (groupWordsIQ != null && groupWordsSided != null && !string.IsNullOrEmpty(stringTag))
                {
                    if (!groupWordsSided.ContainsKey(stringTag))
                    {
                        groupWordsSided.Add(stringTag, new List<GroupWordsIQ>());
                    }

                    // Every group found in this call is filed under the same tag, and groups from
                    // earlier calls with that tag stay in the list.
                    groupWordsSided[stringTag].Add(groupWordsIQ);

                    // Removes the run of group words ending at index, walking down; each removal
                    // below index lowers index, so index ends at the lowest removed position.
                    // Example: group words at 3 to 6 and index 5: removing 5, 4 and 3 leaves index
                    // 3, where former word 6 now sits, and the outer loop next visits word 2.
                    for (int i = index; i >= 0; i--)
                    {
                        if (!groupWordsIQ.Contains(listWords[i])) break;
                        listWords.RemoveAt(i);
                        if (i != index) index--;
                    }

                    // This then removes the group's words from index on, which shift down into
                    // position i after each RemoveAt.
                    for (int i = index; i < listWords.Count; i++)
                    {
                        if (!groupWordsIQ.Contains(listWords[i])) break;
                        listWords.RemoveAt(i);
                    }
                }
            }
        }

        /// <summary>
        /// Loads the tables as the list overload does, then swaps each table whose eNamePart bit is
        /// unset for an empty one. The tag GetNameData may return is not used here. Returns null
        /// when nothing is detected.
        /// </summary>
        public static GroupWordsIQ DetectName(WordIQ wordIQ, eNameDetectionSlideDirection slideDirection, eNamePart namePart, Dispatcher dispatcher)
        {
            Hashtable hashtableLastNames = null;
            Hashtable hashtableFirstNamesM = null;
            Hashtable hashtableFirstNamesF = null;
            Hashtable hashtableSalutations = null;
            string stringTag = string.Empty;

            GetNameData(out hashtableLastNames, out hashtableFirstNamesM, out hashtableFirstNamesF, out hashtableSalutations, ref stringTag);
            if ((namePart & eNamePart.LastName) != eNamePart.LastName)
            {
                hashtableLastNames = new Hashtable();
            }

            if ((namePart & eNamePart.FirstName_F) != eNamePart.FirstName_F)
            {
                hashtableFirstNamesF = new Hashtable();
            }

            if ((namePart & eNamePart.FirstName_M) != eNamePart.FirstName_M)
            {
                hashtableFirstNamesM = new Hashtable();
            }

            if ((namePart & eNamePart.Salutation) != eNamePart.Salutation)
            {
                hashtableSalutations = new Hashtable();
            }

            return DetectName(wordIQ, slideDirection, hashtableLastNames, hashtableFirstNamesM, hashtableFirstNamesF, hashtableSalutations, dispatcher);
        }

        /// <summary>
        /// Returns null unless wordIQ is a Content word found in a first-name or last-name table
        /// and the rules below accept it. The returned group starts from wordIQ with type Other,
        /// and neighbours are added around it.
        /// </summary>
        private static GroupWordsIQ DetectName(WordIQ wordIQ, eNameDetectionSlideDirection slideDirection, Hashtable hashtableLastNames, Hashtable hashtableFirstNamesM, Hashtable hashtableFirstNamesF, Hashtable hashtableSalutations, Dispatcher dispatcher)
        {
            GroupWordsIQ groupWordsIQ = null;
            GroupWordsIQ groupWordsIQAux = new GroupWordsIQ(wordIQ, eGroupWordsIQType.Other, dispatcher);
            if (wordIQ.WordType == eWordType.Content)
            {
                bool boolFirstNameM = false;
                bool boolLastName = false;

                // Lookups use TextNormalized, and male and female first names both set
                // boolFirstNameM; a word found in a first-name and a last-name table follows the
                // first-name path only.
                if (hashtableFirstNamesF.ContainsKey(wordIQ.TextNormalized) || hashtableFirstNamesM.ContainsKey(wordIQ.TextNormalized))
                {
                    boolFirstNameM = true;
                }
                else
                    if (hashtableLastNames.ContainsKey(wordIQ.TextNormalized))
                    {
                        boolLastName = true;
                    }

                // A lone first name is accepted when no last names are looked up.
                bool boolDetected = boolFirstNameM && hashtableLastNames.Count == 0;

                // The flags below are shared by both passes, so boolFirstName or
                // boolInitialLastName set going forward still count when the backward pass
                // finishes.
                if (boolFirstNameM)
                {
                    List<WordIQ> listWordsAux = new List<WordIQ>();

                    bool boolInitialLastName = false;
                    bool boolFirstName = false;
                    bool boolLastNameValue = false;
                    bool boolSalutationFromRight = false;
                    int intWordCount = 0;
                    WordIQ wordIQAux;

                    //// Name part on the left bound
                    if ((slideDirection & eNameDetectionSlideDirection.Forward) == eNameDetectionSlideDirection.Forward)
                    {
                        // Each SlideToWord call steps one content word and collects the words it
                        // crossed into listWordsAux. The pass stops at a crossed comma, at a word
                        // whose Position.Id differs from the start word's, or at the first word
                        // that fits no rule.
                        wordIQAux = DocumentIQ.SlideToWord(wordIQ, listWordsAux, eWordType.Content, 1, true);
                        while (wordIQAux != null)
                        {
                            if (wordIQ.Position.Id == wordIQAux.Position.Id)
                            {
                                bool boolAddedCurrent = false;

                                if (DocumentIQ.CheckIfContains(listWordsAux, ","))
                                {
                                    boolAddedCurrent = false;
                                }
                                else
                                {
                                    // Going forward, a first or last name must be capitalized to
                                    // join; a capitalized word in neither table can still join as
                                    // a last name, but only after an initial was accepted.
                                    if (wordIQAux.CapitalizedMixed || wordIQAux.Capitalized)
                                    {
                                        if (hashtableFirstNamesF.ContainsKey(wordIQAux.TextNormalized) || hashtableFirstNamesM.ContainsKey(wordIQAux.TextNormalized))
                                        {
                                            boolFirstName = true;
                                            boolAddedCurrent = true;
                                        }
                                        else
                                            if (hashtableLastNames.ContainsKey(wordIQAux.TextNormalized))
                                            {
                                                boolLastNameValue = true;
                                                boolAddedCurrent = true;
                                            }
                                    }

                                    if (!boolAddedCurrent)
                                    {
                                        // An initial is an Uppercase word of one char, or of two
                                        // chars where the second is '.', such as "J" or "J.".
                                        // Example "John A. Smith": "A." sets boolInitialLastName,
                                        // then "Smith" joins as a last name even if absent from
                                        // the table, giving intWordCount 2.
                                        if (wordIQAux.Uppercase && (wordIQAux.Length == 1 || (wordIQAux.Length == 2 && (wordIQAux.CharactersList[1].Character == '.'))))
                                        {
                                            boolInitialLastName = true;
                                            boolAddedCurrent = true;
                                        }
                                        else
                                        {
                                            // CONSIDER TO FIND LastName AFTER The FirstName
                                            if (boolFirstNameM)
                                            {
                                                if (boolInitialLastName && (wordIQAux.Capitalized || wordIQAux.CapitalizedMixed))
                                                {
                                                    boolLastNameValue = true;
                                                    boolAddedCurrent = true;
                                                }
                                            }
                                        }
                                    }
                                }

                                if (boolAddedCurrent)
                                {
                                    // intWordCount counts accepted words so the same span can be
                                    // collected again afterwards; clearing listWordsAux limits the
                                    // comma check to the words crossed in the next step.
                                    intWordCount++;
                                    listWordsAux.Clear();
                                    wordIQAux = DocumentIQ.SlideToWord(wordIQAux, listWordsAux, eWordType.Content, 1, true);
                                }
                                else
                                {
                                    wordIQAux = null;
                                }
                            }
                            else
                            {
                                wordIQAux = null;
                            }
                        }
                    }

                    // The condition holds exactly when boolLastNameValue is set, so a forward run
                    // of first names or initials alone appends nothing here. The span is collected
                    // again by sliding intWordCount words from the start word, then appended after
                    // it.
                    if (boolInitialLastName && boolLastNameValue || boolLastNameValue)
                    {
                        boolDetected = true;
                        listWordsAux.Clear();
                        DocumentIQ.SlideToWord(wordIQ, listWordsAux, eWordType.Content, intWordCount, true);
                        for (int Index = 0; Index < listWordsAux.Count; Index++)
                        {
                            groupWordsIQAux.Words.Add(listWordsAux[Index]);
                        }
                    }

                    //// Name part on the right bound
                    intWordCount = 0;
                    // The backward pass restarts its count and list, but not the flags.
                    listWordsAux.Clear();
                    if ((slideDirection & eNameDetectionSlideDirection.Backward) == eNameDetectionSlideDirection.Backward)
                    {
                        wordIQAux = DocumentIQ.SlideToWord(wordIQ, listWordsAux, eWordType.Content, 1, false);
                        while (wordIQAux != null)
                        {
                            if (wordIQ.Position.Id == wordIQAux.Position.Id)
                            {
                                bool boolAddedCurrent = false;

                                if (DocumentIQ.CheckIfContains(listWordsAux, ","))
                                {
                                    boolAddedCurrent = false;
                                }
                                else
                                {
                                    // Going backward, first names join without a capitalization
                                    // test, and salutations are matched on the raw Text, so their
                                    // case must match the table. Initials join as in the forward
                                    // pass, but last names are not accepted in this direction.
                                    if (hashtableFirstNamesF.ContainsKey(wordIQAux.TextNormalized) || hashtableFirstNamesM.ContainsKey(wordIQAux.TextNormalized))
                                    {
                                        boolFirstName = true;
                                        boolAddedCurrent = true;
                                    }
                                    else
                                        if (hashtableSalutations.ContainsKey(wordIQAux.Text))
                                        {
                                            boolSalutationFromRight = true;
                                            boolAddedCurrent = true;
                                        }
                                        else
                                            if (wordIQAux.Uppercase && (wordIQAux.Length == 1 || (wordIQAux.Length == 2 && (wordIQAux.CharactersList[1].Character == '.'))))
                                            {
                                                boolInitialLastName = true;
                                                boolAddedCurrent = true;
                                            }
                                }

                                if (boolAddedCurrent)
                                {
                                    intWordCount++;
                                    listWordsAux.Clear();
                                    wordIQAux = DocumentIQ.SlideToWord(wordIQAux, listWordsAux, eWordType.Content, 1, false);
                                }
                                else
                                {
                                    wordIQAux = null;
                                }
                            }
                            else
                            {
                                wordIQAux = null;
                            }
                        }
                    }

                    // A salutation, or a first name from either pass, accepts the name, e.g. "Mr
                    // John" when "Mr" is in the salutation table. intWordCount is the backward
                    // count, so when only the forward pass found a first name, just the words
                    // accepted going backward are prepended, at the front and in listWordsAux
                    // order.
                    if (boolSalutationFromRight || boolFirstName)
                    {
                        boolDetected = true;
                        listWordsAux.Clear();
                        DocumentIQ.SlideToWord(wordIQ, listWordsAux, eWordType.Content, intWordCount, false);
                        for (int Index = listWordsAux.Count - 1; Index >= 0; Index--)
                        {
                            groupWordsIQAux.Words.Insert(0, listWordsAux[Index]);
                        }
                    }
                }
                else
                    if (boolLastName)
                    {
                        // A last name can only be extended backward. Without the Backward flag, it
                        // stands alone only when both first-name tables are empty.
                        List<WordIQ> listWordsAux = new List<WordIQ>();

                        if ((slideDirection & eNameDetectionSlideDirection.Backward) == eNameDetectionSlideDirection.Backward)
                        {
                            bool boolSalutationFromRight = false;
                            int intWordCount = 0;

                            //// Name part on the right bound

                            {
                                bool boolFirstName = false;

                                WordIQ wordIQAux = DocumentIQ.SlideToWord(wordIQ, listWordsAux, eWordType.Content, 1, false);
                                while (wordIQAux != null)
                                {
                                    if (wordIQ.Position.Id == wordIQAux.Position.Id)
                                    {
                                        bool boolAddedCurrent = false;

                                        if (DocumentIQ.CheckIfContains(listWordsAux, ","))
                                        {
                                            boolAddedCurrent = false;
                                        }
                                        else
                                        {
                                            // Going backward from a last name, initials,
                                            // capitalized first names and capitalized last names
                                            // all join, and a word that fits none of these is then
                                            // tried as a salutation. Only a first name or a
                                            // salutation marks the name as found; initials and
                                            // other last names merely extend the span.
                                            if (wordIQAux.Uppercase && (wordIQAux.Length == 1 || (wordIQAux.Length == 2 && (wordIQAux.CharactersList[1].Character == '.'))))
                                            {
                                                boolAddedCurrent = true;
                                            }
                                            else
                                                if (wordIQAux.CapitalizedMixed || wordIQAux.Capitalized)
                                                {
                                                    if (hashtableFirstNamesF.ContainsKey(wordIQAux.TextNormalized) || hashtableFirstNamesM.ContainsKey(wordIQAux.TextNormalized))
                                                    {
                                                        boolFirstName = true;
                                                        boolAddedCurrent = true;
                                                    }
                                                    else
                                                        if (wordIQAux.CapitalizedMixed || wordIQAux.Capitalized)
                                                        {
                                                            if (hashtableLastNames.ContainsKey(wordIQAux.TextNormalized))
                                                            {
                                                                boolAddedCurrent = true;
                                                            }
                                                        }
                                                }

                                            if (!boolAddedCurrent && hashtableSalutations.ContainsKey(wordIQAux.Text))
                                            {
                                                boolSalutationFromRight = true;
                                                boolAddedCurrent = true;
                                            }
                                        }

                                        if (boolAddedCurrent)
                                        {
                                            intWordCount++;
                                            listWordsAux.Clear();
                                            wordIQAux = DocumentIQ.SlideToWord(wordIQAux, listWordsAux, eWordType.Content, 1, false);
                                        }
                                        else
                                        {
                                            wordIQAux = null;
                                        }
                                    }
                                    else
                                    {
                                        wordIQAux = null;
                                    }
                                }

                                // Example "J. Smith" with full tables: "J." joins as an initial
                                // but sets no flag. Unless a first name or salutation comes before
                                // it, the last name is accepted only when both first-name tables
                                // are empty.
                                if (boolSalutationFromRight || boolFirstName)
                                {
                                    boolDetected = true;
                                    listWordsAux.Clear();
                                    DocumentIQ.SlideToWord(wordIQ, listWordsAux, eWordType.Content, intWordCount, false);
                                    for (int Index = listWordsAux.Count - 1; Index >= 0; Index--)
                                    {
                                        groupWordsIQAux.Words.Insert(0, listWordsAux[Index]);
                                    }
                                }
                                else
                                    if (boolLastName && hashtableFirstNamesF.Count == 0 && hashtableFirstNamesM.Count == 0)
                                    {
                                        boolDetected = true;
                                    }
                                    else
                                        if (boolFirstNameM && hashtableLastNames.Count == 0)
                                        {
                                            boolDetected = true;
                                        }
                            }
                        }
                        else
                            if (boolLastName && hashtableFirstNamesF.Count == 0 && hashtableFirstNamesM.Count == 0)
                            {
                                boolDetected = true;
                            }
                            else
                                if (boolFirstNameM && hashtableLastNames.Count == 0)
                                {
                                    boolDetected = true;
                                }
                    }

                // The working group is returned only when accepted; otherwise the result stays
                // null.
                if (boolDetected)
                {
                    groupWordsIQ = groupWordsIQAux;
                }
            }

            return groupWordsIQ;
        }

        /// <summary>
        /// Reads the four cached tables. The Names_US side filter is consulted only when the cached
        /// last-name table is empty, and stringTag is written only inside that branch, so a call
        /// that finds last names cached leaves the tag as passed in.
        /// </summary>
        public static void GetNameData(out Hashtable hashtableLastNames, out Hashtable hashtableFirstNamesM, out Hashtable hashtableFirstNamesF, out Hashtable hashtableSalutations, ref string stringTag)
        {
            hashtableLastNames = DataObjectIQ.GetDataHashtable(HASHTABLE_LAST_NAMES);
            hashtableFirstNamesM = DataObjectIQ.GetDataHashtable(HASHTABLE_LAST_FIRST_NAMES_M);
            hashtableFirstNamesF = DataObjectIQ.GetDataHashtable(HASHTABLE_LAST_FIRST_NAMES_F);
            hashtableSalutations = DataObjectIQ.GetDataHashtable(HASHTABLE_SALUTATIONS);

            // When Names_US filter
            if (hashtableLastNames.Count == 0)
            {
                Dictionary<string, Dictionary<eSideFilterTriggersCollectionType, object>> dictionaryTriggerHashtablesLists = DataObjectIQ.SideFilters[eSideFilterType.Names_US];
                foreach (var kvp in dictionaryTriggerHashtablesLists)
                {
                    foreach (var kvpTriggerType in kvp.Value)
                    {
                        // Each side-filter entry is keyed by a name (FirstM, FirstF, Last,
                        // Salutations or Tag) and holds collections keyed by their kind. A
                        // Hashtable-kind entry replaces the matching table through an as cast, and
                        // a Tag entry of either kind supplies the first string of its first array.
                        switch (kvpTriggerType.Key)
                        {
                            case eSideFilterTriggersCollectionType.Hashtable:
                                if (kvp.Key == "FirstM")
                                {
                                    hashtableFirstNamesM = kvpTriggerType.Value as Hashtable;
                                }
                                else
                                    if (kvp.Key == "FirstF")
                                    {
                                        hashtableFirstNamesF = kvpTriggerType.Value as Hashtable;
                                    }
                                    else
                                        if (kvp.Key == "Last")
                                        {
                                            hashtableLastNames = kvpTriggerType.Value as Hashtable;
                                        }
                                        else
                                            if (kvp.Key == HASHTABLE_SALUTATIONS)
                                            {
                                                hashtableSalutations = kvpTriggerType.Value as Hashtable;
                                            }
                                            else
                                                if (kvp.Key == "Tag")
                                                {
                                                    List<string[]> listStringStringStringObject = kvpTriggerType.Value as List<string[]>;
                                                    if (listStringStringStringObject != null && listStringStringStringObject.Count > 0)
                                                    {
                                                        string[] stringsStringStringObject = listStringStringStringObject[0];
                                                        if (stringsStringStringObject != null && stringsStringStringObject.Length > 0)
                                                        {
                                                            stringTag = stringsStringStringObject[0];
                                                        }
                                                    }
                                                }
                                break;
                            case eSideFilterTriggersCollectionType.List:
                                if (kvp.Key == "Tag")
                                {
                                    List<string[]> listStringStringStringObject = kvpTriggerType.Value as List<string[]>;
                                    if (listStringStringStringObject != null && listStringStringStringObject.Count > 0)
                                    {
                                        string[] stringsStringStringObject = listStringStringStringObject[0];
                                        if (stringsStringStringObject != null && stringsStringStringObject.Length > 0)
                                        {
                                            stringTag = stringsStringStringObject[0];
                                        }
                                    }
                                }
                                break;
                        }
                    }
                }

                // All four tables are stored back, those kept from the cache included, so later
                // calls skip the side-filter load once a non-empty last-name table is cached.
                DataObjectIQ.SetData(HASHTABLE_LAST_NAMES, hashtableLastNames);
                DataObjectIQ.SetData(HASHTABLE_LAST_FIRST_NAMES_M, hashtableFirstNamesM);
                DataObjectIQ.SetData(HASHTABLE_LAST_FIRST_NAMES_F, hashtableFirstNamesF);
                DataObjectIQ.SetData(HASHTABLE_SALUTATIONS, hashtableSalutations);
            }
        }

        /// <summary>
        /// Conditional("DEBUG") removes calls made from code compiled without DEBUG. The timing is
        /// kept in the name of an empty file created in stringTmpPath, not in its content.
        /// </summary>
        [Conditional("DEBUG")]
        public static void CreatePerformanceOutput(string stringTmpPath, TimeSpan timeSpanData, string stringDescription, string stringPrefix)
        {
            String[] files = Directory.GetFiles(stringTmpPath);
            if (files.Length > 0)
            {
                foreach (string s in files)
                {
                    string fileName = Path.GetFileName(s);
                    // Deletes at most one existing file, the first whose name ends with
                    // stringDescription.
                    if (fileName != null && fileName.EndsWith(stringDescription))
                    {
                        File.Delete(s);
                        break;
                    }
                }
            }

            // The name is the milliseconds truncated to int and zero-padded to seven digits, then
            // three spaces, then stringPrefix and stringDescription padded right to 25 chars. E.g.
            // 1234.9 ms, prefix "P_" and description "Load" give "0001234   P_Load" followed by 21
            // spaces; ten million milliseconds or more simply show more digits.
            string stringObjectPerformance = string.Format("{1}   {0}", new object[] { stringPrefix + stringDescription.PadRight(25), ((int)timeSpanData.TotalMilliseconds).ToString(CultureInfo.InvariantCulture).PadLeft(7, '0') });

            {
                using (FileStream fileStream = File.Create(Path.Combine(stringTmpPath, stringObjectPerformance)))
                {
                    // Flush(true) also flushes operating-system buffers to disk; nothing is
                    // written, so the file stays empty.
                    fileStream.Flush(true);
                }
            }
        }
    }
}
