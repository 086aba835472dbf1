/*
 * Creates a category together with its item links and user rights. The constructor reads the
 * category row and the two child lists from the command. PreExecute rejects an empty or already
 * used name and callers without the CreateCategory privilege. Execute inserts the category, then
 * the user rows (adding an owner row when needed), then the item links, each tagged with the new
 * category's number, and returns the category serialized with all three parts.
 */
using System;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Enumerations;
using Meldanix.Common.Core.ReportServices.Flags;
using Meldanix.Core.ReportServices.ServiceErrors;
using Meldanix.Data;
using Meldanix.Logging;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.Core.ReportServices.Configuration.Commands.Categories
{
	[CommandHandler(CommandType.CreateCategory)]
	internal class CreateCategoryCommand : CommandHandler
	{
		private readonly dashboardcategory _dbObject;
		private readonly ElementList _dashboardxcategory;
		private readonly ElementList _dashboardcategoryxuser;

		public CreateCategoryCommand(Element cmdData) : base(cmdData)
		{
			RequireLockScope = false;
			var dashboardcategoryEle = (Element)cmdData["dashboardcategory"];
			_dbObject = dashboardcategoryEle.ToDataObject<dashboardcategory>();
			// TrimEnd with no characters removes trailing white space: "Sales  " becomes "Sales",
			// and "   " becomes empty, which PreExecute then rejects; a null name stays null.
			_dbObject.categoryname = _dbObject.categoryname?.TrimEnd(Array.Empty<char>());
			_dashboardcategoryxuser = (ElementList)cmdData["dashboardcategoryxuser"];
			_dashboardxcategory = (ElementList)cmdData["dashboardxcategory"];
		}

		internal override void PreExecute(ExecuteCommandArgs args)
		{
			base.PreExecute(args);

			if (StringUtils.IsNullOrEmpty(_dbObject.categoryname))
				throw new MeldanixException(Localization.Strings.GetString("STR_RS_CATEGORY_NAME_CANNOT_BE_EMPTY"), "CATEGORY_CONFIG_ERR", 0);

			// The name test uses the trimmed name and the owner's usernum from the category row.
			if (args.DataAccess.IsCategoryNameInUse(_dbObject.categoryname, 0, _dbObject.usernum))
				throw new ItemNameInUseError(ConfigLockType.Category, _dbObject.categoryname);

			if (!ConfigurationSerializer.CheckUserPermission(args.Session, ProductPrivilegeFlags.CreateCategory))
				throw new MeldanixException(Localization.Strings.GetString("STR_RS_USER_CAN_NOT_CREATE_CATEGORY"), "NO_CATEGORY_CREATE_RIGHT", 0);
		}

		internal override void Execute(ExecuteCommandArgs args)
		{
			// Creation time comes from the data source's clock.
			_dbObject.createdate = DataSource.GetDataSourceTime(args.Session.DataSourceName);
			args.DataAccess.Insert(_dbObject);

			AddCategoryUsers(args);

			foreach (Element ele in _dashboardxcategory)
			{
				var dbObject = ele.ToDataObject<dashboardxcategory>();
				// Child rows take categorynum from _dbObject after its insert, ignoring any value
				// sent in the link data.
				dbObject.categorynum = _dbObject.categorynum;
				args.DataAccess.Insert(dbObject);
			}
			Element categoryResult = ConfigurationSerializer.SerializeCategory(args.Session, args.DataAccess, _dbObject.categorynum,
				"dashboardcategory dashboardcategoryxuser dashboardxcategory".Split(' '));

			args.Result.SetResponse(this, categoryResult);
		}

		private void AddCategoryUsers(ExecuteCommandArgs args)
		{
			// Becomes true when any supplied row already gives the owner rights, meaning user type
			// User with the category's usernum.
			var userRightsForOwner = false;
			foreach (Element ele in _dashboardcategoryxuser)
			{
				var dbObject = ele.ToDataObject<dashboardcategoryxuser>();
				dbObject.categorynum = _dbObject.categorynum;
				args.DataAccess.Insert(dbObject);
				userRightsForOwner |= (dbObject.usertype == (long)DashboardXUserType.User && dbObject.usernum == _dbObject.usernum);
			}

			// Without such a row the owner gets a Share row; owner 3 with supplied rows for users
			// 7 and 9 gains a third row for user 3. A supplied owner row keeps its own flags.
			if (!userRightsForOwner)
			{
				var dboxuCreator = new dashboardcategoryxuser
				{
					categorynum = _dbObject.categorynum,
					usernum = _dbObject.usernum,
					usertype = (long)DashboardXUserType.User,
					flags = (long)CategoryXUserFlags.Share,
				};
				args.DataAccess.Insert(dboxuCreator);
			}
		}
	}
}
