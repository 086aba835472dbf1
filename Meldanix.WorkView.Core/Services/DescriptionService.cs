/*
 * Creates, inserts, updates and deletes description records by passing the underlying
 * rmdescription container to the description data access layer. CreateInstance only builds the
 * in-memory object, and Insert may first assign an ID from the key generator keyed on the
 * description table's name.
 */
using Meldanix.Data;
using FenteLor;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Services;

namespace Meldanix.WorkView.Core.Services
{
	/// <inheritdoc cref="DescriptionService"/>
	/// <exclude/>
	internal class DescriptionService : IDescriptionServicePrivate
	{
        private readonly IDescriptionDataAccess _descriptionDataAccess;
        private readonly IDataObjectHelper _dataObjectHelper;

        public DescriptionService(IDescriptionDataAccess descriptionDataAccess,
				IDataObjectHelper dataObjectHelper)
		{
            Meldanix.Common.Guard.VerifyArgumentNotNull(descriptionDataAccess, nameof(descriptionDataAccess));
            Meldanix.Common.Guard.VerifyArgumentNotNull(dataObjectHelper, nameof(dataObjectHelper));

            this._descriptionDataAccess = descriptionDataAccess;
            this._dataObjectHelper = dataObjectHelper;
		}

		/// <inheritdoc/>
		public IDescription CreateInstance(string dataSourceName,
				WorkView.DescriptionType descriptionType, string description)
		{
			rmdescription dbObject = new rmdescription();
			dbObject.rmlongdescription = description;
			// The description type enum is stored as its numeric value.
			dbObject.descriptiontype = (long)descriptionType;
			return new Description(dataSourceName, dbObject, _dataObjectHelper);
		}
		
		/// <inheritdoc/>
		public void Insert(WorkView.IDescription description, bool generateId = true)
		{
			// With generateId false the caller must already have set the ID; otherwise a new ID
			// replaces any existing one before the insert.
			if (generateId)
			{
				// The casts require the description to implement
				// IDataObjectContainer<rmdescription>; any other implementation throws
				// InvalidCastException here and in Update and Delete.
				description.ID = KeyGenerator.GenerateKey<rmkey>(((Meldanix.WorkView.IDataObjectContainer<rmdescription>)description).DataSourceName,
						TableDefinitionManager.GetTableDefinition<rmdescription>().TableName);
			}

			_descriptionDataAccess.Insert((Meldanix.WorkView.IDataObjectContainer<rmdescription>)description);
		}

		/// <inheritdoc/>
		public void Update(WorkView.IDescription description)
		{
			_descriptionDataAccess.Update((Meldanix.WorkView.IDataObjectContainer<rmdescription>)description);
		}

		/// <inheritdoc/>
		public void Delete(WorkView.IDescription description)
		{
			// Deletion needs only the data source name and the ID, not the full record.
			_descriptionDataAccess.Delete(((Meldanix.WorkView.IDataObjectContainer<rmdescription>)description).DataSourceName, description.ID);
		}
	}
}
