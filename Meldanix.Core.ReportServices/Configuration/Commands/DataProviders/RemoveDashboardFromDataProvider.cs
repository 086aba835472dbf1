/*
 * Deletes a batch of dashboard-to-data-provider links given as rows in the command's "data" list.
 * The constructor turns each row into a link object. PreExecute skips its checks when the product
 * privilege has DisableSecurity_ReportServices set; otherwise it requires that the caller can edit
 * every named dashboard and may manipulate its data providers. Execute then deletes each link
 * along with its per-user column rows, writes two audit entries per link, and answers with each
 * touched dashboard serialized once under "dashboards".
 */
namespace Meldanix.Core.ReportServices.Configuration.Commands.DataProviders;

using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Enumerations;
using Meldanix.Core.ReportServices;
using Meldanix.Core.ReportServices.Audit;
using Meldanix.Core.ReportServices.ServiceErrors;
using Meldanix.Data.Legacy;
using Meldanix.Public.Generic;
using Meldanix.ReportingDashboards.Shared;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using FenteLor;
using Meldanix.Types;

// ReportServices->RemoveDashboardFromDataProvider
// Remove Dashboard x Data Provider relationship(s)
[CommandHandler(CommandType.RemoveDashboardFromDataProvider)]
internal class RemoveDashboardFromDataProvider : CommandHandler
{
    /// <summary>
    /// One entry per link to remove; only dashboardnum and rptprovidernum are read from it later.
    /// </summary>
    private readonly List<rptdashboardxprovider> _dbObjects;

    public RemoveDashboardFromDataProvider(Element cmdData)
        : base(cmdData)
    {
        // Don't need a config lock scope because the command is doing the config stuff
        RequireLockScope = false;
        var data = (ElementList)cmdData["data"];
        _dbObjects = new List<rptdashboardxprovider>();
        foreach (var element in data)
        {
            _dbObjects.Add(DataObjectUtils.ToDataObject<rptdashboardxprovider>(element));
        }
    }

    internal override void PreExecute(ExecuteCommandArgs args)
    {
        var productPrivilege = Module.GetProductPrivilege(args.Session);
        if (FlagUtility.IsFlagSet(productPrivilege, ProductPrivilegeFlags.DisableSecurity_ReportServices)) return;

        // A single dashboard failing either check throws before Execute runs, so nothing is
        // deleted.
        foreach (var dashboardxprovider in _dbObjects)
        {
            var dashboardnum = dashboardxprovider.dashboardnum;
            if (!Dashboard.CheckUserAccessLevel(args.Session, dashboardnum, ItemAccessLevel.Edit, null) ||
                !Dashboard.CheckUserPermissions(args.Session, dashboardnum, Common.Core.ReportServices.Flags.ItemXUserFlags.MANIPULATE_DASHBOARDDATAPROVIDERS))
            {
                throw new InsufficientPrivilegeError(ConfigLockType.Dashboard, dashboardnum);
            }
        }
    }

    internal override void Execute(ExecuteCommandArgs args)
    {
        // Collects each dashboard once, so a request removing three providers from dashboard 7
        // serializes dashboard 7 only once in the response.
        var dashboardnums = new HashSet<long>();

        foreach (var dbObject in _dbObjects)
        {
            // The same two-column filter, dashboard number plus provider number, drives both
            // deletes below.
            var where = new WhereClause();
            where.Add(rptdashboardxprovider.Columns.DASHBOARDNUM, dbObject.dashboardnum);
            where.Add(rptdashboardxprovider.Columns.RPTPROVIDERNUM, dbObject.rptprovidernum);

            args.DataAccess.Delete<userdashboardxcols>(where);//must delete from here first, before deleting the relationship
            args.DataAccess.Delete<rptdashboardxprovider>(where);

            // Each removal is recorded from both sides: once against the dashboard and once
            // against the data provider.
            DashboardLogAuditEntry.Log(args.Session, new DashboardRemovedDataProviderArgs(dbObject.dashboardnum, dbObject.rptprovidernum), args.Context);
            DataProviderLogAuditEntry.Log(args.Session, new DataProviderRemovedFromDashboardArgs(dbObject.rptprovidernum, dbObject.dashboardnum), args.Context);

            if (!dashboardnums.Contains(dbObject.dashboardnum))
            {
                dashboardnums.Add(dbObject.dashboardnum);
            }
        }

        var dashObjects = new ElementList();
        foreach (var num in dashboardnums)
        {
            // Serialization runs after all deletes, so each dashboard shows only the provider
            // links it still has.
            var e = ConfigurationSerializer.SerializeDashboard(args.Session, args.DataAccess, num, "rptdashboardxprovider");
            e["id"] = num;
            dashObjects.AddFast(e);
        }

        var response = new Element();
        response["dashboards"] = dashObjects;
        args.Result.SetResponse(this, response);
    }
}
