/*
 * Replaces the display actions of a dashboard or report, together with their data maps, in one
 * command. The abstract base parses a list of action/map pairs in its constructor. In PreExecute
 * it checks that every action belongs to the item named by ID and has a defined event type. In
 * Execute it rewrites each action with its maps, audits it and stamps the item's modification
 * date. The two subclasses add the item's access and mode checks, choose the lock type and pick
 * dashboard or report audit entries.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Enumerations;
using Meldanix.Core.ReportServices.Audit;
using Meldanix.Core.ReportServices.Data;
using Meldanix.Core.ReportServices.ServiceErrors;
using Meldanix.Data.Legacy;
using Meldanix.Localization;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using FenteLor;
using Meldanix.Types;
using Convert = System.Convert;

namespace Meldanix.Core.ReportServices.Configuration.Commands.Dashboards
{
	internal abstract class UpdateItemDisplayActionCommand : CommandHandler
	{
		protected readonly Int64 _itemID;
		/// <summary>
		/// Holds one entry per action sent: the action row and the complete list of data maps it
		/// should have after the update.
		/// </summary>
		protected readonly List<Tuple<dashboardaction, List<dashboardactiondatamap>>> _dataItems;
		/// <summary>
		/// When false, Execute sets no response at all.
		/// </summary>
		protected readonly Boolean _requestUpdatedConfig;

		protected UpdateItemDisplayActionCommand( Element cmdData )
			: base( cmdData )
		{
			this.RequireLockScope = false;
			this._itemID = Convert.ToInt64( cmdData["ID"] );
			this._requestUpdatedConfig = Convert.ToBoolean( cmdData["requestUpdatedConfig"] );
			this._dataItems = new List<Tuple<dashboardaction, List<dashboardactiondatamap>>>();
			foreach( Element cmdItemElement in (ElementList)cmdData["data"] )
			{
				var actionElement = DataObjectUtils.ToDataObject<dashboardaction>( (Element)cmdItemElement["dashboardaction"] );

				var mapElements = new List<dashboardactiondatamap>();
				// Each data element must carry both a dashboardaction element and a
				// dashboardactiondatamap list; an empty list is allowed and later clears that
				// action's maps.
				foreach( Element mapElement in (ElementList)cmdItemElement["dashboardactiondatamap"] )
				{
					mapElements.Add( DataObjectUtils.ToDataObject<dashboardactiondatamap>( mapElement ) );
				}
				this._dataItems.Add( Tuple.Create( actionElement, mapElements ) );
			}
		}

		#region CommandHandler Overrides

		internal override void PreExecute( ExecuteCommandArgs args )
		{
			base.PreExecute( args );
			// Both checks run on the parsed data before any write, so one bad entry rejects the
			// whole command.
			CheckIDsMatch();
			CheckActionTypes();
		}

		private void CheckIDsMatch()
		{
			foreach( var dataItem in this._dataItems )
			{
				var action = dataItem.Item1;
				// Stops a command from editing actions of another item; for example, an ID of 5
				// with an action whose dashboardnum is 6 is refused as INCONSISTENT_DATA.
				if( action.dashboardnum != this._itemID )
				{
					throw new MeldanixException(
						Strings.GetString( "STR_RS_ERROR_ITEM_ID_DOES_NOT_MATCH" ),
						"INCONSISTENT_DATA" );
				}
			}
		}

		private void CheckActionTypes()
		{
			foreach( var item in this._dataItems )
			{
				var action = item.Item1;
				if( !Enum.IsDefined( typeof( DashboardEventTypes ), action.actiontype ) )
				{
					throw new MeldanixException(
						Strings.GetString( "STR_RS_ERROR_BAD_ACTION_TYPE", action.actiontype ),
						"BAD_ACTION_TYPE" );
				}
			}
		}

		internal override void Execute( ExecuteCommandArgs args )
		{
			foreach( var dataItem in this._dataItems )
			{
				var action = dataItem.Item1;

				args.DataAccess.Update( action );

				// Existing maps are deleted by action number and the sent ones inserted, so the
				// list is replaced rather than merged; sending two maps for an action that had
				// three leaves exactly those two.
				var whereClause = new WhereClause();
				whereClause.Add( dashboardactiondatamap.Columns.DASHBOARDACTNUM, action.dashboardactnum );
				args.DataAccess.Delete<dashboardactiondatamap>( whereClause );

				foreach( var map in dataItem.Item2 )
				{
					// Each map is stamped with its action's number, which overwrites any number
					// given in the request.
					map.dashboardactnum = action.dashboardactnum;
					args.DataAccess.Insert( map );
				}

				Log( args, action );
			}

			// Runs once after the loop, even when the data list is empty.
			args.DataAccess.UpdateItemModificationDate_Old( this.ConfigLockType, this._itemID );

			if( this._requestUpdatedConfig )
			{
				args.Result.SetResponse( this, ConfigurationSerializer.SerializeItem( args.Session, args.DataAccess, this._itemID, this.ConfigLockType, nameof( dashboardaction ) ) );
			}
		}

		#endregion

		protected abstract void Log( ExecuteCommandArgs args, dashboardaction dact );

		protected abstract ConfigLockType ConfigLockType { get; }
	}

	[CommandHandler( CommandType.UpdateDashboardDisplayAction )]
	internal class UpdateDashboardDisplayActionCommand : UpdateItemDisplayActionCommand
	{
		public UpdateDashboardDisplayActionCommand( Element cmdData )
			: base( cmdData )
		{
		}

		internal override void PreExecute( ExecuteCommandArgs args )
		{
			// The base checks run first, so ID mismatches and bad action types are reported before
			// any access-rights error.
			base.PreExecute( args );
			if( ( this._itemID != 0 )
				&& ( !Dashboard.CheckUserAccessLevel( args.Session, this._itemID, ItemAccessLevel.Modify, null ) ) )
			{
				throw new InsufficientPrivilegeError( ConfigLockType.Dashboard, this._itemID );
			}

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

		protected override void Log( ExecuteCommandArgs args, dashboardaction dact )
		{
			DashboardLogAuditEntry.Log(
				args.Session,
				new DashboardDisplayActionUpdatedArgs( dact.dashboardnum, dact.dashboardactnum, dact.caption ),
				args.Context );
		}
	}

	[CommandHandler( CommandType.UpdateReportDisplayAction )]
	internal class UpdateReportDisplayActionCommand : UpdateItemDisplayActionCommand
	{
		public UpdateReportDisplayActionCommand( Element cmdData )
			: base( cmdData )
		{
		}

		/// <summary>
		/// Report actions use the same dashboardaction rows, with dashboardnum holding the report's
		/// ID; CheckIDsMatch compares that value against the command ID.
		/// </summary>
		internal override void PreExecute( ExecuteCommandArgs args )
		{
			base.PreExecute( args );
			if( ( this._itemID != 0 )
				&& ( !Report.CheckUserAccessLevel( args.Session, this._itemID, ItemAccessLevel.Modify, null ) ) )
			{
				throw new InsufficientPrivilegeError( ConfigLockType.Report, this._itemID );
			}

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
				return ConfigLockType.Report;
			}
		}

		protected override void Log( ExecuteCommandArgs args, dashboardaction dact )
		{
			ReportLogAuditEntry.Log(
				args.Session,
				new ReportDisplayActionUpdatedArgs( dact.dashboardnum, dact.dashboardactnum, dact.caption ),
				args.Context );
		}
	}
}
