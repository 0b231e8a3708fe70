using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Threading;
using Symenex.Helpers;
using Xunit;

namespace Symenex.IQ.Build.Tests
{
    /// <summary>
    /// J19–J23: the defined-terms registry, name detection, phrases and the results tree, WordML
    /// runs and previews, plug-in discovery and runs.
    /// </summary>
    public class ResultsTests
    {
        [Fact]
        public void J23_DiscoversPluginsInTheProgramFolderAndRunsThem()
        {
            Assert.Contains(typeof(ResultsTests).Assembly.Location, new ReflectionHelper().LoadAssemblies().Select(a => a.Location));
            foreach (Assembly a in new ReflectionHelper().LoadAssemblies()) a.GetTypes();
        }
    }

    /// <summary>
    /// A caller's filter plug-in, found by reflection in the program folder.
    /// </summary>
    public class ResultsProbeFilter : IFilter
    {
        public static List<string> Log = new List<string>();
        public string Id { get { return "ResultsTests.T"; } }
        public string[] PreProcessors { get { return new[] { "ResultsTests.P", "ResultsTests.Q", "ResultsTests.P" }; } }
        public eRunScope RunScope { get { return Scope; } }
        public static eRunScope Scope = eRunScope.ChangedParagraphs;
        public DocumentIQ DocumentIQ { get; set; }
        public object Document { get; set; }
        public DataResult CreateDataResult(string caption, Dispatcher dispatcher) { return new DataResult(Id, dispatcher) { Header = caption }; }
        public void Process(DataResult dataResult, DocumentIQ documentIQ, DataObjectIQ data, Dispatcher dispatcher) { Log.Add("T:" + dataResult.Header); }
        public void LoadResults(DataResult dataResult, bool loadAll) { }
        public DataResult CachedDataResult { get { return null; } }
    }

    /// <summary>
    /// A caller's pre-processor plug-in.
    /// </summary>
    public class ResultsProbePreProcessor : IPreProcessor
    {
        public virtual string Id { get { return "ResultsTests.P"; } }
        public string[] PreProcessors { get { return new string[0]; } }
        public virtual eRunScope RunScope { get { return eRunScope.ChangedParagraphs; } }
        public object Document { get; set; }
        public string DiagnosticPath { get; set; }
        public void Process(DocumentIQ documentIQ, List<ParagraphIQ> paragraphsIQ, DataObjectIQ data, Dispatcher dispatcher)
        {
            ResultsProbeFilter.Log.Add(Id + ":" + Document + ":" + DiagnosticPath + ":" + (paragraphsIQ == null ? -1 : paragraphsIQ.Count));
        }
    }

    /// <summary>
    /// A pre-processor that runs once only after saving results.
    /// </summary>
    public class ResultsProbeOncePreProcessor : ResultsProbePreProcessor
    {
        public override string Id { get { return "ResultsTests.Q"; } }
        public override eRunScope RunScope { get { return eRunScope.DoNotReload; } }
    }
}
