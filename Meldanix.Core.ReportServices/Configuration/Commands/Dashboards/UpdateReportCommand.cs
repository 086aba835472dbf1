/*
 * Adapts the shared item-update flow of UpdateItemCommand to reports, which are stored as
 * dashboardinfo rows. The base class validates and writes the row. This subclass supplies the
 * report access and mode checks, the Report lock type, object type 1, the report error messages
 * and the report audit entries.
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
	[CommandHandler( CommandType.UpdateReport )]
	internal class UpdateReportCommand : UpdateItemCommand
	{
		public UpdateReportCommand( Element cmdData )
			: base( cmdData )
		{
		}

		#region UpdateItemCommand Overrides

		internal override void PreExecute( ExecuteCommandArgs args )
		{
			// The Modify check runs only for a nonzero ID, and before the base name checks, so a
			// caller without rights gets InsufficientPrivilegeError rather than a name error.
			if( ( this._itemID != 0 )
				&& ( !Report.CheckUserAccessLevel( args.Session, this._itemID, ItemAccessLevel.Modify, null ) ) )
			{
				throw new InsufficientPrivilegeError( ConfigLockType.Report, this._itemID );
			}

			base.PreExecute( args );

			// A report that cannot be found passes this check; the base Execute then raises
			// ItemNotFoundError when the row is missing.
			var report = Report.FromIDInsecure( args.DataSourceName, this._itemID );
			if( ( report != null )
				&& ( !( report.IsNormal || report.IsPublic ) ) )
			{
				throw new MeldanixException( Strings.GetString( "STR_RS_REPORT_NEEDS_TO_BE_NORMAL_PUBLIC" ), "INCORRECT_MODE", 0 );
			}
		}

		protected override ConfigLockType ConfigLockType
		{
			get
			{
				// The base Execute uses this both for ItemNotFoundError and for serializing the
				// reply.
				return ConfigLockType.Report;
			}
		}

		protected override Int64 ObjectType
		{
			get
			{
				return 1;
			}
		}

		protected override Exception ExceptionWhenNameIsEmpty()
		{
			return new MeldanixException( Strings.GetString( "STR_RS_REPORT_NAME_CANNOT_BE_EMPTY" ), "REPORT_CONFIG_ERR" );
		}

		protected override Exception ExceptionWhenNoPermissionToMakePublic()
		{
			// The base Execute throws this when the mode changes and
			// Module.GetAccessLevelToPublicDashboards does not return Full for the session.
			return new MeldanixException( Strings.GetString( "STR_RS_NO_PRIV_TO_MAKE_REPORT_PUBLIC" ), "REPORT_CONFIG_ERR" );
		}

		protected override Exception ExceptionWhenModeIsInvalid()
		{
			return new MeldanixException( Strings.GetString( "STR_RS_INVALID_REPORT_MODE" ), "REPORT_CONFIG_ERR" );
		}

		protected override void LogShared( ExecuteCommandArgs args,
										   dashboardxuser user,
										   String columnName = null,
										   Object value = null )
		{
			var logEntryArgs = new ReportSharedArgs( this._itemID, user.usernum, user.usertype, columnName, value );
			ReportLogAuditEntry.Log( args.Session, logEntryArgs, args.Context );
		}

		protected override void LogUpdated( ExecuteCommandArgs args, String columnName = null, Object value = null )
		{
			ReportLogAuditEntry.Log( args.Session, new ReportUpdatedArgs( this._itemID, this._dbObject.dashboardname, columnName, value ), args.Context );
		}

		/// <summary>
		/// Called instead of LogUpdated when the flags column differs from the stored value.
		/// </summary>
		protected override void LogFlagsUpdated( ExecuteCommandArgs args, ItemFlags value )
		{
			ReportLogAuditEntry.Log( args.Session, new ReportFlagsUpdatedArgs( this._itemID, this._dbObject.dashboardname, value ), args.Context );
		}

		#endregion
	}
}
