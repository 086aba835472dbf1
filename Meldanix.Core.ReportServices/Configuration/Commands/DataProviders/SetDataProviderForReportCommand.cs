/*
 * Replaces the single data provider attached to a report with the one in the command's "data" row,
 * or detaches it when that row's provider number is 0. PreExecute requires edit access and
 * provider-manipulation permission on the report and, for a nonzero number, that the provider
 * exists. Execute deletes any existing link with its per-user column rows, inserts the new link,
 * and audits each step from both sides. It returns the report under "report".
 */
using System;

namespace Meldanix.Core.ReportServices.Configuration.Commands.DataProviders;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Enumerations;
using Meldanix.Core.ReportServices.Audit;
using Meldanix.Core.ReportServices.ServiceErrors;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.ReportingDashboards.Shared;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards.Services;
using FenteLor;
using Meldanix.Types;


// ReportServices->SetDataProviderForReport
// Sets the data provider on a report dashboard.  Only 1 can exist at a time.
[CommandHandler(CommandType.SetDataProviderForReport)]
internal class SetDataProviderForReportCommand : CommandHandler
{
    /// <summary>
    /// The requested link; its dashboardnum is the report number, and an rptprovidernum of 0 means
    /// no provider.
    /// </summary>
    private rptdashboardxprovider _dbObject;

    public SetDataProviderForReportCommand(Element cmdData)
        : base(cmdData)
    {
        // Don't need a config lock scope because the command is doing the config stuff
        RequireLockScope = false;
        var data = (Element) cmdData["data"];
        _dbObject = DataObjectUtils.ToDataObject<rptdashboardxprovider>(data);
    }

    internal override void PreExecute(ExecuteCommandArgs args)
    {
        var dashboardnum = _dbObject.dashboardnum;
        if (!Report.CheckUserAccessLevel(args.Session, dashboardnum, ItemAccessLevel.Edit, null) ||
            !Report.CheckUserPermissions(args.Session, dashboardnum, Common.Core.ReportServices.Flags.ItemXUserFlags.MANIPULATE_DASHBOARDDATAPROVIDERS))
        {
            throw new InsufficientPrivilegeError(ConfigLockType.Report, dashboardnum);
        }

        var dataProviderService = ReportingDashboardsProvider.GetRequiredService<IDataProviderService>();
        var rptprovidernum = _dbObject.rptprovidernum;
        // Zero passes without a lookup because it asks for removal rather than naming a provider.
        if (!(rptprovidernum == 0L || dataProviderService.ExistsInsecure(args.Session.DataSourceName, rptprovidernum)))
        {
            throw new ItemNotFoundError(ConfigLockType.DataProvider, rptprovidernum);
        }
    }

    /// <summary>
    /// Process the command
    /// - deletes the dashboard/dataprovider link
    /// - if the rptProviderNum is not 0, inserts the new dashboard/dataprovider link
    /// </summary>
    internal override void Execute(ExecuteCommandArgs args)
    {
        // The dashboardnum column holds the report number for this command.
        var reportID = _dbObject.dashboardnum;

        var where = new WhereClause();
        where.Add(rptdashboardxprovider.Columns.DASHBOARDNUM, reportID);

        var existingData = args.DataAccess.Get<rptdashboardxprovider>(where);
        // Null when the report has no link yet, which skips the removal branch.
        var oldDataProviderId = existingData?.rptprovidernum;

        // Example: report 12 is linked to provider 5 and the request names provider 9. The link to
        // 5 is deleted and logged, then the link to 9 is inserted and logged. A request for 0
        // instead stops after the delete.
        if (oldDataProviderId.HasValue)
        {
            // unset any old data provider for this report, and log it in the audit tables
            args.DataAccess.Delete<userdashboardxcols>(where);
            args.DataAccess.Delete<rptdashboardxprovider>(where);

            ReportLogAuditEntry.Log(args.Session, new ReportRemoveDataProviderArgs(reportID, oldDataProviderId.Value), args.Context);
            DataProviderLogAuditEntry.Log(args.Session, new DataProviderRemovedFromReportArgs(oldDataProviderId.Value, reportID), args.Context);
        }

        if (_dbObject.rptprovidernum != 0)
        {
            // Insert the new one
            args.DataAccess.Insert(_dbObject);

            ReportLogAuditEntry.Log(args.Session, new ReportSetDataProviderArgs(reportID, _dbObject.rptprovidernum), args.Context);
            DataProviderLogAuditEntry.Log(args.Session, new DataProviderSetToReportArgs(_dbObject.rptprovidernum, reportID), args.Context);
        }

        // The report is read back after the changes, so the response shows the link as it now
        // stands.
        var itemResponse = ConfigurationSerializer.SerializeItem(args.Session, args.DataAccess, reportID, ConfigLockType.Report, "rptdashboardxprovider");
        itemResponse["id"] = reportID;
        var response = new Element();
        response["report"] = itemResponse;
        args.Result.SetResponse(this, response);
    }
}
