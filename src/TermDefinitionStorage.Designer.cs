using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Schema;

namespace Symenex.IQ.Build
{
	// The generated half of the typed DataSet. The element names written and read by
	// ReadXml/WriteXml are the table and column names below; the namespace is empty, so a plain
	// <TermDefinitionStorage> file without xmlns maps onto the typed tables.
	public partial class TermDefinitionStorage
	{
		private void InitClass()
		{
			this.DataSetName = "TermDefinitionStorage";
			this.Prefix = "";
			this.Namespace = "";
			this.EnforceConstraints = true;
			base.Tables.Add(this.tableTermDefinition = new TermDefinitionDataTable());
			base.Tables.Add(this.tableFollowingPhrase = new FollowingPhraseDataTable());
			base.Tables.Add(this.tableIncompleteItem = new IncompleteItemDataTable());
			base.Tables.Add(this.tableProperties = new PropertiesDataTable());
			base.Tables.Add(this.tableStandardPhrase = new StandardPhraseDataTable());
			base.Tables.Add(this.tableNumberingPattern = new NumberingPatternDataTable());
			base.Tables.Add(this.tablePrecedingWord = new PrecedingWordDataTable());
			base.Tables.Add(this.tableSideFilter = new SideFilterDataTable());
			base.Tables.Add(this.tablePhraseReference = new PhraseReferenceDataTable());
			base.Tables.Add(this.tableReferencedDocuments = new ReferencedDocumentsDataTable());
			base.Tables.Add(this.tableAbbreviationType = new AbbreviationTypeDataTable());
			base.Tables.Add(this.tablePredefinedAbbreviation = new PredefinedAbbreviationDataTable());
			// The relations create no constraints, so a child row whose parent is missing still loads.
			this.relationFK_TermDefinition_FollowingPhrase = new DataRelation("FK_TermDefinition_FollowingPhrase",
				this.tableTermDefinition.Columns["ID"], this.tableFollowingPhrase.Columns["TermDefinitionID"], false);
			this.relationFK_TermDefinition_PrecedingWord = new DataRelation("FK_TermDefinition_PrecedingWord",
				this.tableTermDefinition.Columns["ID"], this.tablePrecedingWord.Columns["TermDefinitionID"], false);
			this.relationFK_AbbreviationType_PredefinedAbbreviation = new DataRelation("FK_AbbreviationType_PredefinedAbbreviation",
				this.tableAbbreviationType.Columns["ID"], this.tablePredefinedAbbreviation.Columns["AbbreviationTypeID"], false);
			base.Relations.Add(this.relationFK_TermDefinition_FollowingPhrase);
			base.Relations.Add(this.relationFK_TermDefinition_PrecedingWord);
			base.Relations.Add(this.relationFK_AbbreviationType_PredefinedAbbreviation);
		}

		internal void InitVars()
		{
			this.InitVars(true);
		}

		internal void InitVars(bool initTable)
		{
			this.tableTermDefinition = (TermDefinitionDataTable)base.Tables["TermDefinition"];
			this.tableFollowingPhrase = (FollowingPhraseDataTable)base.Tables["FollowingPhrase"];
			this.tableIncompleteItem = (IncompleteItemDataTable)base.Tables["IncompleteItem"];
			this.tableProperties = (PropertiesDataTable)base.Tables["Properties"];
			this.tableStandardPhrase = (StandardPhraseDataTable)base.Tables["StandardPhrase"];
			this.tableNumberingPattern = (NumberingPatternDataTable)base.Tables["NumberingPattern"];
			this.tablePrecedingWord = (PrecedingWordDataTable)base.Tables["PrecedingWord"];
			this.tableSideFilter = (SideFilterDataTable)base.Tables["SideFilter"];
			this.tablePhraseReference = (PhraseReferenceDataTable)base.Tables["PhraseReference"];
			this.tableReferencedDocuments = (ReferencedDocumentsDataTable)base.Tables["ReferencedDocuments"];
			this.tableAbbreviationType = (AbbreviationTypeDataTable)base.Tables["AbbreviationType"];
			this.tablePredefinedAbbreviation = (PredefinedAbbreviationDataTable)base.Tables["PredefinedAbbreviation"];
			if (initTable)
			{
				this.tableTermDefinition?.InitVars();
				this.tableIncompleteItem?.InitVars();
				this.tableProperties?.InitVars();
				this.tableStandardPhrase?.InitVars();
				this.tableSideFilter?.InitVars();
				this.tablePhraseReference?.InitVars();
				this.tableReferencedDocuments?.InitVars();
			}
			this.relationFK_TermDefinition_FollowingPhrase = base.Relations["FK_TermDefinition_FollowingPhrase"];
			this.relationFK_TermDefinition_PrecedingWord = base.Relations["FK_TermDefinition_PrecedingWord"];
			this.relationFK_AbbreviationType_PredefinedAbbreviation = base.Relations["FK_AbbreviationType_PredefinedAbbreviation"];
		}

		private void SchemaChanged(object sender, CollectionChangeEventArgs e)
		{
			if (e.Action == CollectionChangeAction.Remove)
				this.InitVars();
		}

		protected override XmlSchema GetSchemaSerializable()
		{
			MemoryStream stream = new MemoryStream();
			this.WriteXmlSchema(new XmlTextWriter(stream, null));
			stream.Position = 0;
			return XmlSchema.Read(new XmlTextReader(stream), null);
		}

		public static XmlSchemaComplexType GetTypedDataSetSchema(XmlSchemaSet xs)
		{
			TermDefinitionStorage ds = new TermDefinitionStorage();
			XmlSchemaComplexType type = new XmlSchemaComplexType();
			XmlSchemaSequence sequence = new XmlSchemaSequence();
			XmlSchemaAny any = new XmlSchemaAny();
			any.Namespace = ds.Namespace;
			sequence.Items.Add(any);
			type.Particle = sequence;
			XmlSchema dsSchema = ds.GetSchemaSerializable();
			if (xs.Contains(dsSchema.TargetNamespace))
			{
				MemoryStream s1 = new MemoryStream();
				MemoryStream s2 = new MemoryStream();
				try
				{
					dsSchema.Write(s1);
					for (IEnumerator schemas = xs.Schemas(dsSchema.TargetNamespace).GetEnumerator(); schemas.MoveNext(); )
					{
						XmlSchema schema = (XmlSchema)schemas.Current;
						s2.SetLength(0);
						schema.Write(s2);
						if (s1.Length == s2.Length)
						{
							s1.Position = 0;
							s2.Position = 0;
							for (; s1.Position != s1.Length && s1.ReadByte() == s2.ReadByte(); )
								;
							if (s1.Position == s1.Length)
								return type;
						}
					}
				}
				finally
				{
					s1.Close();
					s2.Close();
				}
			}
			xs.Add(dsSchema);
			return type;
		}

		// Shared plumbing of the 12 typed tables: construction, cloning and the typed row type.
		public abstract class StorageDataTable<TRow> : TypedTableBase<TRow> where TRow : DataRow
		{
			protected StorageDataTable(string tableName)
			{
				this.TableName = tableName;
				this.BeginInit();
				this.InitClass();
				this.EndInit();
			}

			protected StorageDataTable(DataTable table)
			{
				this.TableName = table.TableName;
				if (table.CaseSensitive != table.DataSet.CaseSensitive)
					this.CaseSensitive = table.CaseSensitive;
				if (table.Locale.ToString() != table.DataSet.Locale.ToString())
					this.Locale = table.Locale;
				if (table.Namespace != table.DataSet.Namespace)
					this.Namespace = table.Namespace;
				this.Prefix = table.Prefix;
				this.MinimumCapacity = table.MinimumCapacity;
			}

			protected abstract void InitClass();

			// Re-binds the column fields after the columns were replaced (Clone, deserialization).
			internal virtual void InitVars()
			{
			}

			protected DataColumn AddColumn(string columnName, Type dataType)
			{
				DataColumn column = new DataColumn(columnName, dataType, null, MappingType.Element);
				base.Columns.Add(column);
				return column;
			}

			public override DataTable Clone()
			{
				StorageDataTable<TRow> clone = (StorageDataTable<TRow>)base.Clone();
				clone.InitVars();
				return clone;
			}

			protected override Type GetRowType()
			{
				return typeof(TRow);
			}
		}

		#region TermDefinition, FollowingPhrase, PrecedingWord
		public class TermDefinitionDataTable : StorageDataTable<TermDefinitionRow>
		{
			internal DataColumn columnID, columnFullCapitalization, columnBold, columnUnderlined, columnItalic, columnEnclosingBrackets, columnEnclosingQuotes;

			public TermDefinitionDataTable() : base("TermDefinition") { }

			internal TermDefinitionDataTable(DataTable table) : base(table) { }

			protected override void InitClass()
			{
				this.columnID = this.AddColumn("ID", typeof(Guid));
				this.columnFullCapitalization = this.AddColumn("FullCapitalization", typeof(bool));
				this.columnBold = this.AddColumn("Bold", typeof(bool));
				this.columnUnderlined = this.AddColumn("Underlined", typeof(bool));
				this.columnItalic = this.AddColumn("Italic", typeof(bool));
				this.columnEnclosingBrackets = this.AddColumn("EnclosingBrackets", typeof(string));
				this.columnEnclosingQuotes = this.AddColumn("EnclosingQuotes", typeof(string));
			}

			internal override void InitVars()
			{
				this.columnID = base.Columns["ID"];
				this.columnFullCapitalization = base.Columns["FullCapitalization"];
				this.columnBold = base.Columns["Bold"];
				this.columnUnderlined = base.Columns["Underlined"];
				this.columnItalic = base.Columns["Italic"];
				this.columnEnclosingBrackets = base.Columns["EnclosingBrackets"];
				this.columnEnclosingQuotes = base.Columns["EnclosingQuotes"];
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new TermDefinitionRow(builder);
			}

			public TermDefinitionRow NewTermDefinitionRow()
			{
				return (TermDefinitionRow)this.NewRow();
			}

			public TermDefinitionRow AddTermDefinitionRow(Guid ID, bool FullCapitalization, bool Bold, bool Underlined, bool Italic, string EnclosingBrackets, string EnclosingQuotes)
			{
				return (TermDefinitionRow)this.Rows.Add(ID, FullCapitalization, Bold, Underlined, Italic, EnclosingBrackets, EnclosingQuotes);
			}
		}

		// A missing flag reads as false and a missing enclosing pair as an empty string.
		public class TermDefinitionRow : DataRow
		{
			private readonly TermDefinitionDataTable table;

			internal TermDefinitionRow(DataRowBuilder rb) : base(rb)
			{
				this.table = (TermDefinitionDataTable)this.Table;
			}

			public bool FullCapitalization
			{
				get { return this[this.table.columnFullCapitalization] as bool? ?? false; }
				set { this[this.table.columnFullCapitalization] = value; }
			}

			public bool Bold
			{
				get { return this[this.table.columnBold] as bool? ?? false; }
				set { this[this.table.columnBold] = value; }
			}

			public bool Underlined
			{
				get { return this[this.table.columnUnderlined] as bool? ?? false; }
				set { this[this.table.columnUnderlined] = value; }
			}

			public bool Italic
			{
				get { return this[this.table.columnItalic] as bool? ?? false; }
				set { this[this.table.columnItalic] = value; }
			}

			public string EnclosingBrackets
			{
				get { return this[this.table.columnEnclosingBrackets] as string ?? string.Empty; }
				set { this[this.table.columnEnclosingBrackets] = value; }
			}

			public string EnclosingQuotes
			{
				get { return this[this.table.columnEnclosingQuotes] as string ?? string.Empty; }
				set { this[this.table.columnEnclosingQuotes] = value; }
			}

			public List<string> GetFollowingPhrases()
			{
				return this.GetChildTexts("FK_TermDefinition_FollowingPhrase", "Phrase");
			}

			public List<string> GetPrecedingWords()
			{
				return this.GetChildTexts("FK_TermDefinition_PrecedingWord", "Word");
			}

			private List<string> GetChildTexts(string relationName, string columnName)
			{
				return this.GetChildRows(relationName)
					.Select(row => row[columnName] as string)
					.Where(text => text != null)
					.ToList();
			}
		}

		public class FollowingPhraseDataTable : StorageDataTable<FollowingPhraseRow>
		{
			public FollowingPhraseDataTable() : base("FollowingPhrase") { }

			internal FollowingPhraseDataTable(DataTable table) : base(table) { }

			protected override void InitClass()
			{
				this.AddColumn("TermDefinitionID", typeof(Guid));
				this.AddColumn("Phrase", typeof(string));
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new FollowingPhraseRow(builder);
			}

			public FollowingPhraseRow AddFollowingPhraseRow(TermDefinitionRow parentTermDefinitionRow, string Phrase)
			{
				return (FollowingPhraseRow)this.Rows.Add(parentTermDefinitionRow["ID"], Phrase);
			}
		}

		public class FollowingPhraseRow : DataRow
		{
			internal FollowingPhraseRow(DataRowBuilder rb) : base(rb) { }
		}

		public class PrecedingWordDataTable : StorageDataTable<PrecedingWordRow>
		{
			public PrecedingWordDataTable() : base("PrecedingWord") { }

			internal PrecedingWordDataTable(DataTable table) : base(table) { }

			protected override void InitClass()
			{
				this.AddColumn("TermDefinitionID", typeof(Guid));
				this.AddColumn("Word", typeof(string));
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new PrecedingWordRow(builder);
			}
		}

		public class PrecedingWordRow : DataRow
		{
			internal PrecedingWordRow(DataRowBuilder rb) : base(rb) { }
		}
		#endregion

		#region IncompleteItem (legacy)
		public class IncompleteItemDataTable : StorageDataTable<IncompleteItemRow>
		{
			internal DataColumn columnName, columnText, columnBold, columnItalic, columnUnderlined, columnHidden, columnFontColor,
				columnHighlightColor, columnEnclosingBrackets, columnEnclosingQuotes;

			public IncompleteItemDataTable() : base("IncompleteItem") { }

			internal IncompleteItemDataTable(DataTable table) : base(table) { }

			protected override void InitClass()
			{
				this.columnName = this.AddColumn("Name", typeof(string));
				this.columnText = this.AddColumn("Text", typeof(string));
				this.columnBold = this.AddColumn("Bold", typeof(bool));
				this.columnItalic = this.AddColumn("Italic", typeof(bool));
				this.columnUnderlined = this.AddColumn("Underlined", typeof(bool));
				this.columnHidden = this.AddColumn("Hidden", typeof(bool));
				this.columnFontColor = this.AddColumn("FontColor", typeof(string));
				this.columnHighlightColor = this.AddColumn("HighlightColor", typeof(string));
				this.columnEnclosingBrackets = this.AddColumn("EnclosingBrackets", typeof(string));
				this.columnEnclosingQuotes = this.AddColumn("EnclosingQuotes", typeof(string));
				this.AddColumn("SearchForRepeatableCharacters", typeof(bool));
			}

			internal override void InitVars()
			{
				this.columnName = base.Columns["Name"];
				this.columnText = base.Columns["Text"];
				this.columnBold = base.Columns["Bold"];
				this.columnItalic = base.Columns["Italic"];
				this.columnUnderlined = base.Columns["Underlined"];
				this.columnHidden = base.Columns["Hidden"];
				this.columnFontColor = base.Columns["FontColor"];
				this.columnHighlightColor = base.Columns["HighlightColor"];
				this.columnEnclosingBrackets = base.Columns["EnclosingBrackets"];
				this.columnEnclosingQuotes = base.Columns["EnclosingQuotes"];
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new IncompleteItemRow(builder);
			}
		}

		// Read-only legacy rows: a missing flag reads as false and a missing text as an empty string.
		public class IncompleteItemRow : DataRow
		{
			private readonly IncompleteItemDataTable table;

			internal IncompleteItemRow(DataRowBuilder rb) : base(rb)
			{
				this.table = (IncompleteItemDataTable)this.Table;
			}

			public string Name { get { return this[this.table.columnName] as string ?? string.Empty; } }
			public string Text { get { return this[this.table.columnText] as string ?? string.Empty; } }
			public bool Bold { get { return this[this.table.columnBold] as bool? ?? false; } }
			public bool Italic { get { return this[this.table.columnItalic] as bool? ?? false; } }
			public bool Underlined { get { return this[this.table.columnUnderlined] as bool? ?? false; } }
			public bool Hidden { get { return this[this.table.columnHidden] as bool? ?? false; } }
			public string FontColor { get { return this[this.table.columnFontColor] as string ?? string.Empty; } }
			public string HighlightColor { get { return this[this.table.columnHighlightColor] as string ?? string.Empty; } }
			public string EnclosingBrackets { get { return this[this.table.columnEnclosingBrackets] as string ?? string.Empty; } }
			public string EnclosingQuotes { get { return this[this.table.columnEnclosingQuotes] as string ?? string.Empty; } }
		}
		#endregion

		#region Properties
		public class PropertiesDataTable : StorageDataTable<PropertiesRow>
		{
			internal DataColumn columnKey, columnValue;

			public PropertiesDataTable() : base("Properties") { }

			internal PropertiesDataTable(DataTable table) : base(table) { }

			protected override void InitClass()
			{
				this.columnKey = this.AddColumn("Key", typeof(string));
				this.columnValue = this.AddColumn("Value", typeof(string));
			}

			internal override void InitVars()
			{
				this.columnKey = base.Columns["Key"];
				this.columnValue = base.Columns["Value"];
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new PropertiesRow(builder);
			}

			public PropertiesRow AddPropertiesRow(string Key, string Value)
			{
				return (PropertiesRow)this.Rows.Add(Key, Value);
			}
		}

		public class PropertiesRow : DataRow
		{
			private readonly PropertiesDataTable table;

			internal PropertiesRow(DataRowBuilder rb) : base(rb)
			{
				this.table = (PropertiesDataTable)this.Table;
			}

			public string Key
			{
				get { return this[this.table.columnKey] as string ?? string.Empty; }
				set { this[this.table.columnKey] = value; }
			}

			public string Value
			{
				get { return this[this.table.columnValue] as string ?? string.Empty; }
				set { this[this.table.columnValue] = value; }
			}
		}
		#endregion

		#region StandardPhrase, PhraseReference, ReferencedDocuments (one Value each)
		public abstract class ValueDataTable<TRow> : StorageDataTable<TRow> where TRow : DataRow
		{
			internal DataColumn columnValue;

			protected ValueDataTable(string tableName) : base(tableName) { }

			protected ValueDataTable(DataTable table) : base(table) { }

			protected override void InitClass()
			{
				this.columnValue = this.AddColumn("Value", typeof(string));
			}

			internal override void InitVars()
			{
				this.columnValue = base.Columns["Value"];
			}
		}

		// A missing value reads as an empty string.
		public abstract class ValueRow : DataRow
		{
			internal ValueRow(DataRowBuilder rb) : base(rb) { }

			public string Value { get { return this["Value"] as string ?? string.Empty; } }
		}

		public class StandardPhraseDataTable : ValueDataTable<StandardPhraseRow>
		{
			public StandardPhraseDataTable() : base("StandardPhrase") { }

			internal StandardPhraseDataTable(DataTable table) : base(table) { }

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new StandardPhraseRow(builder);
			}
		}

		public class StandardPhraseRow : ValueRow
		{
			internal StandardPhraseRow(DataRowBuilder rb) : base(rb) { }
		}

		public class PhraseReferenceDataTable : ValueDataTable<PhraseReferenceRow>
		{
			public PhraseReferenceDataTable() : base("PhraseReference") { }

			internal PhraseReferenceDataTable(DataTable table) : base(table) { }

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new PhraseReferenceRow(builder);
			}
		}

		public class PhraseReferenceRow : ValueRow
		{
			internal PhraseReferenceRow(DataRowBuilder rb) : base(rb) { }
		}

		public class ReferencedDocumentsDataTable : ValueDataTable<ReferencedDocumentsRow>
		{
			public ReferencedDocumentsDataTable() : base("ReferencedDocuments") { }

			internal ReferencedDocumentsDataTable(DataTable table) : base(table) { }

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new ReferencedDocumentsRow(builder);
			}
		}

		public class ReferencedDocumentsRow : ValueRow
		{
			internal ReferencedDocumentsRow(DataRowBuilder rb) : base(rb) { }
		}
		#endregion

		#region SideFilter
		// ID is the primary key, so Merge (IncompleteItemsSettingsAdapter.Save) matches rows by ID.
		// Every other column allows DBNull.
		public class SideFilterDataTable : StorageDataTable<SideFilterRow>
		{
			internal DataColumn columnID, columnFilterType, columnTag, columnTriggerCollectionType,
				columnT0, columnT1, columnT2, columnT3, columnT4, columnT5, columnT6;

			public SideFilterDataTable() : base("SideFilter") { }

			internal SideFilterDataTable(DataTable table) : base(table) { }

			protected override void InitClass()
			{
				this.columnID = this.AddColumn("ID", typeof(Guid));
				this.columnFilterType = this.AddColumn("FilterType", typeof(string));
				this.columnTag = this.AddColumn("Tag", typeof(string));
				this.columnTriggerCollectionType = this.AddColumn("TriggerCollectionType", typeof(string));
				this.columnT0 = this.AddColumn("T0", typeof(string));
				this.columnT1 = this.AddColumn("T1", typeof(string));
				this.columnT2 = this.AddColumn("T2", typeof(string));
				this.columnT3 = this.AddColumn("T3", typeof(string));
				this.columnT4 = this.AddColumn("T4", typeof(string));
				this.columnT5 = this.AddColumn("T5", typeof(string));
				this.columnT6 = this.AddColumn("T6", typeof(string));
				this.PrimaryKey = new DataColumn[] { this.columnID };
			}

			internal override void InitVars()
			{
				this.columnID = base.Columns["ID"];
				this.columnFilterType = base.Columns["FilterType"];
				this.columnTag = base.Columns["Tag"];
				this.columnTriggerCollectionType = base.Columns["TriggerCollectionType"];
				this.columnT0 = base.Columns["T0"];
				this.columnT1 = base.Columns["T1"];
				this.columnT2 = base.Columns["T2"];
				this.columnT3 = base.Columns["T3"];
				this.columnT4 = base.Columns["T4"];
				this.columnT5 = base.Columns["T5"];
				this.columnT6 = base.Columns["T6"];
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new SideFilterRow(builder);
			}

			public SideFilterRow NewSideFilterRow()
			{
				return (SideFilterRow)this.NewRow();
			}

			public void AddSideFilterRow(SideFilterRow row)
			{
				this.Rows.Add(row);
			}
		}

		// The T columns read DBNull as null; setting null stores DBNull.
		public class SideFilterRow : DataRow
		{
			private readonly SideFilterDataTable table;

			internal SideFilterRow(DataRowBuilder rb) : base(rb)
			{
				this.table = (SideFilterDataTable)this.Table;
			}

			public Guid ID
			{
				get { return (Guid)this[this.table.columnID]; }
				set { this[this.table.columnID] = value; }
			}

			public string FilterType
			{
				get { return this[this.table.columnFilterType] as string; }
				set { this[this.table.columnFilterType] = value; }
			}

			public string Tag
			{
				get { return this[this.table.columnTag] as string; }
				set { this[this.table.columnTag] = value; }
			}

			public string TriggerCollectionType
			{
				get { return this[this.table.columnTriggerCollectionType] as string; }
				set { this[this.table.columnTriggerCollectionType] = value; }
			}

			public string T0
			{
				get { return this[this.table.columnT0] as string; }
				set { this[this.table.columnT0] = value; }
			}

			public string T1
			{
				get { return this[this.table.columnT1] as string; }
				set { this[this.table.columnT1] = value; }
			}

			public string T2
			{
				get { return this[this.table.columnT2] as string; }
				set { this[this.table.columnT2] = value; }
			}

			public string T3
			{
				get { return this[this.table.columnT3] as string; }
				set { this[this.table.columnT3] = value; }
			}

			public string T4
			{
				get { return this[this.table.columnT4] as string; }
				set { this[this.table.columnT4] = value; }
			}

			public string T5
			{
				get { return this[this.table.columnT5] as string; }
				set { this[this.table.columnT5] = value; }
			}

			public string T6
			{
				get { return this[this.table.columnT6] as string; }
				set { this[this.table.columnT6] = value; }
			}
		}
		#endregion

		#region NumberingPattern, AbbreviationType, PredefinedAbbreviation (declared, not used)
		public class NumberingPatternDataTable : StorageDataTable<NumberingPatternRow>
		{
			public NumberingPatternDataTable() : base("NumberingPattern") { }

			internal NumberingPatternDataTable(DataTable table) : base(table) { }

			protected override void InitClass()
			{
				this.AddColumn("Value", typeof(string));
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new NumberingPatternRow(builder);
			}
		}

		public class NumberingPatternRow : DataRow
		{
			internal NumberingPatternRow(DataRowBuilder rb) : base(rb) { }
		}

		public class AbbreviationTypeDataTable : StorageDataTable<AbbreviationTypeRow>
		{
			public AbbreviationTypeDataTable() : base("AbbreviationType") { }

			internal AbbreviationTypeDataTable(DataTable table) : base(table) { }

			protected override void InitClass()
			{
				this.AddColumn("ID", typeof(Guid));
				this.AddColumn("Name", typeof(string));
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new AbbreviationTypeRow(builder);
			}
		}

		public class AbbreviationTypeRow : DataRow
		{
			internal AbbreviationTypeRow(DataRowBuilder rb) : base(rb) { }
		}

		public class PredefinedAbbreviationDataTable : StorageDataTable<PredefinedAbbreviationRow>
		{
			public PredefinedAbbreviationDataTable() : base("PredefinedAbbreviation") { }

			internal PredefinedAbbreviationDataTable(DataTable table) : base(table) { }

			protected override void InitClass()
			{
				this.AddColumn("AbbreviationTypeID", typeof(Guid));
				this.AddColumn("Value", typeof(string));
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new PredefinedAbbreviationRow(builder);
			}
		}

		public class PredefinedAbbreviationRow : DataRow
		{
			internal PredefinedAbbreviationRow(DataRowBuilder rb) : base(rb) { }
		}
		#endregion
	}
}
