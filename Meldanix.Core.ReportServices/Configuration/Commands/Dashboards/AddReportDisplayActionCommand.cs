/*
 * Handles the report form of the add-display-action command. The base class reads the batch of
 * actions and their data maps, checks that each action names this item and a defined event type,
 * inserts each action followed by its maps, and updates the item's modification date once. This
 * subclass adds the report access and mode checks and writes report audit entries. Returning
 * ConfigLockType.Report makes the base class treat the item as a report when it updates the date
 * and serializes the response.
 */
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Enumerations;
using Meldanix.Core.ReportServices;
using Meldanix.Core.ReportServices.Audit;
using Meldanix.Core.ReportServices.ServiceErrors;
using Meldanix.Data.Legacy;
using Meldanix.Localization;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.Core.ReportServices.Configuration.Commands.Dashboards
{
    [Meldanix.Core.ReportServices.Configuration.CommandHandler(CommandType.AddReportDisplayAction)]
    internal class AddReportDisplayActionCommand : AddItemDisplayActionCommand
    {
        public AddReportDisplayActionCommand(Element cmdData) : base(cmdData) { }

        internal override void PreExecute(ExecuteCommandArgs args)
        {
            base.PreExecute(args);

            // An ID of 0 skips the access check; otherwise at least basic access is required.
            if(_itemID != 0 && !Report.CheckUserAccessLevel(args.Session, _itemID, ItemAccessLevel.BasicAccess))
            {
                throw new InsufficientPrivilegeError(ConfigLockType.Report, _itemID);
            }

            var report = Report.FromIDInsecure(args.DataSourceName, _itemID);
            // A missing report passes; an existing one must be normal or public.
            if(report != null && !report.IsNormal && !report.IsPublic)
            {
                throw new MeldanixException(Strings.GetString("STR_RS_REPORT_NEEDS_TO_BE_NORMAL_PUBLIC"), "INCORRECT_MODE");
            }
        }

        protected override ConfigLockType ConfigLockType
        {
            get { return ConfigLockType.Report; }
        }

        /// <summary>
        /// The base class calls this once per action, after that action and its data maps are
        /// inserted, so the dashboardactnum in the audit entry comes from the action's insert.
        /// </summary>
        protected override void Log(ExecuteCommandArgs args, dashboardaction dact)
        {
            ReportLogAuditEntry.Log(args.Session,
                 new ReportDisplayActionAddedArgs(dact.dashboardnum, dact.dashboardactnum, dact.caption), context: args.Context);
        }
    }
}
