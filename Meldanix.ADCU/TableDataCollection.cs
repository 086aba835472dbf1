using Meldanix.Data;
using Meldanix.Data.Database;
using System.Collections.Generic;

namespace Meldanix.ADCU
{
    /// <summary>
    /// An interface to implement return types for a table's collection of data.
    /// </summary>
    public abstract class TableDataCollection
    {
        internal TableDataCollection() { }

        internal abstract IEnumerable<DataObject> DataObjects { get; }

        internal abstract void Populate(DatabaseBuilder builder);
    }

    /// <summary>
    /// Used to translate the DataObject into a RODB object to populate the database table
    /// with table data.
    /// </summary>
    public sealed class TableDataCollection<T> : TableDataCollection where T : DataObject, new()
    {
        private List<T> _dataObjects = new List<T>();

        /// <summary>
        /// Default constructor.
        /// </summary>
        public TableDataCollection()
        {
        }

        internal override IEnumerable<DataObject> DataObjects
        {
            get
            {
                return _dataObjects;
            }
        }

        internal override void Populate(DatabaseBuilder builder)
        {
            // The list is passed as it stands, so rows added through SetData afterwards are
            // included if the builder enumerates it later.
            builder.AddDefaultData(_dataObjects);
        }

        /// <summary>
        /// Sets the table data for the table represented.
        /// </summary>
        /// <param name="dataObjects">List of table data to be populated.</param>
        public void SetData(params T[] dataObjects)
        {
            Guard.VerifyArgumentNotNull(dataObjects, nameof(dataObjects));
            // Appends rather than replaces, so repeated calls accumulate rows.
            _dataObjects.AddRange(dataObjects);
        }
    }
}
