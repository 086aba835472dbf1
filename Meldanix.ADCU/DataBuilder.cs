using System.Collections.Generic;
using Meldanix.Data;
using Meldanix.Data.Database;

namespace Meldanix.ADCU
{
    /// <summary>
    /// Used to add table data to a specified database.
    /// </summary>
    public class DataBuilder
    {
        private List<TableDataCollection> _dataCollections =
            new List<TableDataCollection>();

        internal DataBuilder()
        {
        }

        /// <summary>
        /// Virtual so tests can substitute the collection.
        /// </summary>
        internal virtual IEnumerable<TableDataCollection> DataCollections
        {
            get
            {
                return _dataCollections;
            }
        }

        /// <summary>
        /// Allows user to add default table data to any of the database's tables.
        /// </summary>
        /// <typeparam name="T">A DataObject such as the bearer of table data to be populated.</typeparam>
        public virtual TableDataCollection<T> Table<T>() where T : DataObject, new()
        {
            // Each call adds a new collection, so calling Table<T>() twice for one type gives two
            // separate sets of rows.
            var collection = new TableDataCollection<T>();
            _dataCollections.Add(collection);
            return collection;
        }

        /// <summary>
        /// Adds a TableDataCollection to existing table data collections.
        /// </summary>
        /// <param name="dataCollection">A table data collection of type T; the
        /// DataObject to add table data to.</param>
        public void AddData(TableDataCollection dataCollection)
        {
            Guard.VerifyArgumentNotNull(dataCollection, nameof(dataCollection));
            _dataCollections.Add(dataCollection);
        }

        internal void PopulateDefaultData(DatabaseBuilder databaseBuilder)
        {
            Guard.VerifyArgumentNotNull(databaseBuilder, nameof(databaseBuilder));

            foreach (TableDataCollection dataCollection in _dataCollections)
            {
                // Populated in the order the collections were added.
                dataCollection.Populate(databaseBuilder);
            }
        }
    }
}
