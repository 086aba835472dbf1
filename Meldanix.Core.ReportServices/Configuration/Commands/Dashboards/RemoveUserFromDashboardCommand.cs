/*
 * Stops sharing a dashboard with selected entries, building on RemoveUserFromItemCommand.
 * PreExecute requires the dashboard to load for the session and the caller to be its owner or a
 * product administrator. It also requires that no removed entry is the dashboard's owner with user
 * type 0, and that the dashboard is normal or public. Each removal is audited as an unshare.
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
    [CommandHandler(CommandType.RemoveUserFromDashboard)]
    internal class RemoveUserFromDashboardCommand : RemoveUserFromItemCommand
    {
        public RemoveUserFromDashboardCommand(Element cmdData)
            : base(cmdData)
        {
        }
        internal override void PreExecute(ExecuteCommandArgs args)
        {
            base.PreExecute(args);
            // FromID takes the session, and a null result is reported as a privilege error rather
            // than as not-found.
            var dashboard = Dashboard.FromID(args.Session, _itemID);
            if (dashboard == null)
            {
                throw new InsufficientPrivilegeError(ConfigLockType.DASHBOARD, _itemID);
            }
            // Either ownership of the dashboard or the product administrator flag is enough to
            // pass.
            if (!Dashboard.CheckUserPermissions(args.Session, _itemID, ItemXUserFlags.IsOwner, args.DataAccess) && !FlagUtility.IsFlagSet(Module.GetProductPrivilege(args.Session), ProductPrivilegeFlags.PRODUCT_ADMINISTRATOR))
            {
                throw new MeldanixException(Strings.GetString("STR_RS_DOES_NOT_HAVE_SHARE_RIGHTS"), "NORIGHTS");
            }
            foreach (dashboardxuser dbObject in _dbObjects)
            {
                // Only an entry with user type 0 whose user number equals the owner is blocked. An
                // entry with that number and another type can still be removed.
                if (dashboard.Owner == dbObject.usernum && dbObject.usertype == 0)
                {
                    throw new Exception(Strings.GetString("STR_RS_CAN_NOT_REMOVE_OWNER", UtilityMethods.AsString(ConfigLockType.DASHBOARD)));
                }
            }
            if (dashboard != null && !dashboard.IsNormal && !dashboard.IsPublic)
            {
                throw new MeldanixException(Strings.GetString("STR_RS_DASHBOARD_NEEDS_TO_BE_NORMAL_PUBLIC"), "INCORRECT_MODE");
            }
        }
        protected override ConfigLockType ConfigLockType => ConfigLockType.DASHBOARD;
        protected override long Log(ExecuteCommandArgs args, dashboardxuser dxu)
        {
            return DashboardLogAuditEntry.Log(args.Session, new DashboardUnSharedArgs(_itemID, dxu.usernum, dxu.usertype), args.Context);
        }
    }
}
