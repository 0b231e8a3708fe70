using System;
using System.IO;
using System.Linq;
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
