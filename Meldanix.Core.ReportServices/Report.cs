using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.XPath;

using Meldanix.Common;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Flags;
using Meldanix.Common.Core.ReportServices.XmlLayout;
using Meldanix.Core.ReportServices.Configuration;
using Meldanix.Core.ReportServices.Data;
using Meldanix.Core.ReportServices.ServiceErrors;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.Impersonation;
using Meldanix.ReportingDashboards;
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Common.Core.Enumerations;
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core;
using Meldanix.ReportingDashboards.Data;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using FenteLor;
using Meldanix.Types;
using Guard = Meldanix.Common.Guard;
using WhereClause = Meldanix.Data.Legacy.WhereClause;

namespace Meldanix.Core.ReportServices
{
    /// <summary>
    /// Represents a report service object.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The <see cref="Report"/> object provides properties and methods to manage and
    /// modify report items.
    /// </para>
    /// </remarks>
    public class Report : Item, IReport
    {
        /// <summary>
        /// Initializes a new instance of the Report class.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The parameterless constructor is to be used only by Meldanix.Data.
        /// </para>
        /// </remarks>
        [Obsolete("The parameterless constructor is to be used only by Meldanix.Data", true)]
        public Report() { /*exists only to support Meldanix.Data technology */ }

        internal Report(string dsn, dashboardinfo data) : base(dsn, data)
        {
            Guard.VerifyArgumentNotNull(data, "data");
        }

        /// <summary>
        /// Gets the lock type used for reports.
        /// </summary>
        public override ConfigLockType LockType => ConfigLockType.Report;

        /// <summary>
        /// Indicates whether this report is an administration report
        /// </summary>
        public static bool IsAdministrationReport(Session session, long reportID)
        {
            var configDA = new ConfigDataAccess(session);
            var whereAdmin = new WhereClause(rptadmindashboard.Columns.DASHBOARDNUM, reportID);
            return configDA.GetCount<rptadmindashboard>(whereAdmin) > 0;
        }

        /// <summary>
        /// Gets the data provider ID for this report
        /// </summary>
        /// <param name="session">An Impersonator or user session for the current OnBase connection</param>
        public long? GetDataProviderIDInsecure(ISession session)
        {
            return GetDataProviderIDInsecure(session, ID);
        }

        /// <summary>
        /// Gets the data provider ID for the given <paramref name="reportID"/>
        /// </summary>
        /// <param name="session">An Impersonator or user session for the current OnBase connection</param>
        public static long? GetDataProviderIDInsecure(ISession session, long reportID)
        {
            var dA = new ConfigDataAccess(session);
            var where = Where.Column(rptdashboardxprovider.Columns.DASHBOARDNUM).Equals.ConstantValue(reportID).End;
            var reportXProvider = dA.Get_New<rptdashboardxprovider>(where.AsEnumerable());
            return reportXProvider?.rptprovidernum;
        }

        #region GetItem
        internal static Report FromIDInsecure(string dataSourceName, long id)
        {
            var whereList = new List<Where>();
            whereList.Add(Where.Column(dashboardinfo.Columns.DASHBOARDNUM).Equals.ConstantValue(id).End);
            // Object type 1 limits the match to report items, so an ID for another item type
            // returns null.
            whereList.Add(Where.Column(dashboardinfo.Columns.OBJECTTYPE).Equals.ConstantValue(1L).End);

            var configDA = ReportingDashboardsProvider.GetRequiredService<IConfigDataAccessLegacyProvider>().GetConfigDataAccessLegacy(dataSourceName);
            var data = configDA.Get_New<dashboardinfo>(whereList);
            if (data == null)
            {
                return null;
            }

            return new Report(dataSourceName, data);
        }

        /// <summary>
        /// Gets a report with the specified report ID.
        /// </summary>
        /// <param name="session">OnBase session with which to reference the report.</param>
        /// <param name="id">The report ID to retrieve.</param>
        /// <returns>A report with the specified ID, or null if the report does not exist.</returns>
        public static Report FromID(ISession session, long id)
        {
            // Service accounts and users allowed to modify every report skip the per-user check;
            // anyone else sees only reports given to them.
            if (session.User.IsServiceAccount || Module.GetProductPrivilege(session).IsFlagSet(ProductPrivilegeFlags.ReportModifyAllReports))
            {
                return FromIDInsecure(session.DataSourceName, id);
            }

            var da = ReportingDashboardsProvider.GetRequiredService<IConfigDataAccessLegacyProvider>().GetConfigDataAccessLegacy(session.DataSourceName);
            dashboardinfo data = da.GetItemForUser(ItemTypeConstants.DashboardReport, id, session.User.ID);
            if (data == null)
            {
                return null;
            }

            return new Report(session.DataSourceName, data);
        }

        /// <summary>
        /// Get full report list
        /// </summary>
        public static IEnumerable<Report> GetAllReportsInsecure(ISession session)
        {
            var configDA = new ConfigDataAccess(session);
            var whereProviders = Where.Column(dashboardinfo.Columns.OBJECTTYPE).Equals.ConstantValue(ItemTypeConstants.DashboardReport).End;

            return configDA.GetAll_New<dashboardinfo>(whereProviders.AsEnumerable())
                .Select(rpt => new Report(session.DataSourceName, rpt));
        }
        #endregion
        #region Locking Methods

        private class ReportLock : ICoreAbsLockable
        {
            public ReportLock(long id)
            {
                LockKeyID = id;
            }

            public long LockKeyID { get; set; }

            public Meldanix.Common.Core.LockType LockType => Meldanix.Common.Core.LockType.Report;

            /// <summary>
            /// LockTime always returns the current time when read, not a stored time.
            /// </summary>
            public DateTime LockTime => DateTime.Now;
        }

        public static bool TryLock(ISession session, long reportID, out ConfigLockStatus lockStatus)
        {
            // If already locked, claim the lock!
            if (IsLockedByUser(session, reportID, out lockStatus))
            {
                return true;
            }

            GuardVerifyCanLock(session, reportID);

            var lockAccess = ReportingDashboardsProvider.GetRequiredService<ICoreAbsLockManagerProvider>().GetLockManager(session);
            var lockable = ReportingDashboardsProvider.GetRequiredService<ICoreAbsLockableItemProvider>().CreateLockableItem(session, new ReportLock(reportID));
            var isLocked = false;
            if (lockAccess.TryLock(lockable, out var lockInfo))
            {
                // Both Ok and SelfLocked count as held by this session, so locking twice is not an
                // error.
                isLocked = lockInfo.LockStatus == CoreAbsLockStatus.Ok ||
                           lockInfo.LockStatus == CoreAbsLockStatus.SelfLocked;
            }

            // lockStatus is filled even on failure, so the caller can show who holds the lock and
            // since when.
            if (lockInfo != null)
            {
                lockStatus = new ConfigLockStatus()
                {
                    UserWithLock = CachedUserInfoProvider.GetCachedUserInfo(session.DataSourceName).Find(lockInfo.UserID),
                    LockTime = lockInfo.LockTime,
                    LockObtained = isLocked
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

            return isLocked;
        }

        public static void Unlock(ISession session, long reportID)
        {
            var lockAccess = ReportingDashboardsProvider.GetRequiredService<ICoreAbsLockManagerProvider>().GetLockManager(session);
            var lockable = ReportingDashboardsProvider.GetRequiredService<ICoreAbsLockableItemProvider>().CreateLockableItem(session, new ReportLock(reportID));
            lockAccess.Unlock(lockable);
        }

        public static bool IsLockedByUser(ISession session, long reportID)
        {
            return IsLockedByUser(session, reportID, out _);
        }

        /// <summary>
        /// Is this report currently locked by anyone; on exit, status is set to reflect who has report locked.
        /// </summary>
        public static bool IsLockedByUser(ISession session, long reportID, out ConfigLockStatus lockStatus)
        {
            var lockAccess = ReportingDashboardsProvider.GetRequiredService<ICoreAbsLockManagerProvider>().GetLockManager(session);
            var lockable = ReportingDashboardsProvider.GetRequiredService<ICoreAbsLockableItemProvider>().CreateLockableItem(session, new ReportLock(reportID));
            var isLocked = false;
            if (lockAccess.IsLocked(lockable, out var lockInfo))
            {
                isLocked = lockInfo.LockStatus == CoreAbsLockStatus.Ok ||
                           lockInfo.LockStatus == CoreAbsLockStatus.SelfLocked;
            }

            // With no lock info, the status names the current user, uses the empty time, and
            // reports no lock.
            if (lockInfo != null)
            {
                lockStatus = new ConfigLockStatus()
                {
                    UserWithLock = CachedUserInfoProvider.GetCachedUserInfo(session.DataSourceName).Find(lockInfo.UserID),
                    LockTime = lockInfo.LockTime,
                    LockObtained = isLocked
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

            return isLocked;
        }

        private static void GuardVerifyCanLock(ISession session, long reportID)
        {
            ConfigurationSerializer.GuardVerifyUserCanAccess(session, reportID, ConfigLockType.Report, out var reportXUser);

            // Ability to modify serves as a confirmation that the calling user can lock the report
            if (Module.GetProductPrivilege(session).IsFlagSet(ProductPrivilegeFlags.ReportModifyAllReports))
            {
                return;
            }

            // Without that privilege the caller needs a report-user link with a nonzero role type,
            // otherwise the lock is refused with an InsufficientPrivilegeError.
            if (reportXUser == null || reportXUser.roletype == 0)
            {
                throw new InsufficientPrivilegeError(ConfigLockType.Report, reportID);
            }
        }
        #endregion
        #region Security Methods

        /// <summary>
        /// Check the current user's permissions within the given report.
        /// </summary>
        public static bool CheckUserPermissions(ISession session, long reportID, ItemXUserFlags permission)
        {
            return CheckUserPermissions(session, reportID, permission, ConfigLockType.Report);
        }

        internal static bool CheckUserPermissions(ISession session, long reportID, ItemXUserFlags permission, IConfigDataAccessLegacy da)
        {
            return CheckUserPermissions(session, reportID, permission, ConfigLockType.Report, da);
        }
        #endregion

        #region Xml Layout
        internal static bool CheckUserAccessLevel(ISession session, long reportID, ItemAccessLevel access, IConfigDataAccessLegacy da = null)
        {
            return CheckUserAccessLevel(session, reportID, access, ConfigLockType.Report, da);
        }

        /// <summary>
        /// Retrieve the current user's customizations/layout XML for this report.
        /// This includes xml from the database, plus refreshing from the DataProvider if needed.
        /// </summary>
        internal ReportXml GetXml(IConfigDataAccessLegacy da, DevExpressVersion devExpressVersion, long userid, bool refreshLayout = true)
        {
            // Only the first data provider linked to the report is used; with none, an empty
            // layout with no XML is returned.
            var dataProvider = da.GetAllDataProvidersForItem(ID).FirstOrDefault()?.Item1;
            if (dataProvider == null)
            {
                return new ReportXml(ID, null);
            }

            var returnXml = (ReportXml)null;
            var layoutXmlStr = (string)null;

            // check for individual layout for this report
            var individualWhere = new List<Where>();
            individualWhere.Add(Where.Column(userdashboardlayout.Columns.DASHBOARDNUM).Equals.ConstantValue(ID).End);
            individualWhere.Add(Where.Column(userdashboardlayout.Columns.USERNUM).Equals.ConstantValue(userid).End);
            var individualLayout = da.Get_New<userdashboardlayout>(individualWhere.AsEnumerable());
            if (individualLayout != null)
            {
                using (var streamReader = new StreamReader(BlobAccess<userdashboardlayoutblob>.ReadBlob(da.DataSourceName, individualLayout.obblobnum)))
                {
                    layoutXmlStr = streamReader.ReadToEnd();
                }
            }

            // there is no individual layout for this report, check for folder layout for this report
            if ((Meldanix.StringUtils.IsNullOrEmpty(layoutXmlStr)) && (LayoutXmlBlobID != 0))
            {
                using (var xmlBlobStream = new StreamReader(BlobAccess<dashboardxmlblob>.ReadBlob(da.DataSourceName, LayoutXmlBlobID)))
                {
                    layoutXmlStr = xmlBlobStream.ReadToEnd();
                }
            }

            var dataProviderAccess = ReportingDashboardsProvider.GetRequiredService<IDataProviderDataAccess>();
            // Generate the report XML that is stored on the layout blob
            if (Meldanix.StringUtils.IsNullOrEmpty(layoutXmlStr))
            {
                returnXml = GenerateNewXmlLayout(dataProviderAccess, ID, devExpressVersion, dataProvider);
            }
            else
            {
                returnXml = new ReportXml(ID, layoutXmlStr);
                if (refreshLayout)
                {
                    returnXml = RefreshXmlLayout(dataProviderAccess, returnXml, devExpressVersion, dataProvider);
                }
            }
            return returnXml;
        }

        internal void SaveXmlLayout(IConfigDataAccessLegacy da, string xmlLayout)
        {
            using (MemoryStream blobData = new MemoryStream())
            {
                StreamWriter writer = new StreamWriter(blobData);
                writer.Write(xmlLayout);
                writer.Flush();
                // The stream is rewound after writing so the blob write starts at the first byte.
                blobData.Position = 0;

                // Does the report already has a blob?
                if (LayoutXmlBlobID > 0)
                {
                    // Tell SQL server about it because file type and size is unknown.
                    using (var streamReader = new StreamReader(BlobAccess<dashboardxmlblob>.ReadBlob(da.DataSourceName, LayoutXmlBlobID)))
                    {
                        streamReader.ReadToEnd();
                    }
                    BlobAccess<dashboardxmlblob>.UpdateBlob(da.DataSourceName, blobData, LayoutXmlBlobID);
                }
                else
                {
                    LayoutXmlBlobID = BlobAccess<dashboardxmlblob>.InsertBlob(da.DataSourceName, blobData);
                    da.Update<dashboardinfo>(_dataObject);
                }
            }
        }

        /// <summary>
        /// Save the given customized xml layout string on behalf of the given user into the repository, saving the modifications just made by that user.
        /// </summary>
        internal void SaveUserXmlLayout(ISession session, long userid, string layout)
        {
            ReportXml reportXml = new ReportXml(ID, layout);
            ConfigDataAccess configDA = new ConfigDataAccess(session);

            // just save the layout if it is that of the report owner
            if (userid == this.Owner)
            {
                SaveXmlLayout(configDA, layout);
            }
            else
                configDA.SaveUserItemLayout(ID, userid, reportXml.FullXml, false);
        }

        internal static void DeleteUserCustomizations(ISession session, long reportID)
        {
            var report = Report.FromID(session, reportID);
            // The owner's layout is the report's shared layout, so only a non-owner's own
            // customizations are deleted.
            if (report != null && report.Owner != session.User.ID)
            {
                var configDA = new ConfigDataAccess(session);
                configDA.DeleteUserDashboardLayout(reportID, session.User.ID, false);
            }
        }

        private static ReportXml GenerateNewXmlLayout(IDataProviderDataAccess da, long reportID, Meldanix.ReportingDashboards.Shared.Enumerations.DevExpressVersion devExpressVersion, IDataProvider dataProvider)
        {
            ReportXml reportXml = new ReportXml(reportID);
            reportXml.DevExpressVersion = devExpressVersion;

            // Populate the data provider
            // This is a simpler methodology than that used by the original OnBase report designer:
            //  1) the display columns are read from the data provider
            //  2) the data provider columns are populated with fields & display names from the display columns
            //  3) the report layout is not populated at all. so order, layout, etc are all left to the defaults given by DevExpress (or other libraries)
            var providerXdata = new DataProviderXmlElement(dataProvider.ID.ToString(), dataProvider.NameLocalized);
            foreach (var dpColumn in dataProvider.GetDisplayColumns(da))
            {
                providerXdata.TryAddColumn(dpColumn.ColumnID, dpColumn.DisplayName);
            }
            reportXml.DataProvider = providerXdata;

            return reportXml;
        }

        private static ReportXml RefreshXmlLayout(IDataProviderDataAccess da, ReportXml reportXml, Meldanix.ReportingDashboards.Shared.Enumerations.DevExpressVersion devExpressVersion, IDataProvider dataProvider)
        {
            var returnXml = reportXml;

            #region refresh data provider element
            // If the layout names a different provider, or no provider at all, the saved layout is
            // discarded and a fresh one is built from the current provider.
            if (returnXml.DataProvider?.ID != dataProvider.ID.ToString())
            {
                returnXml = GenerateNewXmlLayout(da, returnXml.ReportID, devExpressVersion, dataProvider);
                // even if there's only two columns in the new XML, no need to refresh anything since it's brand new!
                return returnXml;
            }

            if (dataProvider.Name != returnXml.DataProvider.DisplayName)
            {
                returnXml.DataProvider.DisplayName = dataProvider.Name;
            }

            // ReportLayout and SortInfo contain copies of data provider columns;
            //  when refreshing, remove any stale entries from ReportLayout and SortInfo.

            var dpColumnDict = dataProvider.GetDisplayColumns(da).ToDictionary(col => col.ColumnID);
            var reportColumnIDs = returnXml.DataProvider.Select(col => col.UniqueID).ToHashSet();

            // Columns the data provider shows that the saved layout lacks are added here with the
            // provider's display name, so the layout picks up new columns.
            foreach (var colKey in dpColumnDict.Keys)
            {
                if (!reportColumnIDs.Contains(colKey))
                {
                    // Add missing column to the report layout column
                    returnXml.DataProvider.TryAddColumn(colKey, dpColumnDict[colKey].DisplayName);
                }
            }

            // Make a list of update actions as we iterate over the columns who need to be updated. Do not update the display name on the enumeration as the changes here will
            // change the iterator.
            var updates = new List<Action>();

            // look for columns that have changed the saved display name or that no longer exist
            foreach (var column in returnXml.DataProvider)
            {
                if (dpColumnDict.TryGetValue(column.UniqueID, out var dpColumn))
                {
                    // refresh the display name
                    if (column.DisplayName != dpColumn.DisplayName)
                    {
                        // The lambda captures this iteration's column and dpColumn; C# foreach
                        // variables are fresh per iteration, so each action updates its own
                        // column.
                        updates.Add(() => column.DisplayName = dpColumn.DisplayName);

                        // update column display name in Report Layout as well for grid reports
                        var reportColumn = returnXml.ReportLayout.SortInfo.Where(col => col.FieldName == column.DisplayName).FirstOrDefault();
                        if (reportColumn != null)
                        {
                            updates.Add(() => reportColumn.UpdateValueInXml("FieldName", dpColumn.DisplayName));
                        }
                        var displayColumn = returnXml.ReportLayout.Where(col => col.FieldName == column.DisplayName).FirstOrDefault();
                        if (displayColumn != null)
                        {
                            updates.Add(() => displayColumn.UpdateValueInXml("FieldName", dpColumn.DisplayName));
                        }
                    }
                }
                else
                {
                    // Remove the column from Data Provider
                    updates.Add(() => returnXml.DataProvider.TryRemoveColumn(column.UniqueID));

                    // Remove any stale entries from ReportLayout and SortInfo for that column
                    updates.Add(() => returnXml.ReportLayout.TryRemoveColumn(column.DisplayName));
                    updates.Add(() => returnXml.ReportLayout.SortInfo.TryRemoveColumn(column.DisplayName));
                }
            }
            #endregion refresh data provider element

            // Apply updates
            updates.ForEach(act => act.Invoke());

            return returnXml;
        }
        #endregion Xml Layout

        public override string ToString()
        {
            return string.Format("{0} [#{1}]", Name, ID);
        }

        public override bool Equals(object obj)
        {
            // Equality and hashing use only the ID, so two instances loaded separately for one
            // report are equal.
            return obj is Report && ((Report)obj).ID == ID;
        }

        public override int GetHashCode()
        {
            return ID.GetHashCode();
        }
    }
}
