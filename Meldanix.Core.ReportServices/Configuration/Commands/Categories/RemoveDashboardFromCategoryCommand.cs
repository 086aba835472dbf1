/*
 * Handles the RemoveDashboardFromCategory command by plugging dashboard specifics into the shared
 * category-removal flow. It supplies the existence check, a dashboard audit entry and the response
 * element name "dashboards", and it serializes items as dashboards.
 */
using Meldanix.Core.ReportServices.Audit;
using Meldanix.Core.ReportServices.ServiceErrors;
using Meldanix.ReportingDashboards;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using FenteLor;
using Meldanix.Types;
using Meldanix.Common.Core;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Enumerations;

namespace Meldanix.Core.ReportServices.Configuration.Commands.Categories
{
	[CommandHandler(CommandType.RemoveDashboardFromCategory)]
	internal class RemoveDashboardFromCategoryCommand : RemoveItemFromCategoryCommand
	{
		public RemoveDashboardFromCategoryCommand(Element cmdData)
			: base(cmdData)
		{
		}

		internal override void Execute(ExecuteCommandArgs args)
		{
			InnerExecute(args, ConfigLockType.Dashboard, "dashboards");
		}

		protected override void Log(ExecuteCommandArgs args, dashboardxcategory dxc)
		{
			// Called once for each removed link, right after its row is deleted, so every removal
			// gets its own audit entry.
			DashboardLogAuditEntry.Log(args.Session, new DashboardRemovedFromCategoryArgs(dxc.dashboardnum, dxc.categorynum), args.Context);
		}

		protected override void VerifyItemExists(ExecuteCommandArgs args, long itemID)
		{
			// This lookup only confirms that the dashboard exists. Rights are checked on the
			// category in the base PreExecute.
			IDashboard dashboard = Dashboard.FromIDInsecure(args.DataSourceName, itemID);
			if (dashboard == null)
			{
				throw new ItemNotFoundError(ConfigLockType.Dashboard, itemID);
			}
		}
	}
}
