/*
 * Deletes a category and everything tied to it, after PreExecute confirms that the caller holds
 * Share on the category. Execute removes the item links, then the user rights, then the category
 * row itself, each matched on the number read from "categoryid".
 */
using System;
using Meldanix.Common;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Enumerations;
using Meldanix.Data;
using Meldanix.Logging;
using Meldanix.ReportingDashboards.Services;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.Core.ReportServices.Configuration.Commands.Categories
{
	[CommandHandler(CommandType.DeleteCategory)]
	internal class DeleteCategoryCommand : CommandHandler
	{
		private readonly long _categoryID;

		public DeleteCategoryCommand(Element cmdData) : base(cmdData)
		{
			_categoryID = Convert.ToInt64(cmdData["categoryid"]);
		}

		internal override void PreExecute(ExecuteCommandArgs args)
		{
			base.PreExecute(args);

			var categoryService = Common.Core.ReportServices.ReportingDashboardsProvider.GetRequiredService<ICategoryService>();
			if (!categoryService.HasAccessLevel(args.Session, _categoryID, CategoryXUserFlags.Share))
				throw new MeldanixException(Localization.Strings.GetString("STR_RS_USER_DOES_NOT_HAVE_DELETE_RIGHTS"), "NO_RIGHTS", 0);
		}

		internal override void Execute(ExecuteCommandArgs args)
		{
			// With no context, no delete runs and the command ends without a response.
			if (args.Context == null)
				return;
			// Link rows and rights rows go first, so none is left referring to a category row that
			// no longer exists.
			args.Context.Execute(Delete<dashboardxcategory>.Where
					.Column(dashboardxcategory.Columns.CATEGORYNUM).Equals.Value
				.EndQuery, _categoryID);
			args.Context.Execute(Delete<dashboardcategoryxuser>.Where
					.Column(dashboardcategoryxuser.Columns.CATEGORYNUM).Equals.Value
				.EndQuery, _categoryID);
			args.Context.Execute(Delete<dashboardcategory>.Where
					.Column(dashboardcategory.Columns.CATEGORYNUM).Equals.Value
				.EndQuery, _categoryID);
		}
	}
}
