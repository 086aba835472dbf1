using Meldanix.ReportingDashboards.Core.ServiceErrors;
using Meldanix.ReportingDashboards.Data;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards.Providers;
using Meldanix.ReportingDashboards.Services;
using Meldanix.ReportingDashboards.Shared.Interfaces;
using FenteLor;
using Meldanix.Types;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Meldanix.Common.Core.ReportServices.XmlLayout;
using Meldanix.Common.Core.ReportServices.XmlLayout.Dashboard;
using Microsoft.Extensions.Logging;
using System.Xml;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix;
using Meldanix.Public;
using Meldanix.Common;
using Meldanix.ReportingDashboards.Shared.CoreAbstractions;
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core;
using Meldanix.Common.Core;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.ReportingDashboards.Core.Services
{
    public class ItemService : IItemService
    {
        private readonly IItemDataAccess _itemDataAccess;
        private readonly IConfigDataAccess _configDataAccess;
        private readonly ICoreAbsStrings _coreAbsStrings;
        private readonly ICoreAbsBlobAccess _coreAbsBlobAccess;
        private readonly IDataProviderProvider _dataProviderProvider;
        private readonly IDataProviderDataAccess _dataProviderDataAccess;
        private readonly IProductAccessService _productAccessService;
        private readonly ITraceService _traceService;

        public ItemService(
            IItemDataAccess itemDataAccess,
            IConfigDataAccess configDataAccess,
            ICoreAbsStrings strings,
            ICoreAbsBlobAccess coreAbsBlobAccess,
            IDataProviderProvider dataProviderProvider,
            IDataProviderDataAccess dataProviderDataAccess,
            IProductAccessService productAccessService,
            ITraceService traceService)
        {
            Guard.VerifyArgumentNotNull(itemDataAccess, "itemDataAccess");
            Guard.VerifyArgumentNotNull(configDataAccess, "configDataAccess");
            Guard.VerifyArgumentNotNull(strings, "strings");
            Guard.VerifyArgumentNotNull(coreAbsBlobAccess, "coreAbsBlobAccess");
            Guard.VerifyArgumentNotNull(dataProviderProvider, "dataProviderProvider");
            Guard.VerifyArgumentNotNull(dataProviderDataAccess, "dataProviderDataAccess");
            Guard.VerifyArgumentNotNull(productAccessService, "productAccessService");
            Guard.VerifyArgumentNotNull(traceService, "traceService");
            _itemDataAccess = itemDataAccess;
            _configDataAccess = configDataAccess;
            _coreAbsStrings = strings;
            _coreAbsBlobAccess = coreAbsBlobAccess;
            _dataProviderProvider = dataProviderProvider;
            _dataProviderDataAccess = dataProviderDataAccess;
            _productAccessService = productAccessService;
            _traceService = traceService;
        }

        /// <summary>
        /// Builds an Element that contains a serialized Dashboard and its children db objects
        /// </summary>
        /// <param name="session">The Session</param>
        /// <param name="dashboardID">The ID of the Dashboard</param>
        /// <param name="dbTables">The database tables to include.  Send none to serialize everything.
        /// <returns>Meldanix.Public.IElement representation of the Dashboard and children db tables</returns>
        public IElement SerializeDashboard(ISession session, long dashboardID, params string[] dbTables)
        {
            return SerializeItem(session, dashboardID, ConfigLockType.Dashboard, dbTables);
        }

        /// <summary>
        /// Builds an Element that contains a serialized Report and its children objects
        /// </summary>
        /// <param name="session">The Session</param>
        /// <param name="reportID">The ID of the Report</param>
        /// <param name="dbTables">The database tables to include.  Send none to serialize everything.
        /// <returns>Meldanix.Public.IElement representation of the Report and children db tables</returns>
        public IElement SerializeReport(ISession session, long reportID, params string[] dbTables)
        {
            return SerializeItem(session, reportID, ConfigLockType.Report, dbTables);
        }

        /// <summary>
        /// Builds an Element that contains a serialized item (report or dashboard) and its children db objects
        /// </summary>
        /// <param name="session">The Session</param>
        /// <param name="itemID">The ID of the Dashboard or Report</param>
        /// <param name="itemType">The Type of the (Dashboard or Report) item</param>
        /// <param name="dbTables">The database tables to include.  Send none to serialize everything.
        /// <returns>Meldanix.Public.IElement representation of the item (Report/Dashboard) and children db tables</returns>
        public IElement SerializeItem(
            ISession session,
            long itemID,
            ConfigLockType itemType,
            params string[] dbTables)
        {
            Guard.VerifyArgumentNotNull(session, "Session");
            var element = new Element(itemType.ToString());

            using (var transaction = _configDataAccess.BeginTransaction(session.DataSourceName))
            using (_traceService.BeginTraceContext("Serialize configuration", LogLevel.Debug))
            {
                var userAccess = GuardVerifyUserCanAccess(session, itemID, itemType);

                // optional
                if (dbTables.Length == 0 || dbTables.Contains("dashboardinfo"))
                {
                    _traceService.Write(LogLevel.Debug, new LazyTraceMsg("loading dranerel.dashboardinfo"));
                    var where = Where
                        .Column(dashboardinfo.Columns.DASHBOARDNUM).Equals.ConstantValue(itemID)
                        .End;
                    var obj = _configDataAccess.Get<dashboardinfo>(session.DataSourceName, EnumerableUtils.AsEnumerable(where));

                    if (obj != null)
                    {
                        element["dashboardinfo"] = obj.ToElement();
                        if (userAccess != null)
                        {
                            element["_useraccess"] = userAccess.ToElement();
                        }
                    }
                }

                if (dbTables.Length == 0 || dbTables.Contains("dashboardxuser"))
                {
                    _traceService.Write(LogLevel.Debug, new LazyTraceMsg("loading dranerel.dashboardxuser"));
                    var xuserElementList = new ElementList("dashboardxuser");
                    var where = Where
                        .Column(dashboardxuser.Columns.DASHBOARDNUM).Equals.ConstantValue(itemID)
                        .End;
                    foreach (var obj in _configDataAccess.GetAll<dashboardxuser>(session.DataSourceName, EnumerableUtils.AsEnumerable(where)))
                    {
                        xuserElementList.AddFast(obj.ToElement());
                    }
                    element["dashboardxuser"] = xuserElementList;
                }

                if (dbTables.Length == 0 || dbTables.Contains("dashboardxcategory"))
                {
                    _traceService.Write(LogLevel.Debug, new LazyTraceMsg("loading dranerel.dashboardxcategory"));
                    var xcategoryElementList = new ElementList("dashboardxcategory");
                    var where = Where
                        .Column(dashboardxcategory.Columns.DASHBOARDNUM).Equals.ConstantValue(itemID)
                        .End;
                    foreach (var obj in _configDataAccess.GetAll<dashboardxcategory>(session.DataSourceName, EnumerableUtils.AsEnumerable(where)))
                    {
                        xcategoryElementList.AddFast(obj.ToElement());
                    }
                    element["dashboardxcategory"] = xcategoryElementList;
                }

                if (dbTables.Length == 0 || dbTables.Contains("rptdashboardxprovider"))
                {
                    _traceService.Write(LogLevel.Debug, new LazyTraceMsg("loading dranerel.rptdashboardxprovider"));
                    var xproviderElementList = new ElementList("rptdashboardxprovider");
                    var where = Where
                        .Column(rptdashboardxprovider.Columns.DASHBOARDNUM).Equals.ConstantValue(itemID)
                        .End;
                    foreach (var obj in _configDataAccess.GetAll<rptdashboardxprovider>(session.DataSourceName, EnumerableUtils.AsEnumerable(where)))
                    {
                        xproviderElementList.AddFast(obj.ToElement());
                    }
                    element["rptdashboardxprovider"] = xproviderElementList;
                }

                if (dbTables.Length == 0 ||
                    dbTables.Contains("dashboardaction") || dbTables.Contains("dashboardactiondatamap"))
                {
                    _traceService.Write(LogLevel.Debug, new LazyTraceMsg("loading dranerel.dashboardaction & dranerel.dashboardactiondatamap"));

                    var datamapIDs = new List<long>();

                    var actionElementList = new ElementList("dashboardaction");
                    var where = Where
                        .Column(dashboardaction.Columns.DASHBOARDNUM).Equals.ConstantValue(itemID)
                        .End;
                    foreach (var obj in _configDataAccess.GetAll<dashboardaction>(session.DataSourceName, EnumerableUtils.AsEnumerable(where)))
                    {
                        actionElementList.AddFast(obj.ToElement());
                        datamapIDs.Add(obj.dashboardactnum);
                    }
                    element["dashboardaction"] = actionElementList;

                    actionElementList = new ElementList("dashboardactiondatamap");
                    foreach (var obj in _configDataAccess.GetAll_dashboardactiondatamap(datamapIDs, session.DataSourceName))
                    {
                        actionElementList.AddFast(obj.ToElement());
                    }
                    element["dashboardactiondatamap"] = actionElementList;
                }
            }
            return element;
        }

        /// <summary>
        /// Returns the DashboardXUser object for the given dashboard and the user specified by the userId.  If no DashboardXUser object is found, null is returned.
        /// If the dashboard is not an Admin Dashboard and no DashboardXUser object is found for the given user, the userId parameter is ignored and an object for the general "Everyone" user is returned.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="itemId">The ID of the Dashboard or Report to check.</param>
        /// <param name="userId">The ID of the user to get user access for.</param>
        /// <param name="itemType">The type of the item (dashboard or report).</param>
        /// <returns></returns>
        public dashboardxuser GetUserAccessForItem(ISession session, long itemId, long userId, ConfigLockType itemType)
        {
            dashboardxuser userAccess = null;

            foreach (var obj in _itemDataAccess.GetDashboardXUserForUser(session.DataSourceName, userId, itemId))
            {
                // An "Everyone" row ends the search at once and takes the place of any role found
                // before it. Rows read after it are never merged in.
                if (obj.usertype == (long)DashboardXUserType.Everyone)
                {
                    // do not overwrite explicitly set admin permissions
                    userAccess = obj;
                    break;
                }

                // Among the remaining rows, the highest roletype wins. Rows with the same roletype
                // have their flags ORed together, so a user in several groups at one level gets
                // the union of their flags.
                if (userAccess == null || // first found or
                    obj.roletype > userAccess.roletype) // a new higher access level
                {
                    userAccess = obj;
                }
                else if (userAccess != null && obj.roletype == userAccess.roletype)
                {
                    // combine all 2-bit wide sequences from all
                    // dashboardxuser objects for this user
                    userAccess.flags |= obj.flags;
                }
            }

            // if we did not find an entry and the dashboard mode is public, then let user in with admin rights
            if (userAccess == null)
            {
                var itemInfo = _itemDataAccess.GetItemByID(session.DataSourceName, itemId, itemType);

                if (itemInfo != null && itemInfo.dashboardmode == (long)DashboardMode.Public)
                {
                    // Only the session's own user gets the product level access to public
                    // dashboards. Asking on behalf of another user yields an Everyone entry with
                    // roletype None, which is still non-null.
                    ItemAccessLevel roleType = session.User.ID == userId ? _productAccessService.GetAccessLevelToPublicDashboards(session) : ItemAccessLevel.None;
                    userAccess = new dashboardxuser()
                    {
                        dashboardnum = itemId,
                        usernum = userId,
                        usertype = (long)DashboardXUserType.Everyone,
                        roletype = (long)roleType,
                    };
                }
            }

            return userAccess;
        }

        /// <summary>
        /// Gets the item's access level for a user.  If no privileges are set, throw exception.
        /// </summary>
        /// <param name="session">the session to check user privileges</param>
        /// <param name="itemID">the report or dashboard id to check</param>
        /// <param name="itemType">The ConfigLockType of the object</param>
        /// <returns>a valid DasboardUserAccess</returns>
        /// <exception cref="ItemNotFoundError">If the given item couldn't be found.</exception>
        /// <exception cref="InsufficientPrivilegeError">If the user doesn't have sufficient privileges to complete the request.</exception>
        public dashboardxuser GuardVerifyUserCanAccess(ISession session, long itemID, ConfigLockType itemType)
        {
            // 0 means dashboard and 1 means report. Any ConfigLockType other than Dashboard is
            // treated as a report.
            long isReport = itemType == ConfigLockType.Dashboard ? 0 : 1;

            using (var transaction = _configDataAccess.BeginTransaction(session.DataSourceName))
            {
                // When an access row or a public-mode fallback exists, it is returned without
                // checking that the item exists or matches its type.
                var userAccess = GetUserAccessForItem(session, itemID, session.User.ID, itemType);
                if (userAccess != null)
                {
                    return userAccess;
                }

                var where = new List<Tuple<Where, Connector>>
                {
                    new Tuple<Where, Connector>(
                        Where
                            .Column(dashboardinfo.Columns.DASHBOARDNUM).Equals.ConstantValue(itemID)
                            .End,
                        Connector.AND)
                };

                // For dashboards, OBJECTTYPE may be 0 or null, so the two conditions are grouped
                // in one scope joined by OR. Reports must have OBJECTTYPE exactly 1.
                if (isReport == 0)
                {
                    where.Add(new Tuple<Where, Connector>(
                        Where.BeginScope
                            .Column(dashboardinfo.Columns.OBJECTTYPE).Equals.ConstantValue(0L)
                            .End,
                        Connector.AND));
                    where.Add(new Tuple<Where, Connector>(
                        Where
                            .Column(dashboardinfo.Columns.OBJECTTYPE).Is.Null
                            .EndScope
                            .End,
                        Connector.OR));
                }
                else
                {
                    where.Add(new Tuple<Where, Connector>(
                        Where
                            .Column(dashboardinfo.Columns.OBJECTTYPE).Equals.ConstantValue(1L)
                            .End,
                        Connector.AND));
                }

                // The existence check comes before the privilege check, so a missing item raises
                // ItemNotFoundError even for a user without admin rights.
                if (_configDataAccess.GetCount<dashboardinfo>(session.DataSourceName, where) < 1)
                {
                    throw new ItemNotFoundError(_coreAbsStrings, itemType, itemID);
                }

                if (!_productAccessService.GetProductPrivilege(session).IsFlagSet(ProductPrivilegeFlags.Administer))
                {
                    throw new InsufficientPrivilegeError(_coreAbsStrings, itemType, itemID);
                }

                // Reaching this line means the item exists and the user holds the product
                // Administer privilege, yet userAccess is still null here, so callers can receive
                // null without an exception.
                return userAccess;
            }
        }

        /// <summary>
        /// Gets the item's access level for a user.  If no privileges are set, return false.
        /// </summary>
        /// <param name="session">the session to check user privileges</param>
        /// <param name="itemID">the report or dashboard id to check</param>
        /// <param name="access">The ItemAccessLevel to compare against</param>
        /// <param name="lockType">The ConfigLockType of the object</param>
        /// <returns>Whether the user is allowed to edit this item</returns> 
        public bool CheckUserAccessLevel(ISession session, long itemID, ItemAccessLevel access, ConfigLockType lockType)
        {
            var userPrivileges = _productAccessService.GetProductPrivilege(session);
            // The product Administer privilege overrides every per-item row. A user with no
            // product privileges at all is refused before any lookup.
            if (userPrivileges.IsFlagSet(ProductPrivilegeFlags.Administer))
            {
                return true;
            }

            if (userPrivileges == ProductPrivilegeFlags.None)
            {
                return false;
            }

            var userAccess = GetUserAccessForItem(session, itemID, session.User.ID, lockType);
            if (userAccess == null)
            {
                return false;
            }

            // the ItemAccessLevel is stored as an integer on the data object
            var roleType = (ItemAccessLevel)userAccess.roletype;

            // we can edit something if we are an admin...
            if (roleType == ItemAccessLevel.Administer)
            {
                return true;
            }

            // and the access we check against is none, and the user is at least read
            if (roleType == ItemAccessLevel.Read && access == ItemAccessLevel.None)
            {
                return true;
            }

            // or the access is what the user has
            if (roleType == access)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gets a Dashboard's xml, creating default xml if none exists.
        /// </summary>
        /// <param name="dataSourceName">The Data Source name.</param>
        /// <param name="dashboard">The dashboard.</param>
        /// <param name="devExpressVersion">DevExpress version</param>
        /// <param name="userID">The user ID.</param>
        /// <param name="fullScreen">if set to <c>true</c> [full screen].</param>
        /// <param name="refreshLayout">if set to <c>true</c> [refresh layout].</param>
        /// <returns>A DashboardXml object</returns>
        public DashboardXml GetOrGenerateXml(string dataSourceName, IItem dashboard, DevExpressVersion devExpressVersion, long? userID = null, bool fullScreen = false, bool refreshLayout = true)
        {
            return GetXml(dataSourceName, dashboard, userID, fullScreen, refreshLayout) ?? GenerateNewXMLLayout(dataSourceName, dashboard.ID, dashboard.Name, devExpressVersion, dashboard.IsAdmin);
        }

        /// <summary>
        /// Gets a Dashboard's xml, creating default xml if none exists.
        /// </summary>
        /// <param name="dataSourceName">The Data Source name.</param>
        /// <param name="dashboard">The dashboard.</param>
        /// <param name="userID">The user ID.</param>
        /// <param name="fullScreen">if set to <c>true</c> [full screen].</param>
        /// <param name="refreshLayout">if set to <c>true</c> [refresh layout].</param>
        /// <returns>A DashboardXml object</returns>
        public DashboardXml GetXml(string dataSourceName, IItem dashboard, long? userID = null, bool fullScreen = false, bool refreshLayout = true)
        {
            // A missing or empty global layout returns null, and GetOrGenerateXml then builds a
            // fresh layout instead.
            var globalXml = ReadXmlFromDatabaseBlob<dashboardxmlblob>(dataSourceName, dashboard.LayoutXmlBlobID);
            if(globalXml.IsNullOrEmpty())
            {
                return null;
            }
            var dashboardXml = new DashboardXml(dashboard.ID, globalXml);

            if (userID != null)
            {
                var userLayout = _itemDataAccess.GetUserDashboardLayout(dataSourceName, dashboard.ID, (long)userID);
                if(userLayout != null)
                {
                    // Full-screen and normal views keep separate customization blobs, and only the
                    // one matching fullScreen is read.
                    var blobNum = fullScreen ? userLayout.fullscreenblobnum : userLayout.obblobnum;
                    var customLayout = ReadXmlFromDatabaseBlob<userdashboardlayoutblob>(dataSourceName, blobNum);
                    if (!string.IsNullOrEmpty(customLayout))
                    {                       
                        // If the custom layout's item names no longer match the global layout, all
                        // users' customizations for this dashboard are deleted and nothing is
                        // applied.
                        if (CheckAndClearCustomizations(dataSourceName, dashboardXml, customLayout))
                        {
                            if (!TryToApplyCustomLayout(dashboardXml, customLayout))
                            {
                                // Error occured while loading and parsing another user's customizations and applying to this dashboard.  Clear out bad customizations
                                _traceService.Write(LogLevel.Trace, new LazyTraceMsg("Custom Layout could not be loaded and is being deleted (Dashboard: {0}, User: {1}).", dashboard.ID, userID));
                                // Only the blob for the failed view is removed. The layout row
                                // survives if the other view still has a blob.
                                DeleteUserCustomizations(dataSourceName, userLayout, fullScreen);
                            }
                         }
                    }
                }
            }

            if (refreshLayout)
            {
                RefreshXmlLayout(dataSourceName, dashboardXml);
            }

            // Resource keys beginning with "STR_" are translated only for admin dashboards.
            if (dashboard.IsAdmin)
            {
                ReplaceStringConstants(dashboardXml);
            }

            return dashboardXml;

        }

        /// <summary>
        /// Saves a XML layout and updates the blob reference if neccesary
        /// </summary>
        /// <param name="session">The meldanix session for database access</param>
        /// <param name="dashboard">The dashboard or report that owns the layout.</param>
        /// <param name="xmlLayout">The new XML layout.</param>
        public void SaveXmlLayout(ISession session, IItem dashboard, String xmlLayout)
        {
            var dataSource = session.DataSourceName;
            // create stream
            using (var stream = new MemoryStream())
            {
                var streamWriter = new StreamWriter(stream);
                streamWriter.Write(xmlLayout);
                streamWriter.Flush();
                // The stream is rewound after the write, so the blob API reads the layout from its
                // start instead of from the end of the written data.
                stream.Position = 0;

                if (dashboard.LayoutXmlBlobID > 0)
                {
                    // The old layout is read before the blob is overwritten, because it is needed
                    // to compare item names afterwards.
                    var oldLayout = ReadXmlFromDatabaseBlob<dashboardxmlblob>(dataSource, dashboard.LayoutXmlBlobID);

                    // update existing record
                    _coreAbsBlobAccess.UpdateBlob<dashboardxmlblob>(dataSource, stream, dashboard.LayoutXmlBlobID);

                    // If the set or order of layout item names changes, every user's
                    // customizations for this dashboard are dropped.
                    CheckAndClearCustomizations(dataSource, dashboard.ID, oldLayout, xmlLayout);
                }
                else
                {
                    //insert blob
                    dashboard.LayoutXmlBlobID = _coreAbsBlobAccess.InsertBlob<dashboardxmlblob>(dataSource, stream);
                    _itemDataAccess.UpdateLayoutXmlBlobID(dataSource, dashboard.ID, dashboard.LayoutXmlBlobID);
                }
            }
        }

        /// <summary>
        /// Gets the dashboard locks for the dashboards the current user can read
        /// </summary>
        /// <param name="session">The current session</param>
        /// <returns></returns>
        public IEnumerable<lockkeys> GetDashboardLocks(ISession session)
        {
            // The access check runs once per lock while the sequence is enumerated, and it runs
            // again on every enumeration of the result.
            return _itemDataAccess.GetAllDashboardLocks(session.DataSourceName)
                .Where(l => CheckUserAccessLevel(session, l.keynum, ItemAccessLevel.Read, ConfigLockType.Dashboard));
        }

        /// <summary>
        /// Only the first LayoutGroup of the custom layout is grafted onto a copy of the global
        /// XML, so the comparison below looks at item names alone. It returns false when no
        /// LayoutGroup is present.
        /// </summary>
        private bool CheckAndClearCustomizations(string dataSourceName, DashboardXml xml, string customLayout)
        {
            string customXml = string.Empty;
            using (var reader = new StringReader(customLayout))
            using (var xmlReader = XmlReader.Create(reader, new XmlReaderSettings()
            {
                DtdProcessing = DtdProcessing.Ignore,
                XmlResolver = null
            }))
            {
                if (xmlReader.ReadToFollowing("LayoutGroup"))
                {
                    customXml = xmlReader.ReadOuterXml();
                }
            }

            if (string.IsNullOrEmpty(customXml))
            {
                return false;
            }

            var customDashboardXml = new DashboardXml(xml.DashboardID, xml.FullXml)
            {
                Layout =
                {
                    LayoutGroup =
                    {
                        Xml = customXml
                    }
                }
            };

            return CheckAndClearCustomizations(dataSourceName, xml.DashboardID, xml.FullXml, customDashboardXml.FullXml);
        }

        private bool CheckAndClearCustomizations(string dataSourceName, long dashboardID, string oldLayout, string newLayout)
        {
            bool clearCustom = false;

            var oldXml = new DashboardXml(dashboardID, oldLayout);
            var newXml = new DashboardXml(dashboardID, newLayout);

            // The names come from a depth-first walk, so order matters. For example, [A,B] against
            // [B,A] counts as a change.
            var oldItemNames = oldXml.Layout.LayoutGroup.GetItemNamesRecursivelyDFS().ToArray();
            var newItemNames = newXml.Layout.LayoutGroup.GetItemNamesRecursivelyDFS().ToArray();

            // If the item names are different, then clear the user's customizations

            if (oldItemNames.Length != newItemNames.Length)
            {
                clearCustom = true;
            }
            else
            {
                for (int i = 0; i < oldItemNames.Length; ++i)
                {
                    if (oldItemNames[i] != newItemNames[i])
                    {
                        clearCustom = true;
                        break;
                    }
                }
            }

            if (clearCustom)
            {
                // Blobs are deleted before the layout rows that reference them, and this covers
                // every user of the dashboard.
                _itemDataAccess.DeleteUserDashboardLayoutBlobs(dataSourceName, dashboardID);
                _itemDataAccess.DeleteUserDashboardLayouts(dataSourceName, dashboardID);
            }

            return !clearCustom;

        }

        private void RefreshXmlLayout(string dataSourceName, DashboardXml dashboardXml)
        {
            var refreshTasks = new List<Action>();

            // refresh data providers
            var dataproviders = new List<IDataProvider>(_dataProviderDataAccess.GetAllDataProvidersForItem(dataSourceName, dashboardXml.DashboardID). 
                Select(tup => _dataProviderProvider.CreateDataProvider(dataSourceName, tup.Item1)));

            foreach (var dataProvider in dataproviders)
            {
                // check data provider name and display columns names
                if (dashboardXml.MeldanixData.Providers.TryGetDataProviderItem(dataProvider.ID.ToString(), out var dpXml))
                {
                    if (dataProvider.Name != dpXml.DisplayName)
                    {
                        if (dashboardXml.Layout.TryGetDataProviderItemByName(dpXml.DisplayName, out var ldpXml))
                        {
                            refreshTasks.Add(() =>
                            {
                                dpXml.DisplayName = dataProvider.Name;
                                ldpXml.Name = dataProvider.Name;
                            });
                        }
                        else
                        {
                            refreshTasks.Add(() => dpXml.DisplayName = dataProvider.Name);
                        }
                    }
                    foreach (var column in dataProvider.GetDisplayColumns(_dataProviderDataAccess))
                    {
                        var columnXml = dpXml.FirstOrDefault(c => c.UniqueID == column.ColumnID);
                        if (columnXml != null)
                        {
                            if (columnXml.DisplayName != column.DisplayName)
                            {
                                refreshTasks.Add(() => columnXml.DisplayName = column.DisplayName);
                                // The layout item and data item matches run now, against the old
                                // provider and column names, because the renames queued above have
                                // not been applied yet.
                                foreach (var layoutItem in dashboardXml.Layout.Where(i => i.DataProvider != null && i.DataProvider.Name == dpXml.DisplayName))
                                {
                                    // Only data items bound by the old column display name are
                                    // queued for renaming, so a data item already on the new name
                                    // is left alone.
                                    var dataItems = layoutItem.DataItems.Where(c => c.DataMember == columnXml.DisplayName);
                                    foreach (var dataItem in dataItems)
                                    {
                                        refreshTasks.Add(() => dataItem.DataMember = column.DisplayName);
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // A provider linked to the item but absent from the XML is added with its
                    // localized name and every display column. If TryAdd refuses it, no columns
                    // are added.
                    refreshTasks.Add(() =>
                    {
                        dpXml = new DataProviderXmlElement(dataProvider.ID.ToString(), dataProvider.NameLocalized);
                        if (dashboardXml.MeldanixData.Providers.TryAdd(dpXml))
                        {
                            foreach (var column in dataProvider.GetDisplayColumns(_dataProviderDataAccess))
                            {
                                dpXml.TryAddColumn(column.ColumnID, column.DisplayName);
                            }
                        }
                    });
                }
            }

            // remove nonexistent data providers
            foreach (var dataProviderElem in dashboardXml.MeldanixData.Providers)
            {
                if (!dataproviders.Any(dp => dp.ID.ToString() == dataProviderElem.ID))
                {
                    refreshTasks.Add(() =>
                    {
                        dashboardXml.MeldanixData.Providers.TryRemoveDataProvider(dataProviderElem.ID);
                        dashboardXml.Layout.TryRemoveDataProvider(dataProviderElem.ID);
                    });
                }
            }

            // execute deferred actions
            foreach (var task in refreshTasks)
            {
                task();
            }
        }

        private void ReplaceStringConstants(DashboardXml xml)
        {
            foreach (var dp in xml.MeldanixData.Providers)
            {
                // Only values that start with "STR_" are treated as resource keys. Any other value
                // is kept exactly as stored.
                if (dp.DisplayName.StartsWith("STR_"))
                {
                    dp.DisplayName = _coreAbsStrings.GetString(dp.DisplayName);
                }
                foreach (var col in dp)
                {
                    if (col.DisplayName.StartsWith("STR_"))
                    {
                        col.DisplayName = _coreAbsStrings.GetString(col.DisplayName);
                    }
                }
            }

            if (xml.Layout.Title.Text.StartsWith("STR_"))
            {
                xml.Layout.Title.Text = _coreAbsStrings.GetString(xml.Layout.Title.Text);
            }

            foreach (var dataProvider in xml.Layout.DataProviders)
            {
                dataProvider.TranslateStrings(_coreAbsStrings);
            }

            foreach (var layoutItem in xml.Layout)
            {
                layoutItem.TranslateStrings(_coreAbsStrings);
            }
        }

        //Return true if successfully loaded, false if failed and should delete user's customizations for this dashboard
        private bool TryToApplyCustomLayout(DashboardXml dashboardXml, string customLayout)
        {
            try
            {
                string layoutGroupXml = string.Empty;
                string theme = string.Empty;

                using (var reader = new StringReader(customLayout))
                using (var xmlReader = XmlReader.Create(reader, new XmlReaderSettings()
                {
                    DtdProcessing = DtdProcessing.Ignore,
                    XmlResolver = null
                }))
                {
                    // Leading declaration and initial nodes are skipped so the loop below starts
                    // on the root element.
                    while (xmlReader.NodeType == XmlNodeType.None || xmlReader.NodeType == XmlNodeType.XmlDeclaration)
                    {
                        xmlReader.Read();
                    }

                    // The loop stops at the first end element or at the end of input. Elements
                    // other than theme and LayoutGroup are passed over.
                    while (xmlReader.NodeType != XmlNodeType.None && xmlReader.NodeType != XmlNodeType.EndElement)
                    {
                        switch (xmlReader.Name)
                        {
                            case "theme":
                                theme = xmlReader.GetAttribute("value");
                                xmlReader.Read();
                                break;
                            case "LayoutGroup":
                                layoutGroupXml = xmlReader.ReadOuterXml();
                                // ReadOuterXml already moves past the element, and the extra Read
                                // then skips one more node.
                                xmlReader.Read();
                                break;
                            default:
                                xmlReader.Read();
                                break;
                        }
                    }
                }

                if (string.IsNullOrEmpty(layoutGroupXml))
                {
                    return false;
                }

                dashboardXml.Layout.LayoutGroup.Xml = layoutGroupXml;

                // The previous theme is saved in OriginalFullScreenTheme before the user's theme
                // replaces it, but only when the user's theme is present and different.
                if (!theme.IsNullOrEmpty() && theme != dashboardXml.MeldanixData.FullScreenTheme)
                {
                    dashboardXml.MeldanixData.OriginalFullScreenTheme =
                        dashboardXml.MeldanixData.FullScreenTheme;
                    dashboardXml.MeldanixData.FullScreenTheme = theme;
                }
            }
            catch (Exception e)
            {
                _traceService.Write(LogLevel.Information, new LazyTraceMsg("Error loading custom layout (Dashboard: {0}): {1}", dashboardXml.DashboardID, e.Message));
                return false;
            }

            return true;
        }

        private DashboardXml GenerateNewXMLLayout(string dataSourceName, long dashboardID, string title, DevExpressVersion devExpressVersion, bool isAdmin)
        {
            // Starts from an empty layout and adds each linked provider with its columns and the
            // item title.
            var dashboardXml = new DashboardXml(dashboardID, (string) null) { DevExpressVersion = devExpressVersion };
            var dataproviders = _dataProviderDataAccess.GetAllDataProvidersForItem(dataSourceName, dashboardID);
            foreach (var obj in dataproviders)
            {
                var dataProvider = _dataProviderProvider.CreateDataProvider(dataSourceName, obj.Item1);

                var dataProviderXml = new DataProviderXmlElement(dataProvider.ID.ToString(), dataProvider.NameLocalized);
                if (dashboardXml.MeldanixData.Providers.TryAdd(dataProviderXml))
                {
                    foreach (var column in dataProvider.GetDisplayColumns(_dataProviderDataAccess))
                    {
                        dataProviderXml.TryAddColumn(column.ColumnID, column.DisplayName);
                    }
                }
            }

            dashboardXml.Layout.Title.Text = title;

            if (isAdmin)
            {
                ReplaceStringConstants(dashboardXml);
            }

            return dashboardXml;
        }

        private void DeleteUserCustomizations(string dataSourceName, userdashboardlayout userlayout, bool fullScreen = false)
        {
            if (fullScreen)
            {
                _coreAbsBlobAccess.DeleteBlob<userdashboardlayoutblob>(dataSourceName, userlayout.fullscreenblobnum);
                // A blob number of 0 means there is no blob for that view. ReadXmlFromDatabaseBlob
                // returns null for 0.
                userlayout.fullscreenblobnum = 0;
            }
            else
            {
                _coreAbsBlobAccess.DeleteBlob<userdashboardlayoutblob>(dataSourceName, userlayout.obblobnum);
                userlayout.obblobnum = 0;
            }

            // if both blobs are null, then delete the object
            if (userlayout.fullscreenblobnum == 0 && userlayout.obblobnum == 0)
            {
                _itemDataAccess.DeleteUserDashboardLayouts(dataSourceName, userlayout.dashboardnum, userlayout.usernum);
            }
            else
            {
                _itemDataAccess.UpdateUserDashboardLayout(dataSourceName, userlayout);
            }
        }

        private string ReadXmlFromDatabaseBlob<TDataType>(
            string dataSourceName,
            long xmlBlobId)
            where TDataType : DataObject, new()
        {
            string xmlString = null;
            // A blob ID of 0 yields null without touching storage.
            if (xmlBlobId != 0)
            {
                using (var textReader = new StreamReader(_coreAbsBlobAccess.ReadBlob<TDataType>(dataSourceName, xmlBlobId)))
                {
                    xmlString = textReader.ReadToEnd();
                }
            }
            return xmlString;
        }
    }
}
