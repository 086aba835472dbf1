/*
 * Forwards the table updater's read, update and delete calls, each with the data source name, to
 * the metadata list data access supplied at construction. Reads return the raw data objects of the
 * requested type.
 */
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.WorkView.Data;
using System.Collections.Generic;

namespace Meldanix.WorkView.Core.Doctor.DataObjectUpdater
{
	internal class TableUpdaterDataAccess : ITableUpdaterDataAccess
	{
		private readonly IMetadataListDataAccess _metadataListDataAccess;

		public TableUpdaterDataAccess(IMetadataListDataAccess metadataListDataAccess)
		{
			this._metadataListDataAccess = metadataListDataAccess;
		}

		private IQuery GetDatabaseQuery<T>() where T : DataObject, new()
		{
			return ((IEndOfQuery)Select.From<T>()).EndQuery;
		}

		/// <summary>
		/// Returns the rows of T's table in the named data source as raw data objects.
		/// </summary>
		public IEnumerable<T> PerformDatabaseQuery<T>(string dataSourceName) where T : DataObject, new()
		{
			return this._metadataListDataAccess.GetRawDataObjects<T>(dataSourceName);
		}

		public void Update<T>(string dataSourceName, T dataObject) where T : DataObject, new()
		{
			this._metadataListDataAccess.Update(dataSourceName, dataObject);
		}

		public void Delete<T>(string dataSourceName, T dataObject) where T : DataObject, new()
		{
			this._metadataListDataAccess.Delete(dataSourceName, dataObject);
		}
	}
}
