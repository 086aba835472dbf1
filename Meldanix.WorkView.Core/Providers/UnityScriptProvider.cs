using System.Collections.Generic;
using System.Linq;
using Meldanix.WorkView.Providers;
using Meldanix.Common;

namespace Meldanix.WorkView.Core.Providers
{
	/// <summary>
	/// Scripts come from the per-data-source cache. Per-object lists are memoised in the
	/// "ID2UnityScripts" association map, keyed by (type, objectKey).
	/// </summary>
	internal class UnityScriptProvider :
		ProviderBase,
		IUnityScriptProvider
	{
		public UnityScriptProvider(IDataSourceCacheProvider dataSourceCacheProvider, Internal.IUserSecurityService userSecurityService) :
			base(dataSourceCacheProvider, userSecurityService)
		{ }

		public ICoreObjectList<IUnityScript> GetUnityScripts(string dataSourceName)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");

			return GetDataSourceCache(dataSourceName).GetUnityScripts();
		}

		public ICoreObjectList<IUnityScript> GetUnityScripts(string dataSourceName, ObjectType type, long objectKey)
		{
			// Results are cached for each (type, objectKey) pair, including empty lists. The map
			// is dropped only through CacheKeysToClear.
			return GetPrivateDataSourceCacheInterface(dataSourceName).GetOrAddAssociationMap(
				"ID2UnityScripts",
				(type, objectKey),
				() => GetUnityScripts_NotCached(dataSourceName, type, objectKey));
		}

		private ICoreObjectList<IUnityScript> GetUnityScripts_NotCached(string dataSourceName, ObjectType type, long objectKey)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");

			// It'd be more performant to send the server two queries - one querying all
			// rmscript records (which is what we already do) and another querying for just
			// rmassocscript records of the given ObjectType and ID.  We could then find the actual
			// rmscript records for each rmassocscript to construct our list.  That'd give the server
			// less data to parse in a single query.  But it would send more queries, and we think
			// it's probably unnecessary since we expect rmscript tasks to be few.
			return new Meldanix.Common.Core.CoreObjectList<IUnityScript>(
				GetUnityScripts(dataSourceName).Where(
					(o) => o.ObjectKey == objectKey
						&& o.ObjectType == type)
			);
		}

		public IUnityScript GetUnityScript(string dataSourceName, ObjectType objectType, long objectKey, UnityScriptType scriptType)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");

			// If several scripts share object and script type, the first one in cache order wins.
			// No match returns null.
			return GetUnityScripts(dataSourceName).FirstOrDefault(o => o.ObjectKey == objectKey && o.ObjectType == objectType && o.ScriptType == scriptType);
		}

		protected override IEnumerable<string> CacheKeysToClear()
		{
			yield return DataSourceCollectionCacheKey<IUnityScript>();
			// This key must match the map name used in GetUnityScripts, or stale per-object lists
			// survive a cache clear.
			yield return "ID2UnityScripts";
		}
	}
}
