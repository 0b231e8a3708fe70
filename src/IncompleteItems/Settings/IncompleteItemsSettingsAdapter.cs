/*
 * Maps IncompleteItem objects to rows of the SideFilter table in a TermDefinitionStorage dataset.
 * A row belongs to this adapter when its FilterType is the IncompleteItems value and its Tag
 * matches. An item's fields are stored as strings in columns T0 to T6: marker, repeatable,
 * starting pattern, ending pattern, match format, is bullet and show on menu. Add, Delete and
 * Update change the dataset in memory only and find rows by ID. Save merges the pending changes
 * into a fresh read of the data file and writes the file back; Cancel drops them by reloading the
 * file.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Symenex.IQ.Build.IncompleteItems.Settings.Interfaces;

namespace Symenex.IQ.Build.IncompleteItems.Settings
{
    public class IncompleteItemsSettingsAdapter : ISettingsAdapter
    {
        public TermDefinitionStorage IncompleteItemsDataSet { get; private set; }

        public string DataFile { get; private set; }

        /// <summary>
        /// Tag filters rows in GetIncompleteItems and is written, with CollectionType, into every
        /// row added here.
        /// </summary>
        public string Tag { get; private set; }

        public string CollectionType { get; private set; }

        public IncompleteItemsSettingsAdapter(TermDefinitionStorage incompleteItemsDataSet, string dataFile, string tag, string collectionType)
        {
            IncompleteItemsDataSet = incompleteItemsDataSet;
            DataFile = dataFile;
            Tag = tag;
            CollectionType = collectionType;
        }

        public IEnumerable<IncompleteItem> GetIncompleteItems()
        {
            IList<IncompleteItem> result = new List<IncompleteItem>();

            if (IncompleteItemsDataSet != null)
            {
                var sideFilterTable = IncompleteItemsDataSet.SideFilter;
                var incompleteItemRows =
                    sideFilterTable.Select("FilterType = '" + eSideFilterType.IncompleteItems + "' and Tag='" + (Tag ?? string.Empty).Replace("'", "''") + "'");
                foreach (var row in incompleteItemRows)
                {
                    var showonMenu =
                        (row["T6"] == DBNull.Value || Convert.ToBoolean(row["T6"]));//if T6 has no value we show Incomplete items on menu by default
                    // ID must hold a Guid for the cast; Convert.ToString gives an empty string for
                    // a null T0, T2 or T3, and the boolean columns are parsed from the
                    // "True"/"False" text that Add and Update write.
                    IncompleteItem item = new IncompleteItem(
                        (Guid)row["ID"],
                        Convert.ToString(row["T0"]),
                        Convert.ToBoolean(row["T1"]),
                        Convert.ToString(row["T2"]),
                        Convert.ToString(row["T3"]),
                        Convert.ToBoolean(row["T4"]),
                        Convert.ToBoolean(row["T5"]),
                        showonMenu);

                    result.Add(item);
                }
            }

            return result;
        }

        public void Add(IncompleteItem incompleteItem)
        {
            var sideFilterTable = IncompleteItemsDataSet.SideFilter;
            // The ID lookup covers every row whatever its FilterType or Tag, so an ID already in
            // use anywhere in the table makes Add do nothing, without any error.
            var rowArray = sideFilterTable.Select("ID = '" + incompleteItem.Id.ToString() + "'");
            if (!rowArray.Any())
            {
                // The row is filled completely before AddSideFilterRow, so it enters the table
                // with every field set; it stays pending until Save accepts the changes.
                var incompleteItemListRow = IncompleteItemsDataSet.SideFilter.NewSideFilterRow();
                incompleteItemListRow.ID = incompleteItem.Id;
                incompleteItemListRow.FilterType = eSideFilterType.IncompleteItems.ToString();
                incompleteItemListRow.Tag = Tag;
                incompleteItemListRow.TriggerCollectionType = CollectionType;

                incompleteItemListRow.T0 = incompleteItem.Marker;
                incompleteItemListRow.T1 = incompleteItem.Repeatable.ToString();
                incompleteItemListRow.T2 = incompleteItem.StartingPattern;
                incompleteItemListRow.T3 = incompleteItem.EndingPattern;
                incompleteItemListRow.T4 = incompleteItem.MatchFormat.ToString();
                incompleteItemListRow.T5 = incompleteItem.IsBullet.ToString();
                incompleteItemListRow.T6 = incompleteItem.ShowOnMenu.ToString();
                IncompleteItemsDataSet.SideFilter.AddSideFilterRow(incompleteItemListRow);

            }
        }

        public void Delete(IncompleteItem incompleteItem)
        {
            var sideFilterTable = IncompleteItemsDataSet.SideFilter;
            var rowArray = sideFilterTable.Select("ID = '" + incompleteItem.Id.ToString() + "'");
            if (rowArray.Any())
            {
                // Only the first row with this ID is handled.
                var row = rowArray[0] as TermDefinitionStorage.SideFilterRow;
                if (row != null)
                {
                    // A deleted row stays in the table marked as deleted, or is removed at once if
                    // it was added since the last AcceptChanges, so GetChanges in Save still
                    // carries the deletion.
                    row.Delete();
                }
            }
        }

        public bool Update(IncompleteItem incompleteItem)
        {
            var result = false;
            var sideFilterTable = IncompleteItemsDataSet.SideFilter;
            var rowArray = sideFilterTable.Select("ID = '" + incompleteItem.Id.ToString() + "'");
            if (rowArray.Any())
            {
                var row = rowArray[0] as TermDefinitionStorage.SideFilterRow;
                if (row != null)
                {
                    row.T0 = incompleteItem.Marker;
                    row.T1 = incompleteItem.Repeatable.ToString();
                    row.T2 = incompleteItem.StartingPattern;
                    row.T3 = incompleteItem.EndingPattern;
                    row.T4 = incompleteItem.MatchFormat.ToString();
                    row.T5 = incompleteItem.IsBullet.ToString();
                    row.T6 = incompleteItem.ShowOnMenu.ToString();
                    // True only when a row with this ID was found and changed.
                    result = true;
                }
            }

            return result;
        }

        public void Save()
        {
            Save(IncompleteItemsDataSet);
        }

        private void Save(TermDefinitionStorage dataSet)
        {
            // With no pending changes, the file is not touched.
            if (dataSet != null && dataSet.HasChanges())
            {
                // The file is read again and only this dataset's changes are merged into it, so
                // its current content is kept except where those changes apply.
                var originalDataSet = new TermDefinitionStorage();
                originalDataSet.ReadXml(DataFile);
                var changes = dataSet.GetChanges() as TermDefinitionStorage;
                if (changes != null)
                {
                    originalDataSet.Merge(changes);
                }
                originalDataSet.WriteXml(DataFile);
                // This comes after the write, so if WriteXml throws, the changes stay pending.
                dataSet.AcceptChanges();
            }
        }

        public void Cancel()
        {
            if (IncompleteItemsDataSet != null)
            {
                // Clear empties every table in the dataset, ReadXml refills it from the file, and
                // AcceptChanges marks the reloaded rows unchanged, which drops all unsaved edits.
                IncompleteItemsDataSet.Clear();
                IncompleteItemsDataSet.ReadXml(DataFile);
                IncompleteItemsDataSet.AcceptChanges();
            }
        }
    }
}
