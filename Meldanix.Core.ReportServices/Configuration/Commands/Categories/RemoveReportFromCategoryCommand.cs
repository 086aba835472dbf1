using Meldanix.Core.ReportServices.Audit;
using Meldanix.Core.ReportServices.ServiceErrors;
using Meldanix.Services.Common;
using Meldanix.Types;
using Meldanix.Common.Core;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Enumerations;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards;
using FenteLor;

namespace Meldanix.Core.ReportServices.Configuration.Commands.Categories
{
	[CommandHandler(CommandType.RemoveReportFromCategory)]
	internal class RemoveReportFromCategoryCommand : RemoveItemFromCategoryCommand
	{
		/// <summary>
		/// Handles the RemoveReportFromCategory command by supplying report specifics to the shared
		/// category-removal flow: a report existence check, a report audit entry, the response
		/// element name "reports" and serialization as reports.
		/// </summary>
		public RemoveReportFromCategoryCommand(Element cmdData)
			: base(cmdData)
		{
		}

		internal override void Execute(ExecuteCommandArgs args)
		{
			InnerExecute(args, ConfigLockType.Report, "reports");
		}

		protected override void Log(ExecuteCommandArgs args, dashboardxcategory dxc)
		{
			// The link row's dashboardnum field carries the report ID here, and it is passed as
			// such to the report audit entry.
			ReportLogAuditEntry.Log(args.Session, new ReportRemovedFromCategoryArgs(dxc.dashboardnum, dxc.categorynum), args.Context);
		}

		protected override void VerifyItemExists(ExecuteCommandArgs args, long itemID)
		{
			// This lookup only confirms that the report exists. The Share check on the category is
			// done in the base PreExecute.
			IReport report = Report.FromIDInsecure(args.DataSourceName, itemID);
			if (report == null)
			{
				throw new ItemNotFoundError(ConfigLockType.Report, itemID);
			}
		}
	}
}
