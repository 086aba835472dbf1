/*
 * Handles the delete-dashboard command. It reads the dashboard ID from the command data and
 * supplies the dashboard lookup, the audit entry and the lock type to the shared deletion steps in
 * DeleteItemCommand.
 */
using System;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Enumerations;
using Meldanix.Core.ReportServices.Audit;
using Meldanix.Core.ReportServices.Configuration.Commands;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.Types;
namespace Meldanix.Core.ReportServices.Configuration.Commands.Dashboards
{
    [CommandHandler(CommandType.DeleteDashboard)]
    internal class DeleteDashboardCommand : DeleteItemCommand
    {
        public DeleteDashboardCommand(Element cmdData)
            : base(cmdData)
        {
            // A non-numeric value makes Convert throw here, during construction, before any access
            // check runs.
            _itemID = Convert.ToInt64(cmdData["dashboardid"]);
        }
        protected override Item GetItemImpl(ExecuteCommandArgs args)
        {
            return Dashboard.FromIDInsecure(args.DataSourceName, _itemID);
        }
        protected override void LogDeletion(ExecuteCommandArgs args, string itemName)
        {
            DashboardLogAuditEntry.Log(args.Session, new DashboardDeletedArgs(_itemID, itemName), args.Context);
        }
        protected override ConfigLockType ConfigLockType => ConfigLockType.DASHBOARD;
    }
}
