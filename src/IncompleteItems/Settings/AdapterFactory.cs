/*
 * Builds the incomplete-items settings adapter around one TermDefinitionStorage dataset, which is
 * read from the data file on first use and then reused. The adapter gets the same file path, which
 * it uses to re-read and write the file.
 */
using Symenex.IQ.Build.IncompleteItems.Settings.Interfaces;

namespace Symenex.IQ.Build.IncompleteItems.Settings
{
    public class AdapterFactory : IAdapterFactory
    {
        private TermDefinitionStorage _dataset;
        private readonly string _dataFile = string.Empty;

        public AdapterFactory(string dataFile)
        {
            _dataFile = dataFile;
        }

        /// <summary>
        /// With no arguments, the default user data storage file is used, by its full name.
        /// </summary>
        public AdapterFactory() : this(TermDefinitionStorage.USER_DATA_STORAGE_FILE.FullName) { }
        /// <summary>
        /// The given dataset is used as it is and is not read from file; the path still defaults to
        /// the user data storage file, which the adapter's Save and Cancel use.
        /// </summary>
        public AdapterFactory(TermDefinitionStorage ds) : this(TermDefinitionStorage.USER_DATA_STORAGE_FILE.FullName)
        {
            _dataset = ds;
        }

        public ISettingsAdapter GetIncompleteItemsSettingsAdapter()
        {
            var ds = GetDataSet();

            return new IncompleteItemsSettingsAdapter(ds, _dataFile, "IncompleteItemsSettings", "List");
        }

        private TermDefinitionStorage GetDataSet()
        {
            // Lazy load: later calls return the same dataset, so edits made through adapters are
            // shared.
            if (_dataset == null)
            {
                _dataset = new TermDefinitionStorage();
                _dataset.ReadXml(_dataFile);
                // Marks the loaded rows unchanged, so only later edits count as pending changes
                // for the adapter's Save.
                _dataset.AcceptChanges();
            }

            return _dataset;
        }
    }
}
