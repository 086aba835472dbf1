/*
 * Serves a data source's client scripts from its data source cache, filtering the full list by
 * screen, view or field id on each call. The NonCache methods skip the cache and call the client
 * script data access instead.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Providers;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.WorkView.Core.Providers {
	internal class ClientScriptProvider : ProviderBase, IClientScriptProvider {
		public ClientScriptProvider(IDataSourceCacheProvider dataSourceCacheProvider, IClientScriptDataAccess clientScriptDataAccess) :
			base(dataSourceCacheProvider) {
			Guard.VerifyArgumentNotNull(clientScriptDataAccess, "clientScriptDataAccess");
			_clientScriptDataAccess = clientScriptDataAccess;
		}

		private readonly IClientScriptDataAccess _clientScriptDataAccess;

		protected override IEnumerable<string> CacheKeysToClear() {
			yield return DataSourceCollectionCacheKey<IClientScriptProvider>();
		}

		public ICoreObjectList<IClientScript> GetClientScripts(string dataSourceName) {
			return GetDataSourceCache(dataSourceName).GetClientScripts();
		}

		public IClientScript FromID(string dataSourceName, long id) {
			return GetClientScripts(dataSourceName).Find(id);
		}

		public ICoreObjectList<IClientScript> GetClientScriptsForScreen(string dataSourceName, long screenId) {
			// Each call builds a new list by scanning every client script; no per-screen map is
			// kept, so results are not shared between calls.
			return new CoreObjectList<IClientScript>(GetClientScripts(dataSourceName).Where(o => o.ScreenID == screenId));
		}

		public ICoreObjectList<IClientScript> GetClientScriptsForView(string dataSourceName, long viewId) {
			return new CoreObjectList<IClientScript>(GetClientScripts(dataSourceName).Where(o => o.ViewID == viewId));
		}

		public ICoreObjectList<IClientScript> GetClientScriptsForViewItem(string dataSourceName, long viewItemId) {
			// The view item id is matched against each script's FieldID.
			return new CoreObjectList<IClientScript>(GetClientScripts(dataSourceName).Where(o => o.FieldID == viewItemId));
		}

		public ICoreObjectList<IClientScript> GetClientScriptsForScreenNonCache(string dataSourceName, long screenId) {
			// Bypasses the cache, so the result comes from the data access call rather than from
			// the cached list.
			return _clientScriptDataAccess.GetClientScriptsForScreen(dataSourceName, screenId);
		}

		public ICoreObjectList<IClientScript> GetClientScriptsForViewNonCache(string dataSourceName, long viewId) {
			return _clientScriptDataAccess.GetClientScriptsForView(dataSourceName, viewId);
		}
	}
}
