/*
 * Provides mobile app properties, either one at a time from data access or as cached lists limited
 * to what a session's user may see. Every session-based method goes through the private
 * GetMobileAppProps(session). That method keeps only props whose MobileAppId passes the user group
 * security map for MobileApp. The public overloads then narrow the result by app, or by app and
 * property.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Data;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Fake;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Providers;

namespace Meldanix.WorkView.Core.Providers
{
	class MobileAppPropProvider : ProviderBase, IMobileAppPropProvider
	{
		readonly IMobileAppPropDataAccess _mobileAppPropDataAccess;
		readonly ILegacyWorkView _legacyWorkView;
		private readonly IProviderAccess _providerAccess;

		public MobileAppPropProvider(
			IProviderAccessPrivate providerAccess,
			IUserSecurityService userSecurityService,
			IMobileAppPropDataAccess mobileAppPropDataAccess,
			ILegacyWorkView legacyWorkView) : 
				base(providerAccess.DataSourceCacheProvider, userSecurityService)
		{
			this._mobileAppPropDataAccess = mobileAppPropDataAccess;
			this._legacyWorkView = legacyWorkView;
			_providerAccess = providerAccess;
		}

		protected override IEnumerable<string> CacheKeysToClear()
		{
			yield return DataSourceCollectionCacheKey<IMobileAppProp>();
		}

    	public IMobileAppProp FromAppNonCache(string dataSourceName, long mobileAppId, MobileAppProperty mobileAppProperty)
    	{
    		// Reads from data access on every call. MobileAppProvider calls this to check each
    		// kept app for AppGuid and AppVersion props.
    		return _mobileAppPropDataAccess.GetMobileAppPropByAppId(dataSourceName, mobileAppId, mobileAppProperty);
    	}

		public ICoreObjectList<IMobileAppProp> GetMobileAppProps(string dataSourceName)
		{
			return GetDataSourceCache(dataSourceName).GetMobileAppProps();
		}
		
		public ICoreObjectList<IMobileAppProp> GetMobileAppProps(ISession session, long mobileAppId)
		{
			return new CoreObjectList<IMobileAppProp>(GetMobileAppProps(session).Where(o => o.MobileAppId == mobileAppId));
		}

		public IMobileAppProp GetMobileAppProp(ISession session, long mobileAppId, MobileAppProperty mobileAppProperty)
		{
			System.Func<IMobileAppProp, bool> filter = prop => prop.MobileAppId == mobileAppId && prop.MobileAppProperty == mobileAppProperty;
			// Returns the first match in cache order after the security filter. A prop the user
			// can't reach, or no prop at all, yields null.
			return GetMobileAppProps(session).FirstOrDefault(filter);
		}

		ICoreObjectList<IMobileAppProp> GetMobileAppProps(ISession session)
		{
			var dataSourceName = session.DataSourceName;
			var user = session.User;
			var mobileAppProps = GetMobileAppProps(dataSourceName);
			// The MobileApp security map is fetched once per call and reused for every prop in the
			// loop, instead of asking the security service once per item.
			var userGroupSecurityMapForType = _providerAccess.UserSecurityRepositoryProvider.GetUserSecurityRepository(dataSourceName).GetUserGroupSecurityMapForType(ObjectType.MobileApp);
			var coreObjectList = new CoreObjectList<IMobileAppProp>();
			foreach (var mobileAppProp in mobileAppProps)
			{
				long mobileAppId = mobileAppProp.MobileAppId;
				if (userGroupSecurityMapForType.AccessAllowedForUserAndID(user, mobileAppId))
				{
					coreObjectList.Add(mobileAppProp);
				}
			}
			return coreObjectList;
		}
	}
}
