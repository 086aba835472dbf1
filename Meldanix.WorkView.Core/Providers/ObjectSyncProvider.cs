/*
 * Looks up object sync records for a data source and object ID. It also names the per-data-source
 * cache key that the base provider clears for this type.
 */
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.WorkView.Core.Facades;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Fake;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Providers;

namespace Meldanix.WorkView.Core.Providers
{
	internal class ObjectSyncProvider : ProviderBase, IObjectSyncProvider
	{
		private readonly IDataAccessFacade _dataAccessFacade;

		public ObjectSyncProvider(IDataSourceCacheProvider dataSourceCacheProvider, IDataAccessFacade dataAccessFacade, IUserSecurityService userSecurityService)
			: base(dataSourceCacheProvider, userSecurityService)
		{
			Guard.VerifyArgumentNotNull(dataAccessFacade, nameof(dataAccessFacade));
			_dataAccessFacade = dataAccessFacade;
		}

		private IObjectSyncDataAccess ObjectSyncDataAccess => _dataAccessFacade.ObjectSyncDataAccess;

		/// <summary>
		/// Only the IObjectSync collection key is listed for clearing.
		/// </summary>
		protected override IEnumerable<string> CacheKeysToClear()
		{
			yield return DataSourceCollectionCacheKey<IObjectSync>();
		}

		public IObjectSync GetObjectSyncByObjectID(string datasourceName, long objectId)
		{
			// Reads straight from the data access layer on each call, without going through the
			// data source cache.
			return ObjectSyncDataAccess.GetObjectSyncByObjectID(datasourceName, objectId);
		}
	}
}
