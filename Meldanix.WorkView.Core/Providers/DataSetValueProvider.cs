/*
 * Serves data set values per data source. Internal sets are read from the data source cache that
 * the base class supplies, and external sets are read through data access on every call. Session
 * overloads check the session and pass its data source name to the name-based methods, so the name
 * rules live in one place. Previews of unsaved external sets build their own DataSetDataAccess
 * from the data object helper.
 */
using Meldanix.Common;
using Meldanix.Common.Core.WorkView;
using Meldanix.WorkView.Core.DataAccess;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Providers;
using System;
using System.Collections.Generic;

namespace Meldanix.WorkView.Core.Providers {
	/// <summary>
	/// Serves data set values: cached for internal data sets, read live for external ones.
	/// </summary>
	internal class DataSetValueProvider : ProviderBase, IDataSetValueProvider {
		public DataSetValueProvider(IDataSourceCacheProvider dataSourceCacheProvider, IDataObjectHelper dataObjectHelper, Meldanix.WorkView.Internal.IUserSecurityService userSecurityService,
			IDataSetValueDataAccess dataSetValueDataAccess)
			: base(dataSourceCacheProvider, userSecurityService) {
			// Both dependencies are checked before either field is set. The cache provider and the
			// security service are passed on to the base constructor.
			Guard.VerifyArgumentNotNull(dataObjectHelper, "dataObjectHelper");
			Guard.VerifyArgumentNotNull(dataSetValueDataAccess, "dataSetValueDataAccess");
			_dataObjectHelper = dataObjectHelper;
			_dataSetValueDataAccess = dataSetValueDataAccess;
		}

		private readonly IDataObjectHelper _dataObjectHelper;
		private readonly IDataSetValueDataAccess _dataSetValueDataAccess;

		protected override IEnumerable<string> CacheKeysToClear() {
			// This key names the cached collection of all values, which GetDataSetValues returns.
			yield return DataSourceCollectionCacheKey<IDataSetValue>();
			// The value map built from the collection is cleared together with it.
			yield return "DataSetValueMap";

		}

		public ICoreObjectList<IDataSetValue> GetDataSetValues(string dataSourceName) {
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			// Returns the whole cached value list for the named source. The first request for a
			// name creates that source's cache.
			return GetDataSourceCache(dataSourceName).GetDataSetValues();
		}

		public ICoreObjectList<IDataSetValue> GetDataSetValues(ISession session) {
			Guard.VerifyArgumentNotNull(session, "session");
			return this.GetDataSetValues(session.DataSourceName);
		}

		public IDataSetValue FromID(string dataSourceName, long dataSetValueID) {

			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			Guard.VerifyArgumentGreaterThanZero(dataSetValueID, "dataSetValueID");

			// The ID must be above zero, so the ID 0 used by previews is never looked up here. The
			// lookup searches the full cached list for the source.
			return GetDataSetValues(dataSourceName).Find(dataSetValueID);
		}

		public IDataSetValue FromID(ISession session, long dataSetValueID) {
			Guard.VerifyArgumentNotNull(session, "session");
			// The ID is checked here and again in the name-based overload, which also checks the
			// name.
			Guard.VerifyArgumentGreaterThanZero(dataSetValueID, "dataSetValueID");

			return this.FromID(session.DataSourceName, dataSetValueID);
		}

		/// <summary>
		/// dataSet has no guard, so it must not be null. Its IsExternal flag chooses between a live
		/// read and the cache.
		/// </summary>
		public ICoreObjectList<IDataSetValue> GetDataSetValuesForDataSetID(string dataSourceName, IDataSet dataSet) {
			ICoreObjectList<IDataSetValue> retval = null;
			// External values are always read live through data access and never cached. Table and
			// column names are escaped before use.
			if (dataSet.IsExternal) {
				retval = _dataSetValueDataAccess.GetExternalDataSetValues(
					dataSourceName, dataSet.Name, dataSet.ID, dataSet.Flags,
					Meldanix.Common.Core.WorkView.WorkViewUtilities.EscapeDBNamePartsIfNecessary(dataSet.ExtTableName),
					Meldanix.Common.Core.WorkView.WorkViewUtilities.EscapeDBNamePartsIfNecessary(dataSet.ExtColumnName),
					dataSet.LinkedServerName, dataSet.LinkedServerDBName,
					dataSet.OdbcSourceName, dataSet.OdbcUserName, dataSet.GetPlainTextPassword());
			} else {
				// Internal values come from the same cache as GetDataSetValues, narrowed to this
				// data set's ID.
				retval = GetDataSourceCache(dataSourceName).GetDataSetValuesForDataSetID(dataSet.ID);
			}
			return retval;
		}

		public ICoreObjectList<IDataSetValue> PreviewExternalDataSetValues_LocalOrLinkedServer(Meldanix.ISession session,
			string linkedServerName, string linkedServerDBName, string tableName, string columnName,
			DataSetFlags flags = DataSetFlags.LinkedExternal) {

			// Preview reads do not use the injected _dataSetValueDataAccess. The session is read
			// without a null check.
			DataSetDataAccess dsDataAccess = new DataSetDataAccess(_dataObjectHelper);
			// A preview uses ID 0 and a placeholder name because the data set is not saved yet. No
			// ODBC arguments are passed on the linked-server path.
			return dsDataAccess.GetExternalDataSetValues(session.DataSourceName, "[External Data Set Preview]", 0,
				flags, tableName, columnName, linkedServerName, linkedServerDBName, null, null, null);
		}

		public ICoreObjectList<IDataSetValue> PreviewExternalDataSetValues_ODBCConnection(Meldanix.ISession session,
			string odbcSourceName, string odbcUserName, string tableName, string columnName, string plainTextPassword,
			DataSetFlags flags = DataSetFlags.ODBCExternal) {

			// Only the ODBC source, user name and password are passed, the reverse of the
			// linked-server preview.
			DataSetDataAccess dsDataAccess = new DataSetDataAccess(_dataObjectHelper);
			// No linked-server arguments are passed on the ODBC path.
			return dsDataAccess.GetExternalDataSetValues(session.DataSourceName, "[External Data Set Preview]", 0,
				flags, tableName, columnName, null, null, odbcSourceName, odbcUserName, plainTextPassword);
		}
	}
}
