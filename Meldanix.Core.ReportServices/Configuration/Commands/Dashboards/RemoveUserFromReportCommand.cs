/*
 * Stops sharing a report with selected entries, building on RemoveUserFromItemCommand, which
 * stores them as dashboardxuser rows. PreExecute requires the report to load for the session and
 * the caller to own it or be a product administrator. It also requires that no entry is the
 * report's owner with user type 0, and that the report is normal or public. Each removal is logged
 * as a report unshare audit entry.
 */
using System;
using Meldanix.Common;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Enumerations;
using Meldanix.Common.Core.ReportServices.Flags;
using Meldanix.Core.ReportServices.Audit;
using Meldanix.Core.ReportServices.Configuration.Commands;
using Meldanix.Core.ReportServices.ServiceErrors;
using Meldanix.Localization;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using FenteLor;
using Meldanix.Types;
namespace Meldanix.Core.ReportServices.Configuration.Commands.Dashboards
{
    [CommandHandler(CommandType.RemoveUserFromReport)]
    internal class RemoveUserFromReportCommand : RemoveUserFromItemCommand
    {
        public RemoveUserFromReportCommand(Element cmdData)
            : base(cmdData)
        {
        }
        internal override void PreExecute(ExecuteCommandArgs args)
        {
            base.PreExecute(args);
            // A report that the session cannot load is reported as a privilege error for the
            // REPORT lock type.
            var report = Report.FromID(args.Session, _itemID);
            if (report == null)
            {
                throw new InsufficientPrivilegeError(ConfigLockType.REPORT, _itemID);
            }
            if (!Report.CheckUserPermissions(args.Session, _itemID, ItemXUserFlags.IsOwner, args.DataAccess) && !FlagUtility.IsFlagSet(Module.GetProductPrivilege(args.Session), ProductPrivilegeFlags.PRODUCT_ADMINISTRATOR))
            {
                throw new MeldanixException(Strings.GetString("STR_RS_DOES_NOT_HAVE_SHARE_RIGHTS"), "NORIGHTS");
            }
            foreach (dashboardxuser dbObject in _dbObjects)
            {
                // For example, with owner 12, an entry for user 12 with type 0 stops the whole
                // command, while user 12 with type 1 is allowed.
                if (report.Owner == dbObject.usernum && dbObject.usertype == 0)
                {
                    throw new Exception(Strings.GetString("STR_RS_CAN_NOT_REMOVE_OWNER", UtilityMethods.AsString(ConfigLockType.REPORT)));
                }
            }
            if (report != null && !report.IsNormal && !report.IsPublic)
            {
                throw new MeldanixException(Strings.GetString("STR_RS_REPORT_NEEDS_TO_BE_NORMAL_PUBLIC"), "INCORRECT_MODE");
            }
        }
        protected override ConfigLockType ConfigLockType => ConfigLockType.REPORT;
        protected override long Log(ExecuteCommandArgs args, dashboardxuser dxu)
        {
            return ReportLogAuditEntry.Log(args.Session, new ReportUnSharedArgs(_itemID, dxu.usernum, dxu.usertype), args.Context);
        }
    }
}
