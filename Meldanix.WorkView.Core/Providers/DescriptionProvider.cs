/*
 * Reads a single description by id straight from the description data access, without using the
 * data source cache.
 */
using Meldanix.Common;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Providers;
using System.Collections.Generic;

namespace Meldanix.WorkView.Core.Providers {
	internal class DescriptionProvider : ProviderBase, IDescriptionProvider {
		public DescriptionProvider(IDataSourceCacheProvider dataSourceCacheProvider, IDescriptionDataAccess descriptionDataAccess, Meldanix.WorkView.Internal.IUserSecurityService userSecurityService)
			: base(dataSourceCacheProvider, userSecurityService) {
			Guard.VerifyArgumentNotNull(descriptionDataAccess, "descriptionDataAccess");
			_descriptionDataAccess = descriptionDataAccess;
		}

		private readonly IDescriptionDataAccess _descriptionDataAccess;

		protected override IEnumerable<string> CacheKeysToClear() {
			yield return DataSourceCollectionCacheKey<IDescriptionProvider>();
		}

		public IDescription FromIDNonCache(string dataSourceName, long id) {
			// A null or empty name, or an id of zero or below, gives null instead of reaching data
			// access; a whitespace-only name is passed on.
			if (string.IsNullOrEmpty(dataSourceName) || id <= 0) {
				return null;
			}

			return _descriptionDataAccess.FromID(dataSourceName, id);
		}

	}
}
