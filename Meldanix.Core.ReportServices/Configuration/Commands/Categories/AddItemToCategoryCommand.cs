/*
 * Handles commands that link dashboards or reports to categories. The constructor turns each
 * element of the command's "data" list into a dashboardxcategory row, and PreExecute checks every
 * row. The two subclasses supply the item-existence check, the audit entry and the response label
 * that InnerExecute uses. InnerExecute writes and logs each row, then serializes each distinct
 * item once and returns the list under "dashboards" or "reports".
 */
using System;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Enumerations;
using Meldanix.Common.Core.ReportServices.Flags;
using Meldanix.Core.ReportServices.ServiceErrors;
using Meldanix.Data;
using Meldanix.Logging;
using Meldanix.ReportingDashboards.Providers;
using Meldanix.ReportingDashboards.Services;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.Core.ReportServices.Configuration.Commands.Categories
{
	abstract internal class AddItemToCategoryCommand : CommandHandler
	{
		/// <summary>
		/// Splitting on spaces gives the one-element option list {"dashboardxcategory"}, which is
		/// passed to the serializer for every returned item.
		/// </summary>
		const string _CONFIG_OPTION_LIST = "dashboardxcategory";

		/// <summary>
		/// Rows are parsed once from the command data and the same list drives both validation and
		/// writing; dashboardnum holds a dashboard or a report ID, depending on the subclass.
		/// </summary>
		private readonly List<dashboardxcategory> _dbObjects;

		protected AddItemToCategoryCommand(Element cmdData) : base(cmdData)
		{
			RequireLockScope = false;
			var dashboardxcategories = (ElementList)cmdData["data"];
			_dbObjects = new List<dashboardxcategory>();
			foreach (Element ele in dashboardxcategories)
			{
				_dbObjects.Add(ele.ToDataObject<dashboardxcategory>());
			}
		}

		internal override void PreExecute(ExecuteCommandArgs args)
		{
			var categoryProvider = ReportingDashboardsProvider.GetRequiredService<ICategoryProvider>();
			var categoryService = ReportingDashboardsProvider.GetRequiredService<ICategoryService>();

			foreach (var dbObject in _dbObjects)
			{
				// Each row must have an existing item, an existing category and Share access on
				// that category; the first failing row throws and later rows are not checked.
				VerifyItemExists(args, dbObject.dashboardnum);

				var category = categoryProvider.FromID(args.DataSourceName, dbObject.categorynum);
				if (category == null)
				    throw new ItemNotFoundError(ConfigLockType.Category, dbObject.categorynum);

				// Check that the user has permission to use this category.
				if (!categoryService.HasAccessLevel(args.Session, dbObject.categorynum, CategoryXUserFlags.Share))
					throw new InsufficientPrivilegeError(ConfigLockType.Category, dbObject.categorynum);
			}
		}

		protected void InnerExecute(ExecuteCommandArgs args, ConfigLockType lockType, String responseElementName)
		{
			// Collects item IDs so that an item linked to several categories is serialized once;
			// rows (item 5, category 1) and (item 5, category 2) give one response entry for 5.
			var modifiedItemIds = new HashSet<long>();

			foreach (dashboardxcategory dbObject in _dbObjects)
			{
				// The query finds the existing link by its category and item pair and changes only
				// its flags; InsertOrUpdate_New receives the full row alongside it.
				var query = Update<dashboardxcategory>.Set
					.Column(dashboardxcategory.Columns.FLAGS).Equals.ConstantValue(dbObject.flags)
					.Where
						.Column(dashboardxcategory.Columns.CATEGORYNUM).Equals.ConstantValue(dbObject.categorynum)
						.And.Column(dashboardxcategory.Columns.DASHBOARDNUM).Equals.ConstantValue(dbObject.dashboardnum)
					.EndQuery;
				args.DataAccess.InsertOrUpdate_New(dbObject, query);
				// Writes one audit entry per row through the subclass, so dashboard and report
				// links go to their own audit logs.
				Log(args, dbObject);

				if (!modifiedItemIds.Contains(dbObject.dashboardnum))
					modifiedItemIds.Add(dbObject.dashboardnum);
			}

			var responseList = new ElementList();
			foreach (var itemId in modifiedItemIds)
			{
				Element item = ConfigurationSerializer.SerializeItem(args.Session, args.DataAccess, itemId,
					lockType, _CONFIG_OPTION_LIST.Split(' '));

				// Each serialized entry carries its item ID under "id".
				item["id"] = itemId;
				responseList.AddFast(item);
			}

			var response = new Element();
			// The list sits under the subclass's label, for example "dashboards" for
			// AddDashboardToCategoryCommand.
			response[responseElementName] = responseList;
			args.Result.SetResponse(this, response);
		}

		/// <summary>
		/// Subclasses write the audit entry for one link row.
		/// </summary>
		abstract protected void Log(ExecuteCommandArgs args, dashboardxcategory dxc);
		/// <summary>
		/// Subclasses throw ItemNotFoundError when no dashboard or report has itemID.
		/// </summary>
		abstract protected void VerifyItemExists(ExecuteCommandArgs args, long itemID);
	}

	[CommandHandler(CommandType.AddDashboardToCategory)]
	internal class AddDashboardToCategoryCommand : AddItemToCategoryCommand
	{
		public AddDashboardToCategoryCommand(Element cmdData) : base(cmdData) { }

		internal override void Execute(ExecuteCommandArgs args)
		{
			InnerExecute(args, ConfigLockType.Dashboard, "dashboards");
		}

		protected override void Log(ExecuteCommandArgs args, dashboardxcategory dxc)
		{
			var auditArgs = new Audit.DashboardAddedToCategoryArgs(dxc.dashboardnum, dxc.categorynum);
			Audit.DashboardLogAuditEntry.Log(args.Session, auditArgs, args.Context);
		}

		protected override void VerifyItemExists(ExecuteCommandArgs args, long itemID)
		{
			// Only existence is tested here; the caller's right to use the category is checked
			// separately in PreExecute.
			if (Dashboard.FromIDInsecure(args.DataSourceName, itemID) == null)
				throw new ItemNotFoundError(ConfigLockType.Dashboard, itemID);
		}
	}

	[CommandHandler(CommandType.AddReportToCategory)]
	internal class AddReportToCategoryCommand : AddItemToCategoryCommand
	{
		public AddReportToCategoryCommand(Element cmdData) : base(cmdData) { }

		internal override void Execute(ExecuteCommandArgs args)
		{
			InnerExecute(args, ConfigLockType.Report, "reports");
		}

		protected override void Log(ExecuteCommandArgs args, dashboardxcategory dxc)
		{
			var auditArgs = new Audit.ReportAddedToCategoryArgs(dxc.dashboardnum, dxc.categorynum);
			Audit.ReportLogAuditEntry.Log(args.Session, auditArgs, args.Context);
		}

		protected override void VerifyItemExists(ExecuteCommandArgs args, long itemID)
		{
			if (Report.FromIDInsecure(args.DataSourceName, itemID) == null)
				throw new ItemNotFoundError(ConfigLockType.Report, itemID);
		}
	}
}
