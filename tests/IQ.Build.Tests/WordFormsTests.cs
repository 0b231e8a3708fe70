using System;
using System.IO;
using System.Linq;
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
            Assert.Equal("Companies", service.Pluralize("Company"));
            Assert.Equal("Party", service.Singularize("Parties"));
            Assert.Equal("Children", service.Pluralize("Child"));
            Assert.Equal("Indices", service.Pluralize("Index"));
            Assert.Equal("Person", service.Singularize("People"));
            Assert.Equal("Datum", service.Singularize("Data"));
            Assert.Equal("Purchase Price", service.Pluralize("Purchase Price"));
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
            Assert.Equal("Agreements", service.Pluralize("Agreements"));
            Assert.Equal("church", service.Singularize("churches"));
            Assert.Equal("category", service.Singularize("categories"));
            Assert.Equal("Agreement", service.Singularize("Agreements"));
            // singular nouns ending in s
            Assert.Equal("Addresses", service.Pluralize("Address"));
            Assert.Equal("Address", service.Singularize("Address"));
            Assert.False(service.IsPlural("Business"));
            Assert.Equal("Business", service.Singularize("Businesses"));
            // words pluralized by the table suffix rules
            Assert.Equal("Chairwomen", service.Pluralize("Chairwoman"));
            Assert.Equal("Chairwoman", service.Singularize("Chairwomen"));
            // pronouns and non-words are neither
            Assert.Equal("they", service.Pluralize("they"));
            Assert.False(service.IsPlural("they") || service.IsSingular("they"));
            Assert.False(service.IsPlural("A1") || service.IsSingular("A1"));
            // own plural: both
            Assert.True(service.IsPlural("sheep") && service.IsSingular("sheep"));
            Assert.True(service.IsPlural("Chinese") && service.IsSingular("Chinese"));
            Assert.False(service.IsPlural("whose"));
        }

        static string Marker(string id, string marker, string repeatable)
        {
            return "<SideFilter><ID>" + id + "</ID><FilterType>IncompleteItems</FilterType><Tag>IncompleteItemsSettings</Tag>" +
                "<TriggerCollectionType>List</TriggerCollectionType><T0>" + marker + "</T0><T1>" + repeatable + "</T1><T2>[</T2><T3>]</T3>" +
                "<T4>False</T4><T5>False</T5></SideFilter>";
        }

        static IncompleteItemSettings LoadMarkers(string file)
        {
            return new SettingsFactory(new AdapterFactory(file)).CreateIncompleteItemsSettings();
        }

        [Fact]
        public void J27_MarkersAddChangeDeleteSaveReload_CancelRestores()
        {
            string file = Path.Combine(Path.GetTempPath(), "iqbuild-markers-" + Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(file, "<TermDefinitionStorage>" + Marker("11111111-1111-1111-1111-111111111111", "*", "False") +
                Marker("22222222-2222-2222-2222-222222222222", "_", "True") + "</TermDefinitionStorage>");
            var settings = LoadMarkers(file);
            Assert.Equal(new[] { "*", "_" }, settings.IncompleteItems.Select(i => i.Marker));
            IncompleteItem first = settings.IncompleteItems[0], second = settings.IncompleteItems[1];
            Assert.True(second.Repeatable && second.ShowOnMenu);

            var added = new IncompleteItem(Guid.NewGuid(), "\u25CF", false, "[", "]", true, false, false);
            settings.Add(added);
            Assert.True(settings.Update(new IncompleteItem(first.Id, "#", true, "[", "]", false, false, true)));
            settings.Delete(second);
            settings.Save();

            var reloaded = LoadMarkers(file).IncompleteItems;
            Assert.Equal(new[] { "#", "\u25CF" }, reloaded.Select(i => i.Marker));
            Assert.True(reloaded[0].Repeatable);
            Assert.True(reloaded[1].MatchFormat && !reloaded[1].ShowOnMenu);
            Assert.Contains("<T6>False</T6>", File.ReadAllText(file));

            settings.Add(new IncompleteItem(Guid.NewGuid(), "?", false, "", "", false, false, true));
            settings.Delete(added);
            settings.Cancel();
            settings.Save();
            Assert.Equal(new[] { "#", "\u25CF" }, LoadMarkers(file).IncompleteItems.Select(i => i.Marker));
        }

        [Fact]
        public void J28_UnityResolvesUsageTrackingSettings_DisableFileTurnsTrackingOff()
        {
            var container = new UnityContainer();
            container.AddNewExtension<IQBuildRegistration>();
            IUsageTrackingSettings settings = container.Resolve<IUsageTrackingSettings>();
            Assert.IsType<UsageTrackingSettings>(settings);

            // The file the code names: the assembly folder + "\DisableUsageHistory.txt" (on Linux, one file name).
            string folder = Path.GetDirectoryName(new Uri(typeof(UsageTrackingSettings).Assembly.CodeBase).LocalPath);
            string disableFile = folder + @"\DisableUsageHistory.txt";
            File.Delete(disableFile);
            Assert.True(settings.IsUsageTrackingEnabled());
            File.WriteAllText(disableFile, "");
            try
            {
                Assert.False(settings.IsUsageTrackingEnabled());
            }
            finally
            {
                File.Delete(disableFile);
            }
            Assert.True(settings.IsUsageTrackingEnabled());
        }
    }
}
