/*
 * Handles the delete-report command by giving DeleteItemCommand the report ID, a report lookup, a
 * report audit entry and the REPORT lock type. The access checks and deletion steps are inherited
 * unchanged.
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
    [CommandHandler(CommandType.DeleteReport)]
    internal class DeleteReportCommand : DeleteItemCommand
    {
        public DeleteReportCommand(Element cmdData)
            : base(cmdData)
        {
            // The ID is read from the reportid field; a non-numeric value makes Convert throw
            // during construction.
            _itemID = Convert.ToInt64(cmdData["reportid"]);
        }
        protected override Item GetItemImpl(ExecuteCommandArgs args)
        {
            return Report.FromIDInsecure(args.DataSourceName, _itemID);
        }
        protected override void LogDeletion(ExecuteCommandArgs args, string itemName)
        {
            ReportLogAuditEntry.Log(args.Session, new ReportDeletedArgs(_itemID, itemName), args.Context);
        }
        protected override ConfigLockType ConfigLockType => ConfigLockType.REPORT;
    }
}
