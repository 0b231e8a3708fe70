/*
 * Identifies a paragraph so that it can be found again later by its content. An instance built
 * from a ParagraphIQ keeps that paragraph, reads the table position and run markup from it live,
 * and records its story type and text hashes. A deserialized instance has no paragraph and falls
 * back to stored fields. For a set of anchors, GetParagraphIdIQList copies each id with
 * CopyWithDetail and numbers its position inside the paragraph; one entry is then marked Selected
 * and the list is serialized. ValidateObject later finds that selected entry in a fresh list,
 * first by exact text hash and then by overlap of content-word hashes.
 */
using System;
using System.Text;
using System.IO;
using System.Xml;
using System.Runtime.Serialization;
using System.IO.Compression;
using System.Linq;
using System.Collections.Generic;
using Symenex.Logging;

namespace Symenex.IQ.Build
{
    /// <summary>
    /// Only the DataMember properties travel through serialization: T_Row, T_Column, P_StoryType,
    /// P_RunsHash, Selected, RunDetail and PositionInParagraph. T_ID, P_Runs, P_RunsC, P_RunsHash64
    /// and the paragraph reference are not written, so they come back from XML unset.
    /// </summary>
    [DataContract]
    public class ParagraphIdIQ
    {
        /// <summary>
        /// Chooses how ValidateObject matches. MatchQty also requires both lists to be non-null and
        /// of equal length. MatchQty and MatchPosition consider only live entries with the same
        /// PositionInParagraph as the selected base entry, while MatchAnyPosition ignores position.
        /// </summary>
        public enum eMatchOption
        {
            MatchQty = 0,
            MatchPosition = 1,
            MatchAnyPosition = 2
        }

        /// <summary>
        /// Item1 is the hash of the whole paragraph text, and Item2.Item1 holds one hash per
        /// content word in reading order. Item2.Item2 is created empty by GetHashCodeMap, and
        /// nothing in this class fills it.
        /// </summary>
        private Tuple<int, Tuple<List<int>, List<int>>> _p_RunsHash;
        /// <summary>
        /// DataContractSerializer does not run field initializers, and T_ID is not a data member,
        /// so on a deserialized instance this field is null rather than empty.
        /// </summary>
        private String _t_ID = String.Empty;
        /// <summary>
        /// T_Row and T_Column return -1 when nothing was assigned and no live table cell supplies a
        /// value.
        /// </summary>
        private int _t_Row = -1;
        private int _t_Column = -1;
        private String _p_Runs = String.Empty;
        private String _runDetail;

        /// <summary>
        /// Gets or sets the ParagraphIQ object
        /// </summary>
        /// <value>Retrieves or sets the ParagraphIQ object.</value>
        private ParagraphIQ _paragraphIQ { get; set; }
        /// <summary>
        /// Gets or sets the T_ID
        /// </summary>
        /// <value>Retrieves or sets the T_ID.</value>
        public String T_ID
        {
            get
            {
                // A live paragraph always wins over the stored value. Inside a table the cell's
                // TableId is returned, and outside one an empty string, even when a value was set
                // through the setter.
                if (this._paragraphIQ != null)
                {
                    if (this._paragraphIQ.InsideTable)
                    {
                        return this._paragraphIQ.TableCell.TableId;
                    }
                    else
                    {
                        return String.Empty;
                    }
                }

                return this._t_ID;
            }
            set
            {
                this._t_ID = value;
            }
        }
        /// <summary>
        /// Gets or sets the T_Row
        /// </summary>
        /// <value>Retrieves or sets the T_Row.</value>
        [DataMember]
        public int T_Row
        {
            get
            {
                if (this._paragraphIQ != null)
                {
                    // Unlike T_ID, a live paragraph outside a table falls back to the stored row,
                    // which is -1 unless it was set.
                    if (this._paragraphIQ.InsideTable)
                    {
                        return this._paragraphIQ.TableCell.Row;
                    }

                    return this._t_Row;
                }

                return this._t_Row;
            }
            set
            {
                this._t_Row = value;
            }
        }
        /// <summary>
        /// Gets or sets the T_Column
        /// </summary>
        /// <value>Retrieves or sets the T_Column.</value>
        [DataMember]
        public int T_Column
        {
            get
            {
                if (this._paragraphIQ != null)
                {
                    if (this._paragraphIQ.InsideTable)
                    {
                        return this._paragraphIQ.TableCell.Column;
                    }

                    return this._t_Column;
                }

                return this._t_Column;
            }
            set
            {
                this._t_Column = value;
            }
        }
        /// <summary>
        /// Gets or sets the P_StoryType
        /// </summary>
        /// <value>Retrieves or sets the P_StoryType.</value>
        [DataMember]
        public StoryType P_StoryType { get; set; }
        /// <summary>
        /// Gets or sets the P_Runs, if _paragraphIQ is not null, retrieves the runs of Text and Marker, serialized as WordML and compressed when longer than 1500 characters
        ///                           if _paragraphIQ is null, retrieves the P_Runs
        /// </summary>
        /// <value>Retrieves or sets the P_Runs.</value>
        public String P_Runs
        {
            get
            {
                // The markup is recomputed from the live paragraph on every read; nothing is
                // cached. Markup longer than 1500 characters is returned compressed, and P_RunsC
                // is set to true as a side effect. For example, 1200 characters are returned as
                // they are, while 2000 characters come back as Base64 text that Decompress turns
                // back into the markup.
                if (this._paragraphIQ != null)
                {
                    var runs = GroupWordsIQ.GetRuns(this._paragraphIQ.CharactersList, 100000, eCompareTypeSpacesHyphenes.Normalized);
                    var tmp = GroupWordsIQ.GetWordMLRuns(runs, includeParagraphMarker: true);

                    if (tmp.Length > 1500)
                    {
                        this.P_RunsC = true;

                        tmp = Compress(tmp);
                    }

                    return tmp;
                }

                return this._p_Runs;
            }
            set
            {
                this._p_Runs = value;
            }
        }

        /// <summary>
        /// Gets or sets a bool specifying if P_Runs is compressed.
        /// </summary>
        /// <value>Retrieves or sets whether P_Runs is compressed.</value>
        public bool P_RunsC { get; set; }

        /// <summary>
        /// Gets or sets the P_RunsHash: the Hash of the paragraph text and the Tuple of List &lt;int&gt; containing the hashes of the content words and the diagram IDs
        /// </summary>
        /// <value>Retrieves or sets the P_RunsHash.</value>
        [DataMember]
        public Tuple<int, Tuple<List<int>, List<int>>> P_RunsHash
        {
            get
            {
                return this._p_RunsHash;
            }
            set
            {
                this._p_RunsHash = value;
            }
        }

        /// <summary>
        /// Within this class only CopyWithDetail sets this, and it is not a data member. It is
        /// therefore null on instances made by the public constructor or read from XML, yet the
        /// matching methods below read it from the live entries.
        /// </summary>
        public Tuple<int, Tuple<List<int>, List<int>>> P_RunsHash64 { get; private set; }

        /// <summary>
        /// Gets or sets the Selected
        /// </summary>
        /// <value>Retrieves or sets the Selected.</value>
        [DataMember]
        public bool Selected { get; set; }

        public void SetSelected(bool selected)
        {
            // Unselecting drops P_RunsHash, so in a serialized list only the selected entry
            // carries hashes. ValidateObject reads the hash of the selected base entry only.
            if (selected == false)
            {
                this.P_RunsHash = null;
            }

            this.Selected = selected;
        }

        /// <summary>
        /// Gets or sets the RunDetail
        /// </summary>
        /// <value>Retrieves or sets the RunDetail. Invalid Xml chars removed while serializing and deserializing.</value>
        [DataMember]
        public String RunDetail
        {
            get
            {
                // Filtering on read means the serializer, which reads through this getter, never
                // writes characters that XML cannot hold; the raw field still keeps them.
                return RemoveInvalidXmlChars(this._runDetail);
            }
            set
            {
                this._runDetail = value;
            }
        }
        /// <summary>
        /// Gets or sets the PositionInParagraph
        /// </summary>
        /// <value>Retrieves or sets the PositionInParagraph.</value>
        [DataMember]
        public int PositionInParagraph { get; set; }

        public static String RemoveInvalidXmlChars(String text)
        {
            if (text == null)
            {
                return null;
            }

            // Tests each UTF-16 char on its own, so control characters and similar are dropped.
            // XmlConvert.IsXmlChar returns false for surrogate chars, so both halves of a
            // supplementary character are removed as well.
            var validXmlChars = text.Where(ch => XmlConvert.IsXmlChar(ch)).ToArray();

            return new string(validXmlChars);
        }

        /// <summary>
        /// Parameterless constructor used by CopyWithDetail; it leaves every field at its
        /// initializer value.
        /// </summary>
        private ParagraphIdIQ()
        {
        }

        #region "Constructors"
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public ParagraphIdIQ(ParagraphIQ paragraphIQ)
        {
            // The paragraph must not be null, because its Position is read immediately. Only
            // 32-bit hashes are taken here; P_RunsHash64 stays null until CopyWithDetail builds
            // it.
            this._paragraphIQ = paragraphIQ;
            this.P_StoryType = this._paragraphIQ.Position.StoryType;
            this.P_RunsHash = GetHashCodeMap(this._paragraphIQ);
        }

        /// <summary>
        /// Hashes the paragraph text, then walks every sentence and word and appends the hash of
        /// each word whose WordType is Content, skipping all other types. isHashCode64 picks
        /// GetHashCode64 or GetHashCode32 for both steps. For example, content words A, B, A give
        /// three hashes, hash(A), hash(B), hash(A), with duplicates kept.
        /// </summary>
        private static Tuple<int, Tuple<List<int>, List<int>>> GetHashCodeMap(ParagraphIQ paragraphIQ, bool isHashCode64 = false)
        {
            var hashcodeParagraph = isHashCode64 ? paragraphIQ.Text.GetHashCode64() : paragraphIQ.Text.GetHashCode32();
            List<int> runTextsAndObjectLannotationIDs = new List<int>();
            List<int> diagramIDs = new List<int>();

            Tuple<int, Tuple<List<int>, List<int>>> hashcodeMap = new Tuple<int, Tuple<List<int>, List<int>>>(hashcodeParagraph, new Tuple<List<int>, List<int>>(runTextsAndObjectLannotationIDs, diagramIDs));

            foreach (SentenceIQ sentenceIQ in paragraphIQ.Sentences)
            {
                foreach (WordIQ wordIQ in sentenceIQ.Words)
                {
                    if (wordIQ.WordType == eWordType.Content)
                    {
                        hashcodeMap.Item2.Item1.Add(isHashCode64 ? wordIQ.Text.GetHashCode64() : wordIQ.Text.GetHashCode32());
                    }
                }
            }

            return hashcodeMap;
        }
        #endregion "Constructors"

        /// <summary>
        /// Produces the same DataContract XML as GetParagraphIdIQSerialized, so only data members
        /// appear in it.
        /// </summary>
        public override String ToString()
        {
            StringBuilder sb2 = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(sb2))
            {
                DataContractSerializer dc = new DataContractSerializer(this.GetType());
                dc.WriteObject(writer, this);
            }
            return sb2.ToString();

        }

        /// <summary>
        /// Both overrides defer to object, so equality and hashing go by reference: two ids holding
        /// identical data are not equal.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }

        /// <summary>
        /// Match type 1 returns true when the stored text hash equals the live entry's 32-bit or
        /// 64-bit text hash; the content-word lists are not consulted. Both live hash tuples are
        /// dereferenced, so the live entry needs P_RunsHash and P_RunsHash64.
        /// </summary>
        private static bool FindExactMatchParagraphIdHash(ParagraphIdIQ liveParagraphIdIQ, Tuple<int, Tuple<List<int>, List<int>>> hashcodeMapBase)
        {
            // Attempting Match-type 1
            if ((hashcodeMapBase.Item1 != liveParagraphIdIQ.P_RunsHash.Item1) && (hashcodeMapBase.Item1 != liveParagraphIdIQ.P_RunsHash64.Item1))
            {
                return false;
            }            
            
            return true;
        }

        /// <summary>
        /// Match type 2 still accepts an equal text hash. Otherwise it compares the stored
        /// content-word hashes with the live 32-bit list. When the live 32-bit and 64-bit text
        /// hashes differ, it also compares them with the live 64-bit list, and either comparison
        /// can succeed.
        /// </summary>
        private static bool CompareParagraphIdHash(ParagraphIdIQ liveParagraphIdIQ, Tuple<int, Tuple<List<int>, List<int>>> hashcodeMapBase)
        {
            var reUseItem = true;

            // Attempting Match-type 2
            if ((hashcodeMapBase.Item1 != liveParagraphIdIQ.P_RunsHash.Item1) && (hashcodeMapBase.Item1 != liveParagraphIdIQ.P_RunsHash64.Item1))
            {
                reUseItem = CompareParagraphIdHash(liveParagraphIdIQ.P_RunsHash.Item2, hashcodeMapBase.Item2) ||
                            ((liveParagraphIdIQ.P_RunsHash.Item1 != liveParagraphIdIQ.P_RunsHash64.Item1) && CompareParagraphIdHash(liveParagraphIdIQ.P_RunsHash64.Item2, hashcodeMapBase.Item2));
            }

            return reUseItem;
        }

        private static bool CompareParagraphIdHash(Tuple<List<int>, List<int>> hashcodeMapToCompare, Tuple<List<int>, List<int>> hashcodeMapBase)
        {
            var reUseItem = true;

            // Sorting before SequenceEqual makes this quick check ignore word order but not
            // repeats: A, B, A equals A, A, B but not A, B.
            List<int> baseObjectAnnotationIDs = hashcodeMapBase.Item1.OrderBy(x => x).ToList();
            List<int> compareObjectAnnotationIDs = hashcodeMapToCompare.Item1.OrderBy(x => x).ToList();

            if (baseObjectAnnotationIDs.SequenceEqual(compareObjectAnnotationIDs) == false)
            {
                // Intersecting the list with itself counts its distinct hashes, so repeats do not
                // raise the denominator. matchCount likewise counts distinct shared hashes, and
                // both are doubles, so the ratios below are not integer divisions.
                double baseCount = baseObjectAnnotationIDs.Intersect(baseObjectAnnotationIDs).Count();
                double matchCount = baseObjectAnnotationIDs.Intersect(compareObjectAnnotationIDs).Count();

                // A result with no shared word is rejected outright, which also covers an empty
                // stored list against a non-empty live one. For example, stored A, B, C, D against
                // live A, B, C, E, F shares 3 of 4 words, and 0.75 passes the 0.7 floor. But E and
                // F are 2 new words, and 2 / 4 = 0.5 exceeds 0.25, so the item is rejected.
                if (matchCount == 0)
                {
                    reUseItem = false;
                }
                else if ((matchCount / baseCount) < 0.7)
                {
                    reUseItem = false;
                }
                else
                {
                    // Counts distinct live hashes that are absent from the stored list. With live
                    // A, B, C, D, E against stored A, B, C, D, one word is new; 1 / 4 = 0.25 is
                    // not above the limit, so the item is reused.
                    var newCount = compareObjectAnnotationIDs.Except(baseObjectAnnotationIDs).Count();

                    if (newCount != 0 && ((newCount / baseCount) > 0.25))
                    {
                        reUseItem = false;
                    }
                }
            }

            return reUseItem;
        }

        #region "ParagraphIdIQ Serializations and Deserializations"
        #region "Paragraph Vs ParagraphIdIQ, Vs FindString and ParagraphIdIQ ValidationRules"
        /// <summary>
        /// Gets the String Xml of the ParagraphIdIQ Serialized.
        /// </summary>
        /// <returns></returns>
        public static String GetParagraphIdIQSerialized(ParagraphIdIQ paragraphIdIQ)
        {
            // Writes the single instance through DataContractSerializer into a StringBuilder;
            // GetParagraphIdIQ reads this XML back.
            StringBuilder sb = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(sb))
            {
                DataContractSerializer dc = new DataContractSerializer(paragraphIdIQ.GetType());
                dc.WriteObject(writer, paragraphIdIQ);
            }
            return sb.ToString();

        }

        /// <summary>
        /// Converts the String Xml to ParagraphIdIQ
        /// </summary>
        /// <returns></returns>
        public static ParagraphIdIQ GetParagraphIdIQ(String stringParagraphIdIQSerialized)
        {
            ParagraphIdIQ paragraphIdIQ1 = null;

            // The object read back has no paragraph. T_ID and P_Runs therefore return their stored
            // fields, and T_Row and T_Column return their serialized values.
            StringReader reader = new StringReader(stringParagraphIdIQSerialized);
            using (XmlReader reader2 = XmlReader.Create(reader))
            {
                DataContractSerializer dc = new DataContractSerializer(typeof(ParagraphIdIQ));
                paragraphIdIQ1 = (ParagraphIdIQ)dc.ReadObject(reader2);
            }
            return paragraphIdIQ1;
        }

        public static string Compress(string s)
        {
            // Encodes the text as UTF-16, gzips it and returns Base64, so the output is plain text
            // that Decompress reverses exactly.
            byte[] b = Encoding.Unicode.GetBytes(s);

            using (MemoryStream ms = new MemoryStream(b))
            {
                using (MemoryStream outputStream = new MemoryStream())
                {
                    // The gzip stream must be disposed before ToArray, because disposing it
                    // flushes the remaining compressed data and the gzip footer into outputStream.
                    using (GZipStream tinyStream = new GZipStream(outputStream, CompressionMode.Compress))
                    {
                        ms.CopyTo(tinyStream);
                    }

                    return Convert.ToBase64String(outputStream.ToArray());
                }
            }
        }

        public static string Decompress(string s)
        {
            // Expects Base64 of gzipped UTF-16 as produced by Compress; any other input fails
            // while decoding or decompressing.
            byte[] b2 = Convert.FromBase64String(s);

            using (MemoryStream ms = new MemoryStream(b2))
            {
                using (MemoryStream outputStream = new MemoryStream())
                {
                    using (GZipStream decompressionStream = new GZipStream(ms, CompressionMode.Decompress))
                    {
                        decompressionStream.CopyTo(outputStream);
                    }

                    return Encoding.Unicode.GetString(outputStream.ToArray());
                }
            }
        }
        #endregion "Paragraph Vs ParagraphIdIQ, Vs FindString and ParagraphIdIQ ValidationRules"

        #region "XliffGroupIQ Vs ParagraphIdIQ and ParagraphIdIQ ValidationRules"
        /// <summary>
        /// Creates a complete new ParagraphIdIQ object and copies the properties for which there are no null checks,
        /// returns null if there is no paragraph
        /// </summary>
        /// <param name="groupWordIQ"></param>
        /// <returns></returns>
        public ParagraphIdIQ CopyWithDetail(GroupWordsIQ groupWordIQ)
        {
            ParagraphIdIQ paragraphIdIQ = null;

            // Returns null when there is no live paragraph. The copy shares the paragraph and the
            // same P_RunsHash tuple, so SetSelected(false) on the copy clears only the copy's
            // reference. RunDetail is emptied, and the 64-bit hashes are computed at this point.
            if (this._paragraphIQ != null)
            {
                paragraphIdIQ = new ParagraphIdIQ();

                paragraphIdIQ._paragraphIQ = this._paragraphIQ;
                paragraphIdIQ.P_StoryType = this.P_StoryType;
                paragraphIdIQ.P_RunsHash = this.P_RunsHash;
                paragraphIdIQ.RunDetail = string.Empty;
                paragraphIdIQ.PositionInParagraph = this.PositionInParagraph;
                paragraphIdIQ.P_RunsHash64 = GetHashCodeMap(this._paragraphIQ, true); ;
            }

            return paragraphIdIQ;
        }

        public static string GetParagraphIdIQPositionedSerialized(List<GroupWordsIQ> anchoringList, GroupWordsIQ anchor)
        {
            // Finds the anchor's index by comparing the hash codes of first words and takes the
            // first equal one. When nothing matches, or the first words are null, the index stays
            // -1 and no entry is marked Selected.
            int intAnchored = -1;
            for (int i = 0; i < anchoringList.Count; i++)
            {
                if (anchoringList[i].FirstWord != null && anchor.FirstWord != null)
                {
                    if (anchoringList[i].FirstWord.GetHashCode() == anchor.FirstWord.GetHashCode())
                    {
                        intAnchored = i;
                        break;
                    }
                }
            }

            return GetParagraphIdIQPositionedSerialized(GetParagraphIdIQList(anchoringList), intAnchored);
        }

        private static List<ParagraphIdIQ> GetParagraphIdIQList(List<GroupWordsIQ> anchoringList)
        {
            List<ParagraphIdIQ> paragraphIdIQList = new List<ParagraphIdIQ>();

            // i counts entries that share a paragraph with the entry before them. Anchors in
            // paragraphs P, P, Q, P get positions 0, 1, 0, 0, because the count restarts whenever
            // the paragraph changes, even back to an earlier one.
            int i = 0;
            for (int ii = 0; ii < anchoringList.Count; ii++)
            {
                GroupWordsIQ anchoringItem = anchoringList[ii];
                if (ii != 0)
                {
                    var previousAnchoringItem = anchoringList[(ii - 1)];
                    if (previousAnchoringItem.FirstWord.Sentence.Paragraph == anchoringItem.FirstWord.Sentence.Paragraph)
                    {
                        i++;
                    }
                    else
                    {
                        i = 0;
                    }
                }

                // Each anchor needs a first word with a sentence and a paragraph, and that
                // paragraph's ParagraphId is the source that gets copied.
                ParagraphIdIQ paragraphIdIQ = anchoringItem.FirstWord.Sentence.Paragraph.ParagraphId.CopyWithDetail(anchoringItem);
                paragraphIdIQ.PositionInParagraph = i;
                paragraphIdIQList.Add(paragraphIdIQ);
            }

            return paragraphIdIQList;
        }

        /// <summary>
        /// Serializes List of ParagraphIdIQ with detail inclusive
        /// based on CopyWithDetail, marking only the item at intAnchored as Selected
        /// </summary>
        /// <param name="anchoringList"></param>
        /// <param name="intAnchored"></param>
        /// <returns></returns>
        public static string GetParagraphIdIQPositionedSerialized(List<ParagraphIdIQ> anchoringList, int intAnchored)
        {

            // Marks the entry at intAnchored and unselects every other entry, which strips their
            // hashes. An out-of-range index leaves none selected. Entries are changed in place.
            for (int i = 0; i < anchoringList.Count; i++)
            {
                if (i == intAnchored)
                {
                    anchoringList[i].SetSelected(true);
                }
                else
                {
                    anchoringList[i].SetSelected(false);
                }
            }

            return GetParagraphIdIQPositionedSerialized(anchoringList);
        }

        /// <summary>
        /// Serializes List of ParagraphIdIQ with detail inclusive
        /// based on CopyWithDetail
        /// </summary>
        /// <param name="anchoringList"></param>
        /// <returns></returns>
        public static string GetParagraphIdIQPositionedSerialized(List<ParagraphIdIQ> anchoringList)
        {
            StringBuilder sb = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(sb))
            {
                // Serialized as List<ParagraphIdIQ>, which matches the type that
                // GetParagraphIdIQPositioned reads.
                DataContractSerializer dc = new DataContractSerializer(anchoringList.GetType());
                dc.WriteObject(writer, anchoringList);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Converts the String Xml to List of ParagraphIdIQ, Selected and PositionInParagraph is included as already specified
        /// </summary>
        /// <returns></returns>
        public static List<ParagraphIdIQ> GetParagraphIdIQPositioned(String stringParagraphIdIQPositionedSerialized)
        {
            List<ParagraphIdIQ> paragraphIdIQPositioned = null;

            StringReader reader = new StringReader(stringParagraphIdIQPositionedSerialized);
            using (XmlReader reader2 = XmlReader.Create(reader))
            {
                DataContractSerializer dc = new DataContractSerializer(typeof(List<ParagraphIdIQ>));
                paragraphIdIQPositioned = (List<ParagraphIdIQ>)dc.ReadObject(reader2);
            }
            return paragraphIdIQPositioned;
        }

        /// <summary>
        /// Finds in liveList the ParagraphIdIQ matching the Selected item of baseList based on the matchOption provided
        /// </summary>
        /// <param name="liveList"></param>
        /// <param name="baseList"></param>
        /// <param name="matchOption"></param>
        /// <param name="indexOfSelectedLiveParagraphIdIQ"></param>
        /// <returns></returns>
        public static bool ValidateObject(List<ParagraphIdIQ> liveList, List<ParagraphIdIQ> baseList, eMatchOption matchOption, out int indexOfSelectedLiveParagraphIdIQ)
        {
            // Returns false with index -1 when no base entry is Selected or no live entry passes.
            // MatchQty also rejects null lists or unequal counts, while the other options go on to
            // read baseList directly.
            indexOfSelectedLiveParagraphIdIQ = -1;

            if (matchOption == eMatchOption.MatchQty)
            {
                if (liveList != null && baseList != null)
                {
                    if (liveList.Count != baseList.Count)
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }

            int intBase = -1;
            // Takes the first Selected base entry; GetParagraphIdIQPositionedSerialized marks at
            // most one.
            for (int iiBase = 0, iiMax = baseList.Count; iiBase < iiMax; iiBase++)
            {
                if (baseList[iiBase].Selected)
                {
                    intBase = iiBase;
                    break;
                }
            }

            if (intBase >= 0)
            {
                var hashCode32 = baseList[intBase].P_RunsHash;
                var positionInParagraph = baseList[intBase].PositionInParagraph;

                // The exact pass runs over all candidates before any fuzzy pass, so an exact match
                // later in the list beats a fuzzy match earlier in it. The first qualifying index
                // is returned.
                for (int i = 0; i < liveList.Count; i++)
                {
                    ParagraphIdIQ liveWork = liveList[i];

                    if (matchOption == eMatchOption.MatchAnyPosition || liveWork.PositionInParagraph == positionInParagraph)
                    {
                        if (FindExactMatchParagraphIdHash(liveWork, hashCode32))
                        {
                            indexOfSelectedLiveParagraphIdIQ = i;

                            return true;
                        }
                    }
                }

                // Fuzzy pass over the same candidates, accepting a text hash match or enough
                // content-word overlap; again the first qualifying entry wins.
                for (int i = 0; i < liveList.Count; i++)
                {
                    ParagraphIdIQ liveWork = liveList[i];

                    if (matchOption == eMatchOption.MatchAnyPosition || liveWork.PositionInParagraph == positionInParagraph)
                    {
                        if (CompareParagraphIdHash(liveWork, hashCode32))
                        {
                            indexOfSelectedLiveParagraphIdIQ = i;

                            return true;
                        }
                    }
                }
            }
            return false;
        }
        #endregion "XliffGroupIQ Vs ParagraphIdIQ and ParagraphIdIQ ValidationRules"
        #endregion "ParagraphIdIQ Serializations and Deserializations"
    }
}
