/*
 * Removes display actions from a dashboard and adds dashboard-specific checks and auditing to
 * RemoveItemDisplayActionCommand. PreExecute first has the base class verify that the submitted
 * actions belong to the target ID, then requires edit rights and a normal or public dashboard.
 * Each removed action is logged as a dashboard audit entry.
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
    [CommandHandler(CommandType.RemoveDashboardDisplayAction)]
    internal class RemoveDashboardDisplayActionCommand : RemoveItemDisplayActionCommand
    {
        public RemoveDashboardDisplayActionCommand(Element cmdData)
            : base(cmdData)
        {
        }
        internal override void PreExecute(ExecuteCommandArgs args)
        {
            base.PreExecute(args);
            // An ID of 0 skips the edit-rights check.
            if (_itemID != 0 && !Dashboard.CheckUserAccessLevel(args.Session, _itemID, ItemAccessLevel.CanEdit, null))
            {
                throw new InsufficientPrivilegeError(ConfigLockType.DASHBOARD, _itemID);
            }
            var dashboard = Dashboard.FromIDInsecure(args.DataSourceName, _itemID);
            // A dashboard that cannot be found passes this check; only an existing one that is
            // neither normal nor public is rejected.
            if (dashboard != null && !dashboard.IsNormal && !dashboard.IsPublic)
            {
                throw new MeldanixException(Strings.GetString("STR_RS_DASHBOARD_NEEDS_TO_BE_NORMAL_PUBLIC"), "INCORRECT_MODE");
            }
        }
        protected override ConfigLockType ConfigLockType => ConfigLockType.DASHBOARD;
        protected override void Log(ExecuteCommandArgs args, dashboardaction dact)
        {
            // The audit entry records the action's caption, so the removal stays readable after
            // the row is deleted.
            DashboardLogAuditEntry.Log(args.Session, new DashboardDisplayActionRemovedArgs(dact.dashboardnum, dact.dashboardactnum, dact.caption), args.Context);
        }
    }
}
