/*
 * Updates one category row from the command's "data" element. The constructor builds the row from
 * the element, trims trailing whitespace from its name and marks it as an existing row. PreExecute
 * checks Share rights, that the row's number matches the command ID, and that the name is neither
 * empty nor already in use. Execute then writes the whole row by category number and returns the
 * serialized category.
 */
using Meldanix.Core.ReportServices.ServiceErrors;
using Meldanix.Data;
using Meldanix.ReportingDashboards.Services;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using FenteLor;
using Meldanix.Types;
using Meldanix.Localization;
using System;
using Meldanix.Common.Core;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Enumerations;

namespace Meldanix.Core.ReportServices.Configuration.Commands.Categories
{
	[CommandHandler(CommandType.UpdateCategory)]
	internal class UpdateCategoryCommand : CommandHandler
	{
		private readonly dashboardcategory _dbObject;

		private readonly long _categoryID;

		public UpdateCategoryCommand(Element cmdData)
			: base(cmdData)
		{
			_categoryID = Convert.ToInt64(cmdData["ID"]);
			Element element = cmdData["data"] as Element;
			_dbObject = element.ToDataObject<dashboardcategory>();
			// Trimming happens before validation, so a name made only of spaces becomes empty here
			// and is then refused in PreExecute.
			_dbObject.categoryname = _dbObject.categoryname.TrimEnd(new char[0]);
			_dbObject.IsNew = false;
		}

		internal override void PreExecute(ExecuteCommandArgs args)
		{
			// The row is written by the category number in the data, which must be the category
			// the user has rights on.
			ICategoryService requiredService = ReportingDashboardsProvider.GetRequiredService<ICategoryService>();
			if (!requiredService.HasAccessLevel(args.Session, _categoryID, CategoryXUserFlags.Share) || _dbObject.categorynum != _categoryID)
			{
				throw new MeldanixException(Strings.GetString("STR_RS_USER_DOES_NOT_HAVE_MODIFY_RIGHTS"), "NO_RIGHTS");
			}
			if (StringUtils.IsNullOrEmpty(_dbObject.categoryname))
			{
				throw new MeldanixException(Strings.GetString("STR_RS_CATEGORY_NAME_CANNOT_BE_EMPTY"), "CATEGORY_CONFIG_ERR");
			}
			// The name check runs on the trimmed name and is given the row's own category number
			// and user number.
			if (args.DataAccess.IsCategoryNameInUse(_dbObject.categoryname, _dbObject.categorynum, _dbObject.usernum))
			{
				throw new ItemNameInUseError(ConfigLockType.Category, _dbObject.categoryname);
			}
		}

		internal override void Execute(ExecuteCommandArgs args)
		{
			// Every field of the data object is written, so fields left unset in the element are
			// written as they stand on the object. The match is on the row's category number,
			// which PreExecute has tied to _categoryID.
			IModifierQuery query = Update<dashboardcategory>.Set.DataObject(_dbObject).Where.Column(dashboardcategory.Columns.CATEGORYNUM).Equals.ConstantValue(_dbObject.categorynum).EndQuery;
			args.DataAccess.Update_New(query);
			// The serialized response is read after the update, so it shows the stored row.
			args.Result.SetResponse(this, ConfigurationSerializer.SerializeCategory(args.Session, args.DataAccess, _categoryID, "dashboardcategory"));
		}
	}
}
