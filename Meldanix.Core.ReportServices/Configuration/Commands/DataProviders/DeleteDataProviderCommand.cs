/*
 * Removes a data provider together with its blob, its rows in the related tables and finally its
 * own row, then records a deletion audit entry. The command form checks the caller's delete
 * permission on the provider, resolves the provider by ID and deletes it. The public static
 * overload lets other code delete by ID; it resolves the blob and name itself. Both paths reach
 * the private overload, which runs a fixed sequence of parameterized delete queries held in static
 * fields.
 */
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Enumerations;
using static Meldanix.Core.Audit.LogAdminItem;
using Meldanix.Core.ReportServices.Audit;
using Meldanix.Core.ReportServices.Data;
using Meldanix.Core.ReportServices.ServiceErrors;
using Meldanix.Data;
using Meldanix.Localization;
using Meldanix.ReportingDashboards;
using Meldanix.ReportingDashboards.Providers;
using Meldanix.ReportingDashboards.Services;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using FenteLor;
using Meldanix.Types;
using System;

namespace Meldanix.Core.ReportServices.Configuration.Commands.DataProviders
{
    [CommandHandler(CommandType.DeleteDataProvider)]
    internal class DeleteDataProviderCommand : CommandHandler
    {
        public DeleteDataProviderCommand(Element cmdData) : base(cmdData)
        {
            // A missing "dataproviderid" converts to 0 instead of failing.
            this._dataProviderID = Convert.ToInt64(cmdData["dataproviderid"]);
        }

        internal override void PreExecute(ExecuteCommandArgs args)
        {
            // Permission is checked against this provider with the Deleted flag. The product-level
            // create right is not consulted.
            if (!ReportingDashboardsProvider.GetRequiredService<IDataProviderService>().CheckUserPermissions(args.Session, this._dataProviderID, DataProviderXUserFlags.Deleted))
            {
                throw new InsufficientPrivilegeError(Strings.GetString("STR_RS_NO_PRIV_TO_DATA_PROVIDER", new object[0]));
            }
        }

        internal override void Execute(ExecuteCommandArgs args)
        {
            // If data access is absent or the ID resolves to no provider, the command returns
            // without deleting or auditing anything.
            if (args.DataAccess != null)
            {
                IDataProvider dataProvider = ReportingDashboardsProvider.GetRequiredService<IDataProviderProvider>().FromID(args.Session, this._dataProviderID);
                if (dataProvider != null)
                {
                    // The resolved provider supplies the blob ID and the name. The command's
                    // database context is passed on to the audit entry.
                    DeleteDataProviderCommand.DeleteDataProviderFromDatabaseTables(args.Session, args.DataAccess, args.DataSourceName, this._dataProviderID, new long?(dataProvider.DataProviderBlobID), dataProvider.Name, args.Context);
                    return;
                }
            }
        }

        /// <summary>
        /// Also runs when the provider can't be resolved: then no blob is deleted, the table rows
        /// are still removed, and the name passed in is used for the audit entry. When the provider
        /// resolves, its own name replaces the one passed in. The audit entry gets no database
        /// context.
        /// </summary>
        internal static void DeleteDataProviderFromDatabaseTables(global::Meldanix.ISession session, IConfigDataAccessLegacy dataAccess, long dataProviderID, string dataProviderName)
        {
            IDataProvider dataProvider = ReportingDashboardsProvider.GetRequiredService<IDataProviderProvider>().FromID(session, dataProviderID);
            long? dataProviderBlobID = (dataProvider != null) ? new long?(dataProvider.DataProviderBlobID) : null;
            string providerName;
            if (dataProvider == null)
            {
                providerName = null;
            }
            else
            {
                providerName = dataProvider.Name;
            }
            dataProviderName = (providerName ?? dataProviderName);
            DeleteDataProviderCommand.DeleteDataProviderFromDatabaseTables(session, dataAccess, session.DataSourceName, dataProviderID, dataProviderBlobID, dataProviderName, null);
        }

        /// <summary>
        /// The blob is deleted first, and only when a blob ID is given. Each query binds the
        /// provider ID to its single value placeholder. Rows in the dashboard-link, column,
        /// property, user and user-dashboard-column tables go before the provider row, which is
        /// removed last. The audit entry is written only after every delete.
        /// </summary>
        private static void DeleteDataProviderFromDatabaseTables(global::Meldanix.ISession session, IConfigDataAccessLegacy dataAccess, string dataSourceName, long dataProviderID, long? dataProviderBlobID, string dataProviderName, DatabaseContext databaseContext = null)
        {
            if (dataProviderBlobID != null)
            {
                BlobAccess<rptdataproviderxmlblob>.DeleteBlob(dataSourceName, dataProviderBlobID.Value);
            }
            dataAccess.Delete_New(DeleteDataProviderCommand._deleteFromRptdashboardxprovider, new object[] { dataProviderID });
            dataAccess.Delete_New(DeleteDataProviderCommand._deleteFromRptdataproviderxcols, new object[] { dataProviderID });
            dataAccess.Delete_New(DeleteDataProviderCommand._deleteFromRptdataproviderprops, new object[] { dataProviderID });
            dataAccess.Delete_New(DeleteDataProviderCommand._deleteFromRptdataproviderxuser, new object[] { dataProviderID });
            dataAccess.Delete_New(DeleteDataProviderCommand._deleteFromUserdashboardxcols, new object[] { dataProviderID });
            dataAccess.Delete_New(DeleteDataProviderCommand._deleteFromRptdataprovider, new object[] { dataProviderID });
            DataProviderLogAuditEntry.Log(session, new DataProviderDeletedArgs(dataProviderID, dataProviderName), databaseContext);
        }

        /// <summary>
        /// Built once and reused. Each query matches rows by provider number through one value
        /// parameter supplied when it runs.
        /// </summary>
        private static readonly IModifierQuery _deleteFromRptdashboardxprovider = Delete<rptdashboardxprovider>.Where.Column(rptdashboardxprovider.Columns.RPTPROVIDERNUM).Equals.Value.EndQuery;

        private static readonly IModifierQuery _deleteFromRptdataproviderxcols = Delete<rptdataproviderxcols>.Where.Column(rptdataproviderxcols.Columns.RPTPROVIDERNUM).Equals.Value.EndQuery;

        private static readonly IModifierQuery _deleteFromRptdataproviderprops = Delete<rptdataproviderprops>.Where.Column(rptdataproviderprops.Columns.RPTPROVIDERNUM).Equals.Value.EndQuery;

        private static readonly IModifierQuery _deleteFromRptdataproviderxuser = Delete<rptdataproviderxuser>.Where.Column(rptdataproviderxuser.Columns.RPTPROVIDERNUM).Equals.Value.EndQuery;

        private static readonly IModifierQuery _deleteFromUserdashboardxcols = Delete<userdashboardxcols>.Where.Column(userdashboardxcols.Columns.RPTPROVIDERNUM).Equals.Value.EndQuery;

        private static readonly IModifierQuery _deleteFromRptdataprovider = Delete<rptdataprovider>.Where.Column(rptdataprovider.Columns.RPTPROVIDERNUM).Equals.Value.EndQuery;

        private readonly long _dataProviderID;
    }
}
