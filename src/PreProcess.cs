/*
 * Runs document preprocessors that are found by reflection and picked by id through the active
 * filters. A static table, built on first use, maps each IPreProcessor id to one shared instance.
 * The first Process overload gathers ids from the filters that match cached results. The second
 * runs each id once per cycle, giving the processor the document and the diagnostic path first.
 * _runList remembers what has run until ResetCycle clears it, so later Process calls in the same
 * cycle skip finished processors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Threading;
using Symenex.Helpers;

namespace Symenex.IQ.Build
{
    public class PreProcess
    {
        #region Class Variables and Properties

        /// <summary>
        /// Ids handled in the current cycle, each with the run scope its processor reported. It
        /// holds both processors that ran and DoNotReload ones that were skipped.
        /// </summary>
        private readonly Dictionary<string, eRunScope> _runList = new Dictionary<string, eRunScope>();

        /// <summary>
        /// Read only inside this class. When true, processors whose RunScope has the DoNotReload
        /// flag are marked as done instead of run.
        /// </summary>
        public bool EnforceDoNotReload
        {
            private get; set;
        }

        private static Dictionary<string, IPreProcessor> _preProcessors;
        private static Dictionary<string, IPreProcessor> PreProcessors
        {
            get
            {
                // The field is set only after the full scan. If loading types or constructing a
                // processor throws, the field stays null and the next access scans again.
                if (_preProcessors == null)
                {
                    // Load all of the types of type IPreProcessor found in assemblies in our app folder
                    var preProcessors = new Dictionary<string, IPreProcessor>();

                    var assemblies = new ReflectionHelper().LoadAssemblies().ToList();
                    for (int i = 0; i < assemblies.Count(); i++)
                    {
                        var assembly = assemblies[i];

                        var listTypes = assembly.GetTypes();
                        for (int ii = 0; ii < listTypes.Length; ii++)
                        {
                            // Abstract types are skipped; every other match needs a public
                            // parameterless constructor.
                            if (typeof(IPreProcessor).IsAssignableFrom(listTypes[ii]) && !listTypes[ii].IsInterface && !listTypes[ii].IsAbstract)
                            {
                                IPreProcessor preProcessor = (IPreProcessor)Activator.CreateInstance(listTypes[ii]);

                                string id = preProcessor.Id;
                                // When two types share an id, the first instance found is kept and
                                // later ones are dropped after being constructed.
                                if(!preProcessors.ContainsKey(id))
                                {
                                    preProcessors.Add(id, preProcessor);
                                }
                            }
                        }
                    }

                    _preProcessors = preProcessors;
                }

                return _preProcessors;
            }
        }

        #endregion

        #region Constructors and Destructor

        public PreProcess(string stringTmpPath)
        {
            _stringTmpPath = stringTmpPath;
        }

        #endregion

        #region Private Variables

        private readonly string _stringTmpPath;

        #endregion

        #region Public Methods

        public void Process(Dictionary<string, DataResultDated> dictionaryResultCache, Dictionary<string, IFilter> filters, DocumentIQ documentIQ, DataObjectIQ dataObjectIQ, object wordDocument, Dispatcher dispatcher)
        {
            var processIds = new List<string>();

            var processedParagraphs = (List<ParagraphIQ>)dataObjectIQ.GetRunData("rd_list_paragraphs_to_process");

            foreach (var key in dictionaryResultCache)
            {
                // A filter adds its preprocessor ids only if its key is in the result cache and
                // either there are paragraphs to process or that cache entry is a first load.
                if (filters.ContainsKey(key.Key) && ((processedParagraphs != null && processedParagraphs.Count > 0) || (key.Value.DataResultData.FirstLoad)))
                {
                    var ids = filters[key.Key].PreProcessors;

                    foreach (var id in ids)
                    {
                        // Empty ids are skipped, and a duplicate keeps its first position, so run
                        // order follows the first filter that names each id.
                        if (!string.IsNullOrEmpty(id) && !processIds.Contains(id))
                        {
                            processIds.Add(id);
                        }
                    }
                }
            }

            Process(processIds.ToArray(), documentIQ, dataObjectIQ, wordDocument, dispatcher);
        }

        public void Process(IList<string> processIds, DocumentIQ documentIQ, DataObjectIQ dataObjectIQ, object wordDocument, Dispatcher dispatcher)
        {
            // Avoid some scenarios like settings which could cause an InvalidCastExcepton in
            // some of our our iterations which are expecting "StoriesParagraphs"

            if (documentIQ.StoriesParagraphs.Count == 0)
            {
                return;
            }

            var processedParagraphs = (List<ParagraphIQ>)dataObjectIQ.GetRunData("rd_list_paragraphs_to_process");
            for (int i = 0; i < processIds.Count; i++)
            {
                // Abort is checked only between processors, so a processor that is already running
                // is not interrupted here.
                if (ProcessHelpers.Abort)
                {
                    return;
                }
            
                var key = processIds[i];
                if (!_runList.ContainsKey(key) && PreProcessors.ContainsKey(key))
                {
                    // The field is read directly because the PreProcessors getter in the condition
                    // above has already filled it.
                    var processor = _preProcessors[key];

                    if (EnforceDoNotReload && (processor.RunScope & eRunScope.DoNotReload) == eRunScope.DoNotReload)
                    {
                        _runList.Add(key, processor.RunScope);
                    }
                    else
                    {
                        // Every PreProcess object shares the same instances, so these properties
                        // are overwritten on each run.
                        Filters.SetObjectProperty(processor, "Document", "System.Object", wordDocument);
                        Filters.SetObjectProperty(processor, "DiagnosticPath", "System.String", _stringTmpPath);

                        processor.Process(documentIQ, processedParagraphs, dataObjectIQ, dispatcher);

                        if (!_runList.ContainsKey(key))
                        {
                            _runList.Add(key, processor.RunScope);
                        }
                    }
                }
            }
        }

        public void ResetCycle()
        {
            _runList.Clear();
        }

        #endregion
    }
}
