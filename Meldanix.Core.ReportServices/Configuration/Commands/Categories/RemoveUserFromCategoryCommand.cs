/*
 * Removes user and group memberships from one category. The constructor reads the category ID and
 * the "data" list of membership rows. PreExecute requires Share rights on that category and
 * requires every row to name it. Execute deletes each row by category, user type and user number,
 * then returns the category's serialized memberships. The category owner, as a user of type zero,
 * can't be removed.
 */
using Meldanix.ReportingDashboards;
using Meldanix.ReportingDashboards.Providers;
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
	[CommandHandler(CommandType.RemoveUserFromCategory)]
	internal class RemoveUserFromCategoryCommand : CommandHandler
	{
		private readonly List<dashboardcategoryxuser> _dbObjects;

		private readonly long _categoryID;

		public RemoveUserFromCategoryCommand(Element cmdData)
			: base(cmdData)
		{
			RequireLockScope = false;
			// This is the category the rights check uses, and every row in the data must match it.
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
				// Rights are checked only for _categoryID, so a row naming another category is
				// refused with the same no-rights error instead of being deleted.
				if (dbObject.categorynum != _categoryID)
				{
					throw new MeldanixException(Strings.GetString("STR_RS_DOES_NOT_HAVE_SHARE_RIGHTS"), "NORIGHTS");
				}
			}
		}

		internal override void Execute(ExecuteCommandArgs args)
		{
			ICategory category = ReportingDashboardsProvider.GetRequiredService<ICategoryProvider>().FromID(args.Session.DataSourceName, _categoryID);
			// If the category no longer exists, the command ends without deleting anything and
			// without setting a response.
			if (category == null)
			{
				return;
			}
			foreach (dashboardcategoryxuser dbObject in _dbObjects)
			{
				// The owner check runs row by row inside the delete loop, so earlier rows in the
				// list have already been deleted when it throws. A group whose number equals the
				// owner ID is not protected, because usertype must be zero.
				if (category.OwnerID == dbObject.usernum && dbObject.usertype == 0)
				{
					throw new InvalidOperationException(Strings.GetString("STR_RS_CAN_NOT_REMOVE_OWNER", UtilityMethods.AsString(ConfigLockType.Category)));
				}
				// All three key columns must match, so user 12 of type 0 and group 12 of type 1
				// are separate rows and only the listed one is removed.
				args.DataAccess.Delete_New(global::Meldanix.Data.Delete<dashboardcategoryxuser>.Where.Column(dashboardcategoryxuser.Columns.CATEGORYNUM).Equals.Value.And.
					Column(dashboardcategoryxuser.Columns.USERTYPE).Equals.Value.And.
					Column(dashboardcategoryxuser.Columns.USERNUM).Equals.Value.EndQuery, new object[3]
				{
						dbObject.categorynum,
						dbObject.usertype,
						dbObject.usernum
				});
			}
			// The response reflects the category's membership table after the deletes.
			args.Result.SetResponse(this, ConfigurationSerializer.SerializeCategory(args.Session, args.DataAccess, _categoryID, "dashboardcategoryxuser"));
		}
	}
}
