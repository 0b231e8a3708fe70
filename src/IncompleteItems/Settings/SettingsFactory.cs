/*
 * Builds an IncompleteItemSettings on the adapter from the injected IAdapterFactory and loads it
 * before returning, so callers get a list already filled from the dataset.
 */
using Symenex.IQ.Build.IncompleteItems.Settings.Interfaces;

namespace Symenex.IQ.Build.IncompleteItems.Settings
{
    public class SettingsFactory : ISettingsFactory
    {
        private readonly IAdapterFactory _adapterFactory;

        public SettingsFactory(IAdapterFactory adapterFactory)
        {
            _adapterFactory = adapterFactory;
        }

        public IncompleteItemSettings CreateIncompleteItemsSettings()
        {
            var result = new IncompleteItemSettings(_adapterFactory.GetIncompleteItemsSettingsAdapter());
            // Load runs once here, on a new object with an empty list.
            result.Load();

            return result;
        }
    }
}
