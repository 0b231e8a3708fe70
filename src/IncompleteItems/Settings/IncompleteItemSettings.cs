/*
 * Keeps an observable in-memory list of incomplete items in step with an ISettingsAdapter. Load
 * copies the adapter's items into the list. Add, Delete and Update change the list and pass the
 * same change to the adapter, with items matched by Id. Save and Cancel go straight to the
 * adapter. Load appends to the list without clearing it first.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Symenex.IQ.Build.IncompleteItems.Settings.Interfaces;

namespace Symenex.IQ.Build.IncompleteItems.Settings
{
    public class IncompleteItemSettings : ISettings
    {
        private readonly ISettingsAdapter _settingsAdapter;
        private readonly ObservableCollection<IncompleteItem> _incompleteItems =
            new ObservableCollection<IncompleteItem>();

        public IncompleteItemSettings(ISettingsAdapter settingsAdapter)
        {
            _settingsAdapter = settingsAdapter;
        }

        public void Load()
        {
            foreach (var incompleteItem in _settingsAdapter.GetIncompleteItems())
            {
                _incompleteItems.Add(incompleteItem);
            }
        }

        public ObservableCollection<IncompleteItem> IncompleteItems
        {
            get { return _incompleteItems; }
        }

        public void Add(IncompleteItem incompleteItem)
        {
            if (incompleteItem == null)
                return;
            // An item whose Id is already listed is ignored, so the adapter gets no duplicate from
            // this path.
            if (this.IncompleteItems.All(item => item.Id != incompleteItem.Id))
            {
                this.IncompleteItems.Add(incompleteItem);
                _settingsAdapter.Add(incompleteItem);
            }
        }

        public void Delete(IncompleteItem incompleteItem)
        {
            if (incompleteItem == null)
                return;
            if (this.IncompleteItems.Any(item => item.Id == incompleteItem.Id))
            {
                this.IncompleteItems.Remove(incompleteItem);
                // The adapter deletes its row by Id.
                _settingsAdapter.Delete(incompleteItem);
            }
        }

        public bool Update(IncompleteItem incompleteItem)
        {
            var result = false;
            if (incompleteItem == null)
                return result;
            foreach (var item in this.IncompleteItems)
            {
                if (item.Id == incompleteItem.Id)
                {
                    // Values are copied onto the listed instance rather than replacing it, so
                    // views bound to that object are told of each changed field through
                    // PropertyChanged.
                    item.Marker = incompleteItem.Marker;
                    item.Repeatable = incompleteItem.Repeatable;
                    item.StartingPattern = incompleteItem.StartingPattern;
                    item.EndingPattern = incompleteItem.EndingPattern;
                    item.MatchFormat = incompleteItem.MatchFormat;
                    item.IsBullet = incompleteItem.IsBullet;

                    item.ShowOnMenu = incompleteItem.ShowOnMenu;

                    // The adapter's result is returned; false comes back for a null argument or
                    // when no listed item has this Id.
                    result = _settingsAdapter.Update(incompleteItem);
                    break;
                }
            }

            return result;
        }

        public void Save()
        {
            _settingsAdapter.Save();
        }

        public void Cancel()
        {
            // This reverts only the adapter's dataset; the in-memory list here is not reloaded.
            _settingsAdapter.Cancel();
        }
    }
}
