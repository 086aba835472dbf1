/*
 * Returns mobile apps for a data source from its cache. The result can be narrowed to active apps,
 * apps shown in the app list, apps of one application, or apps a user may access. The user-aware
 * overloads all end in the private GetMobileApps(dataSourceName, user, sourceList), which checks
 * access for each app ID. For each app it keeps, it reads the AppGuid and AppVersion props through
 * the MobileAppPropProvider directly from data access and logs any that are missing. The NonCache
 * methods skip the cache and go to data access.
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
	class MobileAppProvider : ProviderBase, IMobileAppProvider
	{
		readonly IMobileAppDataAccess _mobileAppDataAccess;
		readonly ILegacyWorkView _legacyWorkView;
		readonly IMobileAppPropProvider _mobileAppPropProvider;

		public MobileAppProvider(
			IDataSourceCacheProvider dataSourceCacheProvider,
			IUserSecurityService userSecurityService,
			IMobileAppDataAccess mobileAppDataAccess,
			IMobileAppPropProvider mobileAppPropProvider,
			ILegacyWorkView legacyWorkView) : 
				base(dataSourceCacheProvider, userSecurityService)
		{
			_mobileAppDataAccess = mobileAppDataAccess;
			_legacyWorkView = legacyWorkView;
			_mobileAppPropProvider = mobileAppPropProvider;
		}

		protected override IEnumerable<string> CacheKeysToClear()
		{
			yield return DataSourceCollectionCacheKey<IMobileApp>();
		}

		public ICoreObjectList<IMobileApp> GetMobileApps(string dataSourceName, bool isActiveOnly = false, bool showInAppListOnly = false)
		{
			var apps = GetDataSourceCache(dataSourceName).GetMobileApps();

			// With neither flag set, the cached list itself is returned; otherwise a new list is
			// built. The two flags combine: with both true, an app remains only if IsActive and
			// ShowInAppList are both true.
			if (isActiveOnly || showInAppListOnly)
			{
				IEnumerable<IMobileApp> sourceList = apps;

				if(isActiveOnly)
				{
					sourceList = sourceList.Where(x => x.IsActive);
				}

				if(showInAppListOnly)
				{
					sourceList = sourceList.Where(x => x.ShowInAppList);
				}

				return new CoreObjectList<IMobileApp>(sourceList);
			}

			return apps;
		}

		public ICoreObjectList<IMobileApp> GetMobileAppsByApplication(ISession session, long applicationId)
		{
			// Filters by RmApplicationId before the security pass, so rights are checked only for
			// that application's apps.
			IEnumerable<IMobileApp> sourceList = GetMobileApps(session.DataSourceName)
				.Where(o => o.RmApplicationId == applicationId);
			return GetMobileApps(session.DataSourceName, session.User, sourceList);
		}

		public ICoreObjectList<IMobileApp> GetMobileApps(string dataSourceName, IUser user, bool isActiveOnly = false, bool showInAppListOnly = false)
		{
			var apps = GetMobileApps(dataSourceName, isActiveOnly, showInAppListOnly);
			return GetMobileApps(dataSourceName: dataSourceName, user: user, sourceList: apps);
		}

		// Get MobileApps the given user can access.
		public ICoreObjectList<IMobileApp> GetMobileApps(ISession session, bool isActiveOnly = false, bool showInAppListOnly = false)
		{
			return GetMobileApps(dataSourceName: session.DataSourceName, user: session.User, isActiveOnly: isActiveOnly, showInAppListOnly: showInAppListOnly);
		}

		public IMobileApp FromID(string dataSourceName, long id)
		{
			var mobileApps = GetMobileApps(dataSourceName);
			return mobileApps.Find(id);
		}

		public IMobileApp FromIDNonCache(string dataSourceName, long id)
		{
			return _mobileAppDataAccess.GetMobileAppById(dataSourceName, id);
		}

		ICoreObjectList<IMobileApp> GetMobileApps(string dataSourceName, IUser user, IEnumerable<IMobileApp> sourceList)
		{
			var coreObjectList = new CoreObjectList<IMobileApp>();
			foreach (var mobileApp in sourceList)
			{
				if (UserSecurityService.AccessAllowedForUserAndTypeAndID(dataSourceName, user, ObjectType.MobileApp, mobileApp.ID))
				{
					// The app is added before the prop checks, so a missing AppGuid or AppVersion
					// is only logged and never drops the app. Because of the else-if, a missing
					// AppVersion is reported only when AppGuid exists. Each kept app costs two
					// data access reads.
					coreObjectList.Add(mobileApp);

					var mobileAppGuidProp = _mobileAppPropProvider.FromAppNonCache(dataSourceName, mobileApp.ID, MobileAppProperty.AppGuid);
					var mobileAppVersionProp = _mobileAppPropProvider.FromAppNonCache(dataSourceName, mobileApp.ID, MobileAppProperty.AppVersion);
					if (mobileAppGuidProp == null)
					{
						ErrorViewerWriter.WriteMessage($"There is no MobileAppProperty AppGuid for MobileApp {mobileApp.ID}");
					}
					else if (mobileAppVersionProp == null)
					{
						ErrorViewerWriter.WriteMessage($"There is no MobileAppProperty AppVersion for MobileApp {mobileApp.ID}");
					}
				}
			}

			return coreObjectList;
		}
		
		public ICoreObjectList<IMobileApp> GetMobileAppsNonCache(string dataSourceName)
		{
			return _mobileAppDataAccess.GetAllMobileApps(dataSourceName);
		}
	}
}
