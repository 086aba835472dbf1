/*
 * Serves mobile components from the data-source cache: by ID, by app page, as a parent's subtree,
 * and filtered for a user or session. Components form a tree through ParentId. Each component
 * belongs to an app page, and that page's MobileAppId decides whether a user may see it, so the
 * rights checks here go through the MobileAppPageProvider. Finding a component's top-level
 * ancestor is left to data access rather than the cache.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Data;
using Meldanix.Logging;
using Meldanix.WorkView.Fake;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Providers;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core.Providers
{
	class MobileComponentProvider : ProviderBase, IMobileComponentProvider
	{
		readonly IMobileAppPageProvider _mobileAppPageProvider;
		readonly ILegacyWorkView _legacyWorkView;
		readonly IMobileAppProvider _mobileAppProvider;
		readonly IMobileComponentDataAccess _mobileComponentDataAccess;

		public MobileComponentProvider(
			IDataSourceCacheProvider dataSourceCacheProvider,
			IUserSecurityService userSecurityService,
			IMobileAppPageProvider mobileAppPageProvider,
			IMobileAppProvider mobileAppProvider,
			IMobileComponentDataAccess mobileComponentDataAccess,
			ILegacyWorkView legacyWorkView) :
				base(dataSourceCacheProvider, userSecurityService)
		{
			_mobileAppPageProvider = mobileAppPageProvider;
			_legacyWorkView = legacyWorkView;
			_mobileAppProvider = mobileAppProvider;
			_mobileComponentDataAccess = mobileComponentDataAccess;
		}

		protected override IEnumerable<string> CacheKeysToClear()
		{
			yield return DataSourceCollectionCacheKey<IMobileComponent>();
		}

		public IMobileComponent FromID(string dataSourceName, long mobileComponentID)
		{
			return GetMobileComponents(dataSourceName).Find(mobileComponentID);
		}

		public ICoreObjectList<IMobileComponent> FromMobileComponent(string dataSourceName, long parentID, bool includeSelf, bool firstLevelOnly = false)
		{
			// A parent ID of 0 or less returns an empty list before the name is checked, so a null
			// name doesn't throw in that case.
			if (parentID <= 0)
			{
				return new CoreObjectList<IMobileComponent>();
			}
			Guard.VerifyArgumentNotNull(dataSourceName, nameof(dataSourceName));

			var returnList = new CoreObjectList<IMobileComponent>();

			// With includeSelf, whatever FromID returns for the parent comes first, followed by
			// descendants in depth-first order. For example, parent 1 with cached children 2 and
			// 3, and 4 under 2, gives 1, 2, 4, 3. With firstLevelOnly the same tree gives 1, 2, 3.
			if (includeSelf)
			{
				returnList.Add(FromID(dataSourceName, parentID));
			}
			returnList.AddRange(getAllMobileComponentChildren(dataSourceName, parentID, firstLevelOnly));
			return returnList;
		}

		public ICoreObjectList<IMobileComponent> GetMobileComponents(string dataSourceName)
		{
			// FromID and the child scan both pass through this guard, so a blank name throws there
			// as well.
			Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

			return GetDataSourceCache(dataSourceName).GetMobileComponents();
		}

		public ICoreObjectList<IMobileComponent> GetMobileComponents(string dataSourceName, long mobileAppPageId)
		{
			return new CoreObjectList<IMobileComponent>(GetMobileComponents(dataSourceName).Where(o => o.MobileAppPageId == mobileAppPageId));
		}

		public ICoreObjectList<IMobileComponent> GetMobileComponents(string dataSourceName, IUser user, long mobileAppPageId)
		{
			ICoreObjectList<IMobileComponent> sourceList = GetMobileComponents(dataSourceName, mobileAppPageId);
			return GetMobileComponents(dataSourceName: dataSourceName, user: user, sourceList: sourceList);
		}

		public IMobileComponent FromID(ISession session, long mobileComponentId)
		{
			IMobileComponent comp = FromID(session.DataSourceName, mobileComponentId);

			// Only a found component is checked. If its page is missing, null is returned without
			// logging. A denied app, by contrast, logs an error to the session's metadata log.
			if (comp != null)
			{
				IMobileAppPage mobileAppPage = _mobileAppPageProvider.FromID(session.DataSourceName, comp.MobileAppPageId);
				if (mobileAppPage == null)
				{
					return null;
				}
				if (!UserSecurityService.AccessAllowedForUserAndTypeAndID(session, ObjectType.MobileApp, mobileAppPage.MobileAppId))
				{
					_legacyWorkView.GetSessionDiagnosticsHelper(session, SessionLoggingType.Metadata).WriteToLog(SessionLoggingLevel.ERROR,
						() => $"Access to MobileApp with ID {mobileAppPage.MobileAppId} was denied for Current User.");
					comp = null;
				}
			}

			return comp;
		}


		public ICoreObjectList<IMobileComponent> FromMobileAppPage(ISession session, long mobileAppPageId, bool includeSelf)
		{
			// The session overload also returns null for a page whose app is denied. That null
			// differs from the empty list a non-positive MobileComponentId gives. Because
			// firstLevelOnly is not passed, the subtree includes all levels.
			IMobileAppPage mobileAppPage = _mobileAppPageProvider.FromID(session, mobileAppPageId);
			if (mobileAppPage == null)
			{
				return null;
			}

			return FromMobileComponent(session.DataSourceName, mobileAppPage.MobileComponentId,
				includeSelf);
		}

		ICoreObjectList<IMobileComponent> GetMobileComponents(string dataSourceName, IUser user, IEnumerable<IMobileComponent> sourceList)
		{
			var coreObjectList = new CoreObjectList<IMobileComponent>();
			foreach (IMobileComponent mobileComponent in sourceList)
			{
				// Works like the MobileComponentPropProvider filter without the component step. A
				// missing page is logged and skipped, and a permitted app missing from the cache
				// is logged and its component left out.
				IMobileAppPage mobileAppPage = _mobileAppPageProvider.FromID(dataSourceName, mobileComponent.MobileAppPageId);
				if (mobileAppPage == null)
				{
					ErrorViewerWriter.WriteMessage($"There is no MobileAppPage {mobileComponent.MobileAppPageId} for MobileComponent {mobileComponent.ID}");
					continue;
				}

				long mobileAppID = mobileAppPage.MobileAppId;
				if (UserSecurityService.AccessAllowedForUserAndTypeAndID(dataSourceName, user, ObjectType.MobileApp, mobileAppID))
				{
					if (_mobileAppProvider.FromID(dataSourceName, mobileAppID) == null)
					{
						ErrorViewerWriter.WriteMessage($"There is no MobileApp {mobileAppID} for MobileAppPage {mobileAppPage.ID}");
					}
					else
					{
						coreObjectList.Add(mobileComponent);
					}
				}
			}

			return coreObjectList;
		}

		public IMobileComponent TopLevelMobileComponentFromChildMobileComponent(string dataSourceName, long mobileComponentId)
		{
			return _mobileComponentDataAccess.GetTopLevelMobileComponentFromChildMobileComponent(dataSourceName, mobileComponentId);
		}

		CoreObjectList<IMobileComponent> getAllMobileComponentChildren(string dataSourceName, long mobileComponentId, bool firstLevelOnly = false)
		{
			var returnList = new CoreObjectList<IMobileComponent>();
			// Each visited node rescans the whole cached component list for ParentId matches, so a
			// subtree costs one full scan per node.
			foreach (IMobileComponent mobileComponent in getMobileComponentChildrenForMobileComponentID(dataSourceName, mobileComponentId))
			{
				returnList.Add(mobileComponent);
				if (!firstLevelOnly)
				{
					// The recursive call relies on firstLevelOnly defaulting to false. This line
					// is reached only when it already is false, so deeper levels keep recursing.
					returnList.AddRange(getAllMobileComponentChildren(dataSourceName, mobileComponent.ID));
				}
			}

			return returnList;
		}

		CoreObjectList<IMobileComponent> getMobileComponentChildrenForMobileComponentID(string dataSourceName, long mobileComponentId)
		{
			IEnumerable<IMobileComponent> component = from components in GetMobileComponents(dataSourceName)
													  where components.ParentId == mobileComponentId
													  select components;
			return new CoreObjectList<IMobileComponent>(component);
		}
	}
}
