/*
 * Fetches single memos by ID straight from the memo data access on every call, bypassing the
 * data-source cache. Non-positive IDs return null without touching storage.
 */
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Data;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Providers;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core.Providers
{
	internal class MemoProvider : ProviderBase, IMemoProvider
	{
		private readonly IDataAccessFacade _dataAccessFacade;

		public MemoProvider(IDataSourceCacheProvider dataSourceCacheProvider, IDataAccessFacade dataAccessFacade,
				IUserSecurityService userSecurityService) : base(dataSourceCacheProvider, userSecurityService)
		{
			// Rejects a null facade at construction, so the MemoDataAccess property can
			// dereference it later without a check.
			Guard.VerifyArgumentNotNull(dataAccessFacade, nameof(dataAccessFacade));
			this._dataAccessFacade = dataAccessFacade;
		}

		private IMemoDataAccess MemoDataAccess => this._dataAccessFacade.MemoDataAccess;

		protected override IEnumerable<string> CacheKeysToClear()
		{
			yield return this.DataSourceCollectionCacheKey<IMemo>();
		}

		public IMemo FromID(string dataSourceName, long memoID)
		{
			// This check runs before the name guard, so an ID of 0 or -1 returns null even when
			// dataSourceName is blank.
			if (memoID <= 0)
			{
				return null;
			}

			Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
			return this.MemoDataAccess.GetMemoByID(dataSourceName, memoID); //do not cache this request
		}
	}
}
