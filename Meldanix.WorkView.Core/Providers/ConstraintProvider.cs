/*
 * Serves a data source's constraints from its data source cache: all of them, one by id, or those
 * of one constraint set.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.WorkView.Providers;
using System.Collections.Generic;

namespace Meldanix.WorkView.Core.Providers {
	internal class ConstraintProvider : ProviderBase, IConstraintProvider {
		public ConstraintProvider(IDataSourceCacheProvider dataSourceCacheProvider, Meldanix.WorkView.Internal.IUserSecurityService userSecurityService)
			: base(dataSourceCacheProvider, userSecurityService) {
		}

		protected override IEnumerable<string> CacheKeysToClear() {
			yield return DataSourceCollectionCacheKey<IConstraint>();
			yield return "ConstraintByConstraintSetCacheKey";
		}

		public ICoreObjectList<IConstraint> GetConstraints(string dataSourceName) {
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			return GetDataSourceCache(dataSourceName).GetConstraints();
		}

		public IConstraint FromID(string dataSourceName, long id) {
			// Ids of zero or below give null before the name is checked.
			if (id <= 0) {
				return null;
			}
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			return GetConstraints(dataSourceName).Find(id);
		}

		public ICoreObjectList<IConstraint> GetConstraintsForSet(string dataSourceName, long constraintSetId) {
			// Non-positive set ids give a new empty list instead of reaching the cache.
			if (constraintSetId <= 0) {
				return new CoreObjectList<IConstraint>();
			}

			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			return GetDataSourceCache(dataSourceName).GetConstraintsForSet(constraintSetId);
		}
	}
}
