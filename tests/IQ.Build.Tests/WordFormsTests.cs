/*
 * Checks word-form generation and related settings. StringPluralizationService singularizes and
 * pluralizes while keeping the input's case. Pluralizer and the change classes produce every form
 * of a defined term: plural, possessive, and with or without signs. IncompleteItemMarkerParser's
 * character checks recognize placeholders, incomplete-item markers are edited through
 * SettingsFactory with save, reload and cancel, and a Unity container resolves usage-tracking
 * settings. W and Forms build Words from plain text through the same word parser used on document
 * text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Symenex.Helpers;
using Symenex.IQ.Build.IncompleteItems;
using Symenex.IQ.Build.IncompleteItems.Settings;
using Symenex.IQ.Build.Pluralization;
using Symenex.IQ.Build.UsageTracking;
using Unity;
using Xunit;

namespace Symenex.IQ.Build.Tests
{
    public class WordFormsTests
    {
        [Fact]
        public void J24_InflectsRegularAndIrregularWordsKeepingCase()
        {
            var service = new StringPluralizationService();
            // The output keeps the input's leading capital on both regular and irregular words.
            Assert.Equal("Companies", service.Pluralize("Company"));
            Assert.Equal("Party", service.Singularize("Parties"));
            Assert.Equal("Children", service.Pluralize("Child"));
            Assert.Equal("Indices", service.Pluralize("Index"));
            Assert.Equal("Person", service.Singularize("People"));
            Assert.Equal("Datum", service.Singularize("Data"));
            // A multi-word string comes back unchanged from the service.
            Assert.Equal("Purchase Price", service.Pluralize("Purchase Price"));
            // An all-capitals input gives an all-capitals result.
            Assert.Equal("ARE", service.Pluralize("AM"));
            Assert.True(service.IsPlural("Parties"));
            Assert.True(service.IsSingular("Party"));
        }

        [Fact]
        public void J24_Rules_SuffixesSingularsEndingInSPronounsAndSelfPlurals()
        {
            var service = new StringPluralizationService();
            // suffix rules, both ways
            Assert.Equal("Boxes", service.Pluralize("Box"));
            Assert.Equal("Heroes", service.Pluralize("Hero"));
            Assert.Equal("days", service.Pluralize("day"));
            // A word that is already plural is returned as it is.
            Assert.Equal("Agreements", service.Pluralize("Agreements"));
            Assert.Equal("church", service.Singularize("churches"));
            Assert.Equal("category", service.Singularize("categories"));
            Assert.Equal("Agreement", service.Singularize("Agreements"));
            // singular nouns ending in s
            Assert.Equal("Addresses", service.Pluralize("Address"));
            // A singular ending in "s" is not stripped.
            Assert.Equal("Address", service.Singularize("Address"));
            Assert.False(service.IsPlural("Business"));
            Assert.Equal("Business", service.Singularize("Businesses"));
            // words pluralized by the table suffix rules
            Assert.Equal("Chairwomen", service.Pluralize("Chairwoman"));
            Assert.Equal("Chairwoman", service.Singularize("Chairwomen"));
            // pronouns and non-words are neither
            Assert.Equal("they", service.Pluralize("they"));
            // Pronouns and tokens that are not words are classed as neither singular nor plural.
            Assert.False(service.IsPlural("they") || service.IsSingular("they"));
            Assert.False(service.IsPlural("A1") || service.IsSingular("A1"));
            // own plural: both
            Assert.True(service.IsPlural("sheep") && service.IsSingular("sheep"));
            Assert.True(service.IsPlural("Chinese") && service.IsSingular("Chinese"));
            Assert.False(service.IsPlural("whose"));
        }

        static Words W(string text)
        {
            // The text is split into word strings, spaces included, without formatting.
            return new Words(WordIQ.ParseStringIntoWordStrings(TextExtendedIQ.FromStringWithNoFormatting(text)));
        }

        static string[] Forms(string term, bool lastWordOnly = true, params string[] defined)
        {
            // Settings are loaded first because the forms depend on shared lists such as
            // Terms.ListPluralTokens.
            TestDocs.UseSettings();
            // The defined forms are the ones to skip. When lastWordOnly is false, every word is
            // changed.
            return new Pluralizer().GetForms(defined, W(term), lastWordOnly, true).Select(f => f.ToString()).ToArray();
        }

        [Fact]
        public void J25_EveryFormOfADefinedTerm()
        {
            // Forms come in a fixed order: the term itself, its plural, the plural possessives
            // with both apostrophes, and then the singular possessives.
            Assert.Equal(new[] { "the Buyer", "the Buyers", "the Buyers'", "the Buyers\u2019", "the Buyer's", "the Buyer\u2019s" }, Forms("the Buyer"));
            // For a plural input, the plural possessives come first, followed by the singular and
            // its possessives.
            Assert.Equal(new[] { "Parties", "Parties'", "Parties\u2019", "Party", "Party's", "Party\u2019s" }, Forms("Parties"));
            // The change seen between "Buyer" and "Buyers" is applied to "Seller".
            Assert.Equal("Sellers", new Pluralizer().GetSimilarForm(W("Buyer"), W("Buyers"), W("Seller")).ToString());
            var cache = new Hashtable();
            List<List<CharacterIQ>> pluralized = Pluralizer.GetPluralized(TextExtendedIQ.FromStringWithNoFormatting("Seller"), cache, PluralizationType.PluralizeService);
            Assert.Equal("Seller|Sellers|Sellers'|Sellers\u2019|Seller's|Seller\u2019s", string.Join("|", pluralized.Select(f => new string(f.Select(c => c.Character).ToArray()))));
            // A second call with the same cache returns the very same list instance.
            Assert.Same(pluralized, Pluralizer.GetPluralized(TextExtendedIQ.FromStringWithNoFormatting("Seller"), cache, PluralizationType.PluralizeService));

            // When each word is changed, a form with the first word pluralized is produced as
            // well.
            List<string> all = DataObjectIQ.PluralizeTerm(new GroupWordsIQ("Affiliate Company", "Affiliate Company", null), new Dictionary<string, Hashtable>());
            Assert.Contains("Affiliate Companies", all);
            Assert.Contains("Affiliates Company", all);
            // "Affiliate Companies" is already in the supplied dictionary, so that plain form is
            // not returned.
            List<List<string>> words = DataObjectIQ.PluralizeTermWords("Affiliate Company", new List<string> { "Affiliate", " ", "Company" },
                new Dictionary<string, Hashtable> { { "Affiliate Companies", null } }, true, true);
            // The apostrophes are separate tokens. The selector adds a space before them only to
            // make the expected strings readable.
            Assert.Equal(new[] { "Affiliate Company", "Affiliate Companies '", "Affiliate Companies \u2019", "Affiliate Company's", "Affiliate Company\u2019s" },
                words.Select(f => string.Join("", f.Select(w => w == "'" || w == "\u2019" ? " " + w : w))));
        }

        [Fact]
        public void J25_Rules_DefinedFormsSkippedPluralTokensCutSignsPutBack()
        {
            // forms already defined are not produced again; a defined singular stops nothing else
            Assert.Equal(new[] { "the Buyer", "the Buyers'", "the Buyers\u2019", "the Buyer's", "the Buyer\u2019s" }, Forms("the Buyer", true, "the Buyers"));
            // every word, not only the last
            Assert.Contains("Affiliates Company", Forms("Affiliate Company", false));
            // By default only the last word changes.
            Assert.DoesNotContain("Affiliates Company", Forms("Affiliate Company"));

            // a trailing plural token (Terms.ListPluralTokens) is cut before the change
            var plural = new ToPluralChange(PluralizationType.PluralizeService);
            // The index given is the last one in the word list. The trailing "(R)" is cut, and the
            // word before it is pluralized.
            Assert.Equal("Widgets", plural.Change(W("Widget(R)"), W("Widget(R)").Count - 1).ToString());
            // a trailing empty word is dropped without moving the index; a lone empty word is not changed
            Assert.Equal("Widgets Band", plural.Change(new Words(new[] { "Widget", " ", "Band", "" }.Select(TextExtendedIQ.FromStringWithNoFormatting)), 0).ToString());
            Assert.Null(plural.Change(new Words(new[] { TextExtendedIQ.FromStringWithNoFormatting("") }), 0));
            Assert.Equal("Roller Bands", new ToSingularChange().Change(W("Roller Bands(TM)"), 3).ToString());
            // ListPluralTokens is static and shared, so the finally block must put "(R)" back at
            // position 1 for other tests.
            Terms.ListPluralTokens.Remove("(R)");
            try
            {
                Assert.NotEqual("Widgets", plural.Change(W("Widget(R)"), W("Widget(R)").Count - 1).ToString());
            }
            finally
            {
                Terms.ListPluralTokens.Insert(1, "(R)");
            }

            // a signed term: the form without the sign, each changed form with every sign, plural not singularized
            string[] signed = Forms("Roller Band\u2122");
            Assert.Equal(new[] { "Roller Band\u2122", "Roller Band", "Roller Bands\u00AE" }, signed.Take(3));
            Assert.Contains("Roller Bands\u2122", signed);
            Assert.Contains("Roller Bands", signed);
            Assert.Contains("Roller Band's", signed);
            // A signed plural is not singularized.
            Assert.DoesNotContain("Band", Forms("Bands\u00AE"));
            Assert.DoesNotContain("Roller Band", Forms("Roller Bands\u00AE"));

            // a word holding a symbol character (w:sym) just takes "s" / "'s"; a symbol sign is cut as a token
            Words symbolWord = new ToSignChange("\uF0A7", "F0A7").Change(W("Band"), 0);
            // A word holding a symbol just takes "s" at its end.
            Assert.Equal("Band\uF0A7s", plural.Change(symbolWord, 0).ToString());
            Assert.Equal("Band\uF0A7's", new ToPossessiveChange(DocumentIQ.QUOTE).Change(symbolWord, 0).ToString());
            // A sign that is a symbol is cut as a token before pluralizing.
            Assert.Equal("Bands", plural.Change(new ToSignChange(DocumentIQ.R_Symbol1.ToString(), "F0D2").Change(W("Band"), 0), 0).ToString());

            // abbreviations: upper-case words take a plain "s"
            Assert.Contains("RCSs", new Pluralizer().GetForms(new string[0], W("RCS"), true, false, PluralizationType.Abbreviation).Select(f => f.ToString()));
            Assert.IsType<ToPossessiveChange>(new Pluralizer().GetFormChange(W("Buyer"), W("Buyer's")));
            // Unrelated words give no change.
            Assert.Null(new Pluralizer().GetFormChange(W("Buyer"), W("Seller")));
        }

        [Fact]
        public void J26_ClassifiesPlaceholdersWithTheShippedLists()
        {
            TestDocs.UseSettings();
            // Both character lists come from the loaded settings.
            Assert.Equal(".,-[{(]})/\\\"!;:\t'", new string(IncompleteItemMarkerParser.ExclusionList));
            Assert.Equal("\u2022?\u0095*\u25CF", new string(IncompleteItemMarkerParser.InclusionList));

            // "[____]": brackets excluded, a uniform middle of no excluded characters
            Assert.True(IncompleteItemMarkerParser.FirstAndLastCharacterAreExcludedCharacters("[____]"));
            Assert.True(IncompleteItemMarkerParser.CharactersInBetweenAreNotExcludedCharacters("[____]"));
            Assert.True(IncompleteItemMarkerParser.CharactersInBetweenAreTheSame("[____]"));
            // "$____": a sign followed by underscores only
            Assert.True(IncompleteItemMarkerParser.AllCharactersAfterTheFirstOneAreEitherUnderscoresOrSpaces("$____"));
            // "[•]", "[*]", "[●]": bracketed marks around an inclusion character
            foreach (string mark in new[] { "[\u2022]", "[*]", "[\u25CF]" })
            {
                Assert.True(IncompleteItemMarkerParser.FirstAndLastCharacterAreExcludedCharacters(mark));
                Assert.True(IncompleteItemMarkerParser.ThereAreMoreThanTwoCharacters(mark));
                // The middle character of each three-character mark is an inclusion character.
                Assert.True(IncompleteItemMarkerParser.InclusionCharacter(mark[1]));
            }
        }

        [Fact]
        public void J26_Rules_OrdinaryTextIsRejected()
        {
            TestDocs.UseSettings();
            // A bracketed phrase fails because its middle characters differ.
            Assert.False(IncompleteItemMarkerParser.CharactersInBetweenAreTheSame("[see clause 2]"));
            Assert.False(IncompleteItemMarkerParser.CharactersInBetweenAreNotExcludedCharacters("[a, b]"));
            Assert.False(IncompleteItemMarkerParser.FirstAndLastCharacterAreExcludedCharacters("Buyer"));
            Assert.False(IncompleteItemMarkerParser.CharactersInBetweenAreTheSame("(a)"));
            Assert.False(IncompleteItemMarkerParser.InclusionCharacter('a'));
            Assert.False(IncompleteItemMarkerParser.AllCharactersAfterTheFirstOneAreEitherUnderscoresOrSpaces("$100"));
            Assert.False(IncompleteItemMarkerParser.AllCharactersAfterTheFirstOneAreEitherUnderscoresOrSpaces("$_ _"));
            // A lone sign fails because nothing follows it.
            Assert.False(IncompleteItemMarkerParser.AllCharactersAfterTheFirstOneAreEitherUnderscoresOrSpaces("$"));
            // Two characters are not enough for a mark.
            Assert.False(IncompleteItemMarkerParser.ThereAreMoreThanTwoCharacters("[]"));
        }

        static IncompleteItemSettings LoadMarkers(string file)
        {
            // The settings are bound to the given file. AdapterFactory with no argument uses the
            // user file instead.
            return new SettingsFactory(new AdapterFactory(file)).CreateIncompleteItemsSettings();
        }

        [Fact]
        public void J27_ShippedMarkersAddChangeDeleteSaveReload_CancelRestores()
        {
            TestDocs.UseSettings();
            // A temporary copy of the master file keeps edits away from the shipped data.
            string file = Path.Combine(Path.GetTempPath(), "iqbuild-markers-" + Guid.NewGuid().ToString("N") + ".xml");
            File.Copy(TermDefinitionStorage.MASTER_DATA_STORAGE_FILE.FullName, file);
            var settings = LoadMarkers(file);
            // The shipped file holds two markers, a review marker followed by the underscore
            // marker.
            Assert.Equal(2, settings.IncompleteItems.Count);
            IncompleteItem review = settings.IncompleteItems[0], underscore = settings.IncompleteItems[1];
            Assert.Contains("REVIEW", review.Marker);
            Assert.True(underscore.Repeatable && !underscore.MatchFormat && underscore.ShowOnMenu);

            var added = new IncompleteItem(Guid.NewGuid(), "<w:r><w:t>[\u25CF]</w:t></w:r>", false, "", "", true, true, false);
            settings.Add(added);
            // Update matches by Id and returns true when the item is found.
            Assert.True(settings.Update(new IncompleteItem(underscore.Id, "<w:r><w:t>.</w:t></w:r>", true, "[", "]", false, false, true)));
            settings.Delete(review);
            // Nothing reaches the file until Save runs.
            settings.Save();

            var reloaded = LoadMarkers(file).IncompleteItems;
            // The updated underscore marker keeps its place and the added marker follows it. The
            // review marker is gone.
            Assert.Equal(new[] { "<w:r><w:t>.</w:t></w:r>", added.Marker }, reloaded.Select(i => i.Marker));
            Assert.Equal("[", reloaded[0].StartingPattern);
            Assert.True(reloaded[1].MatchFormat && reloaded[1].IsBullet && !reloaded[1].ShowOnMenu);
            // Booleans are written as text in the numbered columns.
            Assert.Contains("<T6>False</T6>", File.ReadAllText(file));
            // DataObjectIQ reads the same file and sees both markers.
            Assert.Equal(2, new DataObjectIQ(file).GetRunDescriptions(eDescriptionType.IncompletedItem).Count);

            settings.Add(new IncompleteItem(Guid.NewGuid(), "?", false, "", "", false, false, true));
            settings.Delete(added);
            // Cancel discards the unsaved add and delete, so the save that follows writes the last
            // saved state.
            settings.Cancel();
            settings.Save();
            Assert.Equal(new[] { "<w:r><w:t>.</w:t></w:r>", added.Marker }, LoadMarkers(file).IncompleteItems.Select(i => i.Marker));
            // The temporary file is removed once its checks are done.
            File.Delete(file);

            // LoadFromDisk makes sure the user file exists before the user settings are built.
            TermDefinitionStorage.LoadFromDisk();
            var user = new SettingsFactory(new AdapterFactory()).CreateIncompleteItemsSettings();
            Assert.Equal(2, user.IncompleteItems.Count);
            user.Add(added);
            user.Save();
            user.Delete(added);
            user.Save();
            // An add followed by a delete, each saved, leaves the user file without the added
            // marker.
            Assert.DoesNotContain(new SettingsFactory(new AdapterFactory()).CreateIncompleteItemsSettings().IncompleteItems, i => i.Id == added.Id);
        }

        [Fact]
        public void J28_UnityResolvesUsageTrackingSettings_DisableFileTurnsTrackingOff()
        {
            var container = new UnityContainer();
            // The registration extension maps IUsageTrackingSettings to UsageTrackingSettings.
            container.AddNewExtension<IQBuildRegistration>();
            IUsageTrackingSettings settings = container.Resolve<IUsageTrackingSettings>();
            Assert.IsType<UsageTrackingSettings>(settings);

            // The disable file is looked for next to the assembly, so the folder is taken from the
            // assembly's location.
            string folder = Path.GetDirectoryName(new Uri(typeof(UsageTrackingSettings).Assembly.CodeBase).LocalPath);
            string disableFile = Path.Combine(folder, "DisableUsageHistory.txt");
            // The file is removed first so the enabled state holds at the start.
            File.Delete(disableFile);
            Assert.True(settings.IsUsageTrackingEnabled());
            // An empty file is enough: its presence alone turns tracking off.
            File.WriteAllText(disableFile, "");
            try
            {
                Assert.False(settings.IsUsageTrackingEnabled());
            }
            finally
            {
                File.Delete(disableFile);
            }
            // Tracking is re-enabled once the file is deleted, so the setting is read on each call
            // rather than cached.
            Assert.True(settings.IsUsageTrackingEnabled());
        }
    }
}
