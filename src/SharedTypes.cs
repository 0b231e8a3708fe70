namespace Symenex.IQ.Build {
	/// <summary>
	/// Gives the start or end of a field mark. The values are explicit so that stored integers keep
	/// their meaning.
	/// </summary>
	public enum FieldMarkType : int {
		Start = 0,
		End = 1,
	}
	/// <summary>
	/// The delegate names follow one scheme: Function_, then the return type, then the parameter
	/// count (NP means no parameters), then the parameter types. Renaming a delegate breaks every
	/// place that uses it.
	/// </summary>
	public delegate bool Function_Bool_1P_GroupWordsIQ(GroupWordsIQ groupWordsIQ);
	public delegate bool Function_Bool_1P_String(string string1);
	public delegate bool Function_Bool_1P_TableRange(Symenex.Helpers.TableRange tableRange);
	public delegate bool Function_Bool_1P_XmlDocumentArray(System.Xml.XmlDocument[] abbreviations);
	public delegate bool Function_Bool_2P_String_String(string string1, string string2);
	public delegate bool Function_Bool_NP();
	public delegate GroupWordsIQ[] Function_GroupWordsArray_1P_GroupWordsIQ(GroupWordsIQ groupWordsIQ);
	public delegate GroupWordsIQ[] Function_GroupWordsArray_2P_GroupWordsIQ_GroupWordsIQ(GroupWordsIQ parent, GroupWordsIQ instance);
	public delegate GroupWordsIQ Function_GroupWordsIQ_2P_GroupWordsIQ_GroupWordsIQ_GroupWordsIQ(GroupWordsIQ instance1, GroupWordsIQ instance2, GroupWordsIQ instance3);
	public delegate InsertResult Function_InsertResult_1P_GroupWordsIQ(GroupWordsIQ groupWordsIQ);
	public delegate int Function_Int_1P_GroupWordsIQ(GroupWordsIQ groupWordsIQ);
	public delegate MarkAbbreviationResult Function_MarkAbbreviationResult_1P_XmlDocumentArray(System.Xml.XmlDocument[] abbreviations);
	public delegate string Function_String_1P_GroupWordsIQ(GroupWordsIQ groupWordsIQ);
	public delegate string Function_String_NP();
	public delegate void Function_Void_1P_Bool(bool boolValue);
	public delegate void Function_Void_1P_GroupWordsIQ(GroupWordsIQ groupWordsIQ);
	/// <summary>
	/// The array holds pairs of GroupWordsIQ values rather than single ones, even though the name
	/// ends in GroupWordsIQArray.
	/// </summary>
	public delegate void Function_Void_1P_GroupWordsIQArray(System.Tuple<GroupWordsIQ, GroupWordsIQ>[] data);
	public delegate void Function_Void_1P_String(string string1);
	public delegate void Function_Void_2P_DataResult_GroupWordsIQ(DataResult dataResult, GroupWordsIQ groupWordsIQ);
	public delegate void Function_Void_2P_GroupWordsIQ_GroupWordsIQ(GroupWordsIQ groupWordsIQ1, GroupWordsIQ groupWordsIQ2);
	public delegate void Function_Void_2P_String_String(string string1, string string2);
	public delegate void Function_Void_2P_int_GroupWordsIQ(int index, GroupWordsIQ groupWordsIQ);
	public delegate void Function_Void_NP();
	public delegate System.Xml.XmlDocument[] Function_XmlDocumentArray_1P_GroupWordsIQ(GroupWordsIQ groupWordsIQ);
	public delegate System.Xml.XmlDocument[] Function_XmlDocumentArray_NP();
}

namespace Symenex.IQ.Build {
	using System;
	using System.Collections.Generic;
	using System.Windows.Threading;

	/// <summary>
	/// A filter reports its own Id and the Ids of the preprocessors it lists, and RunScope says
	/// when it runs. CreateDataResult builds the result container, and Process fills it for one
	/// DocumentIQ.
	/// </summary>
	public interface IFilter {
		string Id { get; }

		/// <summary>
		/// These are Ids that refer to IPreProcessor.Id values.
		/// </summary>
		string[] PreProcessors { get; }

		eRunScope RunScope { get; }

		DataResult CreateDataResult(string stringCaption, Dispatcher dispatcher);

		/// <summary>
		/// The Dispatcher parameter lets a filter pass result updates to the thread that owns the
		/// dispatcher.
		/// </summary>
		void Process(DataResult dataResult, DocumentIQ documentIQ, DataObjectIQ dataObjectIQ, Dispatcher dispatcher);

		/// <summary>
		/// When loadAll is false, only part of the results may be loaded. Which part depends on
		/// each implementation.
		/// </summary>
		void LoadResults(DataResult dataResult, bool loadAll);

		DataResult CachedDataResult { get; }
	}

	/// <summary>
	/// A preprocessor can list other preprocessors by Id, in the same way as IFilter. It works on
	/// the paragraph list that it is given.
	/// </summary>
	public interface IPreProcessor {
		string Id { get; }

		string[] PreProcessors { get; }

		eRunScope RunScope { get; }

		void Process(DocumentIQ documentIQ, List<ParagraphIQ> paragraphsIQ, DataObjectIQ data, Dispatcher dispatcher);
	}

	public delegate void IQ_ActionRequest(object sender, IQEventOperation e);

	public delegate void IQ_ActionRequestInfo(object sender, IQEventArgs e);

	public delegate void IQ_ActionRequestPosition(object sender, IQEventArgsPosition e);

	public delegate void IQ_GuiActionRequest(object sender, IQGuiOperation e);

	/// <summary>
	/// Represents iQ-feature-related run (a character string with consistent editing marks).
	/// </summary>
	public interface IRunIQ {
		/// <summary>
		/// Text is typed as object, so callers must check the runtime type before treating it as a
		/// string.
		/// </summary>
		object Text { get; }

		string SymbolHex { get; }

		eFontEffect FontEffect { get; }

		eFontStyle FontStyle { get; }

		eFontUnderlineStyle FontUnderlineStyle { get; }

		System.Windows.Media.FontFamily Font { get; }
	}

	/// <summary>
	/// Process results may be stored or compared as integers, so the numeric values must stay
	/// fixed.
	/// </summary>
	public enum InsertResult {
		BadLocation = 0,
		DescriptionEmpty = 1,
		DescriptionUnknown = 2,
		Success = 3
	}

	/// <summary>
	/// Here Loa is kept as a separate source from the document itself.
	/// </summary>
	public enum MarkAbbreviationResult {
		None = 0,
		AbbreviationExistInLoa = 1,
		AbbreviationExistInDoc = 2,
		Success = 3
	}

	/// <summary>
	/// Callers pass a start index and a signed delta, so a negative delta moves positions
	/// backwards.
	/// </summary>
	public delegate void PositionMoveIndex(int intIndexStart, int intDelta);

	/// <summary>
	/// This works like PositionMoveIndex, but is limited to one story so that indexes in other
	/// stories stay as they are.
	/// </summary>
	public delegate void PositionMoveIndexParagraph(StoryType storyType, int intIndexStart, int intDelta);

	public interface SelectableExpandable {
		bool IsExpanded { get; set; }

		bool IsSelected { get; set; }
	}

	/// <summary>
	/// Unknown is the last value, not zero, so a default(StoryType) is Main.
	/// </summary>
	public enum StoryType {
		Main = 0,
		Endnote = 1,
		Footnote = 2,
		Unknown = 3
	}

	/// <summary>
	/// Represents data action request type.
	/// </summary>
	public enum eActionDataRequest {
		/// <summary>
		/// Type is not set yet.
		/// </summary>
		Unknown,

		/// <summary>
		/// Reset data and reload.
		/// </summary>
		Reset,

		/// <summary>
		/// Reload.
		/// </summary>
		Reload,

		/// <summary>
		/// Refresh.
		/// </summary>
		Refresh
	}

	/// <summary>
	/// Represents letter case of the response.
	/// </summary>
	public enum eCase {
		/// <summary>
		/// SmallUppercase is a separate value from Uppercase, so callers can tell the two apart.
		/// </summary>
		AsIs = 0,
		Uppercase = 1,
		Capitalized = 2,
		SmallUppercase = 3
	}

	/// <summary>
	/// Represents character type, for example Content or Control.
	/// </summary>
	public enum eCharacterType {
		/// <summary>
		/// Control character, for example "#".
		/// </summary>
		Control = 0,

		/// <summary>
		/// Letter, number etc.
		/// </summary>
		Content = 1,

		/// <summary>
		/// Type is unknown or is not set yet.
		/// </summary>
		Unknown = 2,

		/// <summary>
		/// Punctuation maric.
		/// </summary>
		Punctuation = 3,

		/// <summary>
		/// Space character.
		/// </summary>
		Space = 4,

		/// <summary>
		/// Symbol character.
		/// </summary>
		Symbol = 5
	}

	/// <summary>
	/// Represents type of comparisson of tokens (words, numbers etc.), for example if spaces are truncated.
	/// </summary>
	public enum eCompareType {
		/// <summary>
		/// All consecutive spaces are truncated to single space.
		/// </summary>
		Normalized = 0,

		/// <summary>
		/// Literal comparison.
		/// </summary>
		NotNormalized = 1
	}

	/// <summary>
	/// Represents type of comparisson of tokens (words, numbers etc.), for example if spaces are truncated.
	/// </summary>
	public enum eCompareTypeSpacesHyphenes {
		/// <summary>
		/// All consecutive spaces are truncated to single space.
		/// </summary>
		Normalized = 0,

		/// <summary>
		/// Literal comparison.
		/// </summary>
		NotNormalized = 1
	}

	/// <summary>
	/// Represents logical relationship in terms of values comparisson.
	/// </summary>
	public enum eCondition {
		/// <summary>
		/// Equal.
		/// </summary>
		Eq = 0,

		/// <summary>
		/// Less.
		/// </summary>
		L = 1,

		/// <summary>
		/// More.
		/// </summary>
		M = 2,

		/// <summary>
		/// Less than or equal.
		/// </summary>
		LEq = 3,

		/// <summary>
		/// More than or equal.
		/// </summary>
		MEq = 4
	}

	/// <summary>
	/// Represents Definition Section's subtype.
	/// </summary>
	public enum eDescriptionSubType {
		/// <summary>
		/// Not set or unknown.
		/// </summary>
		Unknown = 0,

		/// <summary>
		/// Extracted from embedded tables.
		/// </summary>
		Table = 1,

		/// <summary>
		/// The only subtype that can be saved to document.
		/// </summary>
		Detected = 2,

		/// <summary>
		/// Extracted from the list of predefined terms.
		/// </summary>
		ListPredefined = 3,

		/// <summary>
		/// Extracted from filter Dynamic.
		/// </summary>
		Custom1 = 4,

		/// <summary>
		/// Extracted from filter Custom.
		/// </summary>
		Custom2 = 5,

		/// <summary>
		/// Extracted from embedded comments.
		/// </summary>
		Custom3 = 6,

		/// <summary>
		/// Reserved.
		/// </summary>
		Custom4 = 7,

		/// <summary>
		/// Reserved.
		/// </summary>
		Custom5 = 8
	}

	/// <summary>
	/// Represents Description type.
	/// </summary>
	public enum eDescriptionType {
		/// <summary>
		/// Not set or unknown.
		/// </summary>
		Unknown = 0,

		/// <summary>
		/// Definition Section.
		/// </summary>
		Section = 1,

		/// <summary>
		/// Definition of term.
		/// </summary>
		Term = 2,

		/// <summary>
		/// Incompleted Item.
		/// </summary>
		IncompletedItem = 4,

		/// <summary>
		/// Definition of abbreviation.
		/// </summary>
		Abbreviation = 8,

		/// <summary>
		/// Patent.
		/// </summary>
		Patent = 16,

		/// <summary>
		/// Reserved.
		/// </summary>
		Custom1 = 32,

		/// <summary>
		/// Reserved.
		/// </summary>
		Custom2 = 64,

		/// <summary>
		/// Reserved.
		/// </summary>
		Custom3 = 128,

		/// <summary>
		/// Reserved.
		/// </summary>
		Custom4 = 256,

		/// <summary>
		/// Represents standard punctuation rule.
		/// </summary>
		StandardPunctuation = 512,

		/// <summary>
		/// Every value is a distinct power of two, so values can be combined bitwise. The enum has
		/// no [Flags] attribute, though, so ToString will not list combined names. The next value
		/// to add would be 8192.
		/// </summary>
		ReviewPhrase = 1024,
		ReplacePhrase = 2048,
		DateFormat = 4096
	}

	/// <summary>
	/// Paragraph is 0, so it is the default.
	/// </summary>
	public enum eDocumentObject {
		Paragraph = 0,
		Word = 1
	}

	/// <summary>
	/// The values are explicit, so inserting a new operation in the middle would shift none of
	/// them. Add new values at the end.
	/// </summary>
	public enum eDocumentOperation {
		GetText = 0,
		GetLength = 1,
		GetCount = 2,
		GetSelectedText = 3,
		GetSelectedLength = 4,
		SetSelected = 5,
		GetPageNumbers = 6,
		DeleteSelectedText = 7,
		SimpleReplaceSelectedText = 8,
		ForceParagraphsReprocessing = 9,
		ForceParagraphsReprocessingBusinessLogic = 10,
		ForceIgnoreInstanceReprocessing = 11,
		SaveCustomXmlParts = 12,
		LoadCustomXmlParts = 13,
		DeleteCustomXmlParts = 14,
		DeleteCustomXmlPartByIndex = 15
	}

	/// <summary>
	/// With [Flags], FieldCode can be tested with HasFlag next to None.
	/// </summary>
	[Flags]
	public enum eFieldCode {
		/// <summary>
		/// Not set or unknown.
		/// </summary>
		None = 0,

		/// <summary>
		/// Represents part of the Word Field Code.
		/// </summary>
		FieldCode = 1
	}

	/// <summary>
	/// Represents font efffect.
	/// </summary>
	[Flags]
	public enum eFontEffect {
		/// <summary>
		/// Undefined.
		/// </summary>
		None = 0,

		/// <summary>
		/// Striketrough.
		/// </summary>
		Striketrough = 1,

		/// <summary>
		/// Double striketrough.
		/// </summary>
		DoubleStrikethrough = 2,

		/// <summary>
		/// Superscript.
		/// </summary>
		Superscript = 4,

		/// <summary>
		/// Subscript.
		/// </summary>
		Subscript = 8,

		/// <summary>
		/// Small caps.
		/// </summary>
		SmallCaps = 16,

		/// <summary>
		/// All caps.
		/// </summary>
		AllCaps = 32,

		/// <summary>
		/// Hidden.
		/// </summary>
		Hidden = 64
	}

	/// <summary>
	/// Represents font style.
	/// </summary>
	[Flags]
	public enum eFontStyle {
		/// <summary>
		/// Not bold and not italic.
		/// </summary>
		Regular = 0,

		/// <summary>
		/// Italic.
		/// </summary>
		Italic = 1,

		/// <summary>
		/// Bold.
		/// </summary>
		Bold = 2
	}

	/// <summary>
	/// Represents font undeline style.
	/// </summary>
	public enum eFontUnderlineStyle {
		/// <summary>
		/// Undefined.
		/// </summary>
		None = 0,

		/// <summary>
		/// Single.
		/// </summary>
		Single = 1,

		/// <summary>
		/// Under words only.
		/// </summary>
		Words = 2,

		/// <summary>
		/// Double.
		/// </summary>
		Double = 3,

		/// <summary>
		/// Thick.
		/// </summary>
		Thick = 4,

		/// <summary>
		/// Dotted.
		/// </summary>
		Dotted = 5,

		/// <summary>
		/// Dotted heavy.
		/// </summary>
		DottedHeavy = 6,

		/// <summary>
		/// Dash.
		/// </summary>
		Dash = 7,

		/// <summary>
		/// Dashed heavy.
		/// </summary>
		DashedHeavy = 8,

		/// <summary>
		/// Dash long.
		/// </summary>
		DashLong = 9,

		/// <summary>
		/// Dash long heavy.
		/// </summary>
		DashLongHeavy = 10,

		/// <summary>
		/// Dot dash.
		/// </summary>
		DotDash = 11,

		/// <summary>
		/// Dash dot heavy.
		/// </summary>
		DashDotHeavy = 12,

		/// <summary>
		/// Dot dot dash.
		/// </summary>
		DotDotDash = 13,

		/// <summary>
		/// Dash dot dot heavy.
		/// </summary>
		DashDotDotHeavy = 14,

		/// <summary>
		/// Wave.
		/// </summary>
		Wave = 15,

		/// <summary>
		/// Wavy heavy.
		/// </summary>
		WavyHeavy = 16,

		/// <summary>
		/// Wavy double.
		/// </summary>
		WavyDouble = 17,

		/// <summary>
		/// Font undeline style not supported in iQ (but supported by Word).
		/// </summary>
		Undefined = 18
	}

	/// <summary>
	/// Global settings.
	/// </summary>
	public enum eGlobalSettingsParameters {
		/// <summary>
		/// Exclude track changes deleted words.
		/// </summary>
		ExcludeTrackChanges_Deleted = 0,

		/// <summary>
		/// Values index the global settings. Changing them would remap settings that are already
		/// stored.
		/// </summary>
		SchedulesEtc_Titles = 1
	}

	/// <summary>
	/// Represents type of GroupOfWordsIQ object.
	/// </summary>
	public enum eGroupWordsIQType {
		/// <summary>
		/// Term definition (not iterating together with the next).
		/// </summary>
		TermDefinition = 0,

		/// <summary>
		/// Term definition (iterating together with the next).
		/// </summary>
		TermDefinitionJustAdded = 1,

		/// <summary>
		/// Term definition instance.
		/// </summary>
		TermDefinitionInstance = 2,

		/// <summary>
		/// Term definition instance (ignored).
		/// </summary>
		TermDefinitionInstanceOff = 3,

		/// <summary>
		/// Term definition uncapitalized instance (shown to the user).
		/// </summary>
		TermDefinitionUncapitalized = 4,

		/// <summary>
		/// Incomplete item instance.
		/// </summary>
		IncompleteItemInstance = 5,

		/// <summary>
		/// Definition section
		/// </summary>
		DefinitionsSection = 6,

		/// <summary>
		/// Result text by default.
		/// </summary>
		ResultTextDefault = 7,

		/// <summary>
		/// Result text of Definition section.
		/// </summary>
		ResultTextSection = 8,

		/// <summary>
		/// Reserved.
		/// </summary>
		Other = 9
	}

	/// <summary>
	/// Represents numbering inconsistency detection settings.
	/// </summary>
	public enum eInconsistentNumberingParameters {
		/// <summary>
		/// List num exclusions of previous words.
		/// </summary>
		ListNumExclusionsOfPreviousWords = 0,

		/// <summary>
		/// List num exclusions of current words.
		/// </summary>
		ListNumExclusionsOfCurrentWords = 1,

		/// <summary>
		/// Paragraph exclusions of following words.
		/// </summary>
		ParagraphExclusionsOfFollowingWords = 2,

		/// <summary>
		/// Paragraph exclusions of current words.
		/// </summary>
		ParagraphExclusionsOfCurrentWords = 3
	}

	/// <summary>
	/// Represents justification of paragraph.
	/// </summary>
	public enum eJustfication {
		/// <summary>
		/// Not set or unknown
		/// </summary>
		Unknown = 0,

		/// <summary>
		/// Left.
		/// </summary>
		Left = 1,

		/// <summary>
		/// Right.
		/// </summary>
		Right = 2,

		/// <summary>
		/// Center.
		/// </summary>
		Center = 3,

		/// <summary>
		/// Both.
		/// </summary>
		Both = 4
	}

	/// <summary>
	/// Unknown is last, so default(eOperation) is Add, not Unknown.
	/// </summary>
	public enum eOperation {
		Add = 0,
		Delete = 1,
		DeleteInstance = 2,
		Unknown = 3
	}

	/// <summary>
	/// Represents paragraph content type.
	/// </summary>
	public enum eParagraphContent {
		/// <summary>
		/// Show all.
		/// </summary>
		Irrelevant = 0,

		/// <summary>
		/// Show not empty.
		/// </summary>
		NotEmpty = 1
	}

	/// <summary>
	/// Represents relative type of position in the document structure, for example paragraph or character.
	/// </summary>
	public enum ePositionType {
		/// <summary>
		/// The order goes from the largest unit to the smallest, with Unknown after Character.
		/// </summary>
		Paragraph = 0,
		Sentence = 1,
		Word = 2,
		Character = 3,
		Unknown = 4
	}

	/// <summary>
	/// Used for filters only.
	/// </summary>
	[Flags]
	public enum eRunScope {
		/// <summary>
		/// Filter don't run (useless filters).
		/// </summary>
		None = 0,

		/// <summary>
		/// Filter must be run anytime all paragraphs reloaded.
		/// </summary>
		AllParagraphs = 1,

		/// <summary>
		/// Represents user permission to run filter on changed paragraphs.
		/// </summary>
		ChangedParagraphs = 2,

		/// <summary>
		/// Don't rerun filter only after saving results.
		/// </summary>
		DoNotReload = 4
	}

	/// <summary>
	/// Represents scopes in which duplicates are detected.
	/// </summary>
	public enum eScope {
		/// <summary>
		/// Values run from the widest scope to the narrowest.
		/// </summary>
		Document = 0,
		Paragraph = 1,
		Sentence = 2,
		Word = 3
	}

	/// <summary>
	/// Represents column in the side filter's list designed for human's edit.
	/// </summary>
	public enum eSideFilterListLegend {
		/// <summary>
		/// Trigger.
		/// </summary>
		TriggerText = 0,

		/// <summary>
		/// Trigger Word Count.
		/// </summary>
		TriggerTextWordCount = 1,

		/// <summary>
		/// Regex condition.
		/// </summary>
		RegexProcessingScope = 2,

		/// <summary>
		/// Regex items.
		/// </summary>
		RegexText = 3,

		/// <summary>
		/// Regex condition.
		/// </summary>
		RegexProcessingScope2 = 4,

		/// <summary>
		/// Regex items.
		/// </summary>
		RegexText2 = 5,

		/// <summary>
		/// Regex conditions (And, Or).
		/// </summary>
		RegexesCondition = 6
	}

	/// <summary>
	/// Represents column in the Side filter's line.
	/// </summary>
	public enum eSideFilterListLegendT {
		/// <summary>
		/// Trigger.
		/// </summary>
		T0 = 0,

		/// <summary>
		/// Scope 1.
		/// </summary>
		T1 = 1,

		/// <summary>
		/// Regex 1.
		/// </summary>
		T2 = 2,

		/// <summary>
		/// Scope 2.
		/// </summary>
		T3 = 3,

		/// <summary>
		/// Regex 2.
		/// </summary>
		T4 = 4,

		/// <summary>
		/// Regeses CondiTine.
		/// </summary>
		T5 = 5
	}

	/// <summary>
	/// Represents Regex condition in terms of processing scope.
	/// </summary>
	public enum eSideFilterRegexProcessingScope {
		/// <summary>
		/// Current paragraph.
		/// </summary>
		Paragraph = 0,

		/// <summary>
		/// Current sentence.
		/// </summary>
		Sentence = 1,

		/// <summary>
		/// Paragraph before.
		/// </summary>
		ParagraphBefore = 2,

		/// <summary>
		/// Paragraph after.
		/// </summary>
		ParagraphAfter = 3,

		/// <summary>
		/// Sentence before.
		/// </summary>
		SentenceBefore = 4,

		/// <summary>
		/// Sentence after.
		/// </summary>
		SentenceAfter = 5,

		/// <summary>
		/// This value has no summary of its own. The count of thirty comes from the name only.
		/// </summary>
		ThirtyCharactersBefore = 6,

		/// <summary>
		/// None.
		/// </summary>
		None = 7
	}

	/// <summary>
	/// Represents Regex condition in terms of logical operation.
	/// </summary>
	public enum eSideFilterRegexesCondition {
		/// <summary>
		/// And.
		/// </summary>
		And = 0,

		/// <summary>
		/// Or.
		/// </summary>
		Or = 1
	}

	/// <summary>
	/// Represents type of the source of the trigger words list.
	/// </summary>
	public enum eSideFilterTriggersCollectionType {
		/// <summary>
		/// List.
		/// </summary>
		List = 0,

		/// <summary>
		/// Hashtable.
		/// </summary>
		Hashtable = 1
	}

	/// <summary>
	/// Represents Side Filter type.
	/// </summary>
	public enum eSideFilterType {
		/// <summary>
		/// Extracts addresses in the U.S. style.
		/// </summary>
		Address_US = 0,

		/// <summary>
		/// Extracts addresses in the UK style.
		/// </summary>
		Address_UK = 1,

		/// <summary>
		/// Extracts addresses in the CN style.
		/// </summary>
		Address_CN = 2,

		/// <summary>
		/// Extracts companies.
		/// </summary>
		Company = 3,

		/// <summary>
		/// Extracts regions.
		/// </summary>
		Regions = 4,

		/// <summary>
		/// Extracts references to acts, orders, rules, forms, etc.
		/// </summary>
		ActsOrdersRulesForms = 5,

		/// <summary>
		/// Extract any words or phrases by customizable criterion.
		/// </summary>
		Dynamic = 6,

		/// <summary>
		/// Extracts Prefixes and Suffixes.
		/// </summary>
		PrefixSuffix = 7,

		/// <summary>
		/// Extracts names (full names, last names, both last and first names, etc.) in the U.S. style.
		/// </summary>
		Names_US = 8,

		/// <summary>
		/// Extract any words or phrases by customizable criterion.
		/// </summary>
		Custom = 9,

		/// <summary>
		/// Exclusions.
		/// </summary>
		Exclusions = 10,

		/// <summary>
		/// Abbreviations to be excluded in the U.S. style.
		/// </summary>
		Abbreviations_US = 11,

		/// <summary>
		/// Settings.
		/// </summary>
		Settings = 12,

		/// <summary>
		/// Improper Phrases.
		/// </summary>
		ImproperPhrases = 13,

		/// <summary>
		/// Ad Hoc Punctuation rules.
		/// </summary>
		StandardPunctuation = 14,

		/// <summary>
		/// Reports Settings.
		/// </summary>
		SettingsReports = 15,

		/// <summary>
		/// Incomplete items.
		/// </summary>
		IncompleteItems = 16
	}

	/// <summary>
	/// Represents particular column in table.
	/// </summary>
	[Flags]
	public enum eTableColumn {
		/// <summary>
		/// Not in table or unknown.
		/// </summary>
		Unknown = 0,

		/// <summary>
		/// First column in the table.
		/// </summary>
		First = 1,

		/// <summary>
		/// Middle column in the table.
		/// </summary>
		Middle = 2,

		/// <summary>
		/// Last column in the table.
		/// </summary>
		Last = 3
	}

	/// <summary>
	/// Represents type of threestate checkbox.
	/// </summary>
	public enum eThreeState {
		/// <summary>
		/// Show all.
		/// </summary>
		Irrelevant = 0,

		/// <summary>
		/// Yes.
		/// </summary>
		Yes = 1,

		/// <summary>
		/// No.
		/// </summary>
		No = 2
	}

	/// <summary>
	/// Represents Track Changes edit mark type.
	/// </summary>
	public enum eTrackChanges {
		/// <summary>
		/// None.
		/// </summary>
		None = 0,

		/// <summary>
		/// Delete.
		/// </summary>
		Delete = 1,

		/// <summary>
		/// Insert.
		/// </summary>
		Insert = 2,

		/// <summary>
		/// Comment.
		/// </summary>
		Comment = 3
	}

	/// <summary>
	/// This uses the same numbering as eDocumentObject, but the two are separate types and need an
	/// explicit cast.
	/// </summary>
	public enum eTreeNodeSequenceBase {
		Paragraph = 0,
		Word = 1
	}

	/// <summary>
	/// Represents relationship between word and paragraph's content.
	/// </summary>
	public enum eWordParagraphPlacement {
		/// <summary>
		/// Show all.
		/// </summary>
		Irrelevant = 0,

		/// <summary>
		/// Only words in the table.
		/// </summary>
		Table = 1
	}

	/// <summary>
	/// Represents duplicate repetition options.
	/// </summary>
	public enum eWordRepetition {
		/// <summary>
		/// Show all.
		/// </summary>
		Irrelevant = 0,

		/// <summary>
		/// Show duplicates with particular number per document.
		/// </summary>
		Count = 1
	}

	/// <summary>
	/// Represents word's relative location in sentence.
	/// </summary>
	public enum eWordSentencePosition {
		/// <summary>
		/// Doesn't matter.
		/// </summary>
		Irrelevant = 0,

		/// <summary>
		/// Not leading
		/// </summary>
		NotBeginning = 1,

		/// <summary>
		/// As leading.
		/// </summary>
		Beginning = 2,

		/// <summary>
		/// Within sentence words.
		/// </summary>
		Middle = 3,

		/// <summary>
		/// As the last.
		/// </summary>
		End = 4
	}

	/// <summary>
	/// FieldCode and TCCode mark words that are not text, so other checks can tell them apart from
	/// Content.
	/// </summary>
	public enum eWordType {
		/// <summary>
		/// Not set or unknown.
		/// </summary>
		Unknown = 0,

		/// <summary>
		/// Represents word text content.
		/// </summary>
		Content = 1,

		/// <summary>
		/// Represents punctuation.
		/// </summary>
		Punctuation = 2,

		/// <summary>
		/// Represents word field code (#SEQ, #REF etc.)
		/// </summary>
		FieldCode = 3,

		/// <summary>
		/// Represents space.
		/// </summary>
		Space = 4,

		/// <summary>
		/// Represents control character (for example, "#").
		/// </summary>
		Control = 5,

		/// <summary>
		/// Represents Track Canges code (&amp;T#14, &amp;C#14 etc.)
		/// </summary>
		TCCode = 6
	}
}

namespace Symenex.IQ.Build.IncompleteItems.Settings.Interfaces
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    /// <summary>
    /// A factory that hands out the settings adapter, so the settings code does not depend on a
    /// concrete storage type.
    /// </summary>
    public interface IAdapterFactory
    {
        ISettingsAdapter GetIncompleteItemsSettingsAdapter();
    }
    /// <summary>
    /// Add, Delete and Update change the IncompleteItems collection. Save commits those changes,
    /// and Cancel throws away pending edits. Update returns a bool that reports success.
    /// </summary>
    public interface ISettings
    {
        ObservableCollection<IncompleteItem> IncompleteItems { get; }

        void Add(IncompleteItem data);
        void Delete(IncompleteItem data);
        bool Update(IncompleteItem data);
        void Save();
        void Cancel();
    }
    /// <summary>
    /// The storage-side counterpart of ISettings, with the same Save and Cancel pattern.
    /// </summary>
    public interface ISettingsAdapter
    {
        IEnumerable<IncompleteItem> GetIncompleteItems();

        void Add(IncompleteItem incompleteItem);
        void Delete(IncompleteItem incompleteItem);
        bool Update(IncompleteItem incompleteItem);

        void Save();
        void Cancel();
    }
    public interface ISettingsFactory
    {
        IncompleteItemSettings CreateIncompleteItemsSettings();
    }
}

namespace Symenex.IQ.Build.Numbering {
	using System;

	/// <summary>
	/// Unknown is 0, so an unset value reads as Unknown.
	/// </summary>
	public enum EFontRange {
		Unknown = 0,
		Minor = 1,
		Major = 2
	}

	/// <summary>
	/// This is a [Flags] enum with no zero member. Unknown is 1, so an empty combination has no
	/// name, and Unknown can be ORed with other flags. Combinations such as Roman | Uppercase are
	/// meant to be used.
	/// </summary>
	[Flags]
	public enum eNumberingPatternType {
		Unknown = 1,
		Alpha = 2,
		AlphaNumeric = 4,
		Numeric = 8,
		Roman = 16,
		Uppercase = 32,
		Lowercase = 64,
		Mixedcase = 128,
		Ordinal = 256,
		Cardinal = 512,
		LeadingZeros = 1024,
		Symbol = 2048
	}

	/// <summary>
	/// The names pair a source (Numbering or ListNum) with a form (List or Typed). None is 0.
	/// </summary>
	public enum eNumberingType {
		None = 0,
		NumberingList = 1,
		NumberingTyped = 2,
		ListNumList = 3,
		ListNumTyped = 4
	}

	/// <summary>
	/// Despite its name, eOrdinalNumeric sits between eOrdinal and eCardinal. Its value is 1, so
	/// keep the order if values are stored.
	/// </summary>
	public enum eWrittenNumberType {
		eOrdinal = 0,
		eOrdinalNumeric = 1,
		eCardinal = 2
	}
}

namespace Symenex.IQ.Build.Pluralization {
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// Applies one form change to a Words value at wordIndex and returns the result as a Words.
	/// </summary>
	public interface IFormChange {
		Words Change(Words wordsToChange, int wordIndex);
	}

	public interface IPluralizationService {
		bool IsPlural(string word);

		bool IsSingular(string word);

		string Pluralize(string word);

		string Singularize(string word);
	}

	public interface IPluralizer {
		/// <summary>
		/// Each method defaults to PluralizeService. Pass Abbreviation explicitly to get
		/// abbreviation rules.
		/// </summary>
		IFormChange GetFormChange(Words original, Words form, PluralizationType pluralizationType = PluralizationType.PluralizeService);

		Words GetSimilarForm(Words original, Words form, Words wordToConvert, PluralizationType pluralizationType = PluralizationType.PluralizeService);

		/// <summary>
		/// isLastWordOnly limits the change to the last word. singularizeIfPossible asks for the
		/// singular where it can be made.
		/// </summary>
		IList<Words> GetForms(IEnumerable<string> dictionaryTermDefinitionTexts, Words original, bool isLastWordOnly, bool singularizeIfPossible, PluralizationType pluralizationType = PluralizationType.PluralizeService);
	}

	/// <summary>
	/// Type of pluralization. Currently possible types: Abbreviation and PluralizeService.
	/// </summary>
	public enum PluralizationType {
		/// <summary>
		/// Abbreviation is 0, so default(PluralizationType) is Abbreviation, while the method
		/// parameters default to PluralizeService.
		/// </summary>
		Abbreviation = 0,
		PluralizeService = 1
	}
}

namespace Symenex.IQ.Build.SettingsAssistant {
	public interface IRecommendedSettings {
		/// <summary>
		/// Passing true for doNotShowMeAgain asks that the assistant not be shown again.
		/// </summary>
		void Finish(bool doNotShowMeAgain);
	}

	public interface ISettingsAssistant {
		/// <summary>
		/// Checks whether the assistant should run for this data. Run returns an
		/// IRecommendedSettings whose Finish must then be called.
		/// </summary>
		bool IsRun(DataObjectIQ dataObjectIQ);

		IRecommendedSettings Run(DataObjectIQ dataObjectIQ, DocumentIQ documentIQ);
	}
}

namespace Symenex.IQ.Build.UsageTracking {
	/// <summary>
	/// Represents the type of usage tracking setting: Enabled/Disabled.
	/// </summary>
	public interface IUsageTrackingSettings {
		/// <summary>
		/// Determines if the usage tracking is enabled/disabled.
		/// </summary>
		/// <returns>True if usage tracking is enabled; otherwise False.</returns>
		bool IsUsageTrackingEnabled();
	}
}
