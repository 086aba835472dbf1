/*
 * Shared flow for commands that unlink items from categories. The constructor reads the command's
 * "data" list into dashboardxcategory rows. PreExecute checks, for each row, that the item exists
 * (through the subclass) and that the category exists and grants Share to the session.
 * InnerExecute deletes each link, logs it through the subclass, and returns the serialized state
 * of each distinct item under the subclass's element name. The dashboardnum column carries the
 * item ID for reports as well as for dashboards.
 */
using Meldanix.Core.ReportServices.ServiceErrors;
using Meldanix.ReportingDashboards;
using Meldanix.ReportingDashboards.Providers;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using FenteLor;
using Meldanix.Services.Common;
using Meldanix.Types;
using System;
using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Common.Core.ReportServices;

namespace Meldanix.Core.ReportServices.Configuration.Commands.Categories
{
	internal abstract class RemoveItemFromCategoryCommand : CommandHandler
	{
		/// <summary>
		/// Filled once in the constructor and read by both PreExecute and InnerExecute, so a
		/// duplicated row is checked and logged twice.
		/// </summary>
		private readonly List<dashboardxcategory> _dbObjects;

		protected abstract void Log(ExecuteCommandArgs args, dashboardxcategory dxc);

		protected abstract void VerifyItemExists(ExecuteCommandArgs args, long itemID);

		protected RemoveItemFromCategoryCommand(Element cmdData)
			: base(cmdData)
		{
			RequireLockScope = false;
			// If "data" is missing or is not a list, this is null and the loop below throws.
			ElementList elementList = cmdData["data"] as ElementList;
			_dbObjects = new List<dashboardxcategory>();
			foreach (Element item in elementList)
			{
				_dbObjects.Add(item.ToDataObject<dashboardxcategory>());
			}
		}

		internal override void PreExecute(ExecuteCommandArgs args)
		{
			ICategoryProvider requiredService = ReportingDashboardsProvider.GetRequiredService<ICategoryProvider>();
			foreach (dashboardxcategory dbObject in _dbObjects)
			{
				// Every row must pass all three checks. The first failure throws with the kind and
				// ID of what failed.
				VerifyItemExists(args, dbObject.dashboardnum);

				ICategory category = requiredService.FromID(args.DataSourceName, dbObject.categorynum);
				if (category == null)
				{
					throw new ItemNotFoundError(ConfigLockType.Category, dbObject.categorynum);
				}
				// Share on the category is the right required here. No right on the item itself is
				// checked.
				if (!category.HasAccessLevel(args.Session, CategoryXUserFlags.Share))
				{
					throw new InsufficientPrivilegeError(ConfigLockType.Category, dbObject.categorynum);
				}
			}
		}

		protected void InnerExecute(ExecuteCommandArgs args, ConfigLockType lockType, string responseElementName)
		{
			// Collects distinct item IDs so that an item unlinked from several categories is
			// serialized only once. For example, rows (5,1), (5,2) and (7,1) give items 5 and 7.
			HashSet<long> hashSet = new HashSet<long>();
			foreach (dashboardxcategory dbObject in _dbObjects)
			{
				// Deletes only the link row that matches both the item ID and the category ID. The
				// item and the category themselves remain.
				args.DataAccess.Delete_New(global::Meldanix.Data.Delete<dashboardxcategory>.Where.Column(dashboardxcategory.Columns.DASHBOARDNUM).Equals.Value.And.
					Column(dashboardxcategory.Columns.CATEGORYNUM).Equals.Value.EndQuery, new object[2] {
						dbObject.dashboardnum,
						dbObject.categorynum
					});
				Log(args, dbObject);
				if (!hashSet.Contains(dbObject.dashboardnum))
				{
					hashSet.Add(dbObject.dashboardnum);
				}
			}
			ElementList elementList = new ElementList();
			foreach (long dashboardnum in hashSet)
			{
				// Each item is serialized with its link table and tagged with its ID under "id",
				// so the caller can match entries in the response list.
				Element element = ConfigurationSerializer.SerializeItem(args.Session, args.DataAccess, dashboardnum, lockType, "dashboardxcategory");
				element["id"] = dashboardnum;
				elementList.AddFast(element);
			}
			Element element2 = new Element();
			element2[responseElementName] = elementList;
			args.Result.SetResponse(this, element2);
		}
	}
}
