using Meldanix.Common;
using Meldanix.WorkView.Data;
using System.Diagnostics.CodeAnalysis;

namespace Meldanix.WorkView.Core.Data
{
    /// <summary>
    /// DataAccessBase definition.
    /// </summary>
    /// <typeparam name="T">The DataObject type.</typeparam>
    /// <remarks>The DataAccessBase class.</remarks>
    internal abstract class DataAccessBase<T> : DataAccessBase where T : Meldanix.Data.DataObject, new()
    {
        private readonly IMetadataListDataAccess _metadataListDataAccess;

        /// <summary>
        /// Initializes a new instance of the DataAccessBase class.
        /// </summary>
        /// <param name="metadataListDataAccess">The metadata list data access.</param>
        protected DataAccessBase(IMetadataListDataAccess metadataListDataAccess)
        {
            // Checked once here so every method below can use the metadata access without its own
            // null check.
            Guard.VerifyArgumentNotNull(metadataListDataAccess, nameof(metadataListDataAccess));

            _metadataListDataAccess = metadataListDataAccess;
        }

        /// <summary>
        /// Gets the Metadata list data access.
        /// </summary>
        protected IMetadataListDataAccess MetadataListDataAccess => _metadataListDataAccess;

        /// <summary>
        /// Insert a DataObject into the database.
        /// </summary>
        /// <param name="dObjContainer">The container holding the DataObject.</param>
        public void Insert(IDataObjectContainer<T> dObjContainer)
        {
            Guard.VerifyArgumentNotNull(dObjContainer, nameof(dObjContainer));

            // The container overloads and the data-source overloads validate their arguments
            // before delegating.
            _metadataListDataAccess.Insert(dObjContainer);
        }

        /// <summary>
        /// Insert a DataObject into the database.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source to perform the operation on.</param>
        /// <param name="dObj">The dataObject to insert.</param>
        public void Insert(string dataSourceName, T dObj)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull(dObj, nameof(dObj));

            _metadataListDataAccess.Insert(dataSourceName, dObj);
        }

        /// <summary>
        /// Insert a DataObject into the database.
        /// </summary>
        /// <param name="scope">The transaction scope to perform the operation on.</param>
        /// <param name="dObj">The dataObject to insert.</param>
        public void Insert(ITransactionScope scope, T dObj)
        {
            // The scope and the object are passed through unchecked, so null handling is left to
            // the metadata list access.
            _metadataListDataAccess.Insert(scope, dObj);
        }

        /// <summary>
        /// Update a DataObject in the database.
        /// </summary>
        /// <param name="dObjContainer">The container holding the DataObject.</param>
        public void Update(IDataObjectContainer<T> dObjContainer)
        {
            Guard.VerifyArgumentNotNull(dObjContainer, nameof(dObjContainer));

            _metadataListDataAccess.Update(dObjContainer);
        }

        /// <summary>
        /// Update a DataObject in the database.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source to perform the operation on.</param>
        /// <param name="dObj">The dataObject to update.</param>
        public void Update(string dataSourceName, T dObj)
        {
            // A null, empty or whitespace-only name is rejected before any database work is done.
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull(dObj, nameof(dObj));

            _metadataListDataAccess.Update(dataSourceName, dObj);
        }

        /// <summary>
        /// Update a DataObject in the database.
        /// </summary>
        /// <param name="scope">The transaction scope to perform the operation on.</param>
        /// <param name="dObj">The dataObject to update.</param>
        public void Update(ITransactionScope scope, T dObj)
        {
            _metadataListDataAccess.Update(scope, dObj);
        }

        /// <summary>
        /// Delete a data object form the active data source whose primary key is the id parameter.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source the data object is contained in.</param>
        /// <param name="id">The integer primary key of the data object.</param>
        public void Delete(string dataSourceName, long id)
        {
            //Ensure this dObject has an integer primary key
            WorkViewUtility.GetPrimaryIntegerKeyColumn<T>();
            // Only runs if the check above found an integer primary key column on T; that call is
            // made only for this check and its result is not used.
            _metadataListDataAccess.Delete<T>(dataSourceName, id);
        }
    }
}
