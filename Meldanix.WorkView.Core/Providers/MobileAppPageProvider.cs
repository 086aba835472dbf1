/*
 * Returns mobile app pages for a data source, either from its cache or straight from data access,
 * and narrows them by app and by user rights. Access is judged on the owning MobileApp, not on the
 * page: a page is visible when the user may see its MobileAppId. The private filter also drops
 * pages whose app can't be found through the MobileAppProvider and logs each one, so the result
 * depends on both the security service and the app cache.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Data;
using Meldanix.Logging;
using Meldanix.WorkView.Fake;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Providers;

namespace Meldanix.WorkView.Core.Providers
{
	class MobileAppPageProvider : ProviderBase, IMobileAppPageProvider
	{
		readonly IMobileAppPageDataAccess _mobileAppPageDataAccess;
		readonly ILegacyWorkView _legacyWorkView;
		readonly IMobileAppProvider _mobileAppProvider;

		public MobileAppPageProvider(
			IDataSourceCacheProvider dataSourceCacheProvider,
			IUserSecurityService userSecurityService,
			IMobileAppPageDataAccess mobileAppPageDataAccess,
			IMobileAppProvider mobileAppProvider,
			ILegacyWorkView legacyWorkView) :
				base(dataSourceCacheProvider, userSecurityService)
		{
			_mobileAppPageDataAccess = mobileAppPageDataAccess;
			_legacyWorkView = legacyWorkView;
			_mobileAppProvider = mobileAppProvider;
		}

		protected override IEnumerable<string> CacheKeysToClear()
		{
			yield return DataSourceCollectionCacheKey<IMobileAppPage>();
		}

		public ICoreObjectList<IMobileAppPage> GetMobileAppLandingComponentsByAppIdNonCache(string dataSourceName, long appId)
		{
			// Skips the cache, so every call goes to data access.
			return _mobileAppPageDataAccess.GetMobileAppLandingComponentsByAppId(dataSourceName, appId);
		}

		public ICoreObjectList<IMobileAppPage> GetMobileAppPages(string dataSourceName)
		{
			return GetDataSourceCache(dataSourceName).GetMobileAppPages();
		}

		public IMobileAppPage FromID(string dataSourceName, long mobileAppPageId)
		{
			return GetMobileAppPages(dataSourceName).Find(mobileAppPageId);
		}

		public IMobileAppPage FromID(ISession session, long mobileAppPageId)
		{
			// The page is found before any security check, so a missing ID returns null without
			// writing a log entry.
			IMobileAppPage page = GetMobileAppPages(session.DataSourceName).Find(mobileAppPageId);

			// A denial is written as an error to the session's metadata log, and then null is
			// returned. Callers get the same null for a denied page as for a missing one.
			if (page != null && !UserSecurityService.AccessAllowedForUserAndTypeAndID(session, ObjectType.MobileApp, page.MobileAppId))
			{
				_legacyWorkView.GetSessionDiagnosticsHelper(session, SessionLoggingType.Metadata).WriteToLog(SessionLoggingLevel.ERROR,
					() => $"Access to MobileApp with ID {page.MobileAppId} was denied for Current User.");
				page = null;
			}

			return page;
		}

		private ICoreObjectList<IMobileAppPage> GetMobileAppPages(string dataSourceName, IUser user,
			IEnumerable<IMobileAppPage> sourceList = null)
		{
			// With no sourceList, the whole cached page list is filtered. GetMobileAppPagesForApp
			// passes in a list that is already narrowed to one app.
			IEnumerable<IMobileAppPage> appList = sourceList ?? GetMobileAppPages(dataSourceName);

			var coreObjectList = new CoreObjectList<IMobileAppPage>();
			foreach (IMobileAppPage mobileAppPage in appList)
			{
				long mobileAppID = mobileAppPage.MobileAppId;
				if (UserSecurityService.AccessAllowedForUserAndTypeAndID(dataSourceName, user, ObjectType.MobileApp, mobileAppID))
				{
					// The app lookup happens only after access is granted. A page whose app is not
					// in the cache is logged and left out.
					if (_mobileAppProvider.FromID(dataSourceName, mobileAppID) == null)
					{
						ErrorViewerWriter.WriteMessage($"There is no MobileApp {mobileAppID} for MobileAppPage {mobileAppPage.ID}");
					}
					else
					{
						coreObjectList.Add(mobileAppPage);
					}
				}
			}

			return coreObjectList;
		}

		// Get MobileAppPages for given MobileApp that the given User can access.
		public ICoreObjectList<IMobileAppPage> GetMobileAppPagesForApp(string dataSourceName, IUser user, long mobileAppId)
		{
			// Narrows by app before checking rights. For example, 10 cached pages with 3 belonging
			// to app 5 cost 3 security checks instead of 10.
			var mobileAppPages = GetMobileAppPagesForApp(dataSourceName, mobileAppId);
			return GetMobileAppPages(dataSourceName, user, mobileAppPages);
		}

		// Get MobileAppPages for given MobileApp.
		public ICoreObjectList<IMobileAppPage> GetMobileAppPagesForApp(string dataSourceName, long mobileAppId)
		{
			// Copies the matches into a new list, so callers never receive the cached list itself.
			return new CoreObjectList<IMobileAppPage>(GetMobileAppPages(dataSourceName).Where(o => o.MobileAppId == mobileAppId));
		}
	}
}
