using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Globalization;
using System.Linq;
using System.Data;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml;

namespace Symenex.IQ.Build
{
	[Serializable]
	[System.Xml.Serialization.XmlSchemaProvider("GetTypedDataSetSchema")]
	[System.ComponentModel.Design.HelpKeyword("vs.data.DataSet")]
	[System.Xml.Serialization.XmlRoot("TermDefinitionStorage")]
	[ToolboxItem(true)]
	[DesignerCategory("code")]
	public partial class TermDefinitionStorage : DataSet
	{
		#region Properties
		public const string ALLOW_EMPTY_TEXT = "[Allow Empty]";

		private static FileInfo _userDataStorageFile = null;
		private static FileInfo _masterDataStorageFile = null;
		private static FileInfo _mainDataStorageFile = null;
		private static FileInfo _dataObjectSerialized = null;

		public static FileInfo USER_DATA_STORAGE_FILE_CONVERTED_INDICATOR
		{
			get
			{
				string strPath = Environment.ExpandEnvironmentVariables(Path.Combine("%APPDATA%", "Symenex", "EESettingsConverted.txt"));
				return new FileInfo(strPath);
            }
        }

		public static FileInfo USER_DATA_STORAGE_FILE
		{
			get
			{
				if (_userDataStorageFile == null)
				{
					string strPath = Environment.ExpandEnvironmentVariables(Path.Combine("%APPDATA%", "Symenex", "EESettings.xml"));
					_userDataStorageFile = new FileInfo(strPath);
				}
				_userDataStorageFile.Refresh();
				return _userDataStorageFile;
			}
        }
		public static FileInfo MASTER_DATA_STORAGE_FILE
		{
			get
			{
				if (_masterDataStorageFile == null)
				{
					string strPath = new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath;
					string strDir = Path.GetDirectoryName(strPath);
					_masterDataStorageFile = new FileInfo(Path.Combine(strDir, @"EESettings.xml"));
				}
				_masterDataStorageFile.Refresh();
				return _masterDataStorageFile;
			}
        }
		public static FileInfo MAIN_DATA_STORAGE_FILE
		{
			get
			{
				if (_mainDataStorageFile == null)
				{
					string strPath = new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath;
					string strDir = Path.GetDirectoryName(strPath);
					_mainDataStorageFile = new FileInfo(Path.Combine(strDir, @"EESettings_User.xml"));
				}
				_mainDataStorageFile.Refresh();
				return _mainDataStorageFile;
			}
        }
		public static FileInfo DATA_OBJECT_SERIALIZED
		{
			get
			{
				if (_dataObjectSerialized == null)
				{
					string strPath = Path.Combine(Path.GetTempPath(),@"DataObjectIQ_Plural.dat");
					_dataObjectSerialized = new FileInfo(strPath);
				}
				_dataObjectSerialized.Refresh();
				return _dataObjectSerialized;
			}
        }
		public static TermDefinitionStorage LoadFromDisk()
		{
			if (!Directory.Exists(USER_DATA_STORAGE_FILE.DirectoryName))
				Directory.CreateDirectory(USER_DATA_STORAGE_FILE.DirectoryName);
			if (!USER_DATA_STORAGE_FILE.Exists)
			{
				using (TermDefinitionStorage tds = new TermDefinitionStorage())
				{
					FileInfo fiMasterData = MASTER_DATA_STORAGE_FILE;
					if (fiMasterData.Exists)
					{
						tds.ReadXml(fiMasterData.FullName);
						tds.Save(USER_DATA_STORAGE_FILE);
					}
				}
			}
			
			TermDefinitionStorage tdsReturn = new TermDefinitionStorage();
			if (File.Exists(USER_DATA_STORAGE_FILE.FullName))
			{
				tdsReturn.ReadXml(USER_DATA_STORAGE_FILE.FullName);
			}

			return tdsReturn;
		}

		private static TermDefinitionStorage _cachedInstance = null;
		public static TermDefinitionStorage CachedInstance
		{
			get 
			{
				if (_cachedInstance == null)
					_cachedInstance = TermDefinitionStorage.LoadFromDisk();
				return _cachedInstance;
			}
		}

		public void Save()
		{
			_cachedInstance = this;
			Save(TermDefinitionStorage.USER_DATA_STORAGE_FILE);
		}

		public void Save(FileInfo fiSavePath)
		{

			if (!fiSavePath.Directory.Exists)
				fiSavePath.Directory.Create();
			WriteXml(fiSavePath.FullName);
		}

		public void LoadSampleTerms()
		{
			Random rnd = new Random();
			Func<bool> CoinFlip = delegate
				{
					return (rnd.Next(0,2) == 0);
				};
			string[] FollowingPhrases = { "Means", "Defines", "Shall Mean"};
			string[] EnclosingBrackets = { "[]", "{}", "()"};
			string[] EnclosingQuotes = { "\"\"", "“”" };
			for (int i = 0; i < 12; i++)
			{
				var row = TermDefinition.AddTermDefinitionRow(
					Guid.NewGuid(),
					CoinFlip(),
					CoinFlip(),
					CoinFlip(),
					CoinFlip(),
					EnclosingBrackets[rnd.Next(0, 3)],
					EnclosingQuotes[rnd.Next(0, 2)]);
				for (int iToo = 0; iToo < rnd.Next(0, 3); iToo++)
				{
					try
					{
						FollowingPhrase.AddFollowingPhraseRow(row, FollowingPhrases[rnd.Next(0, 3)]);
					}
					catch (Exception) { }
				}
			}
		}

		public List<DescriptionIQ> ConvertToTermsIQ(DataObjectIQ dataObjectIQ, eDescriptionType termType)
		{
			List<DescriptionIQ> listReturn = new List<DescriptionIQ>();
			if ((termType & eDescriptionType.Term) == eDescriptionType.Term ||
				(termType & eDescriptionType.Section) == eDescriptionType.Section)
			{
				foreach (TermDefinitionStorage.TermDefinitionRow rowTerm in TermDefinition)
				{
					string strBeforeText = (rowTerm.EnclosingBrackets.Length == 2 ? rowTerm.EnclosingBrackets[0].ToString() : String.Empty).Replace("{", "{{").Replace("}", "}}") +
						"{0}{1}" + (rowTerm.EnclosingQuotes.Length == 2 ? rowTerm.EnclosingQuotes[0].ToString() : String.Empty).Replace("{", "{{").Replace("}", "}}");
					string strAfterText = (rowTerm.EnclosingQuotes.Length == 2 ? rowTerm.EnclosingQuotes[1].ToString() : String.Empty) +
						(rowTerm.EnclosingBrackets.Length == 2 ? rowTerm.EnclosingBrackets[1].ToString() : String.Empty);
					List<string> listAfterPhrases = rowTerm.GetFollowingPhrases();
					List<string> listBeforePhrases = rowTerm.GetPrecedingWords();
					foreach (string strFollowingPhrase in (listAfterPhrases.Any() ? listAfterPhrases : new List<string> { null }))
					{
						string strAfterLoopText = null;
						if (strFollowingPhrase == null)
							strAfterLoopText = strAfterText;
						else
						{
							string strPhrase = strFollowingPhrase;
							string strPhraseFormat = "{0} {1}";
							if (strPhrase.Length > 0 && !Char.IsLetter(strPhrase[0])) // if first character is symbol, remove space
								strPhraseFormat = "{0}{1}";
							strAfterLoopText = String.Format(strPhraseFormat, strAfterText, strPhrase);
						}
						foreach (string strPrecedingWord in (listBeforePhrases.Any() ? listBeforePhrases : new List<string> { null }))
						{
							string strBeforeLoopText = null;
							if (strPrecedingWord == null)
								strBeforeLoopText = String.Format(strBeforeText, String.Empty, String.Empty);
							else
								strBeforeLoopText = String.Format(strBeforeText, strPrecedingWord, " ");
							listReturn.Add(new DescriptionIQ(
								dataObjectIQ,
								strBeforeLoopText,
								strAfterLoopText,
								"*",
								String.Empty,
								!rowTerm.FullCapitalization,
								rowTerm.FullCapitalization,
								rowTerm.Bold,
								rowTerm.Underlined,
								rowTerm.Italic,
								eDescriptionType.Term,
								eDescriptionSubType.Unknown,
								false,
								String.Empty,
								String.Empty,
								String.Empty));
						}
					}
					// add variant
					if (rowTerm.EnclosingBrackets.Length == 2 &&
						listBeforePhrases.Any())
					{
						listReturn.Add(new DescriptionIQ(
							dataObjectIQ, 
							String.Format(strBeforeText, String.Empty, String.Empty), 
							strAfterText, 
							"*", 
							String.Empty,
							!rowTerm.FullCapitalization,
							rowTerm.FullCapitalization,
							rowTerm.Bold,
							rowTerm.Underlined,
							rowTerm.Italic,
							eDescriptionType.Term,
							eDescriptionSubType.Unknown,
							false,
							String.Empty,
							String.Empty,
							String.Empty));
					}
				}
			}

			#region Incomplete Items
			if ((termType & eDescriptionType.IncompletedItem) == eDescriptionType.IncompletedItem)
			{
				foreach (TermDefinitionStorage.IncompleteItemRow rowIncomplete in IncompleteItem)
				{
					string strBeforeText = (rowIncomplete.EnclosingBrackets.Length == 2 ? rowIncomplete.EnclosingBrackets[0].ToString() : String.Empty) +
						(rowIncomplete.EnclosingQuotes.Length == 2 ? rowIncomplete.EnclosingQuotes[0].ToString() : String.Empty);
					string strAfterText = (rowIncomplete.EnclosingQuotes.Length == 2 ? rowIncomplete.EnclosingQuotes[1].ToString() : String.Empty) +
						(rowIncomplete.EnclosingBrackets.Length == 2 ? rowIncomplete.EnclosingBrackets[1].ToString() : String.Empty);
					listReturn.Add(new DescriptionIQ(
						dataObjectIQ,
						strBeforeText,
						strAfterText,
						rowIncomplete.Text,
						String.Empty, // strCorrectMatch
						false, // boolIsLowerCase
						false, // boolIsUpperCase
						rowIncomplete.Bold,
						rowIncomplete.Underlined,
						rowIncomplete.Italic,
						eDescriptionType.IncompletedItem,
						eDescriptionSubType.Unknown,
						rowIncomplete.Hidden,
                        rowIncomplete.FontColor.Contains("NotApplicable") ? String.Empty : rowIncomplete.FontColor, // string strFontColor,
						rowIncomplete.HighlightColor, // string strBackColor,
						rowIncomplete.Name)); // string strItemsIQGuid
				}
			}
			#endregion
			return listReturn;
		}

		public List<string> GetStandardPhrases()
		{
			List<string> listReturn = new List<string>();
			foreach (TermDefinitionStorage.StandardPhraseRow rowPhrase in StandardPhrase)
			{
				listReturn.Add(rowPhrase.Value);
			}
			return listReturn;
		}

		public List<string> GetPhraseReferences()
		{
			List<string> listReturn = new List<string>();
			foreach (TermDefinitionStorage.PhraseReferenceRow rowPhrase in PhraseReference)
			{
				listReturn.Add(rowPhrase.Value);
			}
			return listReturn;

		}
		public List<string> GetReferencedDocuments()
		{
			List<string> listReturn = new List<string>();
			foreach (TermDefinitionStorage.ReferencedDocumentsRow rowPhrase in ReferencedDocuments)
			{
				listReturn.Add(rowPhrase.Value);
			}
			return listReturn;
		}



		public bool SearchByWords
		{
			get
			{
				return Boolean.Parse(GetProperty("SearchByWords", true.ToString(CultureInfo.InvariantCulture)));
			}
		}

		public bool SearchBySentences
		{
			get
			{
				return Boolean.Parse(GetProperty("SearchBySentences", false.ToString(CultureInfo.InvariantCulture)));
			}
		}

		public int MinCorrectFound
		{
			get
			{
				return Int32.Parse(GetProperty("MinCorrectFound", "3"), CultureInfo.InvariantCulture);
			}
		}

		public int MinCorrectNumberOfWords
		{
			get
			{
				return Int32.Parse(GetProperty("MinCorrectNumberOfWords", "3"), CultureInfo.InvariantCulture);
			}
		}

		public int MinCorrectWeight
		{
			get
			{
				return Int32.Parse(GetProperty("MinCorrectWeight", "20"), CultureInfo.InvariantCulture);
			}
		}
		
		public int IncorrectMatchingSensitivity
		{
			get
			{
				return (int)(Single.Parse(GetProperty("IncorrectMatchingSensitivity", ".75"), CultureInfo.InvariantCulture) * 100d);
			}
		}
		public int IncorrectUpscaleSensitivity
		{
			get
			{
				return (int)(Single.Parse(GetProperty("IncorrectUpscaleSensitivity", ".12"), CultureInfo.InvariantCulture) * 100d);
			}
		}

		public int IncorrectFillerSensitivity
		{
			get
			{
				return (int)(Single.Parse(GetProperty("IncorrectFillerSensitivity", ".12"), CultureInfo.InvariantCulture) * 100d);
			}
		}

		public int ResultGroupingsMatchingSensitivity
		{
			get
			{
				return (int)(Single.Parse(GetProperty("ResultGroupingsMatchingSensitivity", ".75"), CultureInfo.InvariantCulture) * 100d);
			}
		}
		public int ResultGroupingsFillerSensitivity
		{
			get
			{
				return (int)(Single.Parse(GetProperty("ResultGroupingsFillerSensitivity", ".12"), CultureInfo.InvariantCulture) * 100d);
			}
		}
		
		#endregion

		#region Public Methods
		public void SetAllShowHelp(bool on)
		{
			PropertiesRow[] rowsAffected = GetPropertiesALike("ShowHelpText");
			foreach (PropertiesRow row in rowsAffected)
			{
				SetProperty(row.Key, on.ToString());
			}
		}

		public void SetProperty(string key, string value)
		{
			PropertiesRow row =
				((from rw in this.Properties.Rows.Cast<PropertiesRow>()
				  where rw.Key == key
				  select rw).FirstOrDefault() ??
				 this.Properties.AddPropertiesRow(key, value));
			row.Value = value;
		}

		public string GetProperty(string key, string defaultValue)
		{
			PropertiesRow row = 
				((from rw in this.Properties.Rows.Cast<PropertiesRow>()
				 where rw.Key == key
				 select rw).FirstOrDefault() ?? 
				 this.Properties.AddPropertiesRow(key, defaultValue));
			
			return row.Value;
		}

		private PropertiesRow[] GetPropertiesALike(string key)
		{
			return (from x in this.Properties
					where x.Key.StartsWith(key)
					select x).ToArray();
		}
		#endregion

		#region Typed DataSet
		private TermDefinitionDataTable tableTermDefinition;
		private FollowingPhraseDataTable tableFollowingPhrase;
		private IncompleteItemDataTable tableIncompleteItem;
		private PropertiesDataTable tableProperties;
		private StandardPhraseDataTable tableStandardPhrase;
		private NumberingPatternDataTable tableNumberingPattern;
		private PrecedingWordDataTable tablePrecedingWord;
		private SideFilterDataTable tableSideFilter;
		private PhraseReferenceDataTable tablePhraseReference;
		private ReferencedDocumentsDataTable tableReferencedDocuments;
		private AbbreviationTypeDataTable tableAbbreviationType;
		private PredefinedAbbreviationDataTable tablePredefinedAbbreviation;
		private DataRelation relationFK_TermDefinition_FollowingPhrase;
		private DataRelation relationFK_TermDefinition_PrecedingWord;
		private DataRelation relationFK_AbbreviationType_PredefinedAbbreviation;
		private SchemaSerializationMode _schemaSerializationMode = SchemaSerializationMode.IncludeSchema;

		[System.Diagnostics.DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
		public TermDefinitionStorage()
		{
			this.BeginInit();
			this.InitClass();
			CollectionChangeEventHandler schemaChangedHandler = new CollectionChangeEventHandler(this.SchemaChanged);
			base.Tables.CollectionChanged += schemaChangedHandler;
			base.Relations.CollectionChanged += schemaChangedHandler;
			this.EndInit();
		}

		[System.Diagnostics.DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
		protected TermDefinitionStorage(SerializationInfo info, StreamingContext context)
			: base(info, context, false)
		{
			if (this.IsBinarySerialized(info, context))
			{
				this.InitVars(false);
				CollectionChangeEventHandler binaryHandler = new CollectionChangeEventHandler(this.SchemaChanged);
				this.Tables.CollectionChanged += binaryHandler;
				this.Relations.CollectionChanged += binaryHandler;
				return;
			}
			string strSchema = (string)info.GetValue("XmlSchema", typeof(string));
			if (this.DetermineSchemaSerializationMode(info, context) == SchemaSerializationMode.IncludeSchema)
			{
				DataSet dsSchema = new DataSet();
				dsSchema.ReadXmlSchema(new XmlTextReader(new StringReader(strSchema)));
				if (dsSchema.Tables["TermDefinition"] != null)
					base.Tables.Add(new TermDefinitionDataTable(dsSchema.Tables["TermDefinition"]));
				if (dsSchema.Tables["FollowingPhrase"] != null)
					base.Tables.Add(new FollowingPhraseDataTable(dsSchema.Tables["FollowingPhrase"]));
				if (dsSchema.Tables["IncompleteItem"] != null)
					base.Tables.Add(new IncompleteItemDataTable(dsSchema.Tables["IncompleteItem"]));
				if (dsSchema.Tables["Properties"] != null)
					base.Tables.Add(new PropertiesDataTable(dsSchema.Tables["Properties"]));
				if (dsSchema.Tables["StandardPhrase"] != null)
					base.Tables.Add(new StandardPhraseDataTable(dsSchema.Tables["StandardPhrase"]));
				if (dsSchema.Tables["NumberingPattern"] != null)
					base.Tables.Add(new NumberingPatternDataTable(dsSchema.Tables["NumberingPattern"]));
				if (dsSchema.Tables["PrecedingWord"] != null)
					base.Tables.Add(new PrecedingWordDataTable(dsSchema.Tables["PrecedingWord"]));
				if (dsSchema.Tables["SideFilter"] != null)
					base.Tables.Add(new SideFilterDataTable(dsSchema.Tables["SideFilter"]));
				if (dsSchema.Tables["PhraseReference"] != null)
					base.Tables.Add(new PhraseReferenceDataTable(dsSchema.Tables["PhraseReference"]));
				if (dsSchema.Tables["ReferencedDocuments"] != null)
					base.Tables.Add(new ReferencedDocumentsDataTable(dsSchema.Tables["ReferencedDocuments"]));
				if (dsSchema.Tables["AbbreviationType"] != null)
					base.Tables.Add(new AbbreviationTypeDataTable(dsSchema.Tables["AbbreviationType"]));
				if (dsSchema.Tables["PredefinedAbbreviation"] != null)
					base.Tables.Add(new PredefinedAbbreviationDataTable(dsSchema.Tables["PredefinedAbbreviation"]));
				this.DataSetName = dsSchema.DataSetName;
				this.Prefix = dsSchema.Prefix;
				this.Namespace = dsSchema.Namespace;
				this.Locale = dsSchema.Locale;
				this.CaseSensitive = dsSchema.CaseSensitive;
				this.EnforceConstraints = dsSchema.EnforceConstraints;
				this.Merge(dsSchema, false, MissingSchemaAction.Add);
				this.InitVars();
			}
			else
			{
				this.ReadXmlSchema(new XmlTextReader(new StringReader(strSchema)));
			}
			this.GetSerializationData(info, context);
			CollectionChangeEventHandler schemaChangedHandler = new CollectionChangeEventHandler(this.SchemaChanged);
			base.Tables.CollectionChanged += schemaChangedHandler;
			this.Relations.CollectionChanged += schemaChangedHandler;
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[System.Diagnostics.DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
		public TermDefinitionDataTable TermDefinition
		{
			get { return this.tableTermDefinition; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[System.Diagnostics.DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
		public FollowingPhraseDataTable FollowingPhrase
		{
			get { return this.tableFollowingPhrase; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[System.Diagnostics.DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
		public IncompleteItemDataTable IncompleteItem
		{
			get { return this.tableIncompleteItem; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[System.Diagnostics.DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
		public PropertiesDataTable Properties
		{
			get { return this.tableProperties; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[System.Diagnostics.DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
		public StandardPhraseDataTable StandardPhrase
		{
			get { return this.tableStandardPhrase; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[System.Diagnostics.DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
		public NumberingPatternDataTable NumberingPattern
		{
			get { return this.tableNumberingPattern; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[System.Diagnostics.DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
		public PrecedingWordDataTable PrecedingWord
		{
			get { return this.tablePrecedingWord; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[System.Diagnostics.DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
		public SideFilterDataTable SideFilter
		{
			get { return this.tableSideFilter; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[System.Diagnostics.DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
		public PhraseReferenceDataTable PhraseReference
		{
			get { return this.tablePhraseReference; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[System.Diagnostics.DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
		public ReferencedDocumentsDataTable ReferencedDocuments
		{
			get { return this.tableReferencedDocuments; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[System.Diagnostics.DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
		public AbbreviationTypeDataTable AbbreviationType
		{
			get { return this.tableAbbreviationType; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[System.Diagnostics.DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
		public PredefinedAbbreviationDataTable PredefinedAbbreviation
		{
			get { return this.tablePredefinedAbbreviation; }
		}

		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[System.Diagnostics.DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
		public override SchemaSerializationMode SchemaSerializationMode
		{
			get { return this._schemaSerializationMode; }
			set { this._schemaSerializationMode = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[System.Diagnostics.DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
		public new DataTableCollection Tables
		{
			get { return base.Tables; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[System.Diagnostics.DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
		public new DataRelationCollection Relations
		{
			get { return base.Relations; }
		}

		[System.Diagnostics.DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
		protected override void InitializeDerivedDataSet()
		{
			this.BeginInit();
			this.InitClass();
			this.EndInit();
		}

		[System.Diagnostics.DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
		public override DataSet Clone()
		{
			TermDefinitionStorage tdsClone = (TermDefinitionStorage)base.Clone();
			tdsClone.InitVars();
			tdsClone.SchemaSerializationMode = this.SchemaSerializationMode;
			return tdsClone;
		}

		[System.Diagnostics.DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
		protected override bool ShouldSerializeTables()
		{
			return false;
		}

		[System.Diagnostics.DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("System.Data.Design.TypedDataSetGenerator", "4.0.0.0")]
		protected override bool ShouldSerializeRelations()
		{
			return false;
		}
		#endregion
	}
}
