/*
 * Adds or updates user and group memberships of one category. The rows come from the command's
 * "data" list. PreExecute requires Share rights on the category given by "ID" and requires every
 * row to name that category. Execute then writes each row keyed by category, user type and user
 * number, and returns the category's serialized memberships.
 */
using Meldanix.Data.Legacy;
using Meldanix.ReportingDashboards;
using Meldanix.ReportingDashboards.Services;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using FenteLor;
using Meldanix.Types;
using Meldanix.Localization;
using System;
using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Enumerations;

namespace Meldanix.Core.ReportServices.Configuration.Commands.Categories
{
	[CommandHandler(CommandType.UpdateUserForCategory)]
	internal class UpdateUserForCategoryCommand : CommandHandler
	{
		private readonly List<dashboardcategoryxuser> _dbObjects;

		private readonly long _categoryID;

		public UpdateUserForCategoryCommand(Element cmdData)
			: base(cmdData)
		{
			RequireLockScope = false;
			// The ID used by the rights check. Every row in the data must carry it as categorynum.
			_categoryID = Convert.ToInt64(cmdData["ID"]);
			ElementList elementList = cmdData["data"] as ElementList;
			_dbObjects = new List<dashboardcategoryxuser>();
			foreach (Element item in elementList)
			{
				_dbObjects.Add(item.ToDataObject<dashboardcategoryxuser>());
			}
		}

		internal override void PreExecute(ExecuteCommandArgs args)
		{
			base.PreExecute(args);
			ICategoryService requiredService = ReportingDashboardsProvider.GetRequiredService<ICategoryService>();
			if (!requiredService.HasAccessLevel(args.Session, _categoryID, CategoryXUserFlags.Share))
			{
				throw new MeldanixException(Strings.GetString("STR_RS_DOES_NOT_HAVE_SHARE_RIGHTS"), "NORIGHTS");
			}
			foreach (dashboardcategoryxuser dbObject in _dbObjects)
			{
				// A row naming any other category is refused with the no-rights error, because
				// rights were only checked for _categoryID.
				if (dbObject.categorynum != _categoryID)
				{
					throw new MeldanixException(Strings.GetString("STR_RS_DOES_NOT_HAVE_SHARE_RIGHTS"), "NORIGHTS");
				}
			}
		}

		internal override void Execute(ExecuteCommandArgs args)
		{
			// No owner check is made here, and the category is not looked up, unlike in the
			// removal command.
			foreach (dashboardcategoryxuser dbObject in _dbObjects)
			{
				// The where clause keys each row on all three columns, so user 12 of type 0 and
				// group 12 of type 1 are handled as different memberships.
				WhereClause whereClause = new WhereClause();
				whereClause.Add(dashboardcategoryxuser.Columns.CATEGORYNUM, dbObject.categorynum);
				whereClause.Add(dashboardcategoryxuser.Columns.USERTYPE, dbObject.usertype);
				whereClause.Add(dashboardcategoryxuser.Columns.USERNUM, dbObject.usernum);
				args.DataAccess.InsertOrUpdate(dbObject, whereClause);
			}
			// The response is serialized after every row has been written, so it reflects the
			// whole batch.
			args.Result.SetResponse(this, ConfigurationSerializer.SerializeCategory(args.Session, args.DataAccess, _categoryID, "dashboardcategoryxuser"));
		}
	}
}
