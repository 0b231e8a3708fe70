/*
 * Holds one term-type description, made of the prefix, suffix and body patterns plus style flags,
 * and a registry of the definitions found for that type. Each definition, a GroupWordsIQ, maps to
 * two buckets: its instances in _instances and its off instances in _instancesOff. AddDefinition
 * creates both buckets, and the public Add methods fill them while holding _synchObject. Every
 * group that is added gets a StateChangedDelete handler, so when a group reports deletion the
 * matching handler drops it from its bucket and removes its words' hash codes from run-data
 * hashtables read through the DataObjectIQ. RemoveDefinition tears down a whole definition and
 * asks the document to reprocess the affected paragraphs, while Reset and Dispose unsubscribe and
 * dispose every group still registered.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Threading;
using System.Linq;
using Symenex.IQ.Build.IncompleteItems.Settings;

namespace Symenex.IQ.Build
{
    /// <summary>
    /// Class to define a Term Type
    /// </summary>
    public class DescriptionIQ : IDisposable
    {
        #region declarations

        /// <summary>
        /// Name of the Term Type
        /// </summary>
        string _name = string.Empty;

        /// <summary>
        /// Characters expected before a term. The constructors copy each distinct character into
        /// _dictionaryPrefix, and DefinitionWeight counts the length.
        /// </summary>
        private string _patternPrefix = string.Empty;

        /// <summary>
        /// Characters expected after a term. The constructors copy each distinct character into
        /// _dictionarySuffix, and DefinitionWeight counts the length.
        /// </summary>
        private string _patternSuffix = string.Empty;

        /// <summary>
        /// In this class the body pattern is only stored, returned and emptied in Dispose.
        /// </summary>
        private string _patternBody = string.Empty;

        /// <summary>
        /// "*" survives only with the parameterless constructor; the other constructors overwrite
        /// it with the caller's value.
        /// </summary>
        private string _styleName = "*";

        private string _fontColor = string.Empty;

        private string _highlight = string.Empty;

        /// <summary>
        /// Capitalized is printed by ToString but not copied by ToTermDefinitionRow, which maps
        /// only Uppercase to FullCapitalization.
        /// </summary>
        private bool _capitalized = false;

        private bool _uppercase = false;

        private bool _bold = false;

        private bool _underline = false;

        private bool _italic = false;
        
        /// <summary>
        /// Stays Unknown until a constructor or the setter assigns it. Section makes
        /// DefinitionWeight skip its calculation.
        /// </summary>
        private eDescriptionType _descriptionType = eDescriptionType.Unknown;

        private eDescriptionSubType _descriptionSubType = eDescriptionSubType.Unknown;

        private bool _hidden = false;

        private bool _boolLinked = false;

        /// <summary>
        /// Cache for DefinitionWeight. Zero means not yet computed, so a weight that works out to 0
        /// is recalculated on every read.
        /// </summary>
        private int _intTermDefinitionWeight = 0;

        /// <summary>
        /// The table placement fields are set from arguments only by the longer constructor. The
        /// shorter one leaves them at Irrelevant and 0, and none of them has a setter.
        /// </summary>
        private eThreeState _threeStateInTable = eThreeState.Irrelevant;

        private int _intInTableColumnInfo = 0;

        private int _intInTableColumnInfoDescription = 0;

        private int _intTableColumnsWidth = 0;
        
        private string _stringDocumentFullPath = string.Empty;
        
        /// <summary>
        /// Supplies the run-data hashtables used by RemoveDefinition and the delete handlers. It is
        /// null after Dispose, and with the parameterless constructor it stays null until the
        /// DataObjectIQ setter is called.
        /// </summary>
        DataObjectIQ _dataObject;
        
        /// <summary>
        /// The Add methods and the three delete handlers hold this lock around every change to
        /// _instances and _instancesOff.
        /// </summary>
        object _synchObject = new object();
        
        /// <summary>
        /// Maps each definition to its instances. Every inner dictionary stores the same object as
        /// key and value, so it works as a set keyed by GroupWordsIQ equality.
        /// </summary>
        private Dictionary<GroupWordsIQ, Dictionary<GroupWordsIQ, GroupWordsIQ>> _instances = new Dictionary<GroupWordsIQ, Dictionary<GroupWordsIQ, GroupWordsIQ>>();

        /// <summary>
        /// Same shape as _instances, for the off instances registered through
        /// AddDefinitionInstanceOff.
        /// </summary>
        private Dictionary<GroupWordsIQ, Dictionary<GroupWordsIQ, GroupWordsIQ>> _instancesOff = new Dictionary<GroupWordsIQ, Dictionary<GroupWordsIQ, GroupWordsIQ>>();

        /// <summary>
        /// Distinct prefix characters, each mapped to itself. It is built once in a constructor and
        /// is not rebuilt when PatternPrefix is set later.
        /// </summary>
        private Dictionary<char, char> _dictionaryPrefix = new Dictionary<char, char>();

        private Dictionary<char, char> _dictionarySuffix = new Dictionary<char, char>();

        /// <summary>
        /// Write-only. It replaces the source of run data after construction, which the
        /// parameterless constructor needs before any removal runs.
        /// </summary>
        public DataObjectIQ DataObjectIQ
        {
            set
            {
                this._dataObject = value;
            }
        }
        #endregion declarations

        #region builders
        /// <summary>
        /// Short form without table data: InTable stays Irrelevant and the column values stay 0.
        /// All arguments are stored as given, null strings included.
        /// </summary>
        public DescriptionIQ(DataObjectIQ dataObject, string patternPrefix, string patternSuffix, string patternBody, string styleName, bool capitalized, bool uppercase, bool bold, bool underline, bool italic, eDescriptionType descriptionType, eDescriptionSubType descriptionSubType, bool hidden, string fontColor, string highlight, string name)
        {
            this._patternPrefix = patternPrefix;
            this._patternSuffix = patternSuffix;
            this._patternBody = patternBody;
            this._styleName = styleName;
            this._capitalized = capitalized;
            this._bold = bold;
            this._underline = underline;
            this._descriptionType = descriptionType;
            this._descriptionSubType = descriptionSubType;
            this._uppercase = uppercase;
            this._italic = italic;
            this._hidden = hidden;
            this._fontColor = fontColor;
            this._highlight = highlight;
            this._name = name;
            this._intInTableColumnInfo = 0;
            this._intInTableColumnInfoDescription = 0;
            this._threeStateInTable = eThreeState.Irrelevant;
            this._dataObject = dataObject;



            // A null or empty prefix leaves _dictionaryPrefix empty, while the string itself is
            // still stored.
            if (string.IsNullOrEmpty(patternPrefix) == false)
            {
                for (int i = 0; i < patternPrefix.Length; i++)
                {
                    // Example: a prefix of "([(" yields the keys '(' and '['. The ContainsKey
                    // check skips the repeated '(', which Add would reject with an exception.
                    if (this._dictionaryPrefix.ContainsKey(patternPrefix[i]) == false)
                    {
                        this._dictionaryPrefix.Add(patternPrefix[i], patternPrefix[i]);
                    }
                }
            }

            if (string.IsNullOrEmpty(patternSuffix) == false)
            {
                for (int i = 0; i < patternSuffix.Length; i++)
                {
                    if (this._dictionarySuffix.ContainsKey(patternSuffix[i]) == false)
                    {
                        this._dictionarySuffix.Add(patternSuffix[i], patternSuffix[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Full form: the same as the short constructor, but it also sets the table placement,
        /// column width and column info fields that have no setters.
        /// </summary>
        public DescriptionIQ(DataObjectIQ dataObject, string patternPrefix, string patternSuffix, string patternBody, string styleName, bool capitalized, bool uppercase, bool bold, bool underline, bool italic, eDescriptionType descriptionType, eDescriptionSubType descriptionSubType, bool hidden, string fontColor, string highlight, string name, eThreeState threeStateInTable, int tableColumnWidth, int tableColumnInfo, int tableColumnInfoDescription)
        {
            this._patternPrefix = patternPrefix;
            this._patternSuffix = patternSuffix;
            this._patternBody = patternBody;
            this._styleName = styleName;
            this._capitalized = capitalized;
            this._bold = bold;
            this._underline = underline;
            this._descriptionType = descriptionType;
            this._descriptionSubType = descriptionSubType;
            this._uppercase = uppercase;
            this._italic = italic;
            this._hidden = hidden;
            this._fontColor = fontColor;
            this._highlight = highlight;
            this._name = name;
            this._intInTableColumnInfo = tableColumnInfo;
            this._intInTableColumnInfoDescription = tableColumnInfoDescription;
            this._threeStateInTable = threeStateInTable;
            this._intTableColumnsWidth = tableColumnWidth;
            this._dataObject = dataObject;


            // Builds the same character sets as the short constructor. A duplicate character is
            // kept once, and null or empty strings give empty sets.
            if (string.IsNullOrEmpty(patternPrefix) == false)
            {
                for (int i = 0; i < patternPrefix.Length; i++)
                {
                    if (this._dictionaryPrefix.ContainsKey(patternPrefix[i]) == false)
                    {
                        this._dictionaryPrefix.Add(patternPrefix[i], patternPrefix[i]);
                    }
                }
            }

            if (string.IsNullOrEmpty(patternSuffix) == false)
            {
                for (int i = 0; i < patternSuffix.Length; i++)
                {
                    if (this._dictionarySuffix.ContainsKey(patternSuffix[i]) == false)
                    {
                        this._dictionarySuffix.Add(patternSuffix[i], patternSuffix[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Leaves every field at its initializer: empty patterns, StyleName "*", Unknown types,
        /// empty maps and a null _dataObject. RemoveDefinition calls GetRunData on _dataObject
        /// without a check, so set DataObjectIQ before registering groups.
        /// </summary>
        public DescriptionIQ()
        {
        }
        #endregion builders

        #region properties

        public IncompleteItems.Settings.IncompleteItem IncompleteItem { get; set; }

        /// <summary>
        /// Gets or sets PatternPrefix
        /// </summary>
        public string PatternPrefix
        {
            get
            {
                return this._patternPrefix;
            }
            // Setting a new prefix does not rebuild DictionaryPrefix or reset a weight
            // DefinitionWeight has already cached.
            set
            {
                this._patternPrefix = value;
            }
        }

        /// <summary>
        /// Gets or sets PatternSuffix
        /// </summary>
        public string PatternSuffix
        {
            get
            {
                return this._patternSuffix;
            }
            // Setting a new suffix does not rebuild DictionarySuffix or reset a weight
            // DefinitionWeight has already cached.
            set
            {
                this._patternSuffix = value;
            }
        }

        public string PatternBody
        {
            get
            {
                return this._patternBody;
            }
            set
            {
                this._patternBody = value;
            }
        }

        /// <summary>
        /// Gets or sets Capitalized
        /// </summary>
        public bool Capitalized
        {
            get
            {
                return this._capitalized;
            }
            set
            {
                this._capitalized = value;
            }
        }


        /// <summary>
        /// Gets or sets Bold
        /// </summary>
        public bool Bold
        {
            get
            {
                return this._bold;
            }
            set
            {
                this._bold = value;
            }
        }

        public bool Underline
        {
            get
            {
                return this._underline;
            }
            set
            {
                this._underline = value;
            }
        }


        /// <summary>
        /// Gets or sets Italica
        /// </summary>
        public bool Italic
        {
            get
            {
                return this._italic;
            }
            set
            {
                this._italic = value;
            }
        }

        public string StyleName
        {
            get
            {
                return this._styleName;
            }
            set
            {
                this._styleName = value;
            }
        }

        public string FontColor
        {
            get
            {
                return this._fontColor;
            }
            set
            {
                this._fontColor = value;
            }
        }

        public string Highlight
        {
            get
            {
                return this._highlight;
            }
            set
            {
                this._highlight = value;
            }
        }

        public bool Hidden
        {
            get
            {
                return this._hidden;
            }
            set
            {
                this._hidden = value;
            }
        }

        public string Name
        {
            get
            {
                return this._name;
            }
            set
            {
                this._name = value;
            }
        }


        /// <summary>
        /// Gets or sets Uppercase
        /// </summary>
        public bool Uppercase
        {
            get
            {
                return this._uppercase;
            }
            set
            {
                this._uppercase = value;
            }
        }

        /// <summary>
        /// Gets or sets Description type
        /// </summary>
        public eDescriptionType DescriptionType
        {
            get
            {
                return this._descriptionType;
            }
            set
            {
                this._descriptionType = value;
            }
        }

        /// <summary>
        /// Gets or sets Description subtype
        /// </summary>
        public eDescriptionSubType DescriptionSubtype
        {
            get
            {
                return this._descriptionSubType;
            }
            set
            {
                this._descriptionSubType = value;
            }
        }

        /// <summary>
        /// Gets or sets if Term Description has been linked
        /// </summary>
        public bool Linked
        {
            get
            {
                return this._boolLinked;
            }
            set
            {
                this._boolLinked = value;
            }
        }

        /// <summary>
        /// Gets or sets LinkedID
        /// </summary>
        public int LinkedID { get; set; }

        /// <summary>
        /// Gets calculated TermDefinition weight based on selected attributes
        /// </summary>
        public int DefinitionWeight
        {
            // The weight is computed lazily on first read and then cached in
            // _intTermDefinitionWeight. Example: prefix "(", suffix ")" and only Bold set give 1 +
            // 1 + 1 = 3, then +1000 for the opening bracket and +1000 for the closing one, for
            // 2003.
            get
            {
                // Section descriptions skip the calculation and return the field as it stands,
                // which is 0 unless a weight was cached before the type changed.
                if (this.DescriptionType != eDescriptionType.Section && this._intTermDefinitionWeight == 0)
                {
                    this._intTermDefinitionWeight = 1;
                    // PatternPrefix and PatternSuffix must not be null here, because Length on
                    // null throws.
                    this._intTermDefinitionWeight = this.PatternPrefix.Length + this.PatternSuffix.Length + (this.Bold == true ? 1 : 0) + (this.Underline == true ? 1 : 0)+ (this.Italic == true ? 1 : 0);
                    // Each of the four checks adds 1000 at most once, however many matching
                    // characters appear. A quote or bracket on either side therefore outweighs any
                    // count of characters and styles.
                    if (this.PatternPrefix.Contains(DocumentIQ.QUOTE_DBL_OPEN) == true || this.PatternPrefix.Contains(DocumentIQ.QUOTE_DBL_Q_OPEN) == true)
                    {
                        this._intTermDefinitionWeight = this._intTermDefinitionWeight + 1000;
                    }

                    if (this.PatternPrefix.Contains('{') == true || this.PatternPrefix.Contains('[') == true || this.PatternPrefix.Contains('(') == true)
                    {
                        this._intTermDefinitionWeight = this._intTermDefinitionWeight + 1000;
                    }
                    
                    if (this.PatternSuffix.Contains(DocumentIQ.QUOTE_DBL_CLOSE) == true || this.PatternSuffix.Contains(DocumentIQ.QUOTE_DBL_Q_CLOSE) == true)
                    {
                        this._intTermDefinitionWeight = this._intTermDefinitionWeight + 1000;
                    }

                    if (this.PatternSuffix.Contains('}') == true || this.PatternSuffix.Contains(']') == true || this.PatternSuffix.Contains(')') == true)
                    {
                        this._intTermDefinitionWeight = this._intTermDefinitionWeight + 1000;
                    }
                }
                return this._intTermDefinitionWeight;
            }
        }

        /// <summary>
        /// Plain pass-through to the stored string. No lookup or validation happens here.
        /// </summary>
        public string DocumentId { get { return this._stringDocumentFullPath; } set { this._stringDocumentFullPath = value; } }

        /// <summary>
        /// Gets InTable eThreeState value
        /// </summary>
        public eThreeState InTable
        {
            get
            {
                return this._threeStateInTable;
            }
        }

        /// <summary>
        /// Gets TableColumnsWidth 
        /// </summary>
        public int TableColumnsWidth
        {
            get
            {
                return this._intTableColumnsWidth;
            }
        }

        /// <summary>
        /// Gets InTableColumnInfo 
        /// </summary>
        public int InTableColumnInfo
        {
            get
            {
                return this._intInTableColumnInfo;
            }
        }



        /// <summary>
        /// Gets InTableColumnInfoDescription 
        /// </summary>
        public int InTableColumnInfoDescription
        {
            get
            {
                return this._intInTableColumnInfoDescription;
            }
        }

        /// <summary>
        /// Gets or sets TermDefinitions
        /// </summary>
        public Dictionary<GroupWordsIQ, Dictionary<GroupWordsIQ, GroupWordsIQ>> Instances
        {
            // The setter replaces the whole map. Groups in the old map keep their handlers and are
            // not disposed.
            get
            {
                return this._instances;
            }
            set
            {
                this._instances = value;
            }
        }

        public Dictionary<GroupWordsIQ, Dictionary<GroupWordsIQ, GroupWordsIQ>> InstancesOff
        {
            get
            {
                return this._instancesOff;
            }
            // The setter replaces the whole off map. Groups in the old map keep their handlers and
            // are not disposed.
            set
            {
                this._instancesOff = value;
            }
        }

        #endregion properties

        #region methods

        /// <summary>
        /// Example output: "Unknown ( ) cFalse uTrue bTrue iFalse uFalse". The letter u appears
        /// twice: the first is Uppercase and the last is Underline.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} {1} {2} c{3} u{4} b{5} i{6} u{7}", this.DescriptionType,  this.PatternPrefix, this.PatternSuffix, this.Capitalized, this.Uppercase, this.Bold, this.Italic, this.Underline);
        }

        /// <summary>
        /// Copies the style flags into a new row and splits the prefix and suffix into a bracket
        /// pair and a quote pair. Pairs come only from a non-empty suffix with a prefix of length 1
        /// or 2; in every other case both stay empty strings.
        /// </summary>
        public TermDefinitionStorage.TermDefinitionRow ToTermDefinitionRow()
        {
            string stringTermDefinitionEnclosingBrackets = string.Empty;
            string stringTermDefinitionEnclosingQuotes = string.Empty;
            if (string.IsNullOrEmpty(this.PatternPrefix) == false && string.IsNullOrEmpty(this.PatternSuffix) == false)
            {
                // With a one-character prefix, '{', '(' or '[' makes a bracket pair and any other
                // character makes a quote pair. Example: prefix "(" and suffix ")" give
                // EnclosingBrackets "()" and no quotes.
                if (this.PatternPrefix.Length == 1)
                {
                    if (this.PatternPrefix.Contains("{")  || this.PatternPrefix.Contains("(") || this.PatternPrefix.Contains("[") )
                    {
                        stringTermDefinitionEnclosingBrackets = this.PatternPrefix[0].ToString() + this.PatternSuffix[0];
                    }
                    else
                    {
                        stringTermDefinitionEnclosingQuotes = this.PatternPrefix[0].ToString() + this.PatternSuffix[0];
                    }
                }
                else if (this.PatternPrefix.Length == 2)
                {
                    // A one-character suffix closes only the quote, so no bracket pair is made.
                    stringTermDefinitionEnclosingBrackets = this.PatternSuffix.Length > 1 ? this.PatternPrefix[0].ToString() + this.PatternSuffix[1] : string.Empty;
                    // The inner pair is the second prefix character with the first suffix
                    // character. Example: a prefix of '(' then '"' and a suffix of '"' then ')'
                    // give the quotes '"' '"' and the brackets "()".
                    stringTermDefinitionEnclosingQuotes = this.PatternPrefix[1].ToString() + this.PatternSuffix[0] ;
                }
            }

            // The row comes from a new TermDefinitionStorage on every call, and this method does
            // not add it to any table.
            TermDefinitionStorage.TermDefinitionRow tdef = new TermDefinitionStorage().TermDefinition.NewTermDefinitionRow();

            tdef.Bold = this.Bold;
            tdef.Italic = this.Italic;
            tdef.Underlined = this.Underline;
            tdef.FullCapitalization = this.Uppercase;
            tdef.EnclosingBrackets = stringTermDefinitionEnclosingBrackets;
            tdef.EnclosingQuotes = stringTermDefinitionEnclosingQuotes;

            return tdef;
        }

        /// <summary>
        /// Thread-safe way to register a definition alone. It returns the stored definition, which
        /// is the earlier object when the flag reports a duplicate.
        /// </summary>
        public GroupWordsIQ AddDefinitionLock(GroupWordsIQ groupWordsDefinition, ref Boolean boolDefinitionDuplicated)
        {
            
            bool _boolLock = false;
            GroupWordsIQ groupWordsRet;
            try
            {
                // With the lockTaken overload, _boolLock becomes true only once the lock is held,
                // so finally releases only a lock that was taken.
                Monitor.Enter(this._synchObject, ref _boolLock);
                groupWordsRet = AddDefinition(groupWordsDefinition, out boolDefinitionDuplicated);
            }
            finally
            {
                if (_boolLock) Monitor.Exit(this._synchObject);
            }
            return groupWordsRet;
        }

        /// <summary>
        /// The caller must hold _synchObject. A new definition gets this description as
        /// ParentDescription, a delete handler, an empty instance bucket and an empty off bucket; a
        /// known one is returned with the flag set.
        /// </summary>
        private GroupWordsIQ AddDefinition(GroupWordsIQ groupWordsDefinition, out Boolean boolDefinitionDuplicated)
        {
            GroupWordsIQ retGroupWordsIQ = null;
            if (this._instances.ContainsKey(groupWordsDefinition) == false)
            {
                try
                {
                    Dictionary<GroupWordsIQ, GroupWordsIQ> groupWordInstances = new Dictionary<GroupWordsIQ, GroupWordsIQ>();
                    // Add throws when the key already exists, and the catch below checks for that
                    // case before trying again.
                    this._instances.Add(groupWordsDefinition, groupWordInstances);
                    groupWordsDefinition.ParentDescription = this;
                    groupWordsDefinition.StateChangedDelete += new IQ_ActionRequest(groupWordsDefinition_StateChangedDelete);
                }
                catch
                {
                    // After a 2 ms pause the key is checked again. If it is present now, the
                    // stored definition is returned as a duplicate; if not, the add is tried once
                    // more.
                    Thread.Sleep(2);
                    if (this._instances.ContainsKey(groupWordsDefinition) == true)
                    {
                        boolDefinitionDuplicated = true;
                        // First matches with == against a snapshot of the keys taken by the
                        // Definitions property.
                        retGroupWordsIQ = this.Definitions.First(x => x == groupWordsDefinition);
                        return retGroupWordsIQ;
                    }
                    else
                    {
                        try
                        {
                            Dictionary<GroupWordsIQ, GroupWordsIQ> groupWordInstances = new Dictionary<GroupWordsIQ, GroupWordsIQ>();
                            this._instances.Add(groupWordsDefinition, groupWordInstances);
                            groupWordsDefinition.ParentDescription = this;
                            groupWordsDefinition.StateChangedDelete += new IQ_ActionRequest(groupWordsDefinition_StateChangedDelete);
                        }
                        catch
                        {
                            // A second failure reports a duplicate. It returns the stored match,
                            // or the argument itself when no key compares equal with ==.
                            boolDefinitionDuplicated = true;
                            retGroupWordsIQ = this.Definitions.FirstOrDefault(x => x == groupWordsDefinition);
                            if (null == retGroupWordsIQ)
                            {
                                retGroupWordsIQ = groupWordsDefinition;
                            }
                            return retGroupWordsIQ;
                        }
                    }
                }
       
               
                // Reached after either the first add or the retry succeeds, so every new
                // definition also gets an off bucket.
                try
                {
                    // Create an empty dictionary for instances off
                    if (!this._instancesOff.ContainsKey(groupWordsDefinition))
                    {
                        this._instancesOff.Add(groupWordsDefinition, new Dictionary<GroupWordsIQ, GroupWordsIQ>());
                    }
                    boolDefinitionDuplicated = false;
                    retGroupWordsIQ = groupWordsDefinition;
                    
                }
                catch
                {
                    // A failure here reports a duplicate but returns null, because retGroupWordsIQ
                    // is set only after the off bucket exists.
                    boolDefinitionDuplicated = true;
                }
              
            }
            else
            {
                // A definition that is already registered is returned as it is. Neither bucket is
                // touched and no handler is added again.
                boolDefinitionDuplicated = true;
                retGroupWordsIQ = this.Definitions.First(x=> x == groupWordsDefinition);

            }
            return retGroupWordsIQ;
        }

        /// <summary>
        /// Registers groupWordsDefinitionInstance under the definition and registers the definition
        /// first when needed. Passing the same object twice returns at once and leaves both ref
        /// flags as they were.
        /// </summary>
        public void AddDefinitionInstance(GroupWordsIQ groupWordsDefinition, ref Boolean boolDefinitionDuplicated, GroupWordsIQ groupWordsDefinitionInstance, ref Boolean boolDefinitionInstanceDuplicated)
        {
            if (groupWordsDefinition == groupWordsDefinitionInstance)
            {
                return;
            }

            bool _boolLock = false;
            try
            {
                Monitor.Enter(this._synchObject, ref _boolLock);

                // Makes sure the instance bucket exists. It also writes the caller's definition
                // flag through the out parameter.
                this.AddDefinition(groupWordsDefinition, out boolDefinitionDuplicated);


                // The flag starts as a duplicate and is cleared only after a real insert, so
                // adding an existing instance again reports true and changes nothing.
                boolDefinitionInstanceDuplicated = true;
                if (!this.Instances[groupWordsDefinition].ContainsKey(groupWordsDefinitionInstance))
                {
                    // The instance is flagged and subscribed before it is stored. Its delete
                    // handler later finds it by searching every bucket.
                    groupWordsDefinitionInstance.Instance = true;
                    groupWordsDefinitionInstance.StateChangedDelete += new IQ_ActionRequest(groupWordsDefinitionInstance_StateChangedDelete);
                    this.Instances[groupWordsDefinition].Add(groupWordsDefinitionInstance, groupWordsDefinitionInstance);
                    boolDefinitionInstanceDuplicated = false;
                }
            }
            finally
            {
                if (_boolLock) Monitor.Exit(this._synchObject);
            }
        }

        /// <summary>
        /// Same pattern as AddDefinitionInstance for the off bucket, but without the same-object
        /// check and without setting Instance on the group.
        /// </summary>
        public void AddDefinitionInstanceOff(GroupWordsIQ groupWordsDefinition, ref Boolean boolDefinitionDuplicated, GroupWordsIQ groupWordsDefinitionInstanceOff, ref Boolean boolDefinitionInstanceOffDuplicated)
        {
            bool _boolLock = false;
            try
            {
                Monitor.Enter(this._synchObject, ref _boolLock);


                this.AddDefinition(groupWordsDefinition, out boolDefinitionDuplicated);

                boolDefinitionInstanceOffDuplicated = true;

                // The indexer needs the off bucket, which AddDefinition creates when it first
                // registers the definition.
                if (!this._instancesOff[groupWordsDefinition].ContainsKey(groupWordsDefinitionInstanceOff))
                {
                    groupWordsDefinitionInstanceOff.StateChangedDelete += new IQ_ActionRequest(groupWordsDefinitionInstanceOff_StateChangedDelete);
                    this._instancesOff[groupWordsDefinition].Add(groupWordsDefinitionInstanceOff, groupWordsDefinitionInstanceOff);
                    boolDefinitionInstanceOffDuplicated = false;
                }
            }
            finally
            {
                if (_boolLock) Monitor.Exit(this._synchObject);
            }
        }

        /// <summary>
        /// Disposes every registered definition and instance after removing their handlers, then
        /// empties both maps. The description itself stays usable afterwards.
        /// </summary>
        public void ResetInstances()
        {
            this.ClearDictionary(this._instances);
            this.ClearDictionary(this._instancesOff);
        }

        /// <summary>
        /// Performs the same steps as ResetInstances.
        /// </summary>
        public void Reset()
        {
            this.ClearDictionary(this._instances);
            this.ClearDictionary(this._instancesOff);
        }

        /// <param name="sender">GroupWordsIQ</param>
        /// <param name="e">IQEventOperation</param>
        void groupWordsDefinition_StateChangedDelete(object sender, IQEventOperation e)
        {
            // GetRunData runs before the operation is checked, so _dataObject must be set whenever
            // this handler fires.
            Hashtable hashtableInstances = (Hashtable)this._dataObject.GetRunData("rd_hashtableInstances");
            Hashtable hashtableInstancesOff = (Hashtable)this._dataObject.GetRunData("rd_hashtableInstancesOff");
            Hashtable hashtableDefinitions = (Hashtable)this._dataObject.GetRunData("rd_hashtableDefinitions");
                  
            GroupWordsIQ groupWordsIQ;
            bool _boolLock = false;
            try
            {
                Monitor.Enter(this._synchObject, ref _boolLock);

                // Only Delete is handled; other operations change nothing. Monitor locks are
                // reentrant, so RemoveDefinition can run under this lock on the same thread.
                if (e.Operation == eOperation.Delete)
                {
                    groupWordsIQ = sender as GroupWordsIQ;
                    this.RemoveDefinition(groupWordsIQ);
                }
            }
            finally
            {
                if (_boolLock) Monitor.Exit(this._synchObject);
            }
        }

        /// <summary>
        /// Unregisters one definition. It drops the definition from the text index, releases its
        /// instances and off instances, clears the buckets, unsubscribes, asks for its own
        /// paragraphs to be reprocessed, removes word hashes and finally removes its keys. It takes
        /// no lock itself, and the delete handler calls it under _synchObject.
        /// </summary>
        public void RemoveDefinition(GroupWordsIQ groupWordIQDefinition)
        {
            if (groupWordIQDefinition == null)
            {
                return;
            }

            // These run-data tables are keyed by word hash codes. They are used below without null
            // checks, so they must exist whenever the definition has instances or words.
            Hashtable hashtableInstances = (Hashtable)this._dataObject.GetRunData("rd_hashtableInstances");
            Hashtable hashtableInstancesOff = (Hashtable)this._dataObject.GetRunData("rd_hashtableInstancesOff");
            Hashtable hashtableDefinitions = (Hashtable)this._dataObject.GetRunData("rd_hashtableDefinitions");

            string stringTermDefinitionText = groupWordIQDefinition.Text;
            // Maps a text to the set of definitions that have it. The entry is dropped once its
            // last definition leaves, so no empty set is left behind.
            Dictionary<string, Hashtable> _refDic = (Dictionary<string, Hashtable>)_dataObject.GetRunData("rd_dictionaryTermDefinitionTexts");
            if (_refDic != null)
            {
                if (_refDic.ContainsKey(stringTermDefinitionText))
                {
                    if (_refDic[stringTermDefinitionText].Contains(groupWordIQDefinition)) _refDic[stringTermDefinitionText].Remove(groupWordIQDefinition);
                    if (_refDic[stringTermDefinitionText].Count == 0) _refDic.Remove(stringTermDefinitionText);
                }
            }

            // Remove instances
            if (this.Instances.ContainsKey(groupWordIQDefinition) == true)
            {
                // A copied list of the bucket, walked from last to first.
                List<GroupWordsIQ> listInstances = this.Instances[groupWordIQDefinition].Values.ToList();
                for (int i = listInstances.Count - 1; i >= 0; i--)
                {
                    GroupWordsIQ groupWordIQInstance = listInstances[i];
                    // Reprocessing is requested only when the first word belongs to a sentence and
                    // paragraph. An instance that is the definition itself is skipped.
                    if (groupWordIQInstance != groupWordIQDefinition && groupWordIQInstance.Words.Count > 0 && groupWordIQInstance.Words[0].Sentence != null && groupWordIQInstance.Words[0].Sentence.Paragraph != null)
                    {
                        ParagraphIQ _refParagraph = groupWordIQInstance.Words[0].Sentence.Paragraph;
                        
                        // Asks the owning document to rerun the paragraph business logic for the
                        // single paragraph id of this instance.
                        using (IQEventArgs args = new IQEventArgs("", eDocumentObject.Word, eDocumentOperation.ForceParagraphsReprocessingBusinessLogic, null, new List<string>() { groupWordIQInstance.FirstWord.Sentence.Paragraph.Position.Id }, null))
                        {
                            groupWordIQInstance.FirstWord.Sentence.Paragraph.Document.InformationRequest(args);
                        }
                    }

                    if (groupWordIQInstance.Words != null)
                    {
                        for (int j = 0; j < groupWordIQInstance.Words.Count; j++)
                        {
                            // The hashtables track words by GetHashCode, so removal looks them up
                            // by the same value.
                            int hashID = groupWordIQInstance.Words[j].GetHashCode();
                            if (hashtableInstances.ContainsKey(hashID) == true)
                            {
                                hashtableInstances.Remove(hashID);
                            }
                        }
                    }
                    
                    // A new delegate with the same target and method compares equal to the stored
                    // one, so this removes the earlier subscription.
                    groupWordIQInstance.StateChangedDelete -= new IQ_ActionRequest(groupWordsDefinitionInstance_StateChangedDelete);
                }
            }
            // Remove InstancesOff

            if (this.InstancesOff.ContainsKey(groupWordIQDefinition) == true)
            {
                // Off instances get the same walk as instances, but their word hashes are removed
                // from both the instances table and the off-instances table.
                List<GroupWordsIQ> listInstancesOff= this.InstancesOff[groupWordIQDefinition].Values.ToList();
                for (int i = listInstancesOff.Count - 1; i >= 0; i--)
                {
                    GroupWordsIQ groupWordIQInstance = listInstancesOff[i];
                    if (groupWordIQInstance != groupWordIQDefinition && groupWordIQInstance.Words.Count > 0 && groupWordIQInstance.Words[0].Sentence != null && groupWordIQInstance.Words[0].Sentence.Paragraph != null)
                    {
                        
                        using (IQEventArgs args = new IQEventArgs("", eDocumentObject.Word, eDocumentOperation.ForceParagraphsReprocessingBusinessLogic, null, new List<string>() { groupWordIQInstance.FirstWord.Sentence.Paragraph.Position.Id }, null))
                        {
                            groupWordIQInstance.FirstWord.Sentence.Paragraph.Document.InformationRequest(args);
                        }
                    }
                    
                    if (groupWordIQInstance.Words != null)
                    {
                        for (int j = 0; j < groupWordIQInstance.Words.Count; j++)
                        {
                            int hashID = groupWordIQInstance.Words[j].GetHashCode();
                            if (hashtableInstances.ContainsKey(hashID) == true)
                            {
                                hashtableInstances.Remove(hashID);
                            }
                            if (hashtableInstancesOff.ContainsKey(hashID) == true)
                            {
                                hashtableInstancesOff.Remove(hashID);
                            }
                        }
                    }

                    groupWordIQInstance.StateChangedDelete -= new IQ_ActionRequest(groupWordsDefinitionInstanceOff_StateChangedDelete);
                }
            }

            // The buckets are emptied here, but their keys stay in both maps until the end of the
            // method.
            if (this.Instances.ContainsKey(groupWordIQDefinition) == true)
            {
                this.Instances[groupWordIQDefinition].Clear();
            }

            if (this.InstancesOff.ContainsKey(groupWordIQDefinition) == true)
            {
                this.InstancesOff[groupWordIQDefinition].Clear();
            }

            
            // The definition stops receiving delete notifications before its own paragraphs are
            // reprocessed.
            groupWordIQDefinition.StateChangedDelete -= new IQ_ActionRequest(groupWordsDefinition_StateChangedDelete);
            if (groupWordIQDefinition.Words != null && groupWordIQDefinition.Words.Count > 0 )
            {

                List<string> _listDoc = new List<string>();

                // The walk collects distinct position Ids from FirstWord up to and including
                // LastWord. It stops early at the first word without a position.
                for (WordIQ _wrd = groupWordIQDefinition.FirstWord; _wrd != null; _wrd = _wrd == groupWordIQDefinition.LastWord ? null : _wrd.NextWord)
                {
                    PositionWord _refPositionWord = _wrd.Position;
                    if (_refPositionWord == null)
                    {
                        break;
                    }
                    // The list keeps the first-seen order without repeats. Example: words at
                    // positions A, A, B give [A, B].
                    if (_listDoc.Contains(_refPositionWord.Id) == false)
                    {
                        _listDoc.Add(_refPositionWord.Id);
                    }
                }
                


                // One request covers every collected id. It reaches the document through
                // FirstWord, so the first word must have a sentence and paragraph, and it is sent
                // even when the list came out empty.
                using (IQEventArgs args = new IQEventArgs("", eDocumentObject.Word, eDocumentOperation.ForceParagraphsReprocessingBusinessLogic, null, _listDoc, null))
                {
                    groupWordIQDefinition.FirstWord.Sentence.Paragraph.Document.InformationRequest(args);
                }
                
                // The definition's own words are removed from all three tables, including the
                // definitions table that the instance steps do not touch.
                for (int i = 0; i < groupWordIQDefinition.Words.Count; i++)
                {
                    int hashID = groupWordIQDefinition.Words[i].GetHashCode();
                    if (hashtableInstances.ContainsKey(hashID) == true)
                    {
                        hashtableInstances.Remove(hashID);
                    }
                    if (hashtableInstancesOff.ContainsKey(hashID) == true)
                    {
                        hashtableInstancesOff.Remove(hashID);
                    }
                    if (hashtableDefinitions.ContainsKey(hashID) == true)
                    {
                        hashtableDefinitions.Remove(hashID);
                    }
                }
            }

            // Removing the keys last lets the earlier steps still look up both buckets.
            if (this.Instances.ContainsKey(groupWordIQDefinition))
            {
                this.Instances.Remove(groupWordIQDefinition);
            }

            if (this.InstancesOff.ContainsKey(groupWordIQDefinition))
            {
                this.InstancesOff.Remove(groupWordIQDefinition);
            }
        }

        /// <param name="sender">GroupWordsIQ</param>
        /// <param name="e">IQEventOperation</param>
        void groupWordsDefinitionInstance_StateChangedDelete(object sender, IQEventOperation e)
        {
            bool _boolLock = false;

            try
            {
                Monitor.Enter(this._synchObject, ref _boolLock);

                // Delete: for every bucket that holds the sender, unsubscribe it, mark its
                // paragraph as changed, remove its word hashes and drop it from the bucket. The
                // sender is not disposed on this path.
                if (e.Operation == eOperation.Delete)
                {
                    GroupWordsIQ groupWordsInstance = sender as GroupWordsIQ;
                    Hashtable hashtableInstances = null;
                    if (this._dataObject != null)
                    {
                        hashtableInstances = (Hashtable)this._dataObject.GetRunData("rd_hashtableInstances");
                    }

                    // Only the inner buckets change while _instances is enumerated, so the foreach
                    // stays valid. A group listed under several definitions is removed from each
                    // of them.
                    foreach (KeyValuePair<GroupWordsIQ, Dictionary<GroupWordsIQ, GroupWordsIQ>> kvp in this._instances)
                    {
                        if (kvp.Value.ContainsKey(groupWordsInstance))
                        {
                            GroupWordsIQ groupWordsIQ = kvp.Key;
                            kvp.Value[groupWordsInstance].StateChangedDelete -= new IQ_ActionRequest(groupWordsDefinitionInstance_StateChangedDelete);
                            Hashtable hashtableParagraphs = null;
                            if (this._dataObject != null)
                            {
                                // A shared set of changed paragraphs with its own SyncRoot lock.
                                // The lock order here is _synchObject first, then SyncRoot.
                                hashtableParagraphs = (Hashtable)this._dataObject.GetRunData("rd_hashtable_paragraphs_changed");
                            }
                            if (hashtableParagraphs != null && groupWordsInstance != groupWordsIQ && groupWordsInstance.Words != null && groupWordsInstance.Words.Count > 0 && groupWordsInstance.Words[0].Sentence != null && groupWordsInstance.Words[0].Sentence.Paragraph != null)
                            {
                                bool hashtableParagraphsLock = false;
                                try
                                {
                                    Monitor.Enter(hashtableParagraphs.SyncRoot, ref hashtableParagraphsLock);
                                    // Key and value are the same paragraph, so the table works as
                                    // a set and each paragraph is added once.
                                    if (!hashtableParagraphs.ContainsKey(groupWordsInstance.Words[0].Sentence.Paragraph))
                                    {
                                        hashtableParagraphs.Add(groupWordsInstance.Words[0].Sentence.Paragraph, groupWordsInstance.Words[0].Sentence.Paragraph);
                                    }
                                }
                                finally
                                {
                                    if (hashtableParagraphsLock)
                                    {
                                        Monitor.Exit(hashtableParagraphs.SyncRoot);
                                    }
                                }
                            }
                            if (groupWordsInstance.Words != null)
                            {
                                for (int i = 0; i < groupWordsInstance.Words.Count; i++)
                                {
                                    int hashID = groupWordsInstance.Words[i].GetHashCode();
                                    // When _dataObject is null, hashtableInstances stays null and
                                    // the word hashes are not removed.
                                    if (hashtableInstances != null && hashtableInstances.ContainsKey(hashID))
                                    {
                                        hashtableInstances.Remove(hashID);
                                    }
                                }
                            }

                            kvp.Value.Remove(groupWordsInstance);
                        }
                    }
                }

                // DeleteInstance runs the same steps as Delete on the stored object, then also
                // disposes it.
                if (e.Operation == eOperation.DeleteInstance)
                {
                    GroupWordsIQ groupWordsInstance = sender as GroupWordsIQ;
                    Hashtable hashtableInstances = null;
                    if (this._dataObject != null)
                    {
                        hashtableInstances= (Hashtable)this._dataObject.GetRunData("rd_hashtableInstances");
                    }

                    foreach (KeyValuePair<GroupWordsIQ, Dictionary<GroupWordsIQ, GroupWordsIQ>> kvp in this._instances)
                    {
                        if (kvp.Value.ContainsKey(groupWordsInstance))
                        {
                            GroupWordsIQ groupWordsIQ = kvp.Key;
                            GroupWordsIQ groupWordsIQInstance = kvp.Value[groupWordsInstance];
                            groupWordsIQInstance.StateChangedDelete -= new IQ_ActionRequest(groupWordsDefinitionInstance_StateChangedDelete);
                            Hashtable hashtableParagraphs = null;
                            if (this._dataObject != null)
                            {
                                hashtableParagraphs = (Hashtable)this._dataObject.GetRunData("rd_hashtable_paragraphs_changed");
                            }
                            // Unlike the Delete branch, Words is read here without a null check,
                            // so the stored instance must have a word list.
                            if (hashtableParagraphs != null && groupWordsIQInstance != groupWordsIQ && groupWordsIQInstance.Words.Count > 0 && groupWordsIQInstance.Words[0].Sentence != null && groupWordsIQInstance.Words[0].Sentence.Paragraph != null)
                            {
                                bool hashtableParagraphsLock = false;
                                try
                                {
                                    Monitor.Enter(hashtableParagraphs.SyncRoot, ref hashtableParagraphsLock);
                                    if (!hashtableParagraphs.ContainsKey(groupWordsIQInstance.Words[0].Sentence.Paragraph))
                                    {
                                        hashtableParagraphs.Add(groupWordsIQInstance.Words[0].Sentence.Paragraph, groupWordsIQInstance.Words[0].Sentence.Paragraph);
                                    }
                                }
                                finally
                                {
                                    if (hashtableParagraphsLock)
                                    {
                                        Monitor.Exit(hashtableParagraphs.SyncRoot);
                                    }
                                }
                            }
                            if (groupWordsIQInstance.Words != null)
                            {
                                for (int i = 0; i < groupWordsIQInstance.Words.Count; i++)
                                {
                                    int hashID = groupWordsIQInstance.Words[i].GetHashCode();
                                    if (hashtableInstances != null && hashtableInstances.ContainsKey(hashID))
                                    {
                                        hashtableInstances.Remove(hashID);
                                    }
                                }
                            }

                            kvp.Value.Remove(groupWordsInstance);
                            // The object is disposed after it has been unsubscribed and removed,
                            // so ClearDictionary can no longer reach it.
                            groupWordsIQInstance.Dispose();
                        }
                    }
                }
            }
            finally
            {
                if (_boolLock)
                {
                    Monitor.Exit(this._synchObject);
                }
            }
        }

        /// <param name="sender">GroupWordsIQ</param>
        /// <param name="e">IQEventOperation</param>
        void groupWordsDefinitionInstanceOff_StateChangedDelete(object sender, IQEventOperation e)
        {
            bool _boolLock = false;

            try
            {
                Monitor.Enter(this._synchObject, ref _boolLock);
                // Delete and DeleteInstance are handled the same way: unsubscribe, remove hashes
                // from the off-instances table only, then drop the group. Nothing is disposed and
                // no paragraph is marked.
                if (e.Operation == eOperation.Delete || e.Operation == eOperation.DeleteInstance)
                {
                    // Unlike the instance handler, this handler uses _dataObject without a null
                    // check, so it must be set.
                    Hashtable hashtableInstancesOff = (Hashtable)this._dataObject.GetRunData("rd_hashtableInstancesOff");
                    GroupWordsIQ groupWordsInstance = sender as GroupWordsIQ;
                    foreach (KeyValuePair<GroupWordsIQ, Dictionary<GroupWordsIQ, GroupWordsIQ>> kvp in this._instancesOff)
                    {
                        if (kvp.Value.ContainsKey(groupWordsInstance))
                        {
                            kvp.Value[groupWordsInstance].StateChangedDelete -= new IQ_ActionRequest(groupWordsDefinitionInstanceOff_StateChangedDelete);
                            if (groupWordsInstance.Words != null)
                            {
                                for (int i = 0; i < groupWordsInstance.Words.Count; i++)
                                {
                                    int hashID = groupWordsInstance.Words[i].GetHashCode();
                                    if (hashtableInstancesOff.ContainsKey(hashID))
                                    {
                                        hashtableInstancesOff.Remove(hashID);
                                    }
                                }
                            }
                            kvp.Value.Remove(groupWordsInstance);
                        }
                    }
                }
            }
            finally
            {
                if (_boolLock)
                {
                    Monitor.Exit(this._synchObject);
                }
            }
        }

        #endregion methods

        #region internal_classes
        /// <summary>
        /// Pairs one definition with the description that owns it. The DefinitionsDescriptions
        /// property builds these pairs.
        /// </summary>
        public class DefinitionDescription
        {
            /// <summary>
            /// Gets or sets Definition
            /// </summary>
            public GroupWordsIQ Definition { get; set; }

            /// <summary>
            /// Gets or sets Description
            /// </summary>
            public DescriptionIQ Description { get; set; }

            public DefinitionDescription()
            { }
        }

        #endregion internal_classes

        /// <summary>
        /// Returns a new list of the definition keys on every read. Changing that list does not
        /// change the map.
        /// </summary>
        public List<GroupWordsIQ> Definitions
        {
            get
            {
                return this._instances.Keys.ToList();
            }
        }

        public List<DefinitionDescription> DefinitionsDescriptions
        {
            get
            {
                // One pair per registered definition, each pointing back to this description.
                return (this._instances.Keys.Select(s => new DefinitionDescription() { Definition = s, Description = this })).ToList<DefinitionDescription>();
            }
        }

        /// <summary>
        /// Returns the set built in a constructor itself, not a copy, and returns null after
        /// Dispose.
        /// </summary>
        public Dictionary<char, char> DictionaryPrefix
        {
            get
            {
                return this._dictionaryPrefix;
            }
        }


        /// <summary>
        /// Returns the set built in a constructor itself, not a copy, and returns null after
        /// Dispose.
        /// </summary>
        public Dictionary<char, char> DictionarySuffix
        {
            get
            {
                return this._dictionarySuffix;
            }
        }

        #region IDisposable
        /// <remarks>
        /// Disposes and defines the null all internal properties
        /// </remarks>
        public void Dispose()
        {
            // Clears the patterns, empties and nulls the character sets, disposes every registered
            // group through ClearDictionary and drops _dataObject.
            this._patternPrefix = string.Empty;
            this._patternSuffix = string.Empty;
            this._patternBody = string.Empty;
            if (this._dictionaryPrefix != null)
            {
                this._dictionaryPrefix.Clear();
                this._dictionaryPrefix = null;
            }
            if (this._dictionarySuffix != null)
            {
                this._dictionarySuffix.Clear();
                this._dictionarySuffix = null;
            }
            this.ClearDictionary(this._instances);
            this.ClearDictionary(this._instancesOff);
            this._dataObject = null;
        }

        #endregion IDisposable

        #region privates_functions

        /// <summary>
        /// For each definition it empties the bucket, which disposes the bucket's members, then
        /// removes the definition's handler and disposes it. The map is cleared only after the
        /// loop, so the enumeration is never modified.
        /// </summary>
        private void ClearDictionary(Dictionary<GroupWordsIQ, Dictionary<GroupWordsIQ, GroupWordsIQ>> dictionary)
        {
            if (dictionary == null) { return; }

            foreach (KeyValuePair<GroupWordsIQ, Dictionary<GroupWordsIQ, GroupWordsIQ>> kvp in dictionary)
            {
                this.ClearDictionary(kvp.Value);
                kvp.Key.StateChangedDelete -= new IQ_ActionRequest(groupWordsDefinition_StateChangedDelete);
                kvp.Key.Dispose();
            }
            dictionary.Clear();
        }

        /// <summary>
        /// Disposes every list member of every entry, then clears the lists and the map. Keys are
        /// not disposed.
        /// </summary>
        private void ClearDictionary(Dictionary<GroupWordsIQ, List<GroupWordsIQ>> dictionary)
        {
            if (dictionary == null) { return; }

            foreach (KeyValuePair<GroupWordsIQ, List<GroupWordsIQ>> kvp in dictionary)
            {
                this.ClearList(kvp.Value);
            }
            dictionary.Clear();
        }

        /// <summary>
        /// Both instance handlers are removed because a bucket can come from either map. Value and
        /// key are then disposed, and in buckets filled by this class they are the same object.
        /// </summary>
        private void ClearDictionary(Dictionary<GroupWordsIQ, GroupWordsIQ> dictionary)
        {
            if (dictionary == null) { return; }

            foreach (KeyValuePair<GroupWordsIQ, GroupWordsIQ> kvp in dictionary)
            {   
                kvp.Value.StateChangedDelete -= new IQ_ActionRequest(groupWordsDefinitionInstance_StateChangedDelete);
                kvp.Value.StateChangedDelete -= new IQ_ActionRequest(groupWordsDefinitionInstanceOff_StateChangedDelete);
                kvp.Value.Dispose();
                kvp.Key.Dispose();
            }

            dictionary.Clear();
        }

        /// <summary>
        /// Disposes each element in order, then empties the list. A null list is ignored.
        /// </summary>
        private void ClearList(List<GroupWordsIQ> list)
        {
            if (list == null) { return; }

            for (int i = 0; i < list.Count; i++ )
            {
                list[i].Dispose();
            }
            list.Clear();
        }


        /// <summary>
        /// Empties the map without disposing the WordIQ values. A null map is ignored.
        /// </summary>
        private void ClearDictionary(Dictionary<int, WordIQ> dictionary)
        {
            if (dictionary == null) { return; }

            dictionary.Clear();
        }

        #endregion privates_functions
    }
}
