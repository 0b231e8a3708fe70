using System;
using System.Reflection;
using System.IO;
using System.Data;
using System.Xml;
using Microsoft.Win32;
using System.Diagnostics;
using System.Text;

using System.Collections;
using System.Collections.Generic;

using Symenex.IQ.Build.Pluralization;
using System.Linq;
using Symenex.IQ.Build.IncompleteItems.Settings;
using Symenex.IQ.Build.IncompleteItems.Settings.Interfaces;
using Symenex.Helpers;

namespace Symenex.IQ.Build
{
    /// <summary>
    /// Implements IDisposable to empty the per-instance description lists and run data; Dispose
    /// leaves the static store untouched, and Reset reuses the same instance by disposing and then
    /// reloading.
    /// </summary>
    public class DataObjectIQ : IDisposable
    {
        /// <summary>
        /// The parameterless constructor sets it to false; Reset does not change it.
        /// </summary>
        public bool RefreshViewDueToIgnoreOrReview { get; set; }
        /// <summary>
        /// Replaces the entry under stringId inside the lock. An old value whose runtime type is
        /// exactly Hashtable is cleared first, so anyone still holding that table sees it empty;
        /// other old values are left as they were. Because resetObject calls GetType on the old
        /// value, storing null and later storing again under the same key throws
        /// NullReferenceException.
        /// </summary>
        public static void SetData( string stringId, object data )
        {
            lock ( _data )
            {
                if ( _data.ContainsKey( stringId ) )
                {
                    resetObject( _data[ stringId ] );
                }
                _data[ stringId ] = data;
            }
        }
        /// <summary>
        /// Waits for the worker thread's load flag, or the timeout, before reading, then returns
        /// the stored object, or null when stringId has no entry; the caller does the cast.
        /// </summary>
        public static object GetData( string stringId )
        {
            object objectReturnable = null;
            // The wait runs outside the lock. The worker's SetData needs this same lock to store
            // the flag, so waiting while holding it would stall the load until the timeout ran
            // out.
            Delay_WaitForDataToLoadIfNecessary();

            lock ( _data )
            {
                if ( _data.ContainsKey( stringId ) )
                {
                    objectReturnable = _data[ stringId ];
                }
            }

            return objectReturnable;
        }
        /// <summary>
        /// Like GetData, but a missing stringId gets a new empty Hashtable stored under it and
        /// returned, so callers can fill it in place. An existing entry of another type is not
        /// replaced; the as cast turns it into null.
        /// </summary>
        public static Hashtable GetDataHashtable( string stringId )
        {
            Delay_WaitForDataToLoadIfNecessary();

            // The check and the insert share one lock, so two callers cannot each insert a
            // separate table for the same id.
            lock ( _data )
            {
                if ( !_data.ContainsKey( stringId ) )
                {
                    _data.Add( stringId, new Hashtable() );
                }
                return _data[ stringId ] as Hashtable;
            }
        }
        /// <summary>
        /// Returns the entry only when its runtime type compares equal to typeof(DictionaryBase); a
        /// subclass instance does not match, and a missing key or any other type gives null.
        /// </summary>
        public static DictionaryBase GetDataDictionary( string stringId )
        {
            Delay_WaitForDataToLoadIfNecessary();

            lock ( _data )
            {
                if ( _data.ContainsKey( stringId ) )
                {
                    if ( _data[ stringId ].GetType().Equals( typeof( DictionaryBase ) ) )
                    {
                        return _data[ stringId ] as DictionaryBase;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Exact type test: the entry must be a Dictionary&lt;string, string&gt; itself, not a
        /// derived type, or null is returned. The dictionary returned is the stored object, so
        /// changes made to it are seen by every later reader.
        /// </summary>
        public static Dictionary<string, string> GetDataDictionary_StringString( string stringId )
        {
            Delay_WaitForDataToLoadIfNecessary();

            lock ( _data )
            {
                if ( _data.ContainsKey( stringId ) )
                {
                    if ( _data[ stringId ].GetType().Equals( typeof( Dictionary<string, string> ) ) )
                    {
                        return _data[ stringId ] as Dictionary<string, string>;
                    }
                }
            }
            return null;

        }
        /// <summary>
        /// Blocks until the static worker thread has set PD_SYMENEX_DATA_LOADED, polling every 50
        /// ms with a time limit. Once the limit passes, callers continue with whatever has been
        /// loaded.
        /// </summary>
        private static void Delay_WaitForDataToLoadIfNecessary()
        {
            // Lets add a maximum time of 30 seconds to wait for the thread to finish up.
            DateTime start = DateTime.Now;

            // Elapsed time is tested with TimeSpan.Seconds, the seconds component, not
            // TotalSeconds; with 50 ms polls that component reaches 30 about thirty seconds after
            // the start, which ends the wait even if the flag never appears.
            while ( ( !IsStaticDataLoaded() && ( (TimeSpan)( DateTime.Now - start ) ).Seconds < 30 ) )
            {
                System.Threading.Thread.Sleep( 50 );
            }
            return;
        }
        /// <summary>
        /// Only the presence of the key counts as the signal; the value stored under it is never
        /// read.
        /// </summary>
        private static bool IsStaticDataLoaded()
        {
            lock ( _data )
            {
                return _data.ContainsKey( DataObjectIQ.PD_SYMENEX_DATA_LOADED );
            }
        }
        /// <summary>
        /// Builds a new reversed copy of a stored string map, turning each value into a key. The
        /// source comes through GetDataDictionary_StringString, so this also waits for the static
        /// load and returns null for a missing entry or one of another exact type.
        /// </summary>
        public static Dictionary<string, string> GetMirroredDataDictionary_StringString( string stringId )
        {
            Dictionary<string, string> dataDictionary = GetDataDictionary_StringString( stringId );
            if ( dataDictionary == null ) return null;

            Dictionary<string, string> newDataDictionary = new Dictionary<string, string>();
            foreach ( KeyValuePair<string, string> view in dataDictionary )
            {
                // Assignment rather than Add, so repeated values overwrite instead of throwing:
                // {a:1, b:1} yields one entry, 1 mapped to whichever of a or b is enumerated last.
                newDataDictionary[ view.Value ] = view.Key;
            }
            return newDataDictionary;
        }
        /// <summary>
        /// Instance counterpart of GetDataDictionary_StringString over _runData. It takes no lock
        /// and does not wait, because LoadRunData fills run data synchronously while the instance
        /// is constructed.
        /// </summary>
        public Dictionary<string, string> GetDataRunDictionary_StringString( string stringId )
        {
            if ( _runData.ContainsKey( stringId ) )
            {
                if ( _runData[ stringId ].GetType().Equals( typeof( Dictionary<string, string> ) ) )
                {
                    return _runData[ stringId ] as Dictionary<string, string>;
                }
            }
            return null;
        }

        /// <summary>
        /// Static side filters parsed from the main storage file by the worker thread. The getter
        /// waits like GetData and yields null if the flag never appeared within the timeout.
        /// </summary>
        public static Dictionary<eSideFilterType, Dictionary<string, Dictionary<eSideFilterTriggersCollectionType, object>>> SideFilters { get { return ( Dictionary<eSideFilterType, Dictionary<string, Dictionary<eSideFilterTriggersCollectionType, object>>> ) DataObjectIQ.GetData( PD_SYMENEX ); } }
        /// <summary>
        /// Maps the numeric regex ids found in SideFilters rows back to regex text. Ids only have
        /// meaning against the table built in the same parse, so ids from SideFiltersRun rows must
        /// be resolved through SideFiltersRunRegexes instead.
        /// </summary>
        public static Dictionary<string, string> SideFiltersRegexes { get { return DataObjectIQ.GetDataDictionary_StringString( PD_SYMENEX_REGEXES ); } }
        public static Hashtable UsedNotDefinedSingleInstanceExceptionTriggers
        {
            get
            {
                // Settings must exist in SideFilters or the indexer throws KeyNotFoundException.
                // If the tag or its Hashtable collection is absent, a new empty table is returned
                // on each call and never stored, so additions to it are lost.
                if ( SideFilters[ eSideFilterType.Settings ].ContainsKey( DataObjectIQ.USED_NOT_DEFINED_SINGLE_INSTANCE_EXCEPTION_TRIGGERS ) && SideFilters[ eSideFilterType.Settings ][ DataObjectIQ.USED_NOT_DEFINED_SINGLE_INSTANCE_EXCEPTION_TRIGGERS ].ContainsKey( eSideFilterTriggersCollectionType.Hashtable ) )
                {
                    return ( Hashtable ) SideFilters[ eSideFilterType.Settings ][ DataObjectIQ.USED_NOT_DEFINED_SINGLE_INSTANCE_EXCEPTION_TRIGGERS ][ eSideFilterTriggersCollectionType.Hashtable ];
                }
                return new Hashtable();
            }
        }
        /// <summary>
        /// Run-data side filters, parsed by LoadRunData from the user settings file or the
        /// constructor's path with duplicate overwriting on. The static set is read from the main
        /// file with overwriting off.
        /// </summary>
        public Dictionary<eSideFilterType, Dictionary<string, Dictionary<eSideFilterTriggersCollectionType, object>>> SideFiltersRun { get { return ( Dictionary<eSideFilterType, Dictionary<string, Dictionary<eSideFilterTriggersCollectionType, object>>> ) this.GetRunData( PD_SYMENEX ); } }
        public Dictionary<string, string> SideFiltersRunRegexes { get { return this.GetDataRunDictionary_StringString( PD_SYMENEX_REGEXES ); } }

        /// <summary>
        /// Static, but every instance's LoadRunData writes it from its own file's EnableLogging
        /// property, so the most recently loaded or reset instance decides it for the whole
        /// process.
        /// </summary>
        public static bool LoggingEnabled { get; set; }

        /// <summary>
        /// Read by LoadRunData from the SettingsAssistantEnabled property, with "true" passed to
        /// GetProperty as the default.
        /// </summary>
        public bool SettingsAssistantEnabled { get; set; }

        /// <summary>
        /// Read by LoadRunData from the SettingsAssistantIncompleteItemsDone property, with "false"
        /// passed to GetProperty as the default.
        /// </summary>
        public bool SettingsAssistantIncompleteItemsDone { get; set; }

        /// <summary>
        /// Same replace-and-clear rule as SetData, applied to this instance's _runData without
        /// locking or waiting.
        /// </summary>
        public void SetRunData( string stringId, object data )
        {
            if ( _runData.ContainsKey( stringId ) )
            {
                resetObject( this._runData[ stringId ] );
            }
            _runData[ stringId ] = data;
        }

        /// <summary>
        /// Returns the stored run object, or null when stringId has never been set.
        /// RD_CONSISTENT_SCOPE is one such case, when neither word nor sentence search is enabled.
        /// </summary>
        public object GetRunData( string stringId )
        {
            object objectReturnable = null;

            if ( _runData.ContainsKey( stringId ) )
            {
                objectReturnable = _runData[ stringId ];
            }

            return objectReturnable;
        }

        /// <summary>
        /// Creates and stores an empty Hashtable on first request. A key that already holds another
        /// type yields null through the as cast and is not replaced.
        /// </summary>
        public Hashtable GetRunDataHashtable( string stringId )
        {
            if ( !_runData.ContainsKey( stringId ) )
            {
                _runData.Add( stringId, new Hashtable() );
            }
            return _runData[ stringId ] as Hashtable;
        }

        /// <summary>
        /// Same exact-type rule as GetDataDictionary: only an object whose runtime type equals
        /// DictionaryBase is returned; anything else gives null.
        /// </summary>
        public DictionaryBase GetRunDataDictionary( string stringId )
        {
            if ( _runData.ContainsKey( stringId ) )
            {
                if ( _runData[ stringId ].GetType().Equals( typeof( DictionaryBase ) ) )
                {
                    return _runData[ stringId ] as DictionaryBase;
                }
            }
            return null;
        }

        /// <summary>
        /// Empties an old value in place before it is replaced or dropped, matching exact types
        /// only, so a Hashtable subclass, a generic Dictionary or a List stored as run data is left
        /// as it is. A null argument throws at the GetType call.
        /// </summary>
        private static void resetObject( object objectToReset )
        {
            if ( objectToReset.GetType().Equals( typeof( Hashtable ) ) )
            {
                Hashtable hashtableToReset = objectToReset as Hashtable;
                hashtableToReset.Clear();
                return;
            }
            if ( objectToReset.GetType().Equals( typeof( DictionaryBase ) ) )
            {
                DictionaryBase DictionaryBaseToReset = objectToReset as DictionaryBase;
                DictionaryBaseToReset.Clear();
                return;
            }
            return;
        }

        /// <summary>
        /// Exposes the live cache itself, so callers see lists added later, and any changes they
        /// make affect this instance directly.
        /// </summary>
        public Dictionary<string, List<DescriptionIQ>> DescriptionsByType { get { return _descriptionsByType; } }
        public List<DescriptionIQ> GetRunDescriptions( eDescriptionType termType ) { return GetRunDescriptions( termType.ToString() ); }
        /// <summary>
        /// Returns the cached list for a type name. On a miss, a name that Enum.IsDefined accepts
        /// as an eDescriptionType member is loaded once through the file-based GetDescriptions and
        /// cached; any other name returns null and caches nothing. For example, "Term" hits the
        /// cache after LoadRunData, while an unknown name returns null every time.
        /// </summary>
        public List<DescriptionIQ> GetRunDescriptions( string stringDescriptionType )
        {
            List<DescriptionIQ> descriptions = null;
            if ( _descriptionsByType.ContainsKey( stringDescriptionType ) )
            {
                descriptions = _descriptionsByType[ stringDescriptionType ];
            }
            else if ( Enum.IsDefined( typeof( eDescriptionType ), stringDescriptionType ) )
            {
                eDescriptionType termType = ( eDescriptionType ) Enum.Parse( typeof( eDescriptionType ), stringDescriptionType );
                // This load opens the user or master file from disk again; it does not reuse the
                // storage already parsed by LoadRunData.
                _descriptionsByType.Add( stringDescriptionType, GetDescriptions( this, termType ) );
                descriptions = _descriptionsByType[ stringDescriptionType ];
            }
            return descriptions;
        }
        public void SetRunDescription( eDescriptionType termType, List<DescriptionIQ> descriptions ) { SetRunDescription( termType.ToString(), descriptions ); }
        /// <summary>
        /// The first call for a type stores the caller's list itself, so later calls append to that
        /// same object and the caller's original list grows too. A stored null is replaced
        /// outright, and passing null when a list already exists makes AddRange throw
        /// ArgumentNullException.
        /// </summary>
        public void SetRunDescription( string stringDescriptionType, List<DescriptionIQ> descriptions )
        {
            if ( !_descriptionsByType.ContainsKey( stringDescriptionType ) )
            {
                _descriptionsByType.Add( stringDescriptionType, descriptions );
            }
            else
            {
                if ( _descriptionsByType[ stringDescriptionType ] != null )
                {
                    _descriptionsByType[ stringDescriptionType ].AddRange( descriptions );
                }
                else
                {
                    _descriptionsByType[ stringDescriptionType ] = descriptions;
                }
            }
        }

        /// <summary>
        /// Opens the term storage from disk for a one-off description load. It reads the user file
        /// when present; otherwise it reads the master file and saves it as the user file, so later
        /// loads find it. After extracting the descriptions it writes the main storage file only if
        /// that file does not exist yet. With neither file present, the descriptions come from an
        /// empty storage.
        /// </summary>
        public static List<DescriptionIQ> GetDescriptions( DataObjectIQ dataObjectIQ, eDescriptionType descriptionType )
        {
            List<DescriptionIQ> descriptions = null;
            using ( TermDefinitionStorage tds = new TermDefinitionStorage() )
            {
                Uri urlPath = new Uri( Assembly.GetExecutingAssembly().CodeBase );
                Path.GetDirectoryName( urlPath.LocalPath );

                FileInfo fiUserFile = TermDefinitionStorage.USER_DATA_STORAGE_FILE;
                if ( fiUserFile.Exists )
                {
                    tds.ReadXml( fiUserFile.FullName );
                }
                else
                {
                    // Let's load the data from the master storage file.
                    FileInfo fiMasterFile = TermDefinitionStorage.MASTER_DATA_STORAGE_FILE;
                    if ( fiMasterFile.Exists )
                    {
                        tds.ReadXml( fiMasterFile.FullName );
                        tds.Save( fiUserFile );
                    }
                }

                // Extraction comes before the main-file write, so a newly created main file
                // receives the same content that was just read.
                descriptions = GetDescriptions( dataObjectIQ, descriptionType, tds );

                FileInfo fiMainFile = TermDefinitionStorage.MAIN_DATA_STORAGE_FILE;
                if ( !fiMainFile.Exists )
                {
                    tds.WriteXml( fiMainFile.FullName );
                }
                tds.Clear();
            }
            return descriptions;
        }

        /// <summary>
        /// Section is tested as a bit, so a value that includes the Section flag returns three
        /// fixed headings and never reads storage. Every other type is converted from storage rows,
        /// and Term also gets one extra placeholder.
        /// </summary>
        public static List<DescriptionIQ> GetDescriptions( DataObjectIQ dataObjectIQ, eDescriptionType descriptionType, TermDefinitionStorage ds )
        {
            List<DescriptionIQ> descriptions = new List<DescriptionIQ>();
            if ( ( descriptionType & eDescriptionType.Section ) == eDescriptionType.Section )
            {
                // The three headings differ only in their third text argument; every other
                // argument is fixed.
                descriptions.Add( new DescriptionIQ( dataObjectIQ, "", "", "Definitions", "", true, false, false, false, false, eDescriptionType.Section, eDescriptionSubType.Unknown, false, string.Empty, string.Empty, string.Empty ) );
                descriptions.Add( new DescriptionIQ( dataObjectIQ, "", "", "Defined Terms", "", true, false, false, false, false, eDescriptionType.Section, eDescriptionSubType.Unknown, false, string.Empty, string.Empty, string.Empty ) );
                descriptions.Add( new DescriptionIQ( dataObjectIQ, "", "", "Interpretation", "", true, false, false, false, false, eDescriptionType.Section, eDescriptionSubType.Unknown, false, string.Empty, string.Empty, string.Empty ) );
            }
            else
            {
                descriptions.AddRange( GetDescriptionsFromStorage( dataObjectIQ, descriptionType, ds ) );
                if ( descriptionType == eDescriptionType.Term )
                {
                    // Added after the storage rows, so in this list the Table-subtype placeholder
                    // with empty texts comes last among the Term descriptions.
                    descriptions.Add( new DescriptionIQ( dataObjectIQ, string.Empty, string.Empty, string.Empty, string.Empty, true, false, false, false, false, eDescriptionType.Term, eDescriptionSubType.Table, false, string.Empty, string.Empty, string.Empty, eThreeState.No, 2, 0, 1 ) );
                }
            }
            return descriptions;
        }

        /// <summary>
        /// Pass-through to the storage's own conversion; the list is returned as ConvertToTermsIQ
        /// builds it.
        /// </summary>
        public static List<DescriptionIQ> GetDescriptionsFromStorage( DataObjectIQ dataObjectIQ, eDescriptionType descriptionType, TermDefinitionStorage ds )
        {
            List<DescriptionIQ> descriptions = ds.ConvertToTermsIQ( dataObjectIQ, descriptionType );
            return descriptions;
        }

        /// <summary>
        /// Wraps each configured incomplete item in a bare DescriptionIQ tied to dataObjectIQ,
        /// keeping the settings' order; no texts are copied into the description.
        /// </summary>
        public static List<DescriptionIQ> GetDescriptions( DataObjectIQ dataObjectIQ, IncompleteItemSettings incompleteItemSettings )
        {
            List<DescriptionIQ> descriptions = new List<DescriptionIQ>();
            foreach ( IncompleteItem incompleteItem in incompleteItemSettings.IncompleteItems )
            {
                DescriptionIQ description = new DescriptionIQ();
                description.DataObjectIQ = dataObjectIQ;
                description.IncompleteItem = incompleteItem;
                descriptions.Add( description );
            }
            return descriptions;
        }

        /// <summary>
        /// Field initializers have already created _runData and _descriptionsByType by the time
        /// LoadRunData runs, and _userSettingsFilePath stays empty, so the standard user and master
        /// file lookup is used.
        /// </summary>
        public DataObjectIQ()
        {
            LoadRunData();
            this.RefreshViewDueToIgnoreOrReview = false;
        }

        /// <summary>
        /// The path must be assigned before LoadRunData, which checks it to skip the conversion and
        /// upgrade steps and to parse side filters from this file.
        /// </summary>
        public DataObjectIQ( string userSettingsFilePath )
        {
            _userSettingsFilePath = userSettingsFilePath;
            LoadRunData();
        }

        /// <summary>
        /// Runs once per process, before first use of the type, after the static field
        /// initializers, so _data exists here. The paired-punctuation tables are stored
        /// synchronously and are readable at once; the heavier side-filter load goes to a new
        /// thread.
        /// </summary>
        static DataObjectIQ()
        {
            Dictionary<string, string> pairedPunctuation = new Dictionary<string, string>();
            Dictionary<string, string> pairedPunctuationLegend = new Dictionary<string, string>();
            // Both tables are filled before they are stored, so no reader ever sees a half-built
            // one.
            GetPairedPunctuation( pairedPunctuation, pairedPunctuationLegend );
            SetData( PD_SYMENEX_PAIRED_PUNCTUATIONS, pairedPunctuation );
            SetData( PD_SYMENEX_PAIRED_PUNCTUATIONS_LEGEND, pairedPunctuationLegend );

            // Let's load the static data on a worker thread.
            System.Threading.Thread threadStaticData = new System.Threading.Thread( new System.Threading.ThreadStart( GetStaticData ) );
            // The thread is not marked as background, so by the Thread default it is a foreground
            // thread and keeps the process alive until GetStaticData returns.
            threadStaticData.Start();
        }

        /// <summary>
        /// Empty means the standard user and master storage files are used; a path makes
        /// LoadRunData read only that file.
        /// </summary>
        readonly string _userSettingsFilePath = "";
        /// <summary>
        /// Keyed by eDescriptionType names via ToString, one list per type; LoadRunData and
        /// GetRunDescriptions fill it, and Dispose empties it.
        /// </summary>
        private Dictionary<string, List<DescriptionIQ>> _descriptionsByType = new Dictionary<string, List<DescriptionIQ>>();


        /// <summary>
        /// Builds this instance's run data from one term storage, in a set order: file migration
        /// (default location only), the storage read, the incomplete-item settings, run-data
        /// defaults and descriptions, storage properties, and finally a separate XML pass over the
        /// same file for side filters. Each SetRunData here replaces an entry, so running this
        /// again after Dispose rebuilds everything.
        /// </summary>
        private void LoadRunData()
        {
            using ( TermDefinitionStorage tds = new TermDefinitionStorage() )
            {
                // This is the file later parsed for side filters; it is switched to the custom
                // path when one was given.
                FileInfo fiUserFile = TermDefinitionStorage.USER_DATA_STORAGE_FILE;
                // Let's first check to see if the data files exist

                if ( string.IsNullOrEmpty( _userSettingsFilePath ) )
                {
                    // Retrieve information from The Framework
                    Uri urlPath = new Uri( Assembly.GetExecutingAssembly().CodeBase );
                    Path.GetDirectoryName( urlPath.LocalPath );

                    FileInfo fiFileSearcher = TermDefinitionStorage.USER_DATA_STORAGE_FILE;
                    if ( fiFileSearcher.Exists )
                    {
                        // An existing user file is migrated before it is read. ConvertDataFormat
                        // renames old elements once, guarded by the converted indicator, and
                        // UpgradeTables turns incomplete items into side-filter rows and writes
                        // the file.
                        ConvertDataFormat();
                        this.UpgradeTables();
                        // Read last, so the storage sees the content after both rewrites were
                        // saved.
                        tds.ReadXml( fiFileSearcher.FullName );
                    }
                    else
                    {
                        // Let's load the data files from the main storage file sections.
                        fiFileSearcher = TermDefinitionStorage.MASTER_DATA_STORAGE_FILE;
                        // First run with no user file: the master file seeds a new user file, and
                        // marking it converted keeps ConvertDataFormat from running on it at later
                        // starts.
                        if ( fiFileSearcher.Exists )
                        {
                            tds.ReadXml( fiFileSearcher.FullName );
                            tds.Save( fiUserFile );
                            MarkUserDataAsConverted();
                        }
                    }
                }
                else
                {
                    // A custom path is read as is, without conversion or upgrade, and neither the
                    // user file nor the master file is consulted.
                    tds.ReadXml( _userSettingsFilePath );
                    fiUserFile = new FileInfo( _userSettingsFilePath );
                }

                // Initialize The Factory
                IAdapterFactory adapterFactory = new Symenex.IQ.Build.IncompleteItems.Settings.AdapterFactory( tds );
                ISettingsFactory settingsFactory = new Symenex.IQ.Build.IncompleteItems.Settings.SettingsFactory( adapterFactory );
                this.incompleteItemSettings = settingsFactory.CreateIncompleteItemsSettings();

                // Let's get runs specific data
                SetRunData( RD_HASHTABLE_PARAGRAPHS_CHANGED, new Hashtable() );
                SetRunData( RD_HASHTABLE_INSTANCES, new Hashtable() );
                SetRunData( RD_HASHTABLE_INSTANCES_OFF, new Hashtable() );
                SetRunData( RD_DICTIONARY_TERM_DEFINITIONS_TEXTS, new Dictionary<string, Hashtable>() );
                SetRunData( RD_HASHTABLE_DEFINITIONS, new Hashtable() );
                // Initialize hashtables for group review phrase and Improper Phrases
                SetRunData( RD_GROUP_REVIEW_PHRASES, new Dictionary<string, GroupWordsIQ>() );
                // A bare object, not a Hashtable, so resetObject leaves the old one alone when it
                // is replaced.
                SetRunData( RD_IMPROPER_PHRASES_MODEL, new object() );

                // Initialize list for the ReplacementInfo
                SetRunData( RD_IP_REVIEW_PHRASES_REPLACEMENT_INFO, new List<ReplacementInfo>() );

                // The logic for terms
                SetRunDescription( eDescriptionType.Term, GetDescriptions( this, eDescriptionType.Term, tds ) );
                SetRunDescription( eDescriptionType.IncompletedItem, GetDescriptions( this, this.incompleteItemSettings ) );
                SetRunDescription( eDescriptionType.Section, GetDescriptions( this, eDescriptionType.Section, tds ) );
                SetRunDescription( eDescriptionType.Abbreviation, GetDescriptions( this, eDescriptionType.Abbreviation, tds ) );
                SetRunDescription( eDescriptionType.Patent, GetDescriptions( this, eDescriptionType.Patent, tds ) );

                // Standard Phrases
                SetRunData( RD_STANDARD_PHRASES, tds.GetStandardPhrases() );

                // Convert.ToBoolean and Convert.ToInt32 parse the stored text, with "false" and
                // "2" passed as defaults. Text that is not a valid boolean or integer throws
                // FormatException, which aborts the whole load.
                SetRunData( RD_ENFORCE_SPACES_AFTER_SENTENCE, Convert.ToBoolean( tds.GetProperty( "EnforceNumberOfSpacesAfterSentence", "false" ) ) );

                SetRunData( RD_ENFORCE_SPACES_AFTER_SENTENCE_COUNT, Convert.ToInt32( tds.GetProperty( "NumberOfSpacesAfterSentence", "2" ) ) );

                // Sensitivities and the minimum found, word-count and weight thresholds are copied
                // as typed values from the storage.
                SetRunData( RD_INCONSISTENT_MATCHING_SENSITIVITY, tds.IncorrectMatchingSensitivity );
                SetRunData( RD_RESULT_GROUPING_MATCHING_SENSITIVITY, tds.ResultGroupingsMatchingSensitivity );
                SetRunData(RD_INCONSISTENT_FILLER_SENSITIVITY, tds.IncorrectFillerSensitivity);
                SetRunData( RD_RESULT_GROUPING_FILLER_SENSITIVITY, tds.ResultGroupingsFillerSensitivity );

                SetRunData( RD_CONSISTENT_TRIGGER_OCCURANCE_COUNT, tds.MinCorrectFound);
                SetRunData( RD_CONSISTENT_WORD_COUNT, tds.MinCorrectNumberOfWords);
                SetRunData( RD_CONSISTENT_WORD_WEIGHT, tds.MinCorrectWeight);

                // The storage property names come from the WXYZ_TO_BE_PART_OF_NUMBERING and
                // SUPPRESS_RESULT_FROM_NUMBERING constants, and the values are stored under their
                // rd_ counterparts, with defaults true and false.
                SetRunData( RD_WXYZ_TO_BE_PART_OF_NUMBERING, (bool) Convert.ToBoolean( tds.GetProperty( WXYZ_TO_BE_PART_OF_NUMBERING, "true" ) ) );
                SetRunData( RD_SUPPRESS_RESULT_FROM_NUMBERING, (bool) Convert.ToBoolean( tds.GetProperty( SUPPRESS_RESULT_FROM_NUMBERING, "false" ) ) );

                // Word search wins when both flags are set. When neither is set,
                // RD_CONSISTENT_SCOPE is never stored and GetRunData returns null for it.
                bool boolSearchByWords = tds.SearchByWords;
                bool boolSearchBySentences = tds.SearchBySentences;
                if ( boolSearchByWords )
                {
                    SetRunData( RD_CONSISTENT_SCOPE, eScope.Word );
                }
                else if ( boolSearchBySentences )
                {
                    SetRunData( RD_CONSISTENT_SCOPE, eScope.Sentence );
                }

                // Load Data for a find and replace instance
                SetRunData( RD_REFERENCE_PHRASES, tds.GetPhraseReferences() );
                SetRunData( RD_REFERENCE_DOCUMENTS, tds.GetReferencedDocuments() );

                // All three are read before tds.Clear below empties the storage.
                LoggingEnabled = Convert.ToBoolean( tds.GetProperty( "EnableLogging", "false" ) );
                SettingsAssistantEnabled = Convert.ToBoolean( tds.GetProperty( SettingsAssistantEnabledKey, "true" ) );
                SettingsAssistantIncompleteItemsDone = Convert.ToBoolean( tds.GetProperty( SettingsAssistantIncompleteItemsDoneKey, "false" ) );

                // Nothing after this reads tds; the side-filter pass below opens fiUserFile on its
                // own with XmlReader.
                tds.Clear();

                // Set Max number of Description's Cluase text
                SetRunData( RD_MAX_LENGTH_DESCRIPTION, 150 );

                Dictionary<eSideFilterType, Dictionary<string, Dictionary<eSideFilterTriggersCollectionType, Object>>> sideFilters = new Dictionary<eSideFilterType, Dictionary<string, Dictionary<eSideFilterTriggersCollectionType, Object>>>();
                Dictionary<string, string> regexesMap = new Dictionary<string, string>();
                Dictionary<string, string> regexes = new Dictionary<string, string>();

                // With overwriting on, a later plain-text Hashtable row with the same trigger
                // replaces an earlier filled one. GetStaticData uses the default false and keeps
                // the first.
                bool boolOverrideDuplicates = true;

                // When fiUserFile does not exist (no user or master file was found), the three
                // collections stay empty and are stored that way.
                GetSymenexPDData( 
                    fiUserFile, 
                    sideFilters, 
                    regexesMap, 
                    regexes, 
                    boolOverrideDuplicates );
                // Stored under the same keys as the static set but in _runData, so SideFiltersRun
                // and SideFiltersRunRegexes read these, while SideFilters reads the main-file
                // ones.
                SetRunData( PD_SYMENEX, sideFilters );
                SetRunData( PD_SYMENEX_REGEXES, regexes );
                SetRunData( PD_SYMENEX_REGEXES_MAP, regexesMap );

            }
        }

        /// <summary>
        /// Has one step. LoadRunData calls it after ConvertDataFormat and before the user file is
        /// read.
        /// </summary>
        private void UpgradeTables()
        {
            this.UpgradeIncompleteItemsSettingsTable();
        }

        /// <summary>
        /// Order matters: the out-of-the-box copy runs only while old incomplete-item rows remain,
        /// and PopulateWithExistingData deletes them. Once both have run, the copy step returns
        /// early at every later start.
        /// </summary>
        private void UpgradeIncompleteItemsSettingsTable()
        {
            PopulateWithOutOfTheBoxData();
            PopulateWithExistingData();
        }

        /// <summary>
        /// Copies the master file's IncompleteItems settings rows into the user file, matched by
        /// ID, but only while the user file still holds old IncompleteItem rows. It reads and
        /// writes its own copy of the user file, and that write lands before
        /// PopulateWithExistingData loads the file again.
        /// </summary>
        private static void PopulateWithOutOfTheBoxData()
        {
            String outOfTheBoxDataFilePath = TermDefinitionStorage.MASTER_DATA_STORAGE_FILE.FullName;
            String applicationDataFilePath = TermDefinitionStorage.USER_DATA_STORAGE_FILE.FullName;

            // Returns without reading anything when the user file is absent.
            if( !File.Exists( applicationDataFilePath ) ) { return; }

            TermDefinitionStorage applicationDataFile = new TermDefinitionStorage();
            applicationDataFile.ReadXml( applicationDataFilePath );

            TermDefinitionStorage outOfTheBoxDataFile = new TermDefinitionStorage();
            outOfTheBoxDataFile.ReadXml( outOfTheBoxDataFilePath );

            DataTable outOfTheBoxSideFilterDataTable = outOfTheBoxDataFile.SideFilter;
            DataTable applicationDataSideFilterDataTable = applicationDataFile.SideFilter;

            DataTable oldIncompleteItemTableFromAppData = applicationDataFile.IncompleteItem;

            // An empty old table counts as already upgraded, so a user file that never had
            // incomplete items skips the copy and is not rewritten here.
            if( TableWasUpgraded(oldIncompleteItemTableFromAppData) ) { return; }

            DataRow[] matches;
            // The filter expression is built by concatenation; with the enum name filled in it
            // reads FilterType = 'IncompleteItems' and Tag='IncompleteItemsSettings'.
            foreach ( DataRow sideFilterSettingDataRow in outOfTheBoxSideFilterDataTable.Select( "FilterType = '" + eSideFilterType.IncompleteItems.ToString() + "' and Tag='IncompleteItemsSettings'" ) )
            {
                // Matching is by ID only. A user row with the same ID keeps its own content, and
                // master rows are added only when no row has their ID.
                matches = applicationDataSideFilterDataTable.Select( "ID = '" + ( Guid ) sideFilterSettingDataRow[ "ID" ] + "'" );
                if ( !matches.Any() )
                {
                    // ID, FilterType, Tag, TriggerCollectionType and T0–T6 are copied;
                    // Convert.ToString turns DBNull values into empty strings.
                    TermDefinitionStorage.SideFilterRow sideFilterRowToCreate = applicationDataFile.SideFilter.NewSideFilterRow();
                    sideFilterRowToCreate.ID = (Guid)sideFilterSettingDataRow["ID"];
                    sideFilterRowToCreate.FilterType = Convert.ToString( sideFilterSettingDataRow["FilterType"] );
                    sideFilterRowToCreate.Tag = Convert.ToString( sideFilterSettingDataRow["Tag"] );
                    sideFilterRowToCreate.TriggerCollectionType = Convert.ToString( sideFilterSettingDataRow["TriggerCollectionType"] );
                    sideFilterRowToCreate.T0 = Convert.ToString( sideFilterSettingDataRow["T0"] );
                    sideFilterRowToCreate.T1 = Convert.ToString( sideFilterSettingDataRow["T1"] );
                    sideFilterRowToCreate.T2 = Convert.ToString( sideFilterSettingDataRow["T2"] );
                    sideFilterRowToCreate.T3 = Convert.ToString( sideFilterSettingDataRow["T3"] );
                    sideFilterRowToCreate.T4 = Convert.ToString( sideFilterSettingDataRow["T4"] );
                    sideFilterRowToCreate.T5 = Convert.ToString( sideFilterSettingDataRow["T5"] );
                    sideFilterRowToCreate.T6 = Convert.ToString( sideFilterSettingDataRow["T6"] );
                    applicationDataFile.SideFilter.AddSideFilterRow( sideFilterRowToCreate );
                }
            }
            // The whole user dataset is written back, including any rows just added.
            applicationDataFile.WriteXml( applicationDataFilePath );
        }

        private static bool TableWasUpgraded( DataTable oldIncompleteItemTableFromAppData )
        {
            return oldIncompleteItemTableFromAppData.Rows.Count == 0;
        }

        /// <summary>
        /// Rewrites each old IncompleteItem row of the user file as a SideFilter row whose T0 holds
        /// WordprocessingML run markup, then deletes every old row and saves. The default REVIEW
        /// marker is dropped rather than converted. Rows that produce identical T0 markup are added
        /// once, but only rows converted in this pass are compared, not side-filter rows already in
        /// the file.
        /// </summary>
        private void PopulateWithExistingData()
        {
            String applicationDataFilePath = TermDefinitionStorage.USER_DATA_STORAGE_FILE.FullName;

            if( !File.Exists( applicationDataFilePath ) ) { return; }

            TermDefinitionStorage applicationData = new TermDefinitionStorage();
            applicationData.ReadXml( applicationDataFilePath );
            DataTable oldIncompleteItemTable = applicationData.IncompleteItem;

            // Holds the T0 markup of rows added in this pass, for the duplicate check below.
            HashSet<string> currentSideFilterValues = new HashSet<string>();

            foreach( DataRow oldIncompleteItem in oldIncompleteItemTable.Rows )
            {
                if ( !MarkerIsOldOutOfTheBoxData( oldIncompleteItem ) )
                {
                    // Each converted row gets a new Guid; FilterType, Tag and
                    // TriggerCollectionType match the rows PopulateWithOutOfTheBoxData selects.
                    TermDefinitionStorage.SideFilterRow sideFilter = applicationData.SideFilter.NewSideFilterRow();
                    sideFilter.ID = Guid.NewGuid();
                    sideFilter.FilterType = eSideFilterType.IncompleteItems.ToString();
                    sideFilter.Tag = "IncompleteItemsSettings";
                    sideFilter.TriggerCollectionType = "List";
                    StringBuilder styleTag = new StringBuilder();

                    bool searchForRepeatableCharacters = Convert.ToBoolean( oldIncompleteItem["SearchForRepeatableCharacters"] );

                    // Run properties are appended in the order bold, italic, highlight, underline.
                    // For example, Bold and Underlined set, with a highlight that converts to an
                    // empty string, give <w:rPr><w:b/><w:u w:val="single"/></w:rPr>.
                    if( Convert.ToBoolean( oldIncompleteItem["Bold"] ) ) { styleTag.Append( "<w:b/>" ); }
                    if( Convert.ToBoolean( oldIncompleteItem["Italic"] ) ) { styleTag.Append("<w:i/>"); }

                    // The old color name is mapped through ColorsHelper; an empty result adds no
                    // highlight element.
                    string highlightColor = ColorsHelper.ConvertWdColorIndexToSimilarST_HighlightColor( Convert.ToString( oldIncompleteItem["HighlightColor"] ) );
                    if( !string.IsNullOrEmpty( highlightColor ) ) { styleTag.Append( String.Format( "<w:highlight w:val=\"{0}\"/>", highlightColor ) ); }

                    if( Convert.ToBoolean( oldIncompleteItem["Underlined"] ) ) { styleTag.Append( String.Format( "<w:u w:val=\"{0}\"/>", "single" ) ); }

                    string style = string.Empty;
                    if( styleTag.Length > 0 ) { style = String.Format( "<w:rPr>{0}</w:rPr>", styleTag.ToString() ); }

                    string enclosingQuotes = Convert.ToString( oldIncompleteItem["EnclosingQuotes"] );
                    string quoteFront = string.Empty;
                    string quoteBack = string.Empty;
                    // Quotes and brackets are used only when the setting is exactly two
                    // characters, first opening and second closing; any other length is ignored.
                    if( !string.IsNullOrEmpty( enclosingQuotes ) && enclosingQuotes.Length == 2 )
                    {
                        quoteFront = enclosingQuotes[ 0 ] + "";
                        quoteBack = enclosingQuotes[ 1 ] + "";
                    }

                    string enclosingBrackets = Convert.ToString( oldIncompleteItem["EnclosingBrackets"] );
                    string bracketFront = string.Empty;
                    string bracketBack = string.Empty;
                    if ( !string.IsNullOrEmpty( enclosingBrackets ) && enclosingBrackets.Length == 2 )
                    {
                        bracketFront = enclosingBrackets[ 0 ] + "";
                        bracketBack = enclosingBrackets[ 1 ] + "";
                    }

                    string frontSymbol = string.Empty;
                    string backSymbol = string.Empty;

                    // Brackets sit outside quotes: the front run is bracket then quote, the back
                    // run quote then bracket. For example, brackets [] and quotes '' give front
                    // text [' and back text '].
                    if( !string.IsNullOrEmpty( bracketFront + quoteFront ) )
                    {
                        string t = String.Format( "<w:t>{0}</w:t>", bracketFront + quoteFront );
                        frontSymbol = String.Format( "<w:r>{0}</w:r>", t );
                    }

                    if( !string.IsNullOrEmpty( quoteBack + bracketBack ) )
                    {
                        string t = String.Format( "<w:t>{0}</w:t>", quoteBack + bracketBack );
                        backSymbol = String.Format( "<w:r>{0}</w:r>", t );
                    }

                    // Convert.ToString turns a DBNull text into an empty string, so the Substring
                    // branch is skipped and the text tag ends up empty.
                    string oldSideFilterText = Convert.ToString( oldIncompleteItem["Text"] );

                    // Repeatable-character items keep only their first character, so *** becomes
                    // *. In both branches < and > are escaped before the text goes into the
                    // markup.
                    if( searchForRepeatableCharacters )
                    {
                        if( !string.IsNullOrEmpty( oldSideFilterText ) )
                        {
                            oldSideFilterText = oldSideFilterText.Substring(0,1);
                        }
                        oldSideFilterText = oldSideFilterText.Replace( "<", "&lt;" );
                        oldSideFilterText = oldSideFilterText.Replace( ">", "&gt;" );
                    }
                    else
                    {
                        oldSideFilterText = oldSideFilterText.Replace("<", "&lt;");
                        oldSideFilterText = oldSideFilterText.Replace(">", "&gt;");
                    }

                    // Worked example: text TBD, Bold only, brackets [], highlight converting to
                    // empty give T0 =
                    // <w:r><w:t>[</w:t></w:r><w:r><w:rPr><w:b/></w:rPr><w:t>TBD</w:t></w:r><w:r><w:t>]</w:t></w:r>.
                    string targetTextTag = String.Format( "<w:t>{0}</w:t>", oldSideFilterText );
                    string oldSideFilterTextContent = String.Format("<w:r>{0}</w:r>", style + targetTextTag ); 
                    string oldSideFilterTextWithSymbols = frontSymbol + oldSideFilterTextContent + backSymbol;

                    sideFilter.T0 = oldSideFilterTextWithSymbols;
                    // T1 records the repeatable flag as "True" or "False"; T2 and T3 are not set,
                    // and T4–T6 get fixed values.
                    sideFilter.T1 = searchForRepeatableCharacters.ToString();
                    sideFilter.T4 = "True";
                    sideFilter.T5 = "False";
                    sideFilter.T6 = "True";

                    if( !currentSideFilterValues.Contains( oldSideFilterTextWithSymbols ) )
                    {
                        currentSideFilterValues.Add( oldSideFilterTextWithSymbols );
                        applicationData.SideFilter.AddSideFilterRow( sideFilter );
                    }
                }
            }

            // Every old row is deleted, including the skipped REVIEW marker. Going from the end
            // keeps the remaining indexes valid if a deletion removes a row from the collection.
            // This empty table is what TableWasUpgraded checks at later starts.
            for( int i = oldIncompleteItemTable.Rows.Count - 1; i >= 0; i-- )
            {
                oldIncompleteItemTable.Rows[i].Delete();
            }

            // Saves the new side-filter rows together with the deletions.
            applicationData.WriteXml( applicationDataFilePath );
        }

        /// <summary>
        /// Recognizes the shipped default marker exactly: text REVIEW, Yellow highlight, []
        /// brackets, no quotes, and bold, italic, underline and hidden all off. The comparisons are
        /// case-sensitive, so "Review" or "yellow" is converted like any user item.
        /// </summary>
        private bool MarkerIsOldOutOfTheBoxData( DataRow row )
        {
            string text = Convert.ToString( row["Text"] );
            bool bold = Convert.ToBoolean( row["Bold"] );
            bool italic = Convert.ToBoolean( row["Italic"] );
            bool underlined = Convert.ToBoolean( row["Underlined"] );
            string highlightColor = Convert.ToString( row["HighlightColor"] );
            bool hidden = Convert.ToBoolean( row["Hidden"] );
            string enclosingBrackets = Convert.ToString( row["EnclosingBrackets"] );
            string enclosingQuotes = Convert.ToString( row["EnclosingQuotes"] );

            if( 
                text == "REVIEW" &&
                bold == false &&
                italic == false &&
                underlined == false &&
                highlightColor == "Yellow" &&
                hidden == false &&
                enclosingBrackets == "[]" &&
                string.IsNullOrEmpty( enclosingQuotes ) 
              ) 
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// One-time text rewrite of the user file, skipped once the converted indicator file
        /// exists. Old side-filter element names are replaced by T0–T5 in open, self-closing and
        /// closing forms. Each pattern includes its &gt; or /&gt;, so &lt;RegexText&gt; never also
        /// hits &lt;RegexText2&gt;. The file is deleted and recreated with the new text, and then
        /// the indicator is created.
        /// </summary>
        private static void ConvertDataFormat()
        {
            FileInfo fiFileSearcher = TermDefinitionStorage.USER_DATA_STORAGE_FILE_CONVERTED_INDICATOR;
            if ( !fiFileSearcher.Exists )
            {
                FileInfo fiFileSearcher2 = TermDefinitionStorage.USER_DATA_STORAGE_FILE;
                string stringUserFullData = string.Empty;
                using ( StreamReader sr = fiFileSearcher2.OpenText() )
                {
                    // Handling Irregular Xml Issues
                    stringUserFullData = sr.ReadToEnd();
                    // Mapping: TriggerText to T0, RegexProcessingScope to T1, RegexText to T2,
                    // RegexProcessingScope2 to T3, RegexText2 to T4, RegexCondition to T5.
                    // ReadSideFilterData treats the same pairs as equivalent.
                    stringUserFullData = stringUserFullData.Replace( "<TriggerText>", "<T0>" );
                    stringUserFullData = stringUserFullData.Replace( "<RegexProcessingScope>", "<T1>" );
                    stringUserFullData = stringUserFullData.Replace( "<RegexText>", "<T2>" );
                    stringUserFullData = stringUserFullData.Replace( "<RegexProcessingScope2>", "<T3>" );
                    stringUserFullData = stringUserFullData.Replace( "<RegexText2>", "<T4>" );
                    stringUserFullData = stringUserFullData.Replace( "<RegexCondition>", "<T5>" );
                    stringUserFullData = stringUserFullData.Replace( "<TriggerText />", "<T0 />" );
                    stringUserFullData = stringUserFullData.Replace( "<RegexProcessingScope />", "<T1 />" );
                    stringUserFullData = stringUserFullData.Replace( "<RegexText />", "<T2 />" );
                    stringUserFullData = stringUserFullData.Replace( "<RegexProcessingScope2 />", "<T3 />" );
                    stringUserFullData = stringUserFullData.Replace( "<RegexText2 />", "<T4 />" );
                    stringUserFullData = stringUserFullData.Replace( "<RegexCondition />", "<T5 />" );
                    // Self-closing forms without a space are normalized to the spaced form.
                    stringUserFullData = stringUserFullData.Replace( "<TriggerText/>", "<T0 />" );
                    stringUserFullData = stringUserFullData.Replace( "<RegexProcessingScope/>", "<T1 />" );
                    stringUserFullData = stringUserFullData.Replace( "<RegexText/>", "<T2 />" );
                    stringUserFullData = stringUserFullData.Replace( "<RegexProcessingScope2/>", "<T3 />" );
                    stringUserFullData = stringUserFullData.Replace( "<RegexText2/>", "<T4 />" );
                    stringUserFullData = stringUserFullData.Replace( "<RegexCondition/>", "<T5 />" );
                    stringUserFullData = stringUserFullData.Replace( "</TriggerText>", "</T0>" );
                    stringUserFullData = stringUserFullData.Replace( "</RegexProcessingScope>", "</T1>" );
                    stringUserFullData = stringUserFullData.Replace( "</RegexText>", "</T2>" );
                    stringUserFullData = stringUserFullData.Replace( "</RegexProcessingScope2>", "</T3>" );
                    stringUserFullData = stringUserFullData.Replace( "</RegexText2>", "</T4>" );
                    stringUserFullData = stringUserFullData.Replace( "</RegexCondition>", "</T5>" );

                    // A plain text replacement over the whole file, so it changes this word in
                    // values and element names alike.
                    stringUserFullData = stringUserFullData.Replace( "UnpairedPunctuation", "UnPairedPunctuation" );
                }
                // The using block has closed the reader before the file is deleted and recreated.
                fiFileSearcher2.Delete();

                using ( StreamWriter swNewFile = fiFileSearcher2.CreateText() )
                {
                    swNewFile.Write( stringUserFullData );
                }

                MarkUserDataAsConverted();
            }
        }

        /// <summary>
        /// Creates an empty indicator file, or truncates an existing one; the using disposes the
        /// returned stream at once, so the file is not left open.
        /// </summary>
        private static void MarkUserDataAsConverted()
        {
            FileInfo fiFileSearcher = TermDefinitionStorage.USER_DATA_STORAGE_FILE_CONVERTED_INDICATOR;
            using ( fiFileSearcher.Create() )
            {
            }
        }

        /// <summary>
        /// Builds a map of Data_Descriptions names to regex text. Row slot 0 is the name, and slot
        /// 3 is the regex id that is resolved through PD_SYMENEX_REGEXES. A repeated name throws.
        /// </summary>
        public static Dictionary<string, string> DataDescriptions
        {
            get
            {
                // Waits for the static load like GetData. A null result, if the flag never
                // appeared, makes the ContainsKey call below throw NullReferenceException.
                Dictionary<eSideFilterType, Dictionary<string, Dictionary<eSideFilterTriggersCollectionType, Object>>> sideFilters = ( Dictionary<eSideFilterType, Dictionary<string, Dictionary<eSideFilterTriggersCollectionType, Object>>> ) DataObjectIQ.GetData( PD_SYMENEX );
                Dictionary<string, string> regexes = GetDataDictionary_StringString( PD_SYMENEX_REGEXES );
                Dictionary<string, string> regexesMap = GetDataDictionary_StringString( PD_SYMENEX_REGEXES_MAP );

                Dictionary<string, string> returnableDictionary = new Dictionary<string, string>();

                if ( sideFilters.ContainsKey( eSideFilterType.Settings ) )
                {
                    Dictionary<string, Dictionary<eSideFilterTriggersCollectionType, object>> dictionarySettings = sideFilters[ eSideFilterType.Settings ];
                    foreach ( KeyValuePair<string, Dictionary<eSideFilterTriggersCollectionType, object>> filter in dictionarySettings )
                    {
                        foreach ( KeyValuePair<eSideFilterTriggersCollectionType, object> filterDetail in filter.Value )
                        {
                            switch ( filterDetail.Key )
                            {
                                case eSideFilterTriggersCollectionType.List:
                                    if ( filter.Key == "Data_Descriptions" )
                                    {
                                        // Rows are the string[] built by ReadSideFilterData; for
                                        // the Settings type, slot 0 holds T0 and slot 3 holds the
                                        // T2 regex id.
                                        List<string[]> list = filterDetail.Value as List<string[]>;
                                        int s0 = 0;
                                        int s4 = 3;
                                        for ( int i = 0; i < list.Count; i++ )
                                        {
                                            // The regexes lookup uses the static table built in
                                            // the same parse as these rows; an id missing from it
                                            // throws KeyNotFoundException.
                                            returnableDictionary.Add( list[ i ][ s0 ], regexes[ list[ i ][ s4 ] ] );
                                        }
                                    }
                                    break;
                            }
                            // Once anything has been collected, the loop over this filter's
                            // collections stops after the current one; other filters are still
                            // visited, but only Data_Descriptions adds entries.
                            if ( returnableDictionary.Count > 0 )
                            {
                                break;
                            }
                        }
                    }
                }
                return returnableDictionary;
            }
        }
        /// <summary>
        /// Lists slot 0 of each row in the Settings filter tagged Reports_Default, in stored order
        /// with duplicates kept; empty when the tag or its List collection is absent. Like
        /// DataDescriptions, it throws if SideFilters never loaded.
        /// </summary>
        public static List<string> DefaultReports
        {
            get
            {
                Dictionary<eSideFilterType, Dictionary<string, Dictionary<eSideFilterTriggersCollectionType, Object>>> sideFilters = ( Dictionary<eSideFilterType, Dictionary<string, Dictionary<eSideFilterTriggersCollectionType, Object>>> ) DataObjectIQ.GetData( PD_SYMENEX );

                List<string> returnableList = new List<string>();

                if ( sideFilters.ContainsKey( eSideFilterType.Settings ) )
                {
                    Dictionary<string, Dictionary<eSideFilterTriggersCollectionType, object>> dictionarySettings = sideFilters[ eSideFilterType.Settings ];
                    foreach ( KeyValuePair<string, Dictionary<eSideFilterTriggersCollectionType, object>> filter in dictionarySettings )
                    {
                        foreach ( KeyValuePair<eSideFilterTriggersCollectionType, object> filterDetail in filter.Value )
                        {
                            switch ( filterDetail.Key )
                            {
                                case eSideFilterTriggersCollectionType.List:
                                    if ( filter.Key == "Reports_Default" )
                                    {
                                        List<string[]> list = filterDetail.Value as List<string[]>;
                                        int s0 = 0;
                                        for ( int i = 0; i < list.Count; i++ )
                                        {
                                            returnableList.Add( list[ i ][ s0 ].ToString() );
                                        }
                                    }
                                    break;
                            }
                            if ( returnableList.Count > 0 )
                            {
                                break;
                            }
                        }
                    }
                }
                return returnableList;
            }
        }
        /// <summary>
        /// Merges the Instances of every run description of the given type whose Linked flag equals
        /// boolLinked. On a duplicate key the first description in list order wins, and its inner
        /// dictionary is shared, not copied.
        /// </summary>
        public Dictionary<GroupWordsIQ, Dictionary<GroupWordsIQ, GroupWordsIQ>> GetDescriptions( eDescriptionType termType, bool boolLinked )
        {
            Dictionary<GroupWordsIQ, Dictionary<GroupWordsIQ, GroupWordsIQ>> returnable = new Dictionary<GroupWordsIQ, Dictionary<GroupWordsIQ, GroupWordsIQ>>();
            List<DescriptionIQ> descriptions = this.GetRunDescriptions( termType );
            for ( int i = 0; i < descriptions.Count; i++ )
            {
                if ( descriptions[ i ].Linked == boolLinked )
                {
                    foreach ( KeyValuePair<GroupWordsIQ, Dictionary<GroupWordsIQ, GroupWordsIQ>> entry in descriptions[ i ].Instances )
                    {
                        if ( !returnable.ContainsKey( entry.Key ) )
                        {
                            returnable.Add( entry.Key, entry.Value );
                        }
                    }
                }
            }
            return returnable;
        }

        /// <summary>
        /// Makes two passes over the same file: the first counts entries per filter type, tag and
        /// collection type, and the second fills data, regexesMap and regexes using those counts as
        /// initial capacities. A missing file leaves all three untouched. The flag defaults to
        /// false, which is how GetStaticData calls it.
        /// </summary>
        private static void GetSymenexPDData( FileInfo fi, Dictionary<eSideFilterType, Dictionary<string, Dictionary<eSideFilterTriggersCollectionType, object>>> data, Dictionary<string, string> regexesMap, Dictionary<string, string> regexes, bool boolOveriteDuplicates = false )
        {
            if ( fi.Exists )
            {
                // The counting pass opens and closes the file before the filling pass opens it
                // again.
                var dataAllocationMap = GetSideFilterDataAllocationMap( fi );
                ReadSideFilterData( fi, data, regexesMap, regexes, boolOveriteDuplicates, dataAllocationMap );
            }
        }

        /// <summary>
        /// Counting pass that finds records the same way ReadSideFilterData does but reads only ID,
        /// FilterType, Tag and TriggerCollectionType. A record whose filter type parses gets its
        /// tag entry even if the collection type does not parse; the count goes up only when both
        /// parse. For example, three List records and one Hashtable record under
        /// Settings/Global_Settings give List=3, Hashtable=1.
        /// </summary>
        private static Dictionary<eSideFilterType, Dictionary<string, Dictionary<eSideFilterTriggersCollectionType, int>>> GetSideFilterDataAllocationMap( FileInfo fi )
        {
            Dictionary<eSideFilterType, Dictionary<string, Dictionary<eSideFilterTriggersCollectionType, int>>> dataAllocationMap = new Dictionary<eSideFilterType, Dictionary<string, Dictionary<eSideFilterTriggersCollectionType, int>>>();

            // Opened read-only; the using blocks release the file before the filling pass.
            using ( FileStream fileStream = fi.OpenRead() )
            {
                using ( XmlReader xmlReader = XmlReader.Create( fileStream ) )
                {
                    while ( xmlReader.Read() )
                    {
                        // Any node named SideFilter is considered, but only a non-empty start
                        // element begins a record, so <SideFilter /> is skipped.
                        switch ( xmlReader.Name )
                        {
                            case "SideFilter":
                                if ( xmlReader.NodeType == XmlNodeType.Element && xmlReader.IsEmptyElement == false )
                                {
                                    string stringId = string.Empty;
                                    string stringFilterType = string.Empty;
                                    string stringTag = string.Empty;
                                    string stringTriggerCollectionType = string.Empty;

                                    // Reads the record's children until the next node named
                                    // SideFilter, normally its end tag, which closes the record.
                                    // The field variables are declared per record, so nothing
                                    // carries over to the next one.
                                    while ( xmlReader.Read() )
                                    {
                                        bool endOfSideFilter = false;
                                        switch ( xmlReader.Name )
                                        {
                                            case "SideFilter":
                                                eSideFilterType eFilterType;
                                                // Enum names are matched ignoring case, so settings
                                                // parses to eSideFilterType.Settings.
                                                if ( Enum.TryParse<eSideFilterType>( stringFilterType, ignoreCase: true, result: out eFilterType ) )
                                                {

                                                    if ( !dataAllocationMap.ContainsKey( eFilterType ) )
                                                    {
                                                        dataAllocationMap.Add( eFilterType, new Dictionary<string, Dictionary<eSideFilterTriggersCollectionType, int>>() );
                                                    }
                                                    if ( !dataAllocationMap[ eFilterType ].ContainsKey( stringTag ) )
                                                    {
                                                        dataAllocationMap[ eFilterType ].Add( stringTag, new Dictionary<eSideFilterTriggersCollectionType, int>() );
                                                    }

                                                    eSideFilterTriggersCollectionType eTriggersCollectionType;
                                                    if ( Enum.TryParse<eSideFilterTriggersCollectionType>( stringTriggerCollectionType, ignoreCase: true, result: out eTriggersCollectionType ) )
                                                    {

                                                        if ( !dataAllocationMap[ eFilterType ][ stringTag ].ContainsKey( eTriggersCollectionType ) )
                                                        {
                                                            dataAllocationMap[ eFilterType ][ stringTag ].Add( eTriggersCollectionType, 0 );
                                                        }

                                                        // One record adds one to the count for its type, tag
                                                        // and collection type; the filling pass uses the
                                                        // total as the collection's initial capacity.
                                                        dataAllocationMap[ eFilterType ][ stringTag ][ eTriggersCollectionType ] = dataAllocationMap[ eFilterType ][ stringTag ][ eTriggersCollectionType ] + 1;
                                                    }
                                                }
                                                endOfSideFilter = true;
                                                break;
                                            case "Tag":
                                                if ( xmlReader.NodeType == XmlNodeType.Element )
                                                {
                                                    // GetValue returns the text of <Tag>text</Tag>; the
                                                    // end tag that follows is skipped because only start
                                                    // elements are handled.
                                                    stringTag = GetValue( xmlReader );
                                                }
                                                break;
                                            case "ID":
                                                if ( xmlReader.NodeType == XmlNodeType.Element )
                                                {
                                                    stringId = GetValue( xmlReader );
                                                }
                                                break;
                                            case "FilterType":
                                                if ( xmlReader.NodeType == XmlNodeType.Element )
                                                {
                                                    stringFilterType = GetValue( xmlReader );
                                                }
                                                break;
                                            case "TriggerCollectionType":
                                                if ( xmlReader.NodeType == XmlNodeType.Element )
                                                {
                                                    stringTriggerCollectionType = GetValue( xmlReader );
                                                }
                                                break;
                                        }
                                        if ( endOfSideFilter )
                                        {
                                            break;
                                        }
                                    }
                                }
                                break;
                        }
                    }
                }
            }

            return dataAllocationMap;
        }

        /// <summary>
        /// Filling pass. For each record it makes sure the filter-type and tag dictionaries exist
        /// (presized when a map is given), turns both regex texts into ids, and stores the row in a
        /// List&lt;string[]&gt; or a Hashtable according to TriggerCollectionType. Records whose
        /// filter type or collection type fails to parse are not stored. Values accumulate over the
        /// record's child elements, so the last occurrence of a field wins.
        /// </summary>
        private static void ReadSideFilterData(
            FileInfo fi, 
            Dictionary<eSideFilterType, Dictionary<string, Dictionary<eSideFilterTriggersCollectionType, object>>> data, 
            Dictionary<string, string> regexesMap, 
            Dictionary<string, string> regexes, 
            bool boolOveriteDuplicates, 
            Dictionary<eSideFilterType, 
                Dictionary<string, Dictionary<eSideFilterTriggersCollectionType, int>>> dataAllocationMap 
            )
        {
            using ( FileStream fileStream = fi.OpenRead() )
            {
                using ( XmlReader xmlReader = XmlReader.Create( fileStream ) )
                {
                    while ( xmlReader.Read() )
                    {
                        switch ( xmlReader.Name )
                        {
                            case "SideFilter":
                                if ( xmlReader.NodeType == XmlNodeType.Element && xmlReader.IsEmptyElement == false )
                                {

                                    string stringId = string.Empty;
                                    string stringFilterType = string.Empty;
                                    string stringTag = string.Empty;
                                    string stringTriggerCollectionType = string.Empty;
                                    string stringRS0 = string.Empty;
                                    string stringTargetText = string.Empty;
                                    string stringRegex = string.Empty;
                                    string stringRegexProcessingScope2 = string.Empty;
                                    string stringRegexText2 = string.Empty;
                                    string stringRegexCondition = string.Empty;

                                    while ( xmlReader.Read() )
                                    {
                                        bool endOfSideFilter = false;
                                        switch ( xmlReader.Name )
                                        {
                                            case "SideFilter":
                                                eSideFilterType eFilterType;
                                                if ( Enum.TryParse<eSideFilterType>( stringFilterType, ignoreCase: true, result: out eFilterType ) )
                                                {
                                                    if ( !data.ContainsKey( eFilterType ) )
                                                    {
                                                        if ( dataAllocationMap == null )
                                                        {
                                                            data.Add( eFilterType, new Dictionary<string, Dictionary<eSideFilterTriggersCollectionType, object>>() );
                                                        }
                                                        else
                                                        {
                                                            // The map comes from the same file, so every filter
                                                            // type reaching here was counted; its Count, the
                                                            // number of tags, is the initial capacity.
                                                            data.Add( eFilterType, new Dictionary<string, Dictionary<eSideFilterTriggersCollectionType, object>>( dataAllocationMap[ eFilterType ].Count ) );
                                                        }
                                                    }
                                                    if ( !data[ eFilterType ].ContainsKey( stringTag ) )
                                                    {
                                                        if ( dataAllocationMap == null )
                                                        {
                                                            data[ eFilterType ].Add( stringTag, new Dictionary<eSideFilterTriggersCollectionType, object>() );
                                                        }
                                                        else
                                                        {
                                                            // The tag entry exists in the map because the
                                                            // counting pass adds it whenever the filter type
                                                            // parses.
                                                            data[ eFilterType ].Add( stringTag, new Dictionary<eSideFilterTriggersCollectionType, object>( dataAllocationMap[ eFilterType ][ stringTag ].Count ) );
                                                        }
                                                    }

                                                    eSideFilterTriggersCollectionType eTriggersCollectionType;
                                                    if ( Enum.TryParse<eSideFilterTriggersCollectionType>( stringTriggerCollectionType, ignoreCase: true, result: out eTriggersCollectionType ) )
                                                    {

                                                        if ( !data[ eFilterType ][ stringTag ].ContainsKey( eTriggersCollectionType ) )
                                                        {
                                                            switch ( eTriggersCollectionType )
                                                            {
                                                                case eSideFilterTriggersCollectionType.List:
                                                                    if ( dataAllocationMap == null )
                                                                    {
                                                                        data[ eFilterType ][ stringTag ].Add( eTriggersCollectionType, new List<string[]>() );
                                                                    }
                                                                    else
                                                                    {
                                                                        // Initial capacity is the counted number of records
                                                                        // for this collection.
                                                                        data[ eFilterType ][ stringTag ].Add( eTriggersCollectionType, new List<string[]>( dataAllocationMap[ eFilterType ][ stringTag ][ eTriggersCollectionType ] ) );
                                                                    }
                                                                    break;
                                                                case eSideFilterTriggersCollectionType.Hashtable:
                                                                    if ( dataAllocationMap == null )
                                                                    {
                                                                        data[ eFilterType ][ stringTag ].Add( eTriggersCollectionType, new Hashtable() );
                                                                    }
                                                                    else
                                                                    {
                                                                        data[ eFilterType ][ stringTag ].Add( eTriggersCollectionType, new Hashtable( dataAllocationMap[ eFilterType ][ stringTag ][ eTriggersCollectionType ] ) );
                                                                    }
                                                                    break;
                                                                default:
                                                                    continue;
                                                            }
                                                        }

                                                        // T0's word count from WordIQ, stored as text in
                                                        // slot 1 of general List rows.
                                                        int intT0WordCount = WordIQ.ParseStringIntoWordStrings( stringRS0 ).Count;
                                                        string stringT4TranslatedRegex = string.Empty;
                                                        string stringT5TranslatedRegex2 = string.Empty;

                                                        // Regex texts are interned as ids numbered by the
                                                        // map's size at insertion, in first-seen order, with
                                                        // regexes as the reverse table. For example, a first
                                                        // record with RegexText "" and RegexText2 "" maps ""
                                                        // to "0" for both; a later RegexText \d+ gets "1",
                                                        // and regexes then holds 0 to "" and 1 to \d+. Empty
                                                        // text also gets an id.
                                                        if ( regexesMap.ContainsKey( stringRegex ) )
                                                        {
                                                            stringT4TranslatedRegex = regexesMap[ stringRegex ];
                                                        }
                                                        else
                                                        {
                                                            int t = regexesMap.Count;
                                                            stringT4TranslatedRegex = t.ToString();
                                                            regexesMap.Add( stringRegex, stringT4TranslatedRegex );
                                                            regexes.Add( stringT4TranslatedRegex, stringRegex );
                                                        }
                                                        if ( regexesMap.ContainsKey( stringRegexText2 ) )
                                                        {
                                                            stringT5TranslatedRegex2 = regexesMap[ stringRegexText2 ];
                                                        }
                                                        else
                                                        {
                                                            // Same interning for the second regex. Its id is
                                                            // taken after the first one's insert, so a new T2
                                                            // and a new T4 in one record get consecutive ids.
                                                            stringT5TranslatedRegex2 = regexesMap.Count.ToString();
                                                            regexesMap.Add( stringRegexText2, stringT5TranslatedRegex2 );
                                                            regexes.Add( stringT5TranslatedRegex2, stringRegexText2 );
                                                        }
                                                        switch ( eTriggersCollectionType )
                                                        {
                                                            case eSideFilterTriggersCollectionType.List:
                                                                List<string[]> l = ( List<string[]> ) data[ eFilterType ][ stringTag ][ eTriggersCollectionType ];
                                                                // When the list is full its capacity grows by five:
                                                                // presized to 3, the fourth record bumps it to 8
                                                                // before the Add.
                                                                if ( l.Capacity == l.Count )
                                                                {
                                                                    l.Capacity += 5;
                                                                }

                                                                // ImproperPhrases and SettingsReports keep raw texts
                                                                // with the record ID first: [ID, T0, T1, T2 regex
                                                                // text, T3, T4 regex text, T5]. Every other type
                                                                // stores [T0, T0 word count, T1, T2 regex id, T3, T4
                                                                // regex id, T5], so slots 3 and 5 must be resolved
                                                                // through the regexes table from the same parse.
                                                                if ( eFilterType == eSideFilterType.ImproperPhrases || eFilterType == eSideFilterType.SettingsReports )
                                                                {
                                                                    l.Add(new string[] { stringId, stringRS0, stringTargetText, stringRegex, stringRegexProcessingScope2, stringRegexText2, stringRegexCondition });
                                                                }
                                                                else
                                                                {
                                                                    l.Add(new string[] { stringRS0, intT0WordCount.ToString(), stringTargetText, stringT4TranslatedRegex, stringRegexProcessingScope2, stringT5TranslatedRegex2, stringRegexCondition });
                                                                }
                                                                break;
                                                            case eSideFilterTriggersCollectionType.Hashtable:
                                                                // A trigger that is run markup is keyed by the hash
                                                                // code of a TextExtendedIQ built from it, with value
                                                                // [T0 text, T1 text, [T2 id, T3, T4 id, T5]]. A
                                                                // later record with the same hash code replaces the
                                                                // earlier one whatever boolOveriteDuplicates says.
                                                                if ( stringRS0.StartsWith( "<w:r" ) )
                                                                {
                                                                    Hashtable hashTermToBeReplaced = ( Hashtable ) data[ eFilterType ][ stringTag ][ eTriggersCollectionType ];

                                                                    TextExtendedIQ oldTextSearchPhrase = new TextExtendedIQ( stringRS0, eCompareTypeSpacesHyphenes.Normalized );
                                                                    TextExtendedIQ targetTextSearchPhrase = new TextExtendedIQ( stringTargetText, eCompareTypeSpacesHyphenes.Normalized );

                                                                    object[] arrayConfigurableFilter = new object[]{ oldTextSearchPhrase,
                                                                                                                     targetTextSearchPhrase,
                                                                                                                     new string[] {
                                                                                                                         stringT4TranslatedRegex,
                                                                                                                         stringRegexProcessingScope2,
                                                                                                                         stringT5TranslatedRegex2,
                                                                                                                         stringRegexCondition
                                                                                                                     }
                                                                    };

                                                                    if ( !hashTermToBeReplaced.ContainsKey( oldTextSearchPhrase.GetHashCode() ) )
                                                                    {
                                                                        hashTermToBeReplaced.Add( oldTextSearchPhrase.GetHashCode(), arrayConfigurableFilter );
                                                                    }
                                                                    else
                                                                    {
                                                                        hashTermToBeReplaced[ oldTextSearchPhrase.GetHashCode() ] = arrayConfigurableFilter;
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    // A plain trigger is keyed by the T0 string, with
                                                                    // value [empty, empty, T1, T2 id, T3, T4 id, T5].
                                                                    string[] arrayConfigurableFilter = new string[]{string.Empty,
                                                                                                                    string.Empty,
                                                                                                                    stringTargetText,
                                                                                                                    stringT4TranslatedRegex,
                                                                                                                    stringRegexProcessingScope2,
                                                                                                                    stringT5TranslatedRegex2,
                                                                                                                    stringRegexCondition};
                                                                    Hashtable hashTermToBeReplaced = ( Hashtable ) data[ eFilterType ][ stringTag ][ eTriggersCollectionType ];
                                                                    if ( !hashTermToBeReplaced.ContainsKey( stringRS0 ) )
                                                                    {
                                                                        hashTermToBeReplaced.Add( stringRS0, arrayConfigurableFilter );
                                                                    }
                                                                    else
                                                                    {
                                                                        // Duplicate plain trigger: if the stored row's slot
                                                                        // 4 is empty, the new record's T1 and T2 id fill
                                                                        // slots 4 and 5 and the rest stays; otherwise the
                                                                        // row is replaced only when boolOveriteDuplicates is
                                                                        // true. For example, abc with T1 x and empty regexes
                                                                        // stores [, , x, 0, , 0, C]; a second abc with T1 y
                                                                        // and T2 id 1 turns it into [, , x, 0, y, 1, C].
                                                                        if ( string.IsNullOrEmpty( ( ( string[] ) hashTermToBeReplaced[ stringRS0 ] )[ 4 ] ) )
                                                                        {
                                                                            ( ( string[] ) hashTermToBeReplaced[ stringRS0 ] )[ 4 ] = stringTargetText;
                                                                            ( ( string[] ) hashTermToBeReplaced[ stringRS0 ] )[ 5 ] = stringT4TranslatedRegex;
                                                                        }
                                                                        else if ( boolOveriteDuplicates )
                                                                        {
                                                                            hashTermToBeReplaced[ stringRS0 ] = arrayConfigurableFilter;
                                                                        }
                                                                    }
                                                                }
                                                                break;
                                                            default:
                                                                continue;
                                                        }
                                                    }
                                                }
                                                // Also reached when the filter or collection type
                                                // fails to parse, so the outer loop resumes at the
                                                // next SideFilter start tag.
                                                endOfSideFilter = true;
                                                break;
                                            default:
                                                // Old element names and T0–T5 fill the same
                                                // variables, so files from before and after
                                                // ConvertDataFormat parse alike; ID, FilterType, Tag
                                                // and TriggerCollectionType have no T forms.
                                                if ( xmlReader.NodeType == XmlNodeType.Element )
                                                {
                                                    switch ( xmlReader.Name )
                                                    {
                                                        case "ID":
                                                            stringId = GetValue( xmlReader ); break;
                                                        case "FilterType":
                                                            stringFilterType = GetValue( xmlReader ); break;
                                                        case "Tag":
                                                            stringTag = GetValue( xmlReader ); break;
                                                        case "TriggerCollectionType":
                                                            stringTriggerCollectionType = GetValue( xmlReader ); break;
                                                        case "TriggerText":
                                                            stringRS0 = GetValue( xmlReader ); break;
                                                        case "RegexProcessingScope":
                                                            stringTargetText = GetValue( xmlReader ); break;
                                                        case "RegexText":
                                                            stringRegex = GetValue( xmlReader ); break;
                                                        case "RegexProcessingScope2":
                                                            stringRegexProcessingScope2 = GetValue( xmlReader ); break;
                                                        case "RegexText2":
                                                            stringRegexText2 = GetValue( xmlReader ); break;
                                                        case "RegexCondition":
                                                            stringRegexCondition = GetValue( xmlReader ); break;
                                                        case "T0":
                                                            stringRS0 = GetValue( xmlReader );
                                                            break;
                                                        case "T1":
                                                            stringTargetText = GetValue( xmlReader ); break;
                                                        case "T2":
                                                            stringRegex = GetValue( xmlReader ); break;
                                                        case "T3":
                                                            stringRegexProcessingScope2 = GetValue( xmlReader ); break;
                                                        case "T4":
                                                            stringRegexText2 = GetValue( xmlReader ); break;
                                                        case "T5":
                                                            stringRegexCondition = GetValue( xmlReader ); break;
                                                    }
                                                }
                                                break;
                                        }
                                        if ( endOfSideFilter )
                                        {
                                            break;
                                        }
                                    }
                                }
                                break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Same record parsing and storage layout as the overload above, but without presizing from
        /// a counting pass.
        /// </summary>
        private static void ReadSideFilterData( 
            FileInfo fi, 
            Dictionary<eSideFilterType, Dictionary<string, Dictionary<eSideFilterTriggersCollectionType, object>>> data, 
            Dictionary<string, string> regexesMap, 
            Dictionary<string, string> regexes, 
            bool boolOveriteDuplicates 
            )
        {
            using ( FileStream fileStream = fi.OpenRead() )
            {
                using ( XmlReader xmlReader = XmlReader.Create( fileStream ) )
                {
                    while ( xmlReader.Read() )
                    {
                        switch ( xmlReader.Name )
                        {
                            case "SideFilter":
                                if ( xmlReader.NodeType == XmlNodeType.Element && xmlReader.IsEmptyElement == false )
                                {

                                    string stringId = string.Empty;
                                    string stringFilterType = string.Empty;
                                    string stringTag = string.Empty;
                                    string stringTriggerCollectionType = string.Empty;
                                    string stringRS0 = string.Empty;
                                    string stringTargetText = string.Empty;
                                    string stringRegex = string.Empty;
                                    string stringRegexProcessingScope2 = string.Empty;
                                    string stringRegexText2 = string.Empty;
                                    string stringRegexCondition = string.Empty;

                                    while ( xmlReader.Read() )
                                    {
                                        bool endOfSideFilter = false;
                                        switch ( xmlReader.Name )
                                        {
                                            case "SideFilter":
                                                eSideFilterType eFilterType;
                                                if ( Enum.TryParse<eSideFilterType>( stringFilterType, ignoreCase: true, result: out eFilterType ) )
                                                {
                                                    if ( !data.ContainsKey( eFilterType ) )
                                                    {
                                                        data.Add( eFilterType, new Dictionary<string, Dictionary<eSideFilterTriggersCollectionType, object>>() );
                                                    }
                                                    if ( !data[ eFilterType ].ContainsKey( stringTag ) )
                                                    {
                                                        data[ eFilterType ].Add( stringTag, new Dictionary<eSideFilterTriggersCollectionType, object>() );
                                                    }

                                                    eSideFilterTriggersCollectionType eTriggersCollectionType;
                                                    if ( Enum.TryParse<eSideFilterTriggersCollectionType>( stringTriggerCollectionType, ignoreCase: true, result: out eTriggersCollectionType ) )
                                                    {

                                                        if ( !data[ eFilterType ][ stringTag ].ContainsKey( eTriggersCollectionType ) )
                                                        {
                                                            switch ( eTriggersCollectionType )
                                                            {
                                                                case eSideFilterTriggersCollectionType.List:
                                                                    data[ eFilterType ][ stringTag ].Add( eTriggersCollectionType, new List<string[]>() );
                                                                    break;
                                                                case eSideFilterTriggersCollectionType.Hashtable:
                                                                    data[ eFilterType ][ stringTag ].Add( eTriggersCollectionType, new Hashtable() );
                                                                    break;
                                                                default:
                                                                    continue;
                                                            }
                                                        }

                                                        int intT0WordCount = WordIQ.ParseStringIntoWordStrings( stringRS0 ).Count;
                                                        string stringT4TranslatedRegex = string.Empty;
                                                        string stringT5TranslatedRegex2 = string.Empty;

                                                        if ( regexesMap.ContainsKey( stringRegex ) )
                                                        {
                                                            stringT4TranslatedRegex = regexesMap[ stringRegex ];
                                                        }
                                                        else
                                                        {
                                                            int t = regexesMap.Count;
                                                            stringT4TranslatedRegex = t.ToString();
                                                            regexesMap.Add( stringRegex, stringT4TranslatedRegex );
                                                            regexes.Add( stringT4TranslatedRegex, stringRegex );
                                                        }
                                                        if ( regexesMap.ContainsKey( stringRegexText2 ) )
                                                        {
                                                            stringT5TranslatedRegex2 = regexesMap[ stringRegexText2 ];
                                                        }
                                                        else
                                                        {
                                                            stringT5TranslatedRegex2 = regexesMap.Count.ToString();
                                                            regexesMap.Add( stringRegexText2, stringT5TranslatedRegex2 );
                                                            regexes.Add( stringT5TranslatedRegex2, stringRegexText2 );
                                                        }
                                                        switch ( eTriggersCollectionType )
                                                        {
                                                            case eSideFilterTriggersCollectionType.List:
                                                                List<string[]> l = ( List<string[]> ) data[ eFilterType ][ stringTag ][ eTriggersCollectionType ];
                                                                if ( l.Capacity == l.Count )
                                                                {
                                                                    l.Capacity += 5;
                                                                }

                                                                if ( eFilterType == eSideFilterType.ImproperPhrases || eFilterType == eSideFilterType.SettingsReports )
                                                                {
                                                                    l.Add(new string[] { stringId, stringRS0, stringTargetText, stringRegex, stringRegexProcessingScope2, stringRegexText2, stringRegexCondition });
                                                                }
                                                                else
                                                                {
                                                                    l.Add(new string[] { stringRS0, intT0WordCount.ToString(), stringTargetText, stringT4TranslatedRegex, stringRegexProcessingScope2, stringT5TranslatedRegex2, stringRegexCondition });
                                                                }
                                                                break;
                                                            case eSideFilterTriggersCollectionType.Hashtable:
                                                                if ( stringRS0.StartsWith( "<w:r" ) )
                                                                {
                                                                    Hashtable hashTermToBeReplaced = ( Hashtable ) data[ eFilterType ][ stringTag ][ eTriggersCollectionType ];

                                                                    TextExtendedIQ oldTextSearchPhrase = new TextExtendedIQ( stringRS0, eCompareTypeSpacesHyphenes.Normalized );
                                                                    TextExtendedIQ targetTextSearchPhrase = new TextExtendedIQ( stringTargetText, eCompareTypeSpacesHyphenes.Normalized );

                                                                    object[] arrayConfigurableFilter = new object[]{ oldTextSearchPhrase,
                                                                                                                     targetTextSearchPhrase,
                                                                                                                     new string[] {
                                                                                                                         stringT4TranslatedRegex,
                                                                                                                         stringRegexProcessingScope2,
                                                                                                                         stringT5TranslatedRegex2,
                                                                                                                         stringRegexCondition
                                                                                                                     }
                                                                    };

                                                                    if ( !hashTermToBeReplaced.ContainsKey( oldTextSearchPhrase.GetHashCode() ) )
                                                                    {
                                                                        hashTermToBeReplaced.Add( oldTextSearchPhrase.GetHashCode(), arrayConfigurableFilter );
                                                                    }
                                                                    else
                                                                    {
                                                                        hashTermToBeReplaced[ oldTextSearchPhrase.GetHashCode() ] = arrayConfigurableFilter;
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    string[] arrayConfigurableFilter = new string[]{string.Empty,
                                                                                                                    string.Empty,
                                                                                                                    stringTargetText,
                                                                                                                    stringT4TranslatedRegex,
                                                                                                                    stringRegexProcessingScope2,
                                                                                                                    stringT5TranslatedRegex2,
                                                                                                                    stringRegexCondition};
                                                                    Hashtable hashTermToBeReplaced = ( Hashtable ) data[ eFilterType ][ stringTag ][ eTriggersCollectionType ];
                                                                    if ( !hashTermToBeReplaced.ContainsKey( stringRS0 ) )
                                                                    {
                                                                        hashTermToBeReplaced.Add( stringRS0, arrayConfigurableFilter );
                                                                    }
                                                                    else
                                                                    {
                                                                        if ( string.IsNullOrEmpty( ( ( string[] ) hashTermToBeReplaced[ stringRS0 ] )[ 4 ] ) )
                                                                        {
                                                                            ( ( string[] ) hashTermToBeReplaced[ stringRS0 ] )[ 4 ] = stringTargetText;
                                                                            ( ( string[] ) hashTermToBeReplaced[ stringRS0 ] )[ 5 ] = stringT4TranslatedRegex;
                                                                        }
                                                                        else if ( boolOveriteDuplicates )
                                                                        {
                                                                            hashTermToBeReplaced[ stringRS0 ] = arrayConfigurableFilter;
                                                                        }
                                                                    }
                                                                }
                                                                break;
                                                            default:
                                                                continue;
                                                        }
                                                    }
                                                }
                                                endOfSideFilter = true;
                                                break;
                                            default:
                                                if ( xmlReader.NodeType == XmlNodeType.Element )
                                                {
                                                    switch ( xmlReader.Name )
                                                    {
                                                        case "ID":
                                                            stringId = GetValue( xmlReader ); break;
                                                        case "FilterType":
                                                            stringFilterType = GetValue( xmlReader ); break;
                                                        case "Tag":
                                                            stringTag = GetValue( xmlReader ); break;
                                                        case "TriggerCollectionType":
                                                            stringTriggerCollectionType = GetValue( xmlReader ); break;
                                                        case "TriggerText":
                                                            stringRS0 = GetValue( xmlReader ); break;
                                                        case "RegexProcessingScope":
                                                            stringTargetText = GetValue( xmlReader ); break;
                                                        case "RegexText":
                                                            stringRegex = GetValue( xmlReader ); break;
                                                        case "RegexProcessingScope2":
                                                            stringRegexProcessingScope2 = GetValue( xmlReader ); break;
                                                        case "RegexText2":
                                                            stringRegexText2 = GetValue( xmlReader ); break;
                                                        case "RegexCondition":
                                                            stringRegexCondition = GetValue( xmlReader ); break;
                                                        case "T0":
                                                            stringRS0 = GetValue( xmlReader );
                                                            break;
                                                        case "T1":
                                                            stringTargetText = GetValue( xmlReader ); break;
                                                        case "T2":
                                                            stringRegex = GetValue( xmlReader ); break;
                                                        case "T3":
                                                            stringRegexProcessingScope2 = GetValue( xmlReader ); break;
                                                        case "T4":
                                                            stringRegexText2 = GetValue( xmlReader ); break;
                                                        case "T5":
                                                            stringRegexCondition = GetValue( xmlReader ); break;
                                                    }
                                                }
                                                break;
                                        }
                                        if ( endOfSideFilter )
                                        {
                                            break;
                                        }
                                    }
                                }
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Moves to the next node and returns its value. For an element with text content that is
        /// the text; for an empty element it is the value of whatever node follows, which may be
        /// whitespace or empty.
        /// </summary>
        private static string GetValue( XmlReader xmlReader )
        {
            xmlReader.Read();
            return xmlReader.Value;
        }

        /// <summary>
        /// Fills the pair and legend tables only when they are empty, so prefilled dictionaries are
        /// left as they are. Pairs map each opening mark to its closing mark. The legend maps both
        /// opening and closing marks to a missing-partner message, with the straight double quote
        /// entered once because it is its own partner.
        /// </summary>
        private static void GetPairedPunctuation( Dictionary<string, string> pairedPunctuation, Dictionary<string, string> pairedPunctuationLegend )
        {

            if ( pairedPunctuation == null )
            {
                pairedPunctuation = new Dictionary<string, string>();
            }

            if ( pairedPunctuation.Count == 0 )
            {

                // Dictionary.Add throws on a repeated key, so the curly quote constants must
                // differ from these ASCII marks.
                pairedPunctuation.Add( "[", "]" );
                pairedPunctuation.Add( "{", "}" );

                pairedPunctuation.Add( "\"", "\"" );
                pairedPunctuation.Add( "(", ")" );
                pairedPunctuation.Add( DocumentIQ.QUOTE_DBL_Q_OPEN.ToString(), DocumentIQ.QUOTE_DBL_Q_CLOSE.ToString() );

            }

            if ( pairedPunctuationLegend == null )
            {
                pairedPunctuationLegend = new Dictionary<string, string>();
            }
            if ( pairedPunctuationLegend.Count == 0 )
            {

                pairedPunctuationLegend.Add( "[", "Missing Close Square Bracket" );
                pairedPunctuationLegend.Add( "{", "Missing Close Curly Bracket" );

                pairedPunctuationLegend.Add( "\"", "Missing Straight Quote" );
                pairedPunctuationLegend.Add( "(", "Missing Close Parenthesis" );
                pairedPunctuationLegend.Add( DocumentIQ.QUOTE_DBL_Q_OPEN.ToString(), "Missing Close Curly Quote" );

                pairedPunctuationLegend.Add( "]", "Missing Open Square Bracket" );
                pairedPunctuationLegend.Add( "}", "Missing Open Curly Bracket" );

                pairedPunctuationLegend.Add( ")", "Missing Open Parenthesis" );
                pairedPunctuationLegend.Add( DocumentIQ.QUOTE_DBL_Q_CLOSE.ToString(), "Missing Open Curly Quote" );

                // Period keys with zero to three trailing spaces share one sentence-spacing
                // message; ". " and ".   " both map to EM_GROUP_INCORRECT_SPACING_AFTER_SENTENCE.
                pairedPunctuationLegend.Add( ".", EM_GROUP_INCORRECT_SPACING_AFTER_SENTENCE );
                pairedPunctuationLegend.Add( ". ", EM_GROUP_INCORRECT_SPACING_AFTER_SENTENCE );
                pairedPunctuationLegend.Add( ".  ", EM_GROUP_INCORRECT_SPACING_AFTER_SENTENCE );
                pairedPunctuationLegend.Add( ".   ", EM_GROUP_INCORRECT_SPACING_AFTER_SENTENCE );
            }
        }

        /// <summary>
        /// Returns an empty list when the term has neither words nor text. It passes the
        /// term-definition text keys and the same false/true flags that PluralizeTermWords names
        /// boolLastWordOnly and singularizeIfPossible, then turns each resulting form into one
        /// string.
        /// </summary>
        public static List<string> PluralizeTerm( GroupWordsIQ termDefinition, Dictionary<string, Hashtable> dictionaryTermDefinitionTexts )
        {
            List<string> listPluralizedVariations = new List<string>();

            if ( termDefinition.Words.Count == 0 && termDefinition.Text.Length == 0 )
                return listPluralizedVariations;

            List<string> words;

            if ( termDefinition.Words.Count == 0 )
            {
                // Parsed words are used only when the term has no Words; otherwise each Word's
                // Text is taken as is.
                words = WordIQ.ParseStringIntoWordStrings( termDefinition.Text );
            }
            else
            {
                words = termDefinition.Words.Select( t => t.Text ).ToList();
            }

            Pluralizer pluralizer = new Pluralizer();

            IList<Words> result = pluralizer.GetForms(
                dictionaryTermDefinitionTexts.Keys,
                new Words( words.Select( TextExtendedIQ.FromStringWithNoFormatting ) ),
                false,
                true,
                pluralizationType: PluralizationType.PluralizeService );

            listPluralizedVariations = result.Select( x => x.ToString() ).ToList();
            // Sorted in place with the comparison from DocumentIQ.GetComparisonTextLength.
            listPluralizedVariations.Sort( DocumentIQ.GetComparisonTextLength() );

            return listPluralizedVariations;
        }

        /// <summary>
        /// Same input rules as PluralizeTerm, but each form is returned as a list of word strings
        /// through the string overload, which also splits off trailing quotes.
        /// </summary>
        public static List<List<string>> PluralizeTermWords( GroupWordsIQ termDefinition, Dictionary<string, Hashtable> dictionaryTermDefinitionTexts, PluralizationType pluralizationType = PluralizationType.PluralizeService )
        {
            List<List<string>> listPlurilizedVariations = new List<List<string>>();

            if ( termDefinition.Words.Count == 0 && termDefinition.Text.Length == 0 )
                return listPlurilizedVariations;

            List<string> words = null;

            if ( termDefinition.Words.Count == 0 )
            {
                words = WordIQ.ParseStringIntoWordStrings( termDefinition.Text );
            }
            else
            {
                words = new List<string>();
                for ( int t = 0; t < termDefinition.Words.Count; t++ )
                {
                    words.Add( termDefinition.Words[ t ].Text );
                }
            }
            // Text is passed along with the words, but the overloads below hand only the words to
            // the pluralizer.
            listPlurilizedVariations = PluralizeTermWords( termDefinition.Text, words, dictionaryTermDefinitionTexts, pluralizationType: pluralizationType );

            return listPlurilizedVariations;
        }

        /// <summary>
        /// Fixes the flags to whole-term forms (boolLastWordOnly false) with singularizing allowed.
        /// </summary>
        public static List<List<string>> PluralizeTermWords( string stringText, List<string> listWords, Dictionary<string, Hashtable> dictionaryTermDefinitionTexts, PluralizationType pluralizationType = PluralizationType.PluralizeService )
        {
            return PluralizeTermWords( stringText, listWords, dictionaryTermDefinitionTexts, boolLastWordOnly: false, singularizeIfPossible: true, pluralizationType: pluralizationType );
        }

        /// <summary>
        /// Each form from the pluralizer becomes one list of word strings, with each of its words
        /// passed through SplitWordsOnLastQuote.
        /// </summary>
        public static List<List<string>> PluralizeTermWords( string stringText, List<string> listWords, Dictionary<string, Hashtable> dictionaryTermDefinitionTexts, bool boolLastWordOnly, bool singularizeIfPossible, PluralizationType pluralizationType = PluralizationType.PluralizeService )
        {
            Pluralizer pluralizer = new Pluralizer();

            IList<Words> result = pluralizer.GetForms(
                dictionaryTermDefinitionTexts.Keys,
                new Words( listWords.Select( TextExtendedIQ.FromStringWithNoFormatting ) ),
                boolLastWordOnly,
                singularizeIfPossible,
                pluralizationType: pluralizationType );

            {
                return result.Select( form => form.SelectMany( x => SplitWordsOnLastQuote( x.WordsStrings ) ).ToList() ).ToList();
            }
        }

        /// <summary>
        /// Drops empty words and yields the rest, except that a word starting with an upper-case
        /// letter and ending with DocumentIQ.QUOTE or QUOTE_H comes out as two items: the word
        /// without the mark, then the mark. For example, Buyer followed by QUOTE gives Buyer and
        /// QUOTE, while a lower-case word with the same ending stays whole.
        /// </summary>
        private static IEnumerable<string> SplitWordsOnLastQuote( IEnumerable<string> words )
        {
            foreach ( string word in words )
            {
                if ( word.Length == 0 ) continue;

                bool wordEndsWithAQuote = ( word[ word.Length - 1 ] == DocumentIQ.QUOTE || word[ word.Length - 1 ] == DocumentIQ.QUOTE_H );
                bool doSplit = wordEndsWithAQuote && char.IsUpper( word[ 0 ] );
                if ( doSplit )
                {
                    yield return word.Substring( 0, word.Length - 1 );
                    yield return word[ word.Length - 1 ].ToString( System.Globalization.CultureInfo.InvariantCulture );
                }
                else
                {
                    yield return word;
                }
            }
        }

        /// <summary>
        /// Character-level variant: parses the formatted text into words and returns each form as
        /// one flat list, made by joining every word's CharacterList in order.
        /// </summary>
        public static List<List<CharacterIQ>> PluralizeTermWords( TextExtendedIQ textExtendedIQ, Dictionary<string, Hashtable> dictionaryTermDefinitionTexts, bool boolLastWordOnly, bool singularizeIfPossible, PluralizationType pluralizationType = PluralizationType.PluralizeService )
        {
            Pluralizer pluralizer = new Pluralizer();

            List<TextExtendedIQ> listTerm = WordIQ.ParseStringIntoWordStrings( textExtendedIQ );

            IList<Words> result = pluralizer.GetForms(
                dictionaryTermDefinitionTexts.Keys,
                new Words( listTerm ),
                boolLastWordOnly,
                singularizeIfPossible,
                pluralizationType: pluralizationType );

            return result.Select( listResult => listResult.SelectMany( word => word.CharacterList ).ToList() ).ToList();
        }

        /// <summary>
        /// Turns strings into one flat list of unformatted CharacterIQ objects, one per character,
        /// with nothing added between strings; [ab, c] gives a, b, c.
        /// </summary>
        public static List<CharacterIQ> ConvertToCharacters( List<string> listStrings )
        {
            List<CharacterIQ> listReturnable = new List<CharacterIQ>();
            int intCount = 0;
            for ( int i = 0; i < listStrings.Count; i++ )
            {
                for ( int j = 0; j < listStrings[ i ].Length; j++ )
                {
                    listReturnable.Add(
                            new CharacterIQ(
                                listStrings[ i ][ j ],
                                String.Empty,
                                String.Empty,
                                String.Empty,
                                String.Empty,
                                eFontEffect.None,
                                eFontStyle.Regular,
                                eFontUnderlineStyle.None,
                                eTrackChanges.None,
                                eFieldCode.None
                                )
                               );
                    intCount++;
                }
            }
            return listReturnable;
        }

        /// <summary>
        /// Creates the shared StringPluralizationService on first call under _lockingObject, then
        /// returns that same instance to every caller.
        /// </summary>
        public static IPluralizationService GetPlurlalizeService()
        {
            lock ( DataObjectIQ._lockingObject )
            {
                if ( _pluralizationService == null )
                {
                    _pluralizationService = new StringPluralizationService();
                }
            }
            return _pluralizationService;
        }

        #region Data Storage For WorksWithIQ

        /// <summary>
        /// Process-wide store shared by every instance and the worker thread; the static accessors
        /// lock on this dictionary itself.
        /// </summary>
        private static Dictionary<string, object> _data = new Dictionary<string, object>();
        /// <summary>
        /// Per-instance store; Dispose replaces it with a new empty dictionary and LoadRunData
        /// refills it.
        /// </summary>
        private Dictionary<string, object> _runData = new Dictionary<string, object>();

        /// <summary>
        /// Guards only the lazy creation in GetPlurlalizeService.
        /// </summary>
        private static LockingObject _lockingObject = new LockingObject();
        private static IPluralizationService _pluralizationService = null;


        #endregion

        #region Constants ( Local )

        /// <summary>
        /// Also used as the legend message for the period-spacing keys in GetPairedPunctuation.
        /// </summary>
        public static string EM_GROUP_INCORRECT_SPACING_AFTER_SENTENCE = "Incorrect Spacing After Sentence";
        public static string EM_GROUP_INCORRECT_SPACING_AFTER_PARAGRAPH = "Extraneous Spaces After a Paragraph";

        #endregion

        #region Constants ( WorksWithIQ ) - These constants are used more then once, therefore, they are globalized.

        /// <summary>
        /// Key used in both stores: in _data for the main-file side filters and in _runData for the
        /// user-file ones.
        /// </summary>
        public const string PD_SYMENEX = "pd_symenex";
        public const string PD_SYMENEX_REGEXES_MAP = "pd_symenex_regexes_map";
        public const string PD_SYMENEX_REGEXES = "pd_symenex_regexes";
        public const string PD_SYMENEX_PAIRED_PUNCTUATIONS = "pd_symenex_pairedpunctuation";
        public const string PD_SYMENEX_PAIRED_PUNCTUATIONS_LEGEND = "pd_symenex_pairedpunctuationlegend";
        /// <summary>
        /// Stored last by GetStaticData; its presence in _data is what
        /// Delay_WaitForDataToLoadIfNecessary waits for.
        /// </summary>
        public const string PD_SYMENEX_DATA_LOADED = "pd_symenex_dataloaded";

        public const string ABBREVIATION_DELIMITERS = "Delimiters";

        public const string APPLICATION_SETTINGS = "Application_Settings";
        /// <summary>
        /// Settings tag whose Hashtable backs GetGlobalSettingParameter_String.
        /// </summary>
        public const string GLOBAL_SETTINGS = "Global_Settings";

        public const string PD_PLURAL_CACHE = "PLURAL_CACHE";
        public const string PD_PLURAL_ABBR_CACHE = "PLURAL_ABBR_CACHE";

        public const string LOCATOR_CHAR_MAP = "CharacterMap";
        /// <summary>
        /// Settings tag of the List read by GetTermsDelimiters; the converted delimiters are stored
        /// under TERMS_DELIMITER_LIST.
        /// </summary>
        public const string TERMS_DELIMITER = "Terms_Delimiter";
        public const string TERMS_DELIMITER_LIST = "TermsDelimiters";
        /// <summary>
        /// Key in _data for the last-name table extended with possessive forms.
        /// </summary>
        public const string POSSESSIVE_LASTNAMES = "PossessiveLastNames";
        /// <summary>
        /// Settings tag whose rows name, in slot 0, the Dynamic tags that get plural and possessive
        /// variants.
        /// </summary>
        public const string POSSESSIVE_FOR_DYNAMIC_CATEGORY = "PossessiveForDynamicCategory";
        public const string TERMS_HEADING_PARTS = "Heading_Part";

        public const string EDITING_MISTAKE_EXCLUSION = "Editing_Mistake_Exclusion";

        public const string UsedButNotDefinedExclusions = "UsedButNotDefinedExclusions";

        public const string IncompleteItemExclusions = "IncompleteItemExclusions";

        public const string IncompleteItemInclusions = "IncompleteItemInclusions";

        public const string LOCATIONS_EXCLUSIONS = "LocationsExclusions";

        /// <summary>
        /// Tag looked up under Settings by UsedNotDefinedSingleInstanceExceptionTriggers.
        /// </summary>
        public const string USED_NOT_DEFINED_SINGLE_INSTANCE_EXCEPTION_TRIGGERS = "UsedNotDefinedSingleInstanceExceptionTriggers";

        public const string PronounsExclusions = "Pronouns";

        public const string LegislationExclusionsForLaw = "LegislationExclusionsForLaw";
        public const string LegislationInclusionsForLaw = "LegislationInclusionsForLaw";
        public const string DocumentCapitalizationExceptions = "DocumentCapitalizationExceptions";
        public const string DocumentAbbreviationsCompany = "DocumentAbbreviationsCompany";
        public const string DocumentAbbreviations = "DocumentAbbreviations";
        /// <summary>
        /// Settings tag whose Hashtable backs GetInconsistentNumberingParameter_String.
        /// </summary>
        public const string INCONSISTENT_NUMBERING = "InconsistentNumbering";
        public const string CurrencyTag = "Currency";
        public const string DatesTag = "Dates";

        // TOC and TOA Data
        public const string RD_DICTIONARY_TAGS = "rd_dictionary_tags";
        public const string RD_DICTIONARY_TOC_PARAGRAPHS = "rd_dictionary_toc_paragraphs";
        public const string RD_DICTIONARY_TOA_PARAGRAPHS = "rd_dictionary_toa_paragraphs";

        public const string RD_LIST_PARAGRAPHS_TO_PROCESS = "rd_list_paragraphs_to_process";

        public const string RD_HASHTABLE_PARAGRAPHS_CHANGED = "rd_hashtable_paragraphs_changed";

        public const string RD_HASHTABLE_INSTANCES = "rd_hashtableInstances";
        public const string RD_HASHTABLE_INSTANCES_OFF = "rd_hashtableInstancesOff";

        public const string RD_DICTIONARY_TERM_DEFINITIONS_TEXTS = "rd_dictionaryTermDefinitionTexts";
        public const string RD_HASHTABLE_DEFINITIONS = "rd_hashtableDefinitions";

        public const string RD_DESCRIPTIONS = "rd_descriptions_by_type";

        public const string RD_GROUP_REVIEW_PHRASES = "rd_groupReviewPhrases";
        public const string RD_IMPROPER_PHRASES_MODEL = "rd_improperPhrasesModel";
        public const string RD_IP_REVIEW_PHRASES_REPLACEMENT_INFO = "rd_ip_reviewPhrasesReplacementInfo";

        // Space Counter
        public const string RD_ENFORCE_SPACES_AFTER_SENTENCE = "rd_enforce_number_Of_Spaces_After_Sentence";
        public const string RD_ENFORCE_SPACES_AFTER_SENTENCE_COUNT = "rd_enforce_number_of_spaces_after_sentence_count";

        public const string RD_STANDARD_PHRASES = "rd_standard_phrases";

        public const string RD_INCONSISTENT_MATCHING_SENSITIVITY = "rd_intInconsistentMatchingSensitivity";
        public const string RD_RESULT_GROUPING_MATCHING_SENSITIVITY = "rd_intResultGroupingMatchingSensitivity";
        public const string RD_INCONSISTENT_FILLER_SENSITIVITY = "rd_intInconsistentFillerSensitivity";
        public const string RD_RESULT_GROUPING_FILLER_SENSITIVITY = "rd_intResultGroupingFillerSensitivity";

        public const string RD_CONSISTENT_TRIGGER_OCCURANCE_COUNT = "rd_intConsistentTriggerOccuranceCount";
        public const string RD_CONSISTENT_WORD_COUNT = "rd_intConsistentWordCount";
        public const string RD_CONSISTENT_WORD_WEIGHT = "rd_intConsistentWordWeight";
        public const string RD_CONSISTENT_SCOPE = "rd_consistent_scope";
        public const string RD_REFERENCE_PHRASES = "rd_reference_phrases";
        public const string RD_REFERENCE_DOCUMENTS = "rd_reference_documents";
        public const string RD_MAX_LENGTH_DESCRIPTION = "rd_intMaxLengthDescription";
        public const string RD_DEFINITION_TERMS_PARAGRAPHS = "rd_definitionTermsParagraphs";

        public const string RD_DOCUMENT_FULL_NAME = "rd_documentfullname";

        // Linked documents
        public const string RD_LIST_LINKED_DOCUMENT_IDS = "rd_list_linked_documents_Ids";

        // Dictionary Linked Terms
        public const string RD_DICTIONARY_LINKED_TERMS = "rd_dictionaryLinkedTerms";
        public const string RD_DICTIONARY_LINKED_IDs = "rd_dictionaryLinkedIds";

        public const string RD_DICTIONARY_ACTION_DELEGATES = "rd_dictionaryActionDElegates";

        public const string RD_TERM_CANDIDATES_FOLLOWER = "rd_termCandidatesFollower";


        // A string delimiter.
        public const string STRING_FIELD_DELIMITER = "#";

        public const string RD_WXYZ_TO_BE_PART_OF_NUMBERING = "rd_WxyzToBePartOfNumbering";
        public const string RD_SUPPRESS_RESULT_FROM_NUMBERING = "rd_SuppressResultFromNumbering";

        /// <summary>
        /// Storage property names; LoadRunData stores their boolean values under the rd_ keys
        /// above.
        /// </summary>
        public const string WXYZ_TO_BE_PART_OF_NUMBERING = "WxyzToBePartOfNumbering";
        public const string SUPPRESS_RESULT_FROM_NUMBERING = "SuppressResultFromNumbering";

        public const string RD_SCHEDULE_PARAGRAPHS_ETC = "rd_schedule_paragraphs_etc";

        /// <summary>
        /// Storage property names read by LoadRunData for the two settings-assistant flags.
        /// </summary>
        public const string SettingsAssistantEnabledKey = "SettingsAssistantEnabled";
        public const string SettingsAssistantIncompleteItemsDoneKey = "SettingsAssistantIncompleteItemsDone";

        public const string RD_LINKED_DEFINITIONS_BY_TEXT = "rd_linked_definitions_by_text";

        #endregion Constants ( WorksWithIQ )

        /// <summary>
        /// Runs on the worker thread. The order matters: PD_SYMENEX must be stored before the
        /// delimiter, last-name and possessive steps, which read it back from _data.
        /// </summary>
        private static void GetStaticData()
        {
            Dictionary<eSideFilterType, Dictionary<string, Dictionary<eSideFilterTriggersCollectionType, Object>>> sideFilters = new Dictionary<eSideFilterType, Dictionary<string, Dictionary<eSideFilterTriggersCollectionType, Object>>>();
            Dictionary<string, string> regexesMap = new Dictionary<string, string>();
            Dictionary<string, string> regexes = new Dictionary<string, string>();

            // The static set comes from the main storage file, with duplicate overwriting at its
            // default false; a missing main file leaves it empty.
            GetSymenexPDData( TermDefinitionStorage.MAIN_DATA_STORAGE_FILE, sideFilters, regexesMap, regexes );
            SetData( PD_SYMENEX, sideFilters );
            SetData( PD_SYMENEX_REGEXES, regexes );
            SetData( PD_SYMENEX_REGEXES_MAP, regexesMap );

            List<string> listTermsDelimiters = new List<string>();
            // A missing Settings tag or List makes the helper throw KeyNotFoundException, which
            // leaves an empty list stored instead; other exception types are not caught here.
            try { listTermsDelimiters = GetTermsDelimiters(); } catch ( KeyNotFoundException ) { }
            SetData( TERMS_DELIMITER_LIST, listTermsDelimiters );

            Hashtable hashPossesiveLastnames = new Hashtable();
            try { hashPossesiveLastnames = GetPossessiveLastnames(); } catch ( KeyNotFoundException ) { }
            SetData( POSSESSIVE_LASTNAMES, hashPossesiveLastnames );

            // This step changes the dictionaries already stored under PD_SYMENEX in place, adding
            // plural and possessive entries, so it must come after the SetData calls above.
            try { ExtendSideFilterDataWithPossessiveForms(); } catch ( KeyNotFoundException ) { }

            // Let's dereference the data that is no longer needed.
            sideFilters = null;
            // Clearing these locals does not touch the stored objects, which _data still
            // references.
            regexesMap = null;
            regexes = null;
            listTermsDelimiters = null;
            hashPossesiveLastnames = null;

            // Lets add a new data entry ensuring all data has been loaded fully and signal that by adding the following line.
            SetData( PD_SYMENEX_DATA_LOADED, true );
            // The flag above was stored only after every change, so any reader it releases sees
            // the extended data.
            System.Threading.Thread.Sleep( 50 );

            // This will claim all memeory that is not used any longer.
            GC.Collect();
        }

        /// <summary>
        /// Converts slot 0 of each Settings/Terms_Delimiter row. A single character is kept, a
        /// longer integer string becomes the character with that code, and anything else is kept as
        /// text: "9" stays the digit because Char.TryParse accepts it first, "32" becomes a space,
        /// and "--" stays "--". Reads _data directly because GetData would wait for the flag this
        /// thread has not set yet.
        /// </summary>
        private static List<string> GetTermsDelimiters()
        {
            object PD_SYMENEX = null;
            if ( _data.ContainsKey( DataObjectIQ.PD_SYMENEX ) )
            {
                PD_SYMENEX = _data[ DataObjectIQ.PD_SYMENEX ];
            }
            if ( PD_SYMENEX == null )
            {
                return new List<string>();
            }

            Dictionary<eSideFilterType, Dictionary<string, Dictionary<eSideFilterTriggersCollectionType, Object>>> sideFilters = ( Dictionary<eSideFilterType, Dictionary<string, Dictionary<eSideFilterTriggersCollectionType, Object>>> ) PD_SYMENEX;

            // A missing Settings or Terms_Delimiter entry throws KeyNotFoundException, which
            // GetStaticData catches. An integer outside 0–65535 makes Convert.ToChar throw
            // OverflowException, which it does not catch.
            List<string[]> filterDelimiters = sideFilters[ eSideFilterType.Settings ][ TERMS_DELIMITER ][ eSideFilterTriggersCollectionType.List ] as List<string[]>;
            List<string> delimiters = new List<string>();

            foreach ( string[] d in filterDelimiters )
            {
                string strDelimiter = d[ 0 ];
                char delimiter;
                int delimiterAsNumber;

                if ( Char.TryParse( strDelimiter, out delimiter ) )
                {
                    delimiters.Add( delimiter.ToString( System.Globalization.CultureInfo.InvariantCulture ) );
                }
                else if ( Int32.TryParse( strDelimiter, out delimiterAsNumber ) )
                {
                    delimiters.Add( ( Convert.ToChar( delimiterAsNumber ) ).ToString( System.Globalization.CultureInfo.InvariantCulture ) );
                }
                else
                {
                    delimiters.Add( strDelimiter );
                }
            }

            return delimiters;
        }

        /// <summary>
        /// Starts from a copy of the Names_US/Last Hashtable and adds, for each name, possessive
        /// forms built with QUOTE and QUOTE_H, plus the ends-with-s forms whenever BaseFormChange
        /// returns non-empty ones. Any exception inside the loop is swallowed, and whatever was
        /// added so far is returned.
        /// </summary>
        private static Hashtable GetPossessiveLastnames()
        {
            object PD_SYMENEX = null;
            if ( _data.ContainsKey( DataObjectIQ.PD_SYMENEX ) )
            {
                PD_SYMENEX = _data[ DataObjectIQ.PD_SYMENEX ];
            }
            if ( PD_SYMENEX == null )
            {
                return new Hashtable();
            }

            Dictionary<eSideFilterType, Dictionary<string, Dictionary<eSideFilterTriggersCollectionType, Object>>> sideFilters = ( Dictionary<eSideFilterType, Dictionary<string, Dictionary<eSideFilterTriggersCollectionType, Object>>> ) PD_SYMENEX;

            // A missing Names_US or Last entry throws KeyNotFoundException, and GetStaticData then
            // stores an empty table.
            Hashtable hashPossessiveLastnames = sideFilters[ eSideFilterType.Names_US ][ "Last" ][ eSideFilterTriggersCollectionType.Hashtable ] as Hashtable;

            if ( hashPossessiveLastnames != null )
            {
                // The copy lets the loop enumerate the source while adding to the result; adding
                // to a Hashtable during its own enumeration would throw.
                Hashtable returnableHash = new Hashtable( hashPossessiveLastnames );
                // Lets pluralize the possesive lastname and add it to the list
                try
                {
                    foreach ( DictionaryEntry lastname in hashPossessiveLastnames )
                    {
                        // Normal apostrophe
                        string normalPossesivelastName = BaseFormChange.CreatePossesive( DocumentIQ.QUOTE, lastname.Key.ToString() );
                        // Each variant takes the base name's value and is added only if absent, so
                        // entries already present keep their original value.
                        if ( !returnableHash.ContainsKey( normalPossesivelastName ) )
                        {
                            returnableHash.Add( normalPossesivelastName, lastname.Value );
                        }
                        // Right apostrophe
                        string rightPossesivelastName = BaseFormChange.CreatePossesive( DocumentIQ.QUOTE_H, lastname.Key.ToString() );
                        if ( !returnableHash.ContainsKey( rightPossesivelastName ) )
                        {
                            returnableHash.Add( rightPossesivelastName, lastname.Value );
                        }

                        // Normal apostrophe when the name ends with s
                        string normalPossesivelastNameWhenEndsWithS = BaseFormChange.CreatePossesiveWhenEndsWithS( DocumentIQ.QUOTE, lastname.Key.ToString() );
                        if ( !string.IsNullOrEmpty( normalPossesivelastNameWhenEndsWithS ) && !returnableHash.ContainsKey( normalPossesivelastNameWhenEndsWithS ) )
                        {
                            returnableHash.Add( normalPossesivelastNameWhenEndsWithS, lastname.Value );
                        }

                        // Right apostrophe when the name ends with s
                        string rightPossesivelastNameWhenEndsWithS = BaseFormChange.CreatePossesiveWhenEndsWithS( DocumentIQ.QUOTE_H, lastname.Key.ToString() );
                        if ( !string.IsNullOrEmpty( rightPossesivelastNameWhenEndsWithS ) && !returnableHash.ContainsKey( rightPossesivelastNameWhenEndsWithS ) )
                        {
                            returnableHash.Add( rightPossesivelastNameWhenEndsWithS, lastname.Value );
                        }
                    }
                }
                catch ( Exception )
                {

                }
                return returnableHash;
            }
            return new Hashtable();
        }

        /// <summary>
        /// Returns slot 0 of each Settings/PossessiveForDynamicCategory row, the Dynamic tags to
        /// extend. The as cast gives an empty result when that collection is not a
        /// List&lt;string[]&gt;; missing keys throw KeyNotFoundException.
        /// </summary>
        private static List<string> GetDynamicCategoriesToAddPossessive()
        {
            object PD_SYMENEX = null;
            if ( _data.ContainsKey( DataObjectIQ.PD_SYMENEX ) )
            {
                PD_SYMENEX = _data[ DataObjectIQ.PD_SYMENEX ];
            }
            if ( PD_SYMENEX == null )
            {
                return new List<string>();
            }

            Dictionary<eSideFilterType, Dictionary<string, Dictionary<eSideFilterTriggersCollectionType, Object>>> sideFilters = ( Dictionary<eSideFilterType, Dictionary<string, Dictionary<eSideFilterTriggersCollectionType, Object>>> ) PD_SYMENEX;

            List<string[]> listFilter = sideFilters[ eSideFilterType.Settings ][ POSSESSIVE_FOR_DYNAMIC_CATEGORY ][ eSideFilterTriggersCollectionType.List ] as List<string[]>;

            if ( listFilter == null )
            {
                return new List<string>();
            }
            else
            {
                return listFilter.Select( filter => filter[ 0 ] ).ToList();
            }
        }

        /// <summary>
        /// Extends selected Dynamic side filters in place with plural and possessive variants.
        /// Plural forms are cached in a serialized file and reused only when that file is newer
        /// than the main storage file and carries the same assembly file version; otherwise every
        /// plural is computed again.
        /// </summary>
        private static void ExtendSideFilterDataWithPossessiveForms()
        {

            string stringAssemblyNumber = GetAssemblyFileVersion();
            List<string> listDynamicColumnName = GetDynamicCategoriesToAddPossessive();
            ToPluralChange pluralChange = new ToPluralChange( PluralizationType.PluralizeService );

            // For a bug fix where the forms for "&#151;" were not found. 
            StringBuilder sbHtmlDash = new StringBuilder();

            // Let's load the plural forms saved from a previous start up.
            Hashtable hashPluralForms = new Hashtable();
            int intPreviousPluralFormsCount = 0;
            DataObjectStaticData staticData = null;
            // A main file written after the cache, or a cache from another file version, leaves
            // hashPluralForms empty and intPreviousPluralFormsCount at 0.
            if ( 
                TermDefinitionStorage.DATA_OBJECT_SERIALIZED.Exists && 
                ( TermDefinitionStorage.MAIN_DATA_STORAGE_FILE.LastWriteTimeUtc < TermDefinitionStorage.DATA_OBJECT_SERIALIZED.LastWriteTimeUtc )
               )
            {
                // staticData is kept even when its version differs, for the comparison that
                // decides whether to save.
                staticData = DataObjectStaticData.LoadStaticData();
                if ( staticData != null && staticData.AssemblyFileVersion == stringAssemblyNumber )
                {
                    hashPluralForms = staticData.PluralForms;
                    intPreviousPluralFormsCount = hashPluralForms.Count;
                }
            }

            object PD_SYMENEX = null;
            if ( _data.ContainsKey( DataObjectIQ.PD_SYMENEX ) )
            {
                PD_SYMENEX = _data[ DataObjectIQ.PD_SYMENEX ];
            }
            // Without side filters there is nothing to extend, and the method returns before the
            // cache save.
            if ( PD_SYMENEX == null ) return;
            Dictionary<eSideFilterType, Dictionary<string, Dictionary<eSideFilterTriggersCollectionType, Object>>> sideFilters = ( Dictionary<eSideFilterType, Dictionary<string, Dictionary<eSideFilterTriggersCollectionType, Object>>> ) PD_SYMENEX;

            // Throws KeyNotFoundException if no Dynamic filters were parsed; GetStaticData catches
            // it.
            foreach ( KeyValuePair<string, Dictionary<eSideFilterTriggersCollectionType, object>> sideFilter in sideFilters[ eSideFilterType.Dynamic ] )
            {

                // Only Dynamic tags named in PossessiveForDynamicCategory are extended.
                if ( listDynamicColumnName.Contains( sideFilter.Key ) )
                {
                    foreach ( KeyValuePair<eSideFilterTriggersCollectionType, object> detailSideFilter in sideFilter.Value )
                    {
                        switch ( detailSideFilter.Key )
                        {
                            case eSideFilterTriggersCollectionType.List:
                                List<string[]> list = detailSideFilter.Value as List<string[]>;
                                List<string[]> listPossesive1 = new List<string[]>();
                                List<string[]> listPossesive2 = new List<string[]>();
                                if ( list != null )
                                {
                                    foreach ( string[] filterByCategory in list )
                                    {
                                        // The copy keeps every slot of the source row and replaces
                                        // only slot 0 with the plural text.
                                        List<string> listFilterByCategory = new List<string>( filterByCategory );

                                        // Let's get the single plural form of the term.
                                        if ( !hashPluralForms.ContainsKey( filterByCategory[ 0 ] ) )
                                        {
                                            // Changes only the last word, at index Count - 1, of
                                            // the parsed text. A null result skips only the plural
                                            // row; the original row still gets its possessive
                                            // forms below, and the text is not cached, so it is
                                            // tried again at the next start.
                                            Words formUnderChanged = new Words( WordIQ.ParseStringIntoWordStrings( new TextExtendedIQ( filterByCategory[ 0 ], eCompareTypeSpacesHyphenes.Normalized ) ) );
                                            Words formUnderChanges = pluralChange.Change( formUnderChanged, formUnderChanged.Count - 1 );

                                            if ( formUnderChanges == null )
                                            {

                                                continue;
                                            }
                                            listFilterByCategory[ 0 ] = formUnderChanges.ToString();

                                            // Plurals are cached by the original text, so later
                                            // rows and the next start can reuse them while the
                                            // cache stays valid.
                                            hashPluralForms.Add( filterByCategory[ 0 ], formUnderChanges.ToString() );
                                        }
                                        else
                                        {
                                            listFilterByCategory[ 0 ] = hashPluralForms[ filterByCategory[ 0 ] ].ToString();
                                        }
                                        listPossesive1.Add( listFilterByCategory.ToArray() );
                                    }

                                    // Plural rows are appended before the possessive pass, so
                                    // possessives cover both singular and plural rows. For
                                    // example, 1 row with a plural found becomes 2 rows, then 4 to
                                    // 8 possessive rows are appended, 6 to 10 in all.
                                    list.AddRange( listPossesive1 );

                                    // Let's add the possessive forms of the singular and plural terms.
                                    foreach ( string[] filterByCategory in list )
                                    {
                                        // Two possessive forms are always added, and the two
                                        // ends-with-s forms only when non-empty; rows are not
                                        // checked against existing ones, so equal texts can
                                        // repeat.
                                        string strOldSideFilterTextPossesive1 = BaseFormChange.CreatePossesive( DocumentIQ.QUOTE, filterByCategory[ 0 ], sbHtmlDash );
                                        string strOldSideFilterTextPossesive2 = BaseFormChange.CreatePossesive( DocumentIQ.QUOTE_H, filterByCategory[ 0 ], sbHtmlDash );
                                        string strOldSideFilterTextPossesive3 = BaseFormChange.CreatePossesiveWhenEndsWithS( DocumentIQ.QUOTE, filterByCategory[ 0 ], sbHtmlDash );
                                        string strOldSideFilterTextPossesive4 = BaseFormChange.CreatePossesiveWhenEndsWithS( DocumentIQ.QUOTE_H, filterByCategory[ 0 ], sbHtmlDash );

                                        List<string> listFilterByCategory1 = new List<string>( filterByCategory );
                                        listFilterByCategory1[ 0 ] = strOldSideFilterTextPossesive1;
                                        listPossesive2.Add( listFilterByCategory1.ToArray() );

                                        List<string> listFilterByCategory2 = new List<string>( filterByCategory );
                                        listFilterByCategory2[ 0 ] = strOldSideFilterTextPossesive2;
                                        listPossesive2.Add( listFilterByCategory2.ToArray() );

                                        if ( !string.IsNullOrEmpty( strOldSideFilterTextPossesive3 ) )
                                        {
                                            List<string> listFilterByCategory3 = new List<string>( filterByCategory );
                                            listFilterByCategory3[ 0 ] = strOldSideFilterTextPossesive3;
                                            listPossesive2.Add( listFilterByCategory3.ToArray() );
                                        }
                                        if ( !string.IsNullOrEmpty( strOldSideFilterTextPossesive4 ) )
                                        {
                                            List<string> listFilterByCategory4 = new List<string>( filterByCategory );
                                            listFilterByCategory4[ 0 ] = strOldSideFilterTextPossesive4;
                                            listPossesive2.Add( listFilterByCategory4.ToArray() );
                                        }
                                    }

                                    list.AddRange( listPossesive2 );
                                }
                                break;
                            case eSideFilterTriggersCollectionType.Hashtable:
                                // Same two steps for a Hashtable: plurals first, then possessives
                                // of every key, including the new plurals. New keys are gathered
                                // in separate tables and added after each loop, because a
                                // Hashtable cannot be changed while it is being enumerated; keys
                                // already in hash keep their values.
                                Hashtable hash = detailSideFilter.Value as Hashtable;
                                if ( hash != null )
                                {
                                    Hashtable newHash = new Hashtable();
                                    Hashtable newHashPossesive = new Hashtable();

                                    foreach ( DictionaryEntry de in hash )
                                    {
                                        if ( !hashPluralForms.ContainsKey( de.Key.ToString() ) )
                                        {
                                            Words formUnderChanged = new Words( WordIQ.ParseStringIntoWordStrings( new TextExtendedIQ( de.Key.ToString(), eCompareTypeSpacesHyphenes.Normalized ) ) );
                                            Words formUnderChanges = pluralChange.Change( formUnderChanged, formUnderChanged.Count - 1 );

                                            if ( formUnderChanges == null )
                                            {

                                                // A key with no plural form is skipped and not
                                                // cached, so it is computed again at the next start.
                                                continue;
                                            }

                                            string strOldSideFilterTextPossesive = formUnderChanges.ToString();

                                            hashPluralForms.Add( de.Key.ToString(), strOldSideFilterTextPossesive );
                                            // The plural is cached even when it already exists as
                                            // a key of hash, but then it is not added a second
                                            // time.
                                            if ( !newHash.ContainsKey( strOldSideFilterTextPossesive ) && !hash.ContainsKey( strOldSideFilterTextPossesive ) )
                                            {
                                                newHash.Add( strOldSideFilterTextPossesive, de.Value );
                                            }
                                        }
                                        else
                                        {
                                            string strOldSideFilterTextPossesive = hashPluralForms[ de.Key ].ToString();

                                            if ( !newHash.ContainsKey( strOldSideFilterTextPossesive ) && !hash.ContainsKey( strOldSideFilterTextPossesive ) )
                                            {
                                                newHash.Add( strOldSideFilterTextPossesive, de.Value );
                                            }
                                        }
                                    }

                                    // Plural keys are added first, so the possessive loop that
                                    // follows also builds forms for them.
                                    foreach ( DictionaryEntry entry in newHash )
                                    {
                                        hash.Add( entry.Key, entry.Value );
                                    }

                                    // Let's add the possessive forms of the singular and plural terms.
                                    foreach ( DictionaryEntry entry in hash )
                                    {
                                        string alternativeForm1 = BaseFormChange.CreatePossesive( DocumentIQ.QUOTE, entry.Key.ToString() );
                                        if ( !newHashPossesive.ContainsKey( alternativeForm1 ) && !hash.ContainsKey( alternativeForm1 ) )
                                        {
                                            newHashPossesive.Add( alternativeForm1, entry.Value );
                                        }
                                        string alternativeForm2 = BaseFormChange.CreatePossesive( DocumentIQ.QUOTE_H, entry.Key.ToString() );
                                        if ( !newHashPossesive.ContainsKey( alternativeForm2 ) && !hash.ContainsKey( alternativeForm2 ) )
                                        {
                                            newHashPossesive.Add( alternativeForm2, entry.Value );
                                        }
                                        string alternativeForm3 = BaseFormChange.CreatePossesiveWhenEndsWithS( DocumentIQ.QUOTE, entry.Key.ToString() );
                                        if ( !string.IsNullOrEmpty( alternativeForm3 ) && !newHashPossesive.ContainsKey( alternativeForm3 ) && !hash.ContainsKey( alternativeForm3 ) )
                                        {
                                            newHashPossesive.Add( alternativeForm3, entry.Value );
                                        }
                                        string alternativeForm4 = BaseFormChange.CreatePossesiveWhenEndsWithS( DocumentIQ.QUOTE_H, entry.Key.ToString() );
                                        if ( !string.IsNullOrEmpty( alternativeForm4 ) && !newHashPossesive.ContainsKey( alternativeForm4 ) && !hash.ContainsKey( alternativeForm4 ) )
                                        {
                                            newHashPossesive.Add( alternativeForm4, entry.Value );
                                        }
                                    }

                                    foreach ( DictionaryEntry entry in newHashPossesive )
                                    {
                                        hash.Add( entry.Key, entry.Value );
                                    }
                                }
                                break;
                        }
                    }
                }

            }

            {
                // Let's serialize this data for the next start up in this assembly.
                if
                    (

                        ( hashPluralForms.Count != intPreviousPluralFormsCount ) ||
                        (
                            ( TermDefinitionStorage.MAIN_DATA_STORAGE_FILE.LastWriteTimeUtc >= TermDefinitionStorage.DATA_OBJECT_SERIALIZED.LastWriteTimeUtc ) ||
                            ( staticData != null && staticData.AssemblyFileVersion != stringAssemblyNumber )
                        )
                 )
                {
                    // Written when the count changed, when the main file is not older than the
                    // cache (a missing cache file reports the earliest file time, so this holds),
                    // or when the loaded version differs. The saved cache holds every plural known
                    // now, loaded and new, tagged with the current assembly file version.
                    DataObjectStaticData staticDataToBeUpdated = new DataObjectStaticData()
                    {
                        PluralForms = hashPluralForms,
                        AssemblyFileVersion = stringAssemblyNumber
                    };
                    staticDataToBeUpdated.SaveStaticData();
                }
            }
        }

        /// <summary>
        /// Returns the executing assembly's file version, which keys the plural cache so forms
        /// saved by another build are not reused.
        /// </summary>
        private static string GetAssemblyFileVersion()
        {
            FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo( Assembly.GetExecutingAssembly().Location );
            return versionInfo.FileVersion;
        }

        /// <summary>
        /// Disposes every cached description and empties the lists and the cache, then resets each
        /// run-data value, clearing exact Hashtables that others may still hold, and swaps in a new
        /// empty dictionary. Static data is not touched, and run data stays empty until LoadRunData
        /// runs again, as Reset does.
        /// </summary>
        public void Dispose()
        {
            if ( _descriptionsByType != null )
            {
                foreach ( KeyValuePair<string, List<DescriptionIQ>> entry in _descriptionsByType )
                {
                    if ( entry.Value != null )
                    {
                        foreach ( DescriptionIQ description1 in entry.Value )
                        {
                            description1.Dispose();
                        }
                        entry.Value.Clear();

                    }
                }
                _descriptionsByType.Clear();
            }

            if ( _runData != null )
            {
                foreach ( KeyValuePair<string, object> entry in _runData )
                {
                    // A null run-data value makes resetObject throw here.
                    resetObject( entry.Value );
                }
                _runData.Clear();

            }
            _runData = new Dictionary<string, object>();
        }

        /// <summary>
        /// Rebuilds run data from disk, repeating the conversion and upgrade checks for the default
        /// location and rereading the settings-assistant flags and the static LoggingEnabled.
        /// </summary>
        public void Reset()
        {
            Dispose();
            LoadRunData();
        }

        /// <summary>
        /// Returns the caption for stringDataType followed by the suffix. An unknown type is added
        /// to the caller's dictionary as its own caption, so the dictionary grows. For example,
        /// {Terms: Defined Terms} with Terms and " (3)" gives "Defined Terms (3)", while Dates
        /// gives "Dates (3)" and adds Dates: Dates.
        /// </summary>
        public static string GetTitleDescription( Dictionary<string, string> dictionaryCaptions, string stringDataType, string stringSuffix )
        {
            String captionToReturn = String.Empty;
            StringBuilder sbTitleFinal = new StringBuilder();
            if ( dictionaryCaptions.ContainsKey( stringDataType ) )
            {
                sbTitleFinal.Append( dictionaryCaptions[ stringDataType ] );
            }
            else
            {
                // Let's add the string to the table.
                dictionaryCaptions.Add( stringDataType, stringDataType );
                sbTitleFinal.Append( stringDataType );
            }
            sbTitleFinal.Append( stringSuffix );

            return sbTitleFinal.ToString();
        }

        /// <summary>
        /// Boolean.TryParse accepts True or False in any case; any other text yields false, but a
        /// parameter missing from Global_Settings still throws in the string getter.
        /// </summary>
        public static bool GetGlobalSettingParameter_Bool( eGlobalSettingsParameters globalSettingsParameter )
        {
            Boolean boolSettingEnabled = false;
            Boolean.TryParse( GetGlobalSettingParameter_String( globalSettingsParameter ), out boolSettingEnabled );
            return boolSettingEnabled;
        }

        /// <summary>
        /// Looks up the parameter's enum name in the Settings/Global_Settings Hashtable and returns
        /// slot 2, which ReadSideFilterData fills with the record's T1 for plain-text triggers. A
        /// missing name makes the indexer return null, so the [2] access throws
        /// NullReferenceException; missing tags throw KeyNotFoundException. SideFilters waits for
        /// the static load first.
        /// </summary>
        public static string GetGlobalSettingParameter_String( eGlobalSettingsParameters globalSettingsParameter )
        {
            String stringGlobalParameter = string.Empty;
            stringGlobalParameter = ( ( string[] ) ( ( Hashtable ) ( SideFilters[ eSideFilterType.Settings ][ GLOBAL_SETTINGS ][ eSideFilterTriggersCollectionType.Hashtable ] ) )[ globalSettingsParameter.ToString() ] )[ 2 ];
            return stringGlobalParameter;
        }
        /// <summary>
        /// Same lookup against Settings/InconsistentNumbering, again returning slot 2, the record's
        /// T1.
        /// </summary>
        public static string GetInconsistentNumberingParameter_String( eInconsistentNumberingParameters inconsistentNumberingParameter )
        {
            String stringInconsistentNumberingParameter = string.Empty;
            stringInconsistentNumberingParameter = ( ( string[] ) ( ( Hashtable ) ( SideFilters[ eSideFilterType.Settings ][ INCONSISTENT_NUMBERING ][ eSideFilterTriggersCollectionType.Hashtable ] ) )[ inconsistentNumberingParameter.ToString() ] )[ 2 ];
            return stringInconsistentNumberingParameter;
        }

        /// <summary>
        /// Built by LoadRunData from the storage it read, used for the IncompletedItem
        /// descriptions, and replaced on each reload.
        /// </summary>
        private IncompleteItemSettings incompleteItemSettings;
    }

}
