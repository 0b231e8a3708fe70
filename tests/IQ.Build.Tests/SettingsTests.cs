/*
 * Checks the settings layer that loads an XML store into DataObjectIQ and TermDefinitionStorage.
 * It covers shipped defaults on a fresh machine, a property saved and reloaded, side-filter rows
 * turned into lookup tables, term rows turned into patterns and back, and legacy column names
 * converted on load. Most tests call TestDocs.UseSettings first and then work with files under the
 * APPDATA folder. They therefore share the user settings file, which is why J18 and the legacy
 * test put back what they change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace Symenex.IQ.Build.Tests
{
    public class SettingsTests
    {
        static Hashtable Table(Dictionary<eSideFilterType, Dictionary<string, Dictionary<eSideFilterTriggersCollectionType, object>>> filters, eSideFilterType type, string tag)
        {
            // The method walks filter type, then tag, then collection type, and casts the stored
            // object. A missing level throws KeyNotFoundException from the Dictionary indexer.
            return (Hashtable)filters[type][tag][eSideFilterTriggersCollectionType.Hashtable];
        }

        [Fact]
        public void J17_NewMachineLoadsShippedSettings()
        {
            TestDocs.UseSettings();
            DataObjectIQ data = new DataObjectIQ();

            // After UseSettings, a settings file exists under APPDATA for DataObjectIQ to read.
            Assert.True(File.Exists(Path.Combine(Environment.GetEnvironmentVariable("APPDATA"), "Symenex", "EESettings.xml")));
            // A second instance reads the same four term patterns.
            Assert.Equal(4, new DataObjectIQ().GetRunDescriptions(eDescriptionType.Term).Count);
            List<DescriptionIQ> terms = data.GetRunDescriptions(eDescriptionType.Term);
            // The last pattern has empty affixes and is the table subtype.
            Assert.Equal(new[] { "“|” means", "(the \"|\")", "(\"|\")", "|" }, terms.Select(d => d.PatternPrefix + "|" + d.PatternSuffix));
            Assert.Equal(eDescriptionSubType.Table, terms.Last().DescriptionSubtype);
            Assert.Equal(new[] { "Definitions", "Defined Terms", "Interpretation" }, data.GetRunDescriptions(eDescriptionType.Section).Select(d => d.PatternBody));
            Assert.Equal(2, data.GetRunDescriptions(eDescriptionType.IncompletedItem).Count);
            // Reset leaves the loaded run descriptions unchanged in count.
            data.Reset();
            Assert.Equal(4, data.GetRunDescriptions(eDescriptionType.Term).Count);

            // Each Global_Settings entry is a string array whose slot 2 holds the value. The typed
            // getter on the next line reads the same entry.
            Assert.Equal("True", ((string[])Table(DataObjectIQ.SideFilters, eSideFilterType.Settings, "Global_Settings")["ExcludeTrackChanges_Deleted"])[2]);
            Assert.True(DataObjectIQ.GetGlobalSettingParameter_Bool(eGlobalSettingsParameters.ExcludeTrackChanges_Deleted));
            // String parameters come back as one comma-separated string, not split into items.
            Assert.Equal("schedule,exhibit,annex,appendi", DataObjectIQ.GetGlobalSettingParameter_String(eGlobalSettingsParameters.SchedulesEtc_Titles));
            Assert.Equal("page,pages,tel,fax", DataObjectIQ.GetInconsistentNumberingParameter_String(eInconsistentNumberingParameters.ListNumExclusionsOfPreviousWords));
        }

        [Fact]
        public void J18_PropertyChangeSurvivesSaveAndReload()
        {
            TestDocs.UseSettings();
            // Deleting the user file makes LoadFromDisk start over from the shipped data.
            File.Delete(TermDefinitionStorage.USER_DATA_STORAGE_FILE.FullName);
            TermDefinitionStorage storage = TermDefinitionStorage.LoadFromDisk();
            // The supplied default is returned because the property is not in the file.
            Assert.Equal("false", storage.GetProperty("EnableLogging", "false"));
            storage.SetProperty("EnableLogging", "true");
            // Save must run before the reload, or the new instance would not see the change.
            storage.Save();

            TermDefinitionStorage again = TermDefinitionStorage.LoadFromDisk();
            Assert.Equal("true", again.GetProperty("EnableLogging", "false"));

            // The first term pattern is the quoted "means" form.
            List<DescriptionIQ> terms = again.ConvertToTermsIQ(null, eDescriptionType.Term);
            Assert.Equal("“", terms[0].PatternPrefix);
            Assert.Equal("” means", terms[0].PatternSuffix);
            TermDefinitionStorage.TermDefinitionRow row = terms[0].ToTermDefinitionRow();
            Assert.Equal("“”", row.EnclosingQuotes);
            // A prefix and suffix made only of quotes convert back to EnclosingQuotes, with no
            // brackets.
            Assert.Equal("", row.EnclosingBrackets);

            // The property is put back so later tests see logging off again.
            again.SetProperty("EnableLogging", "false");
            again.Save();
        }

        /// <summary>
        /// The side-filter rows of a settings file given by path, read as the loader lays them out.
        /// </summary>
        [Fact]
        public void SideFilterRows_FollowTheLoaderLayout()
        {
            TestDocs.UseSettings();
            string path = Path.Combine(Environment.GetEnvironmentVariable("APPDATA"), "probe.xml");
            // The file mixes legacy column names, a repeated key, a List row with a regex column,
            // escaped run markup as a key, and a row with an unknown filter type.
            File.WriteAllText(path, "<TermDefinitionStorage>" +
                Row("Settings", "Probe", "Hashtable", "<TriggerText>Legacy</TriggerText><RegexProcessingScope>Old</RegexProcessingScope>") +
                Row("Settings", "Probe", "Hashtable", "<T0>Twice</T0><T1>first</T1>") +
                Row("Settings", "Probe", "Hashtable", "<T0>Twice</T0><T1>second</T1>") +
                Row("Settings", "Probe", "List", "<T0>two words</T0><T1>x</T1><T2>\\d+</T2>") +
                Row("Settings", "Probe", "Hashtable", "<T0>&lt;w:r&gt;&lt;w:t&gt;TBD&lt;/w:t&gt;&lt;/w:r&gt;</T0>") +
                Row("NoSuchType", "Probe", "List", "<T0>ignored</T0>") +
                "</TermDefinitionStorage>");

            // This constructor reads the given path instead of the user settings file.
            DataObjectIQ data = new DataObjectIQ(path);

            Hashtable table = Table(data.SideFiltersRun, eSideFilterType.Settings, "Probe");
            // Legacy TriggerText and RegexProcessingScope columns are read as the key and slot 2.
            Assert.Equal("Old", ((string[])table["Legacy"])[2]);
            // A repeated plain key keeps the first row; with its slot 4 empty, slot 4 takes the repeat's T1.
            Assert.Equal(new[] { "first", "second" }, new[] { ((string[])table["Twice"])[2], ((string[])table["Twice"])[4] });
            // A run-markup key is the hash of its runs, so the same text split over other runs finds it.
            Assert.True(table.ContainsKey(new TextExtendedIQ("<w:r><w:t>TB</w:t></w:r><w:r><w:t>D</w:t></w:r>").GetHashCode()));
            // A List collection stores one string array per row, in file order.
            string[] listRow = ((List<string[]>)data.SideFiltersRun[eSideFilterType.Settings]["Probe"][eSideFilterTriggersCollectionType.List])[0];
            // Slot 0 is the trigger text and slot 2 is T1.
            Assert.Equal(new[] { "two words", "3", "x" }, listRow.Take(3));
            // Slot 3 is a key into SideFiltersRunRegexes, which holds the T2 regex.
            Assert.Equal("\\d+", data.SideFiltersRunRegexes[listRow[3]]);
            // The NoSuchType row is dropped, so only the Settings type is present.
            Assert.Single(data.SideFiltersRun);

            // No terms or properties in the file: only the table pattern, and the built-in defaults.
            Assert.Single(data.GetRunDescriptions(eDescriptionType.Term));
            // These values come from built-in defaults because the file has no properties.
            Assert.Equal(2, data.GetRunData(DataObjectIQ.RD_ENFORCE_SPACES_AFTER_SENTENCE_COUNT));
            Assert.Equal(eScope.Word, data.GetRunData(DataObjectIQ.RD_CONSISTENT_SCOPE));
            // The shipped delimiter "44" is a character code.
            Assert.Equal(new List<string> { "," }, DataObjectIQ.GetData(DataObjectIQ.TERMS_DELIMITER_LIST));
        }

        static string Row(string filterType, string tag, string collection, string columns)
        {
            // Each row gets a fresh Guid, so rows are never merged by ID.
            return "<SideFilter><ID>" + Guid.NewGuid() + "</ID><FilterType>" + filterType + "</FilterType><Tag>" + tag +
                "</Tag><TriggerCollectionType>" + collection + "</TriggerCollectionType>" + columns + "</SideFilter>";
        }

        [Fact]
        public void TermRows_BecomePatternsAndBack()
        {
            // The storage is built in memory only and never touches disk.
            TermDefinitionStorage storage = new TermDefinitionStorage();
            // Judging by the assertions below, the second flag becomes Bold and the first becomes
            // Uppercase (FullCapitalization on the way back).
            TermDefinitionStorage.TermDefinitionRow square = storage.TermDefinition.AddTermDefinitionRow(Guid.NewGuid(), false, true, false, false, "[]", "“”");
            // The preceding word is linked to the row by its ID column.
            storage.PrecedingWord.Rows.Add(square["ID"], "the");
            storage.FollowingPhrase.AddFollowingPhraseRow(square, ":");
            storage.TermDefinition.AddTermDefinitionRow(Guid.NewGuid(), true, false, false, false, "{}", "");

            List<DescriptionIQ> terms = storage.ConvertToTermsIQ(null, eDescriptionType.Term);

            // A symbol phrase follows without a space; brackets with a preceding word add a variant without it.
            Assert.Equal(new[] { "[the “|”]:", "[“|”]", "{|}" }, terms.Select(d => d.PatternPrefix + "|" + d.PatternSuffix));
            Assert.True(terms[0].Bold);
            // The braces row carries the first flag set, which appears as Uppercase.
            Assert.True(terms[2].Uppercase);

            // The variant without the preceding word converts back to both brackets and quotes.
            TermDefinitionStorage.TermDefinitionRow back = terms[1].ToTermDefinitionRow();
            Assert.Equal(new[] { "[]", "“”" }, new[] { back.EnclosingBrackets, back.EnclosingQuotes });
            Assert.True(back.Bold);
            back = terms[2].ToTermDefinitionRow();
            Assert.Equal(new[] { "{}", "" }, new[] { back.EnclosingBrackets, back.EnclosingQuotes });
            Assert.True(back.FullCapitalization);
            // a two-character prefix with a one-character suffix closes only the quotes
            terms[1].PatternSuffix = "”";
            back = terms[1].ToTermDefinitionRow();
            Assert.Equal(new[] { "", "“”" }, new[] { back.EnclosingBrackets, back.EnclosingQuotes });
        }

        /// <summary>
        /// A user file still in the legacy column names is converted once, before the store reads it.
        /// </summary>
        [Fact]
        public void LegacyUserFile_IsConvertedOnLoad()
        {
            TestDocs.UseSettings();
            TermDefinitionStorage.LoadFromDisk();
            FileInfo user = TermDefinitionStorage.USER_DATA_STORAGE_FILE;
            // The original text is kept so the finally block can restore the user file.
            string original = File.ReadAllText(user.FullName);
            try
            {
                // Replacing "T0>" and "T1>" renames both the opening and closing tags to the
                // legacy names.
                File.WriteAllText(user.FullName, original.Replace("T0>", "TriggerText>").Replace("T1>", "RegexProcessingScope>"));
                // The indicator is deleted so that the next load performs the conversion again.
                TermDefinitionStorage.USER_DATA_STORAGE_FILE_CONVERTED_INDICATOR.Delete();

                // Constructing DataObjectIQ triggers the conversion before the store is read.
                DataObjectIQ data = new DataObjectIQ();

                // The repeatable marker is still found, so the converted columns were read
                // correctly.
                Assert.Equal("<w:r><w:t>_</w:t></w:r>", data.GetRunDescriptions(eDescriptionType.IncompletedItem).Single(d => d.IncompleteItem.Repeatable).IncompleteItem.Marker);
                Assert.DoesNotContain("TriggerText", File.ReadAllText(user.FullName));
                Assert.True(TermDefinitionStorage.USER_DATA_STORAGE_FILE_CONVERTED_INDICATOR.Exists);
            }
            finally
            {
                File.WriteAllText(user.FullName, original);
            }
        }
    }
}
