/*
 * Serves LOB info records for a named data source from that source's cache, with no user security
 * filtering. Lookups by ID and by object type plus object ID both read the cached list that
 * GetLobInfos returns. The override yields one cache key tied to ILobInfo.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Meldanix.Common;
using Meldanix.Data;
using Meldanix.WorkView.Providers;

namespace Meldanix.WorkView.Core.Providers
{
	/// <summary>
	/// Provider get LobInfo information.
	/// </summary>
	internal class LobInfoProvider : ProviderBase, ILobInfoProvider
	{
	#region Constructor

		public LobInfoProvider([NotNull] IDataSourceCacheProvider dataSourceCacheProvider)
				: base(dataSourceCacheProvider) {}

	#endregion

	#region ProviderBase Overrides

		protected override IEnumerable<string> CacheKeysToClear()
		{
			yield return this.DataSourceCollectionCacheKey<ILobInfo>();
		}

	#endregion

	#region ILobInfoProvider Members

		public ILobInfo FromID(string dataSourceName, long id)
		{
			// Uses Find on the cached list, so each call reads the cache rather than going to data
			// access.
			return this.GetLobInfos(dataSourceName).Find(id);
		}

		// ReSharper disable once TooManyDependencies
		public ICoreObjectList<ILobInfo> GetLobInfos(string dataSourceName)
		{
			return this.GetDataSourceCache(dataSourceName).GetLobInfos();
		}

		public ILobInfo FromObjectTypeAndObjectID(string dataSourceName, ObjectType objectType, long objectID)
		{
			// This is a linear scan. If several records share the type and object ID, the first in
			// cache order wins, and no match gives null.
			return this.GetLobInfos(dataSourceName).FirstOrDefault(o => o.ObjectID == objectID && o.ObjectType == objectType);
		}

	#endregion
	}
}
