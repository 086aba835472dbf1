/*
 * Looks up data sets for a data source through the data source cache; the session overloads read
 * the session's data source name, and the ID lookups search the full list, so every call that
 * passes its checks ends at GetDataSets(string).
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.WorkView.Core.DataAccess;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Providers;
using System.Collections.Generic;

namespace Meldanix.WorkView.Core.Providers {
	/// <summary>
	/// Serves data sets. Bad input gives an empty list or null, never an exception.
	/// </summary>
	internal class DataSetProvider : ProviderBase, IDataSetProvider {

		public DataSetProvider(IDataSourceCacheProvider dataSourceCacheProvider, Meldanix.WorkView.Internal.IUserSecurityService userSecurityService)
			: base(dataSourceCacheProvider, userSecurityService) {
		}

		/// <summary>
		/// Only the data set collection key is cleared.
		/// </summary>
		protected override IEnumerable<string> CacheKeysToClear() {
			yield return DataSourceCollectionCacheKey<IDataSet>();
		}

		public ICoreObjectList<IDataSet> GetDataSets(string dataSourceName) {
			// A null, empty or whitespace name yields a new empty list without reading the cache.
			if (string.IsNullOrWhiteSpace(dataSourceName)) { return new CoreObjectList<IDataSet>(); }
			return GetDataSourceCache(dataSourceName).GetDataSets();
		}

		public ICoreObjectList<IDataSet> GetDataSets(Meldanix.ISession session) {
			if (session is null) { return new CoreObjectList<IDataSet>(); }
			return this.GetDataSets(session.DataSourceName);
		}

		public IDataSet FromID(string dataSourceName, long dataSetID) {
			// Both checks return null; for example, ID 0 with a valid name returns null without
			// reading the cache.
			if ((string.IsNullOrWhiteSpace(dataSourceName)) || dataSetID <= 0) { return null; }
			return this.GetDataSets(dataSourceName).Find(dataSetID);
		}

		public IDataSet FromID(Meldanix.ISession session, long dataSetID) {
			// The session's name is not checked here; a blank name falls through to the string
			// overload, which returns null.
			if (session is null || dataSetID <= 0) { return null; }
			return this.FromID(session.DataSourceName, dataSetID);
		}
	}
}
