/*
 * Lists mobile component properties from the data-source cache, either all of them, by component,
 * or filtered for a user. A user may see a prop only through the chain prop, then component, then
 * app page, then mobile app. The private filter looks up each link through the component, page and
 * app providers. It skips and logs any prop whose component or page is missing, and checks rights
 * on the final MobileAppId.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Data;
using Meldanix.Logging;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Fake;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Providers;

namespace Meldanix.WorkView.Core.Providers
{
	class MobileComponentPropProvider : ProviderBase, IMobileComponentPropProvider
	{
		readonly IMobileComponentPropDataAccess _mobileComponentPropDataAccess;
		readonly IMobileAppPageProvider _mobileAppPageProvider;
		readonly IMobileComponentProvider _mobileComponentProvider;
		readonly IMobileAppProvider _mobileAppProvider;

		public MobileComponentPropProvider(
			IDataSourceCacheProvider dataSourceCacheProvider,
			IUserSecurityService userSecurityService,
			IMobileComponentPropDataAccess mobileComponentPropDataAccess,
			IMobileAppPageProvider mobileAppPageProvider,
			IMobileComponentProvider mobileComponentProvider,
			IMobileAppProvider mobileAppProvider) : 
				base(dataSourceCacheProvider, userSecurityService)
		{
			_mobileComponentPropDataAccess = mobileComponentPropDataAccess;
			_mobileAppPageProvider = mobileAppPageProvider;
			_mobileComponentProvider = mobileComponentProvider;
			_mobileAppProvider = mobileAppProvider;
		}

		public ICoreObjectList<IMobileComponentProp> GetMobileComponentProps(string dataSourceName)
		{
			return GetDataSourceCache(dataSourceName).GetMobileComponentProps();
		}

		public ICoreObjectList<IMobileComponentProp> GetMobileComponentPropsForComponent(string dataSourceName, long componentId)
		{
			// Builds a new list of props whose RmMobileComponentId matches. A component with no
			// props gives an empty list.
			return new CoreObjectList<IMobileComponentProp>(GetMobileComponentProps(dataSourceName).Where(o => o.RmMobileComponentId == componentId));
		}

		public ICoreObjectList<IMobileComponentProp> GetMobileComponentPropsForComponentNonCache(string dataSourceName, long componentId)
		{
			// Goes to data access on every call instead of using the cache.
			return _mobileComponentPropDataAccess.GetMobileComponentPropByComponentId(dataSourceName, componentId);
		}

		public ICoreObjectList<IMobileComponentProp> GetMobileComponentPropsForComponent(string dataSourceName, IUser user, long componentId)
		{
			ICoreObjectList<IMobileComponentProp> sourceList = GetMobileComponentPropsForComponent(dataSourceName, componentId);
			// Narrows to one component first, so the chain lookups run only for that component's
			// props.
			return GetMobileComponentProps(dataSourceName: dataSourceName, user: user, sourceList: sourceList);
		}

		ICoreObjectList<IMobileComponentProp> GetMobileComponentProps(string dataSourceName, IUser user, ICoreObjectList<IMobileComponentProp> sourceList)
		{
			var coreObjectList = new CoreObjectList<IMobileComponentProp>();
			foreach (IMobileComponentProp mobileComponentProp in sourceList)
			{
				// Look up the component on the prop to get it's MobileAppPageID
				IMobileComponent component = _mobileComponentProvider.FromID(dataSourceName, mobileComponentProp.RmMobileComponentId);
				// Without the component there is no page or app ID to check rights against. The
				// prop is therefore logged and skipped rather than returned unchecked.
				if (component == null)
				{
					ErrorViewerWriter.WriteMessage($"There is no MobileComponent {mobileComponentProp.RmMobileComponentId} for MobileComponentProp {mobileComponentProp.ID}");
					continue;
				}

				// Look up the AppPage on the MobileComponent to get it's MobileAppID to check permissions
				IMobileAppPage mobileAppPage = this._mobileAppPageProvider.FromID(dataSourceName, component.MobileAppPageId);
				if (mobileAppPage == null)
				{
					ErrorViewerWriter.WriteMessage($"There is no MobileAppPage {component.MobileAppPageId} for MobileComponent {component.ID}");
					continue;
				}

				long mobileAppID = mobileAppPage.MobileAppId;
				if (UserSecurityService.AccessAllowedForUserAndTypeAndID(dataSourceName, user, ObjectType.MobileApp, mobileAppID))
				{
					// An app that passes the rights check but is missing from the app cache is
					// logged, and its prop is left out.
					if (_mobileAppProvider.FromID(dataSourceName, mobileAppID) == null)
					{
						// Should never hit this
						ErrorViewerWriter.WriteMessage($"There is no MobileApp {mobileAppID} for MobileAppPage {mobileAppPage.ID}");
					}
					else
					{
						coreObjectList.Add(mobileComponentProp);
					}
				}
			}

			return coreObjectList;
		}
		
		protected override IEnumerable<string> CacheKeysToClear()
		{
			yield return DataSourceCollectionCacheKey<IMobileComponentProp>();
		}
	}
}
