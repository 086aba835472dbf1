/*
 * Serves display object property records for a data source from the data source cache, and narrows
 * them to one context by filtering that cached list in memory.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Providers;
using Meldanix.Common;
using Meldanix.Common.Core;

namespace Meldanix.WorkView.Core.Providers
{
	internal class DisplayObjPropsProvider : ProviderBase, IDisplayObjPropsProvider
	{
		public DisplayObjPropsProvider(IDataSourceCacheProvider dataSourceCacheProvider, IUserSecurityService userSecurityService)
			: base(dataSourceCacheProvider, userSecurityService)
		{
		}

		protected override IEnumerable<string> CacheKeysToClear()
		{
			yield return DataSourceCollectionCacheKey<IDisplayObjProps>();
		}

		#region IDisplayObjPropsProvider Members

		public ICoreObjectList<IDisplayObjProps> GetDisplayObjProps(string dataSourceName)
		{
			return GetDataSourceCache(dataSourceName).GetDisplayObjProps();
		}

		public ICoreObjectList<IDisplayObjProps> GetDisplayObjPropsWithContext(
			string dataSourceName, ContextType contextType, long contextId)
		{
			// Builds a new list on each call from the full cached list, keeping entries whose
			// ContextType and ContextID both match; when nothing matches the result is an empty
			// list.
			return new CoreObjectList<IDisplayObjProps>(
				from o in GetDisplayObjProps(dataSourceName)
				where o.ContextType == contextType && o.ContextID == contextId
				select o);
		}

		#endregion
	}
}
