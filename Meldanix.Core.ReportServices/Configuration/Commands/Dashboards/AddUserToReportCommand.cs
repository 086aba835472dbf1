/*
 * Handles the report form of the share command. The base class reads the dashboardxuser rows and
 * rejects the whole request if any row names another item or an undefined role. It then inserts or
 * updates each row, writes audit entries and returns the serialized config. This subclass requires
 * share rights on the report or the administration privilege, and requires an existing report to
 * be normal or public.
 */
using Meldanix.Common;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Enumerations;
using Meldanix.Common.Core.ReportServices.Flags;
using Meldanix.Core.ReportServices.Audit;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Localization;
using Meldanix.Logging;
using Meldanix.ReportingDashboards.Data;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.Core.ReportServices.Configuration.Commands.Dashboards
{
    [Meldanix.Core.ReportServices.Configuration.CommandHandler(CommandType.AddUserToReport)]
    internal class AddUserToReportCommand : AddUserToItemCommand
    {
        public AddUserToReportCommand(Element cmdData) : base(cmdData) { }

        internal override void PreExecute(ExecuteCommandArgs args)
        {
            // The base checks run first, so a row with a mismatched ID or an undefined role fails
            // before any permission lookup.
            base.PreExecute(args);

            //Only Owner with share rights can share dashboards and report - P-110043
            if(!(Report.CheckUserPermissions(args.Session, _itemID, ItemXUserFlags.ShareRights, args.DataAccess) ||
                    Module.GetProductPrivilege(args.Session).IsFlagSet(ProductPrivilegeFlags.ETANAdministration)))
                throw new Meldanix.Types.MeldanixException(Meldanix.Localization.Strings.GetString("STR_RS_DOES_NOT_HAVE_SHARE_RIGHTS"), 
                    "NORIGHTS");

            // The report is looked up by data source name, not through the session, and only after
            // the rights check above has passed.
            Report report = Report.FromIDInsecure(args.DataSourceName, _itemID);
            // A missing report skips all writes; only the serialized config is returned.
            _skipProcessing = (report == null);
            // Sharing requires the report to be normal or public.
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
        /// The base class calls this once per row with no column or value, then once for each
        /// column. columnName and value stay null for the row-level entry, and the base class does
        /// not use the returned value.
        /// </summary>
        protected override long Log(ExecuteCommandArgs args, dashboardxuser dxu, string columnName, object value)
        {
            return ReportLogAuditEntry.Log(args.Session, new ReportSharedArgs(_itemID, dxu.usernum, dxu.usertype, columnName, value), context: args.Context);
        }
    }
}
