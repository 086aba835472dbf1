using Meldanix;
using Meldanix.Common;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Enumerations;
using Meldanix.Common.Core.ReportServices.Flags;
using Meldanix.Common.Core.ReportServices.XmlLayout;
using Meldanix.Common.Core.ReportServices.XmlLayout.Dashboard;
using Meldanix.Core.ReportServices.Configuration;
using Meldanix.Core.ReportServices.Data;
using Meldanix.Data.Legacy;
using Meldanix.ReportingDashboards;
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core;
using Meldanix.ReportingDashboards.Data;
using Meldanix.ReportingDashboards.Services;
using Meldanix.ReportingDashboards.Shared;
using Meldanix.ReportingDashboards.Shared.CoreAbstractions;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards.Shared.Core.XmlLayout.Dashboard;
using FenteLor;
using Meldanix.Types;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.ReportServices
{
    /// <summary>
    /// Represents a dashboard item
    /// </summary>
    public class Dashboard : Item, IDashboard
    {
        #region Constructor

        /// <summary>
        /// Public constructor for Meldanix.Types
        /// </summary>
        [Obsolete("The parameterless constructor is to be used only by Meldanix.Data", true)]
        public Dashboard() : base() { }

        /// <summary>
        /// Creates a new item object from the specified dataSource and data record.
        /// </summary>
        /// <param name="dsn">The name of the data source.</param>
        /// <param name="data">The data (not null!).</param>
        internal Dashboard(string dsn, dashboardinfo data) : base(dsn, data)
        {
            Guard.VerifyArgumentNotNull(data, "data");
        }

        #endregion

        #region Static Methods - Retrieving Items

        /// <summary>
        /// Loads without any permission check, restricted only by the dashboard item type; callers
        /// must check access themselves.
        /// </summary>
        internal static Dashboard FromIDInsecure(string dataSourceName, long id)
        {
            var configDA = ReportingDashboardsProvider.GetRequiredService<IConfigDataAccessLegacyProvider>().GetConfigDataAccessLegacy(dataSourceName);
            var where = new List<Tuple<Meldanix.Data.DynamicQuery.Where, Meldanix.Data.Connector>>();
            where.Add(new Tuple<Meldanix.Data.DynamicQuery.Where, Meldanix.Data.Connector>(Meldanix.Data.DynamicQuery.Where.Column(dashboardinfo.Columns.DASHBOARDNUM).Equals.ConstantValue(id).End, Meldanix.Data.Connector.And));
            where.AddRange(configDA.GetWhereClauseForObjectType_New(ItemType.Dashboard));
            var data = configDA.Get_New<dashboardinfo>(where);
            if (data == null)
                return null;
            return new Dashboard(dataSourceName, data);
        }

        /// <summary>
        /// Retrieves a dashboard item from the database.
        /// </summary>
        /// <param name="session">An authenticated session.</param>
        /// <param name="id">The item ID.</param>
        /// <returns>The retrieved dashboard item.</returns>
        public static Dashboard FromID(ISession session, long id)
        {
            // Service accounts and holders of ManageAnyDashboard bypass per-user item access;
            // other users only get dashboards shared with them.
            if (session.User.IsServiceAccount || Module.GetProductPrivilege(session).IsFlagSet(ProductPrivilegeFlags.ManageAnyDashboard))
            {
                return FromIDInsecure(session.DataSourceName, id);
            }
            var data = ReportingDashboardsProvider.GetRequiredService<IConfigDataAccessLegacyProvider>().GetConfigDataAccessLegacy(session).GetItemForUser((long)ItemType.Dashboard, id, session.User.ID);
            if (data == null)
                return null;
            return new Dashboard(session.DataSourceName, data);
        }

        /// <summary>
        /// Returns a dashboard object representing one of the built-in administration dashboards for a
        /// specific version of OnBase.
        /// </summary>
        /// <remarks>
        /// To retrieve all built-in/global administration dashboards, regardless of version, use <see cref="ConfigListFactory"/>:
        /// <code>
        /// ConfigList list = ConfigListFactory.GetList(session, ItemType.Dashboard, new DashboardOptions { AdministrationDashboardsOnly = true });
        /// </code>
        /// </remarks>
        /// <param name="session">An authenticated session.</param>
        /// <param name="type">The dashboard type, as specified by <see cref="AdministrationDashboardType"/>.</param>
        /// <param name="version">The specific version of OnBase.</param>
        /// <returns>The built-in administration dashboard, or <b>null</b> if the dashboard is not found.</returns>
        /// <exception cref="ArgumentException">if <paramref name="type"/> is not a built in administration type.</exception>
        public static Dashboard FromID(ISession session, AdministrationDashboardType type, OnBaseVersion version)
        {
            // Undefined and Worklist have no built-in administration dashboard, so null is
            // returned rather than an exception being thrown.
            if (type == AdministrationDashboardType.Undefined || type == AdministrationDashboardType.Worklist)
            {
                return null;
            }

            var dataAccess = ReportingDashboardsProvider.GetRequiredService<IConfigDataAccessLegacyProvider>().GetConfigDataAccessLegacy(session);
            dashboardinfo data = dataAccess.GetAdministrationDashboard(type, version);

            // A missing dashboard is downloaded on demand, then fetched again; if the download
            // fails, the copy without a version is tried instead.
            if (data == null)
            {
                // Might not be downloaded. Try to retrieve it.
                if (ReportingDashboardsProvider.GetRequiredService<IAdministrationDashboardService>().TryLoadDashboard(session, type, version))
                {
                    data = dataAccess.GetAdministrationDashboard(type, version);
                }
                else
                {
                    // For legacy dashboards, fall back to using UnsupportedVersion, if one exists.
                    data = dataAccess.GetAdministrationDashboard(type);
                }

                if (data == null)
                {
                    // Unlike the other FromID overloads, a missing administration dashboard raises
                    // an error instead of returning null.
                    throw new ServiceErrors.ItemNotFoundError("Administration dashboard type does not exist.");
                }
            }
            return new Dashboard(session.DataSourceName, data);
        }

        #endregion

        #region Static Methods - Item Locking

        /// <summary>
        /// Attempts to obtain a lock on the specified dashboard.
        /// </summary>
        /// <remarks>
        /// The lock should be released as soon as possible. Administrators can unlock item that
        /// another user has locked (in Meldanix Admin Console).
        /// </remarks>
        /// <param name="session">An authenticated session.</param>
        /// <param name="dashboardID">The dashboard ID.</param>
        /// <param name="lockStatus">The status of the lock.</param>
        /// <returns><b>true</b> if the lock was successful; otherwise <b>false</b>.</returns>
        /// <exception cref="PermissionDeniedException">If the user doesn't have permission to lock the item.</exception>
        public static bool TryLock(ISession session, long dashboardID, out ConfigLockStatus lockStatus)
        {
            // A lock already held by this user counts as success, so calling this again does not
            // fail and does not fetch a second lock.
            if (IsLockedByUser(session, dashboardID, out lockStatus))
            {
                return true;
            }

            // The permission check runs only when a new lock is needed; it throws when the user
            // has read-only access or no access.
            GuardVerifyCanLock(session, dashboardID);

            ICoreAbsLockManager lockManager = ReportingDashboardsProvider.GetRequiredService<ICoreAbsLockManagerProvider>().GetLockManager(session);
            ICoreAbsLockableItem lockableItem = ReportingDashboardsProvider.GetRequiredService<ICoreAbsLockableItemProvider>()
                .CreateLockableItem(session, new DashboardLock(dashboardID));
            ICoreAbsLockableItem obtainedLock;
            var lockObtained = false;

            if (lockManager.TryLock(lockableItem, out obtainedLock))
            {
                // A lock held by this user in another session is reported as
                // LockedByCurrentSession, and that also counts as obtained.
                lockObtained = (obtainedLock.LockStatus == Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Common.Core.Enumerations.CoreAbsLockStatus.Locked)
                    || (obtainedLock.LockStatus == Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Common.Core.Enumerations.CoreAbsLockStatus.LockedByCurrentSession);
            }
            
            // Without lock info from the lock manager, the session's own user is reported with the
            // empty time.
            lockStatus = new ConfigLockStatus()
            {
                UserWithLock = CachedUserInfoProvider.GetCachedUserInfo(session.DataSourceName).Find(obtainedLock?.UserID ?? session.User.ID),
                LockTime = obtainedLock?.LockTime ?? BelviZaEmptyTime.Value,
                LockObtained = lockObtained,
            };

            return lockObtained;
        }

        /// <summary>
        /// Unlocks the specified item.
        /// </summary>
        /// <param name="session">An authenticated session.</param>
        /// <param name="dashboardID">The dashboard ID.</param>
        public static void Unlock(ISession session, long dashboardID)
        {
            ICoreAbsLockManager lockManager = ReportingDashboardsProvider.GetRequiredService<ICoreAbsLockManagerProvider>().GetLockManager(session);
            ICoreAbsLockableItem lockableItem = ReportingDashboardsProvider.GetRequiredService<ICoreAbsLockableItemProvider>()
                .CreateLockableItem(session, new DashboardLock(dashboardID));
            lockManager.Unlock(lockableItem);
        }

        /// <summary>
        /// Is item locked by the session user for editing?
        /// </summary>
        /// <param name="session">An authenticated session.</param>
        /// <param name="dashboardID">The dashboard ID.</param>
        /// <returns>true if the specified item is locked by the user for editing; otherwise false.</returns>
        public static bool IsLockedByUser(ISession session, long dashboardID)
        {
            ConfigLockStatus configLockStatus;
            return IsLockedByUser(session, dashboardID, out configLockStatus);
        }

        /// <summary>
        /// Is item locked by the session user for editing?
        /// </summary>
        /// <param name="session">An authenticated session.</param>
        /// <param name="dashboardID">The dashboard ID.</param>
        /// <param name="lockStatus">The status of the lock.</param>
        /// <returns>true if the specified item is locked by the user for editing; otherwise false.</returns>
        public static bool IsLockedByUser(ISession session, long dashboardID, out ConfigLockStatus lockStatus)
        {
            ICoreAbsLockManager lockManager = ReportingDashboardsProvider.GetRequiredService<ICoreAbsLockManagerProvider>().GetLockManager(session);
            ICoreAbsLockableItem lockableItem = ReportingDashboardsProvider.GetRequiredService<ICoreAbsLockableItemProvider>()
                .CreateLockableItem(session, new DashboardLock(dashboardID));

            ICoreAbsLockableItem currentLock;
            var lockObtained = false;

            if (lockManager.IsLocked(lockableItem, out currentLock))
            {
                lockObtained = (currentLock.LockStatus == Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Common.Core.Enumerations.CoreAbsLockStatus.Locked)
                    || (currentLock.LockStatus == Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Common.Core.Enumerations.CoreAbsLockStatus.LockedByCurrentSession);
            }

            // With no existing lock, the session user is reported with an empty lock time and
            // LockObtained set to false.
            if (currentLock != null)
            {
                lockStatus = new ConfigLockStatus()
                {
                    UserWithLock = CachedUserInfoProvider.GetCachedUserInfo(session.DataSourceName).Find(currentLock.UserID),
                    LockTime = currentLock.LockTime,
                    LockObtained = lockObtained
                };
            }
            else
            {
                lockStatus = new ConfigLockStatus()
                {
                    UserWithLock = CachedUserInfoProvider.GetCachedUserInfo(session.DataSourceName).Find(session.User.ID),
                    LockTime = BelviZaEmptyTime.Value,
                    LockObtained = false
                };
            }

            return lockObtained;
        }

        // Verify the current user can lock the item
        private static void GuardVerifyCanLock(ISession session, long dashboardID)
        {
            dashboardxuser itemXUser;
            ConfigurationSerializer.GuardVerifyUserCanAccess(session, dashboardID, ConfigLockType.Dashboard, out itemXUser);

            // ManageAnyDashboard allows locking regardless of the user's role on the item.
            if (Module.GetProductPrivilege(session).IsFlagSet(ProductPrivilegeFlags.ManageAnyDashboard))
            {
                return;
            }
            // Only a non-read role on the item allows editing; a user with no role entry is also
            // denied.
            if (itemXUser == null || itemXUser.roletype == (long)RoleType.Read)
            {
                throw new ServiceErrors.InsufficientPrivilegeError(ConfigLockType.Dashboard, dashboardID);
            }
        }

        #endregion

        #region Item Implementation

        /// <summary>
        /// Check a user's (or current session's) permission to this Item.
        /// </summary>
        /// <param name="session">An authenticated session.</param>
        /// <param name="dashboardID">The item ID.</param>
        /// <param name="permission">The permission to check for.</param>
        /// <returns>true if the specified permission is present, otherwise false</returns>
        public static bool CheckUserPermissions(ISession session, long dashboardID, ItemXUserFlags permission)
        {
            return CheckUserPermissions(session, dashboardID, permission, ConfigLockType.Dashboard, null);
        }

        // Overload only used by the data provider to support the ItemImpersonationEvaluator
        internal static bool CheckUserPermissions(ISession session, long dashboardID, ItemXUserFlags permission, IConfigDataAccessLegacy da)
        {
            return CheckUserPermissions(session, dashboardID, permission, ConfigLockType.Dashboard, da);
        }

        // Overload only used by the data provider to support the ItemImpersonationEvaluator
        internal static bool CheckUserAccessLevel(ISession session, long dashboardID, ItemAccessLevel access, IConfigDataAccessLegacy da = null)
        {
            return CheckUserAccessLevel(session, dashboardID, access, ConfigLockType.Dashboard, da);
        }

        #endregion


        #region XML Layouts
        
        internal DashboardXml GetXml(IConfigDataAccessLegacy da, DevExpressVersion devExpressVersion,
            long? userid = null, bool fullScreen = false, bool refreshLayout = true)
        {
            String xmlLayout;
            using (StreamReader r = new StreamReader(BlobAccess<dashboardxmlblob>.ReadBlob(da.DataSourceName, LayoutXmlBlobID)))
            {
                xmlLayout = r.ReadToEnd();
            }

            DashboardXml xml;
            if (!string.IsNullOrEmpty(xmlLayout))
            {
                xml = new DashboardXml(ID, xmlLayout);
                if (userid != null)
                {
                    WhereClause where = new WhereClause();
                    where.Add(userdashboardlayout.Columns.DASHBOARDNUM, ID);
                    where.Add(userdashboardlayout.Columns.USERNUM, userid);

                    var userLayoutObj = da.Get<userdashboardlayout>(where);
                    if (userLayoutObj != null)
                    {
                        String layout = null;

                        // Full-screen and normal views keep separate blobs; 0 means no layout was
                        // saved for that view.
                        long blobID =  fullScreen ? userLayoutObj.fullscreenblobnum : userLayoutObj.obblobnum;

                        if (blobID != 0)
                        {
                            using (StreamReader r = new StreamReader(BlobAccess<userdashboardlayoutblob>.ReadBlob(da.DataSourceName, blobID)))
                            {
                                layout = r.ReadToEnd();
                            }
                        }

                        // The comparison runs first; if the default layout changed, every user's
                        // customizations are deleted and this one is not applied.
                        if (!string.IsNullOrEmpty(layout) && CheckAndClearCustomizations(da, xml, layout))
                        {
                            // A customization that cannot be parsed is deleted for this mode only,
                            // so it does not fail again on each later load.
                            if (!TryToApplyCustomLayout(xml, layout))
                            {
                                Module.Trace.Write(LogLevel.Trace, new LazyTraceMsg(
                                    "Custom Layout could not be loaded and is being deleted (Dashboard: {0}, User: {1}).", ID, userid));
                                DeleteUserCustomizations(da, userLayoutObj, fullScreen);
                            }
                        }
                    }
                }

                // The stored XML is brought into step with the current data providers after the
                // user layout has been applied.
                if (refreshLayout) 
                    RefreshXmlLayout(da, xml);
            }
            else
                xml = GenerateNewXMLLayout(da, ID, Name, devExpressVersion);
            
            // Administration dashboards store STR_ string keys in place of display text; these are
            // replaced with localized strings before the XML is returned.
            if (IsAdmin)
            {
                ReplaceStringConstants(xml);
            }
            
            return xml;
        }

        /// <summary>
        /// Saves the specified layout xml for this dashboard.
        /// </summary>
        public void SaveXmlLayout(IConfigDataAccessLegacy da, string xmlLayout)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                // The writer is not disposed, because disposing it would also close the
                // MemoryStream before the blob is written.
                var writer = new StreamWriter(ms);
                writer.Write(xmlLayout);
                writer.Flush();
                // The stream is rewound after writing so the blob write reads it from the start;
                // without this the write would see an empty stream.
                ms.Position = 0;

                // A blob ID of 0 or less means the layout has never been stored, so a new blob is
                // inserted and its ID written back to the dashboard record.
                if (LayoutXmlBlobID > 0)
                {
                    // The old layout is read before the update so it can be compared with the new
                    // one; once the update has run, the old content is gone.
                    String oldLayout;
                    using (StreamReader r = new StreamReader(BlobAccess<dashboardxmlblob>.ReadBlob(da.DataSourceName, LayoutXmlBlobID)))
                    {
                        oldLayout = r.ReadToEnd();
                    }
                    BlobAccess<dashboardxmlblob>.UpdateBlob(da.DataSourceName, ms, LayoutXmlBlobID);
                    CheckAndClearCustomizations(da, ID, oldLayout, xmlLayout);
                }
                else
                {
                    LayoutXmlBlobID = BlobAccess<dashboardxmlblob>.InsertBlob(da.DataSourceName, ms);
                    da.Update<dashboardinfo>(_dataObject);
                }
            }
        }

        private static void ReplaceStringConstants(DashboardXml xml)
        {
            ICoreAbsStrings strings = ReportingDashboardsProvider.GetRequiredService<ICoreAbsStrings>();

            foreach (var dp in xml.MeldanixData.Providers)
            {
                if (dp.DisplayName.StartsWith("STR_"))
                        dp.DisplayName = strings.GetString(dp.DisplayName);

                foreach (var col in dp)
                {
                    if (col.DisplayName.StartsWith("STR_"))
                        col.DisplayName = strings.GetString(col.DisplayName);
                }
            }

            if (xml.Layout.Title.Text.StartsWith("STR_"))
                xml.Layout.Title.Text = strings.GetString(xml.Layout.Title.Text);

            foreach (var ldp in xml.Layout.DataProviders)
            {
                ldp.TranslateStrings(strings);
            }

            foreach (var layoutItem in xml.Layout)
            {
                layoutItem.TranslateStrings(strings);
            }
        }

        // Check if custom layout differs from default layout (meaning layout was changed). If so, clear user customizations.
        private static bool CheckAndClearCustomizations(IConfigDataAccessLegacy da, DashboardXml xml, string customLayout)
        {
            // Get LayoutGroup contents from customization

            String defaultLayout = string.Empty;
            using (var sr = new StringReader(customLayout))
            using (XmlReader xr = XmlReader.Create(sr, new XmlReaderSettings
                {
                    DtdProcessing = DtdProcessing.Ignore,
                    XmlResolver = null
                }))
            {
                if (xr.ReadToFollowing("LayoutGroup"))
                    defaultLayout = xr.ReadOuterXml();
            }

            // A customization with no LayoutGroup is treated as unusable, and nothing is cleared.
            if (defaultLayout.IsNullOrEmpty())
                return false;

            // The custom LayoutGroup is placed into a copy of the full default XML so that both
            // documents differ only in LayoutGroup when they are compared.
            var customXML = new DashboardXml(xml.DashboardID, xml.FullXml);
            customXML.Layout.LayoutGroup.Xml = defaultLayout;

            return CheckAndClearCustomizations(da, xml.DashboardID, xml.FullXml, customXML.FullXml);
        }

        // Check for structural changes indicating the layout has changed, and therefore user customizations need to be cleared
        private static bool CheckAndClearCustomizations(IConfigDataAccessLegacy da, long dashboardID, string oldLayout, string newLayout)
        {
            var changed = false; // Track if the layout has been modified

            // Only the DFS-ordered sequence of item names is compared; the same items in a
            // different order count as a change, and so does any addition or removal.
            var oldXML = new DashboardXml(dashboardID, oldLayout);
            var newXML = new DashboardXml(dashboardID, newLayout);

            // Check for removed or added dashboard items
            var oldItemNames = oldXML.Layout.LayoutGroup.GetItemNamesRecursivelyDFS().ToArray();
            var newItemNames = newXML.Layout.LayoutGroup.GetItemNamesRecursivelyDFS().ToArray();

            // A different count already proves a change, so the element-by-element comparison is
            // skipped.
            if (oldItemNames.Length != newItemNames.Length)
            {
                changed = true;
            }
            else
            {
                // Check for layout changes
                for (int i = 0; i < oldItemNames.Length; i++)
                {
                    if (oldItemNames[i] != newItemNames[i])
                    {
                        changed = true;
                        break;
                    }
                }
            }

            if (changed)
            {
                // Blobs are deleted before the rows that reference them, and every user's
                // customizations for this dashboard are cleared, not only those of the current
                // user.
                da.DeleteUserDashboardLayoutBlobs(dashboardID);

                WhereClause where = new WhereClause();
                where.Add(userdashboardlayout.Columns.DASHBOARDNUM, dashboardID);
                da.Delete<userdashboardlayout>(where);
            }

            // Returns true when the layouts match, meaning the customizations are still valid and
            // may be applied.
            return !changed;
        }

        // Save the elements of the custom layout related to user customizations
        internal void SaveUserXmlLayoutCustomizations(ISession session, long userid, string layout, bool fullScreen, string theme)
        {
            // Only the LayoutGroup of the client layout is kept; the rest is rebuilt from the
            // stored dashboard XML when it is loaded.
            String updated = string.Empty;
            try
            {
                using (var sr = new StringReader(layout))
                using (XmlReader xr = XmlReader.Create(sr, new XmlReaderSettings
                {
                    DtdProcessing = DtdProcessing.Ignore,
                    XmlResolver = null
                }))
                {
                    if (xr.ReadToFollowing("LayoutGroup"))
                        updated = xr.ReadOuterXml();
                }
            }
            catch
            {
                // Malformed client XML silently cancels the save, and any existing customization
                // is kept.
                return; // We don't know what was causing the exception.  Just stop this save operation
            }

            if (updated.IsNullOrEmpty())
                return;

            IConfigDataAccessLegacy da = Module.GetConfigDataAccess(session);


            StringBuilder customization = new StringBuilder();
            // The result has the form <root><theme
            // value=".."/><layout><LayoutGroup..></layout></root>, and TryToApplyCustomLayout
            // reads exactly these element names.
            using (XmlWriter w = XmlWriter.Create(customization, new XmlWriterSettings()
                {
                    OmitXmlDeclaration = true
                }))
            {
                w.WriteStartElement("root");

                // Save the custom theme
                if (theme.IsNotNullOrEmpty())
                {
                    w.WriteStartElement("theme");
                    w.WriteAttributeString("value", theme);
                    w.WriteEndElement();
                }

                // Save the Layout changes
                w.WriteStartElement("layout");
                // WriteRaw inserts the LayoutGroup exactly as read, without escaping, so it stays
                // as XML elements and does not become text.
                w.WriteRaw(updated);
                w.WriteEndElement();
                
                w.WriteEndElement();
            }

            da.SaveUserItemLayout(ID, userid, customization.ToString(), fullScreen);
        }

        // Clear any user saved customizations
        internal static void ClearUserLayoutCustomizations(ISession session, long dashboardid, long userid, bool fullScreen)
        {
            // The FromID lookup serves as an access check; users who cannot see the dashboard
            // cannot clear layouts on it.
            if (Dashboard.FromID(session, dashboardid) != null)
            {
                Module.GetConfigDataAccess(session).DeleteUserDashboardLayout(dashboardid, userid, fullScreen);
            }
        }

        // This pulls the LayoutGroup default string and replaces it with the customized one (rather than attempt to refactor the
        // implementations of most xmlLayouts, which pass around the xml as a string.  
        private static bool TryToApplyCustomLayout(DashboardXml dashboardXml, String customLayout)
        {
            try
            {
                String customLayoutGroup = String.Empty;
                String customTheme = String.Empty;
                using (var sr = new StringReader(customLayout))
                using (XmlReader xr = XmlReader.Create(sr, new XmlReaderSettings
                {
                    DtdProcessing = DtdProcessing.Ignore,
                    XmlResolver = null
                }))
                {
                    // The reader is moved past the declaration so that the loop starts at the root
                    // element.
                    while (xr.NodeType == XmlNodeType.None || xr.NodeType == XmlNodeType.XmlDeclaration)
                    {
                        xr.Read();
                    }

                    // The loop walks down into root and layout and stops at the first end tag;
                    // ReadOuterXml already moves past the LayoutGroup element, so the extra Read
                    // after it skips a node.
                    while (xr.NodeType != XmlNodeType.None && xr.NodeType != XmlNodeType.EndElement)
                    {
                        switch (xr.Name)
                        {
                            case "theme":
                                customTheme = xr.GetAttribute("value");
                                xr.Read();
                                break;

                            case "LayoutGroup":
                                customLayoutGroup = xr.ReadOuterXml();
                                xr.Read();
                                break;

                            default:
                                xr.Read();
                                break;
                        }
                    }
                }

                if (customLayoutGroup.IsNullOrEmpty())
                    return false;

                dashboardXml.Layout.LayoutGroup.Xml = customLayoutGroup;

                // The original theme is remembered so the user's theme can be told apart from the
                // dashboard's own.
                if (customTheme.IsNotNullOrEmpty() && customTheme != dashboardXml.MeldanixData.FullScreenTheme)
                {
                    dashboardXml.MeldanixData.OriginalFullScreenTheme = dashboardXml.MeldanixData.FullScreenTheme;
                    dashboardXml.MeldanixData.FullScreenTheme = customTheme;
                }
            }

            catch (Exception ex)
            {
                Module.Trace.Write(LogLevel.Information, new LazyTraceMsg("Error loading custom layout (Dashboard: {0}): {1}",
                    dashboardXml.DashboardID, ex.Message));
                return false;
            }

            return true;
        }

        private static void DeleteUserCustomizations(IConfigDataAccessLegacy da, userdashboardlayout userlayout, bool fullScreen=false)
        {
            if (fullScreen)
            {
                BlobAccess<userdashboardlayoutblob>.DeleteBlob(da.DataSourceName, userlayout.fullscreenblobnum);
                userlayout.fullscreenblobnum = 0;
            }
            else
            {
                BlobAccess<userdashboardlayoutblob>.DeleteBlob(da.DataSourceName, userlayout.obblobnum);
                userlayout.obblobnum = 0;
            }

            WhereClause where = new WhereClause();
            where.Add(userdashboardlayout.Columns.DASHBOARDNUM, userlayout.dashboardnum);
            where.Add(userdashboardlayout.Columns.USERNUM, userlayout.usernum);

            // The row is removed only when neither the normal nor the full-screen layout remains;
            // otherwise the other mode is kept.
            if (userlayout.fullscreenblobnum == 0 && userlayout.obblobnum == 0)
            {
                da.Delete<userdashboardlayout>(where);
            }
            else
            {
                da.Update<userdashboardlayout>(userlayout, where);
            }
        }
        
        private static DashboardXml GenerateNewXMLLayout(IConfigDataAccessLegacy da, long dashboardID, 
            String title, DevExpressVersion devExpressVersion)
        {
            var dpda = ReportingDashboardsProvider.GetRequiredService<IDataProviderDataAccess>();
            DashboardXml xml = new DashboardXml(dashboardID, null) { DevExpressVersion = devExpressVersion };
            var dataProviders = da.GetAllDataProvidersForItem(dashboardID).Select(tup => tup.Item1);
            foreach (var dp in dataProviders)
            {
                var dpXml = new DataProviderXmlElement(dp.ID.ToString(), dp.NameLocalized);

                // Populate the hylandcompletedata if the provider exists
                if (xml.MeldanixData.Providers.TryAdd(dpXml))
                {
                    foreach (var column in dp.GetDisplayColumns(dpda))
                        dpXml.TryAddColumn(column.ColumnID, column.DisplayName);
                }
            }

            xml.Layout.Title.Text = title;
            
            return xml;
        }

        private static void RefreshXmlLayout(IConfigDataAccessLegacy da, DashboardXml dashboardXml)
        {
            var dpda = ReportingDashboardsProvider.GetRequiredService<IDataProviderDataAccess>();
            List<Action> deferredChanges = new List<Action>();
            var dataSourceProviders =  new List<IDataProvider>(da.GetAllDataProvidersForItem(dashboardXml.DashboardID).Select(tup => tup.Item1));

            // Add new changes to hylandcompletedata
            foreach (var dataProvider in dataSourceProviders)
            {
                DataProviderXmlElement dpXml;

                if (dashboardXml.MeldanixData.Providers.TryGetDataProviderItem(dataProvider.ID.ToString(), out dpXml))
                {
                    // Data provider may have been renamed
                    if (dataProvider.Name != dpXml.DisplayName)
                    {
                        // If the provider was renamed, update the layout element
                        LayoutDataProviderXmlElement ldpXml;
                        if (dashboardXml.Layout.TryGetDataProviderItemByName(dpXml.DisplayName, out ldpXml))
                        {
                            // Both the data element and the layout element are renamed together so
                            // that layout lookups by name keep finding the provider.
                            deferredChanges.Add(() =>
                            {
                                dpXml.DisplayName = dataProvider.Name;
                                ldpXml.Name = dataProvider.Name;
                            });
                        }
                        // Otherwise not worth checking layout contents since there should currently be no way to save items that will
                        // be updated by display column changes or data columns dependent on a provider that has data columns removed
                        else
                        {
                            deferredChanges.Add(() => dpXml.DisplayName = dataProvider.Name);
                        }
                    }

                    foreach (var column in dataProvider.GetDisplayColumns(dpda))
                    {
                        var columnXml = dpXml.FirstOrDefault(c => c.UniqueID == column.ColumnID);
                        
                        // Data column may have been renamed
                        if (columnXml != null && columnXml.DisplayName != column.DisplayName)
                        {
                            deferredChanges.Add(() => columnXml.DisplayName = column.DisplayName);

                            // This match uses the provider's old display name because the rename
                            // of dpXml is deferred and has not happened yet when the layout items
                            // are scanned.
                            foreach (var layoutItem in dashboardXml.Layout.Where(item => item.DataProvider != null && item.DataProvider.Name == dpXml.DisplayName))
                            {
                                // Data items are matched on the column's old display name; the new
                                // name is applied only when the deferred actions run.
                                foreach (var dataItem in layoutItem.DataItems.Where(c => c.DataMember == columnXml.DisplayName))
                                {
                                    deferredChanges.Add(() => dataItem.DataMember = column.DisplayName);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Since TryAdd fails with pre-existing keys , there won't be a need to TryRemove ID and Display name later
                    deferredChanges.Add(() =>
                    {
                        dpXml = new DataProviderXmlElement(dataProvider.ID.ToString(), dataProvider.NameLocalized);

                        // Populate the hylandcompletedata if the provider exists
                        if (dashboardXml.MeldanixData.Providers.TryAdd(dpXml))
                        {
                            foreach (var column in dataProvider.GetDisplayColumns(dpda))
                                dpXml.TryAddColumn(column.ColumnID, column.DisplayName);
                        }
                    });
                }
            }

            // Remove items from the xml no longer in the Data Provider model
            foreach (var dataProviderElem in dashboardXml.MeldanixData.Providers)
            {
                // Provider elements store the ID as a string, so the comparison goes through
                // ToString; a provider ID of 42 matches an element ID of "42".
                if (!dataSourceProviders.Any(dp => dp.ID.ToString() == dataProviderElem.ID))
                {
                    deferredChanges.Add(() =>
                    {
                        // The provider is removed from both the data section and the layout so
                        // that no layout data-provider entry is left pointing at a missing
                        // provider.
                        dashboardXml.MeldanixData.Providers.TryRemoveDataProvider(dataProviderElem.ID);
                        dashboardXml.Layout.TryRemoveDataProvider(dataProviderElem.ID);
                    });
                }
            }

            // All edits run only after every enumeration above has finished, because changing
            // provider names, columns or layout items while iterating those same collections would
            // invalidate the loops or change what later comparisons see.
            foreach (var action in deferredChanges)
            {
                action();
            }
        }
  
        #endregion

        /// <summary>
        /// Is the dashboard within the administration dashboard folder?
        /// </summary>
        /// <param name="session">An authenticated session.</param>
        /// <param name="dashboardID">Dashboard item ID.</param>
        /// <returns>true if the dashboard ID is within the administration dashboard path, otherwise false</returns>
        public static bool IsAdministrationDashboard(ISession session, long dashboardID)
        {
            IConfigDataAccessLegacy da = Module.GetConfigDataAccess(session);

            WhereClause where = new WhereClause(rptadmindashboard.Columns.DASHBOARDNUM, dashboardID);

            return da.GetCount<rptadmindashboard>(where) > 0;
        }

        public override ConfigLockType LockType
        {
            get { return Meldanix.ReportingDashboards.Shared.Enumerations.ConfigLockType.Dashboard; }
        }

        #region Object Overrides

        /// <summary>Returns a string representation of the object.</summary>
        /// <returns>A string representation of the object.</returns>
        public override string ToString()
        {
            return string.Format("{0} [#{1}]", this.Name, this.ID);
        }

        /// <summary>Determines whether the specified Object is equal to the current Object.</summary>
        /// <returns>true if the specified Object is equal to the current Object; otherwise, false.</returns>
        /// <remarks>Dashboard items are considered equal if: they are of the same type and have the same ID.</remarks>
        /// <param name="obj">The Object to compare with the current Object.</param>
        public override bool Equals(object obj)
        {
            // Equality depends only on ID, so two objects loaded separately for the same dashboard
            // are equal, and hashing stays consistent with this.
            return obj is Dashboard && ((Dashboard)obj).ID == ID;
        }

        /// <summary>Serves as a hash function for a particular type.</summary>
        /// <returns>A hash code for the current Object.</returns>
        public override int GetHashCode()
        {
            return this.ID.GetHashCode();
        }

        #endregion


        private class DashboardLock : ICoreAbsLockable
        {
            public DashboardLock(long id)
            {
                this.LockKeyID = id;
            }
            public long LockKeyID { get; set; }

            public Meldanix.Common.Core.LockType LockType
            {
                get { return Meldanix.Common.Core.LockType.Dashboard; }
            }

            public DateTime LockTime
            {
                // Returns the current time on each read; no lock time is stored in this object.
                get { return DateTime.Now; }
            }
        }
    }
}
