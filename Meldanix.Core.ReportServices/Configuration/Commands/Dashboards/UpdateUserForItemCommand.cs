/*
 * Sets which users can reach a dashboard or report, and with which role and flags. The constructor
 * binds every row from "data" to the item in "ID". The base PreExecute checks each role type, and
 * each subclass adds its sharing permission check and a mode check, or marks the command to skip
 * when the item is gone. Execute upserts each row, audits each new share once and each changed
 * share per altered column, updates the item's modification date and returns the item's serialized
 * info and user list. Subclasses choose the lock type and the audit log.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Enumerations;
using Meldanix.Common.Core.ReportServices.Flags;
using Meldanix.Core.ReportServices.Audit;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.Core.ReportServices.Configuration.Commands.Dashboards
{
	/// <summary>
	/// Base class for Configuration commands.
	/// </summary>
	internal abstract class UpdateUserForItemCommand : CommandHandler
	{
		/// <summary>
		/// Splits into {"dashboardinfo", "dashboardxuser"}, used for both the skipped response and
		/// the normal one.
		/// </summary>
		private const string _CONFIG_OPTION_SERIALIZATION_LIST = "dashboardinfo dashboardxuser";

		protected readonly List<dashboardxuser> _dbObjects;
		protected readonly long _itemID;
		/// <summary>
		/// Set by a subclass's PreExecute when the item no longer exists; Execute then writes
		/// nothing and only serializes.
		/// </summary>
		protected bool _skipProcessing = false;

		/// <summary>
		/// ConfigLockType for the command config target.
		/// </summary>
		protected abstract ConfigLockType ConfigLockType { get; }

		protected UpdateUserForItemCommand(Element cmdData)
			: base(cmdData)
		{
			RequireLockScope = false;

			_itemID = Convert.ToInt64(cmdData["ID"]);
			var dashboardxusers = (ElementList)cmdData["data"];
			_dbObjects = new List<dashboardxuser>();
			foreach (Element ele in dashboardxusers)
			{
				var dbObject = ele.ToDataObject<dashboardxuser>();
				// Every row is forced onto _itemID, so the permission check on that item covers
				// all rows.
				dbObject.dashboardnum = _itemID;
				_dbObjects.Add(dbObject);
			}
		}

		internal override void PreExecute(ExecuteCommandArgs args)
		{
			foreach (dashboardxuser dbObject in _dbObjects)
			{
				// Make sure the role type is a valid value
				var roleType = (ItemAccessLevel)dbObject.roletype;
				// Casting a long to an enum never fails, so only IsDefined catches an out-of-range
				// roletype; one bad row rejects the whole command.
				if (!Enum.IsDefined(typeof(ItemAccessLevel), roleType))
				{
					throw new ArgumentOutOfRangeException("args", Localization.Strings.GetString("STR_RS_INVALID_ROLE_TYPE"));
				}
			}
		}

		internal override void Execute(ExecuteCommandArgs args)
		{
			// Send back updated configuration
			if (_skipProcessing)
			{
				args.Result.SetResponse(this, ConfigurationSerializer.SerializeItem(args.Session, args.DataAccess, _itemID, ConfigLockType, _CONFIG_OPTION_SERIALIZATION_LIST.Split(' ')));
				return;
			}

			foreach (dashboardxuser dbObject in _dbObjects)
			{
				var whereClause = new WhereClause();
				whereClause.Add(dashboardxuser.Columns.DASHBOARDNUM, dbObject.dashboardnum);
				whereClause.Add(dashboardxuser.Columns.USERNUM, dbObject.usernum);
				whereClause.Add(dashboardxuser.Columns.USERTYPE, dbObject.usertype);

				// Read before the write so that the comparison below sees the old values.
				dashboardxuser existingDashboardXUser = args.DataAccess.Get<dashboardxuser>(whereClause);
				// Rows are keyed by item, user number and user type, the same clause used for the
				// read above.
				args.DataAccess.InsertOrUpdate(dbObject, whereClause);

				if (existingDashboardXUser == null)
				{
					// A new share gets a single audit entry with no column or value.
					LogShared(args, dbObject);
				}
				else
				{
					LogUpdatedShared(args, dbObject);

					// Holds the old values by column name so each incoming column can be compared
					// with its previous value.
					var existingColumnsByName = existingDashboardXUser.ColumnValues.ToDictionary(col => col.ColumnName);

					foreach (ColumnValue item in dbObject.ColumnValues)
					{
						// Only changed columns are logged; a row whose flags go from 0 to 4 while
						// roletype stays the same gives one updated entry plus one entry for
						// FLAGS.
						if (!item.Value.Equals(existingColumnsByName[item.ColumnName].Value))
						{
							object newValue = item.Value;
							// specific value type conversions for some columns
							// ReSharper disable once PossibleNullReferenceException
							if (item.ColumnName == dashboardxuser.Columns.ROLETYPE && Enum.TryParse(Convert.ToString(item.Value), out ItemAccessLevel newEnumValue) && Enum.IsDefined(typeof(ItemAccessLevel), newEnumValue))
							{
								// A role type is logged as the enum member rather than a number,
								// but only when it parses to a defined ItemAccessLevel; otherwise
								// the raw value is kept.
								newValue = newEnumValue;
							}
							if (item.ColumnName == dashboardxuser.Columns.FLAGS)
							{
								// Flags are logged typed as ItemXUserFlags rather than as a raw
								// long.
								newValue = (ItemXUserFlags)Convert.ToInt64(item.Value);
							}
							LogShared(args, dbObject, item.ColumnName, newValue);
						}
					}
				}
			}
			// Runs once after all rows, and only when processing was not skipped.
			args.DataAccess.UpdateItemModificationDate_Old(this.ConfigLockType, _itemID);

			args.Result.SetResponse(this, ConfigurationSerializer.SerializeItem(args.Session, args.DataAccess, _itemID, ConfigLockType, _CONFIG_OPTION_SERIALIZATION_LIST.Split(' ')));
		}

		/// <summary>
		/// Audits a new share, or one changed column when columnName and value are given, and
		/// returns the result of the audit log call.
		/// </summary>
		protected abstract long LogShared(ExecuteCommandArgs args, dashboardxuser dxu, String columnName = null, Object value = null);

		/// <summary>
		/// Audits that an existing share was updated; the changed columns are logged separately
		/// through LogShared.
		/// </summary>
		protected abstract long LogUpdatedShared(ExecuteCommandArgs args, dashboardxuser dxu);
	}

	[CommandHandler(CommandType.UpdateUserForDashboard)]
	internal class UpdateUserForDashboardCommand : UpdateUserForItemCommand
	{
		public UpdateUserForDashboardCommand(Element cmdData) : base(cmdData) { }

		internal override void PreExecute(ExecuteCommandArgs args)
		{
			base.PreExecute(args);

			// Check that the user has permission to set up sharing.  Give access to users with permission to assign sharing.
			if (!Dashboard.CheckUserPermissions(args.Session, _itemID, ItemXUserFlags.Share, args.DataAccess) &&
				!Module.GetProductPrivilege(args.Session).IsFlagSet(ProductPrivilegeFlags.AssignDashboardReportSharing))
				throw new MeldanixException(Localization.Strings.GetString("STR_RS_DOES_NOT_HAVE_SHARE_RIGHTS"), "NORIGHTS", 0);

			// Looked up only after the permission check; a null result sets _skipProcessing, so
			// Execute just returns the current serialization.
			Dashboard theDashboard = Dashboard.FromIDInsecure(args.DataSourceName, _itemID);
			if (theDashboard == null)
			{
				// The request went through, so the dashboard was deleted or moved after the check.
				// Don't fail.
				_skipProcessing = true;
			}

			// Throws only when the dashboard is neither normal nor public; either mode alone
			// passes.
			if (theDashboard != null && !theDashboard.IsNormal && !theDashboard.IsPublic)
			{
				throw new MeldanixException(Localization.Strings.GetString("STR_RS_DASHBOARD_NEEDS_TO_BE_NORMAL_PUBLIC"), "INCORRECT_MODE", 0);
			}
		}

		/// <summary>
		/// The dashboard lock type tells SerializeItem and UpdateItemModificationDate_Old how to
		/// treat _itemID.
		/// </summary>
		protected override ConfigLockType ConfigLockType => ConfigLockType.Dashboard;

		protected override long LogShared(ExecuteCommandArgs args, dashboardxuser dxu, String columnName = null, Object value = null)
		{
			// The audit entry uses _itemID, which every row's dashboardnum also equals.
			DashboardSharedArgs auditArgs = new DashboardSharedArgs(
				_itemID,
				dxu.usernum,
				dxu.usertype,
				columnName,
				value);

			return DashboardLogAuditEntry.Log(args.Session, auditArgs, args.Context);
		}

		protected override long LogUpdatedShared(ExecuteCommandArgs args, dashboardxuser dxu)
		{
			DashboardUpdatedSharedArgs auditArgs = new DashboardUpdatedSharedArgs(
				_itemID,
				dxu.usernum,
				dxu.usertype);

			return DashboardLogAuditEntry.Log(args.Session, auditArgs, args.Context);
		}
	}

	[CommandHandler(CommandType.UpdateUserForReport)]
	internal class UpdateUserForReportCommand : UpdateUserForItemCommand
	{
		public UpdateUserForReportCommand(Element cmdData) : base(cmdData) { }

		internal override void PreExecute(ExecuteCommandArgs args)
		{
			base.PreExecute(args);

			// Check that the user has permission to set up sharing.  Give access to users with permission to assign sharing.
			if (!Report.CheckUserPermissions(args.Session, _itemID, ItemXUserFlags.Share, args.DataAccess) &&
				!Module.GetProductPrivilege(args.Session).IsFlagSet(ProductPrivilegeFlags.AssignDashboardReportSharing))
				throw new MeldanixException(Localization.Strings.GetString("STR_RS_DOES_NOT_HAVE_SHARE_RIGHTS"), "NORIGHTS", 0);

			Report theReport = Report.FromIDInsecure(args.DataSourceName, _itemID);
			if (theReport == null)
			{
				// The request went through, so the report was deleted or moved after the check.
				// Don't fail.
				_skipProcessing = true;
			}

			// Same rule as for dashboards: a report fails only when it is neither normal nor
			// public.
			if (theReport != null && !theReport.IsNormal && !theReport.IsPublic)
			{
				throw new MeldanixException(Localization.Strings.GetString("STR_RS_REPORT_NEEDS_TO_BE_NORMAL_PUBLIC"), "INCORRECT_MODE", 0);
			}
		}

		protected override ConfigLockType ConfigLockType => ConfigLockType.Report;

		protected override long LogShared(ExecuteCommandArgs args, dashboardxuser dxu, String columnName = null, Object value = null)
		{
			ReportSharedArgs auditArgs = new ReportSharedArgs(
				_itemID,
				dxu.usernum,
				dxu.usertype,
				columnName,
				value);

			// Report shares are written to the report audit log rather than the dashboard one.
			return ReportLogAuditEntry.Log(args.Session, auditArgs, args.Context);
		}

		protected override long LogUpdatedShared(ExecuteCommandArgs args, dashboardxuser dxu)
		{
			ReportUpdatedSharedArgs auditArgs = new ReportUpdatedSharedArgs(
				_itemID,
				dxu.usernum,
				dxu.usertype);

			return ReportLogAuditEntry.Log(args.Session, auditArgs, args.Context);
		}
	}
}
