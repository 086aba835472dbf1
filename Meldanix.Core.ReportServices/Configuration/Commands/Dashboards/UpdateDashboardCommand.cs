/*
 * Adapts the shared item-update flow of UpdateItemCommand to dashboards. The base class validates
 * the name, writes the dashboardinfo row and works out which columns changed. This subclass
 * supplies the access and mode checks, the lock type, the object-type filter, the dashboard error
 * messages and the dashboard audit entries.
 */
using System;
using Meldanix.Common.Core;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Enumerations;
using Meldanix.Common.Core.ReportServices.Flags;
using Meldanix.Core.ReportServices.Audit;
using Meldanix.Core.ReportServices.Configuration;
using Meldanix.Core.ReportServices.Data;
using Meldanix.Core.ReportServices.ServiceErrors;
using Meldanix.Localization;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using FenteLor;
using Meldanix.Types;
using Convert = System.Convert;

namespace Meldanix.Core.ReportServices.Configuration.Commands.Dashboards
{
	[CommandHandler( CommandType.UpdateDashboard )]
	internal class UpdateDashboardCommand : UpdateItemCommand
	{
		public UpdateDashboardCommand( Element cmdData )
			: base( cmdData )
		{
		}

		#region UpdateItemCommand Overrides

		internal override void PreExecute( ExecuteCommandArgs args )
		{
			// An ID of 0 skips the Modify check, but the base name checks still run.
			if( ( this._itemID != 0 )
				&& ( !Dashboard.CheckUserAccessLevel( args.Session, this._itemID, ItemAccessLevel.Modify, null ) ) )
			{
				throw new InsufficientPrivilegeError( ConfigLockType.Dashboard, this._itemID );
			}

			// Runs after the access check, so a caller without Modify rights gets
			// InsufficientPrivilegeError before any empty-name or duplicate-name error.
			base.PreExecute( args );

			var dashboard = Dashboard.FromIDInsecure( args.DataSourceName, this._itemID );
			if( ( dashboard != null )
				&& ( !( dashboard.IsNormal || dashboard.IsPublic ) ) )
			{
				throw new MeldanixException( Strings.GetString( "STR_RS_DASHBOARD_NEEDS_TO_BE_NORMAL_PUBLIC" ), "INCORRECT_MODE", 0 );
			}
		}

		protected override ConfigLockType ConfigLockType
		{
			get
			{
				return ConfigLockType.Dashboard;
			}
		}

		protected override Int64 ObjectType
		{
			get
			{
				// The base Execute passes this to ConfigDataAccess.GetWhereClauseForObjectType, so
				// the lookup and update match only dashboardinfo rows of this object type;
				// UpdateReportCommand uses 1.
				return 0;
			}
		}

		protected override Exception ExceptionWhenNameIsEmpty()
		{
			return new MeldanixException( Strings.GetString( "STR_RS_DASHBOARD_NAME_CANNOT_BE_EMPTY" ), "DASHBOARD_CONFIG_ERR" );
		}

		protected override Exception ExceptionWhenNoPermissionToMakePublic()
		{
			return new MeldanixException( Strings.GetString( "STR_RS_NO_PRIV_TO_MAKE_DASHBOARD_PUBLIC" ), "DASHBOARD_CONFIG_ERR" );
		}

		protected override Exception ExceptionWhenModeIsInvalid()
		{
			return new MeldanixException( Strings.GetString( "STR_RS_INVALID_DASHBOARD_MODE" ), "DASHBOARD_CONFIG_ERR" );
		}

		/// <summary>
		/// The base Execute calls this for each shared user whose role is lowered to Predefined
		/// when an item flagged CachedForUnauthenticatedUsers is switched to Normal mode.
		/// </summary>
		protected override void LogShared( ExecuteCommandArgs args,
										   dashboardxuser user,
										   String columnName = null,
										   Object value = null )
		{
			var logEntryArgs = new DashboardSharedArgs( this._itemID, user.usernum, user.usertype, columnName, value );
			DashboardLogAuditEntry.Log( args.Session, logEntryArgs, args.Context );
		}

		protected override void LogUpdated( ExecuteCommandArgs args, String columnName = null, Object value = null )
		{
			// Records the name from the request, already trimmed of trailing spaces by the base
			// constructor, not the stored name.
			DashboardLogAuditEntry.Log(
				args.Session, new DashboardUpdatedArgs( this._itemID, this._dbObject.dashboardname, columnName, value ), args.Context );
		}

		protected override void LogFlagsUpdated( ExecuteCommandArgs args, ItemFlags value )
		{
			DashboardLogAuditEntry.Log(
				args.Session, new DashboardFlagsUpdatedArgs( this._itemID, this._dbObject.dashboardname, value ), args.Context );
		}

		#endregion
	}
}
