/*
 * Removes display actions from a report through RemoveItemDisplayActionCommand, which stores them
 * as dashboardaction rows. This class adds the report edit-rights and mode checks, selects the
 * REPORT lock type, and logs each removal as a report audit entry.
 */
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Enumerations;
using Meldanix.Core.ReportServices.Audit;
using Meldanix.Core.ReportServices.Configuration.Commands;
using Meldanix.Core.ReportServices.ServiceErrors;
using Meldanix.Localization;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using FenteLor;
using Meldanix.Types;
namespace Meldanix.Core.ReportServices.Configuration.Commands.Dashboards
{
    [CommandHandler(CommandType.RemoveReportDisplayAction)]
    internal class RemoveReportDisplayActionCommand : RemoveItemDisplayActionCommand
    {
        public RemoveReportDisplayActionCommand(Element cmdData)
            : base(cmdData)
        {
        }
        internal override void PreExecute(ExecuteCommandArgs args)
        {
            base.PreExecute(args);
            // When the ID is 0, the edit-rights check is skipped, leaving only the base ID-match
            // check and the mode check.
            if (_itemID != 0 && !Report.CheckUserAccessLevel(args.Session, _itemID, ItemAccessLevel.CanEdit, null))
            {
                throw new InsufficientPrivilegeError(ConfigLockType.REPORT, _itemID);
            }
            var report = Report.FromIDInsecure(args.DataSourceName, _itemID);
            if (report != null && !report.IsNormal && !report.IsPublic)
            {
                throw new MeldanixException(Strings.GetString("STR_RS_REPORT_NEEDS_TO_BE_NORMAL_PUBLIC"), "INCORRECT_MODE");
            }
        }
        protected override ConfigLockType ConfigLockType => ConfigLockType.REPORT;
        protected override void Log(ExecuteCommandArgs args, dashboardaction dact)
        {
            // Here dashboardnum holds the report ID, since the base class checked that it equals
            // _itemID.
            ReportLogAuditEntry.Log(args.Session, new ReportDisplayActionRemovedArgs(dact.dashboardnum, dact.dashboardactnum, dact.caption), args.Context);
        }
    }
}
