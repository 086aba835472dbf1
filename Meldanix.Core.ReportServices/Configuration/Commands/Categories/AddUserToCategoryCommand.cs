/*
 * Grants user entries rights on one category. The constructor reads the category ID from "ID" and
 * forces every row from "data" onto that category. PreExecute requires the caller to hold Share on
 * the category, and Execute writes each row and returns the serialized category.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Enumerations;
using Meldanix.Core.ReportServices.Audit;
using Meldanix.Data;
using Meldanix.Logging;
using Meldanix.ReportingDashboards.Providers;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.Core.ReportServices.Configuration.Commands.Categories
{
	[CommandHandler(CommandType.AddUserToCategory)]
	internal class AddUserToCategoryCommand : CommandHandler
	{
		private const string _CONFIG_OPTION_LIST = "dashboardcategoryxuser";

		private readonly List<dashboardcategoryxuser> _dbObjects;
		/// <summary>
		/// Taken from the command's "ID" and copied into every row, so no row can name a category
		/// other than the one whose Share right was checked.
		/// </summary>
		private readonly long _categoryID;

		public AddUserToCategoryCommand(Element cmdData) : base(cmdData)
		{
			RequireLockScope = false;
			_categoryID = Convert.ToInt64(cmdData["ID"]);
			var dashboardcategoryxusers = (ElementList)cmdData["data"];
			_dbObjects = new List<dashboardcategoryxuser>();
			foreach (Element ele in dashboardcategoryxusers)
			{
				var dbObject = ele.ToDataObject<dashboardcategoryxuser>();
				// Overrides any categorynum sent in the row data.
				dbObject.categorynum = _categoryID;
				_dbObjects.Add(dbObject);
			}
		}

		internal override void PreExecute(ExecuteCommandArgs args)
		{
			base.PreExecute(args);

			var catProvider = ReportingDashboardsProvider.GetRequiredService<ICategoryProvider>();
			// Looks up the caller's access to the category and returns its flags through the out
			// parameter, which the Share test below reads.
			catProvider.GuardVerifyUserCanAccess(args.Session, _categoryID, out var flags);

			// Check that the user has permission to set up sharing.
			if (!flags.IsFlagSet(CategoryXUserFlags.Share))
				throw new MeldanixException(Localization.Strings.GetString("STR_RS_DOES_NOT_HAVE_SHARE_RIGHTS"), "NORIGHTS", 0);
		}

		internal override void Execute(ExecuteCommandArgs args)
		{
			foreach (dashboardcategoryxuser dbObject in _dbObjects)
			{
				// The existing row is found by category, user type and user number, and only its
				// flags are set from the incoming row.
				var query = Update<dashboardcategoryxuser>.Set
					.Column(dashboardcategoryxuser.Columns.FLAGS).Equals.ConstantValue(dbObject.flags)
					.Where
						.Column(dashboardcategoryxuser.Columns.CATEGORYNUM).Equals.ConstantValue(dbObject.categorynum)
						.And.Column(dashboardcategoryxuser.Columns.USERTYPE).Equals.ConstantValue(dbObject.usertype)
						.And.Column(dashboardcategoryxuser.Columns.USERNUM).Equals.ConstantValue(dbObject.usernum)
					.EndQuery;
				args.DataAccess.InsertOrUpdate_New(dbObject, query);
		}

			// Splitting the one-word option list gives {"dashboardcategoryxuser"}, passed as the
			// only serialization option.
			args.Result.SetResponse(this, ConfigurationSerializer.SerializeCategory(args.Session, args.DataAccess, _categoryID, _CONFIG_OPTION_LIST.Split(' ')));
		}
	}
}
