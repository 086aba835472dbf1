/*
 * Serves a data source's constraint sets from its data source cache, either all of them or one
 * found by id.
 */
using Meldanix.Common;
using Meldanix.WorkView.Providers;
using System.Collections.Generic;

namespace Meldanix.WorkView.Core.Providers {
	internal class ConstraintSetProvider : ProviderBase, IConstraintSetProvider {
		public ConstraintSetProvider(IDataSourceCacheProvider dataSourceCacheProvider, Meldanix.WorkView.Internal.IUserSecurityService userSecurityService)
			: base(dataSourceCacheProvider, userSecurityService) {
		}

		protected override IEnumerable<string> CacheKeysToClear() {
			yield return DataSourceCollectionCacheKey<IConstraintSet>();
		}

		public ICoreObjectList<IConstraintSet> GetConstraintSets(string dataSourceName) {
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			return GetDataSourceCache(dataSourceName).GetConstraintSets();
		}

		public IConstraintSet FromID(string dataSourceName, long id) {
			// A non-positive id gives null without touching the cache or checking the name, so
			// FromID(null, 0) returns null instead of throwing.
			if (id <= 0) {
				return null;
			}

			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			return GetConstraintSets(dataSourceName).Find(id);
		}
	}
}
