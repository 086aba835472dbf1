using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Enumerations;
using Meldanix.Common.Core.ReportServices.Flags;
using Meldanix.Core.ReportServices.Audit;
using Meldanix.Core.ReportServices.Data;
using Meldanix.Core.ReportServices.ServiceErrors;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Localization;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using FenteLor;
using Meldanix.Types;
using Convert = System.Convert;
using ReferenceType = Meldanix.ReportingDashboards.Shared.Enumerations.MemberTypes;

namespace Meldanix.Core.ReportServices.Configuration.Commands.Dashboards
{
	internal abstract class UpdateItemCommand : CommandHandler
	{
		protected readonly dashboardinfo _dbObject;
		protected readonly Int64 _itemID;

		private static HashSet<String> _updatableColumns = new HashSet<String>
		{
			dashboardinfo.Columns.DASHBOARDMODE,
			dashboardinfo.Columns.DASHBOARDNAME,
			dashboardinfo.Columns.DESCRIPTION,
			dashboardinfo.Columns.FLAGS,
			dashboardinfo.Columns.ICONNUM,
			dashboardinfo.Columns.LASTMODIFIED,
			dashboardinfo.Columns.OBBLOBNUM,
			dashboardinfo.Columns.REFRESHRATE
		};

		protected UpdateItemCommand( Element cmdData )
			: base( cmdData )
		{
			this._itemID = Convert.ToInt64( cmdData["ID"] );
			var cmdItemElement = (Element)cmdData["data"];
			this._dbObject = DataObjectUtils.ToDataObject<dashboardinfo>( cmdItemElement );
			// if the database operation has CHAR(n) columns, then it might pad the end of the column with spaces.
			// that would impact whether or not it's found as a duplicate name later.
			// to avoid that, we remove the space padding at the end of dashboardname,
			// which is the only place this problem should appear.
			this._dbObject.dashboardname = this._dbObject.dashboardname.TrimEnd();
		}

		#region CommandHandler Overrides

		internal override void PreExecute( ExecuteCommandArgs args )
		{
			if( StringUtils.IsNullOrEmpty( this._dbObject.dashboardname ) )
			{
				throw ExceptionWhenNameIsEmpty();
			}

			if( args.DataAccess.IsItemNameInUse(
				                this._dbObject.dashboardname,
				                this._dbObject.dashboardnum,
				                this._dbObject.usernum,
				                (ItemMode)this._dbObject.dashboardmode ) )
			{
				throw new ItemNameInUseError( Strings.GetString( "STR_RS_REPORTING_ITEM_UNIQUE_NAME_VIOLATION", this._dbObject.dashboardname ) );
			}
		}

		internal override void Execute( ExecuteCommandArgs args )
		{
			// update the dashboard modified time in the source database
			// must set this value here instead of in PreExecute(), because it cannot fail and should be updated even for 0 row updates
			this._dbObject.lastmodified = DataSource.GetDataSourceTime( args.Session.DataSourceName );

			var where = new WhereClause();
			where.Add( dashboardinfo.Columns.DASHBOARDNUM, this._itemID );
			where.Add( ConfigDataAccess.GetWhereClauseForObjectType( this.ObjectType ) );

			var currentVal = args.DataAccess.Get<dashboardinfo>( where );
			if( currentVal == null )
			{
				throw new ItemNotFoundError( this.ConfigLockType, this._itemID );
			}

			// capture current value before update to test and log updated properties
			var currentValues = currentVal.ColumnValues.ToDictionary(
				col => col.ColumnName,
				col => col );

			// determine what column is being modified to see if it's allowed to modify shares
			if( this._dbObject.dashboardmode != currentVal.dashboardmode )
			{
				// you need to be admin to update the mode
				if( Module.GetAccessLevelToPublicDashboards( args.Session ) != ItemAccessLevel.Full )
				{
					throw ExceptionWhenNoPermissionToMakePublic();
				}

				switch( this._dbObject.dashboardmode )
				{
					case (int)ItemMode.Normal:
						{
							// un-share these objects first
							var whereNotOwner = new WhereClause();
							whereNotOwner.Add( dashboardxuser.Columns.DASHBOARDNUM, this._itemID );
							var notOwnerClause = new WhereClause();
							notOwnerClause.Add( dashboardxuser.Columns.USERNUM, currentVal.usernum, Operator.NotEquals );
							notOwnerClause.Add( dashboardxuser.Columns.USERTYPE, (long)ReferenceType.User, Operator.NotEquals, Connector.Or );
							whereNotOwner.Add( notOwnerClause, Connector.And );

							if( FlagUtility.IsFlagSet( this._dbObject.flags, ItemFlags.CachedForUnauthenticatedUsers ) == false )
							{
								// Remove the share when not cached
								args.DataAccess.Delete<dashboardxuser>( whereNotOwner );
							}
							else
							{
								// set the update the "Predefined" role of the group, but don't remove it
								var sharedObjects = args.DataAccess.GetAll<DataObjectList<dashboardxuser>>( whereNotOwner );
								foreach( var sharedObject in sharedObjects )
								{
									// only take action if they currently have more privilege than Predefined
									if( sharedObject.roletype != (long)ItemAccessLevel.Predefined )
									{
										sharedObject.roletype = (long)ItemAccessLevel.Predefined;
										var predefinedWhereClause = new WhereClause();
										predefinedWhereClause.Add( dashboardxuser.Columns.DASHBOARDNUM, this._itemID );
										predefinedWhereClause.Add( dashboardxuser.Columns.USERTYPE, sharedObject.usertype );
										predefinedWhereClause.Add( dashboardxuser.Columns.USERNUM, sharedObject.usernum );
										args.DataAccess.Update<dashboardxuser>( sharedObject, predefinedWhereClause, dashboardxuser.Columns.ROLETYPE );
										LogShared( args, sharedObject, dashboardxuser.Columns.ROLETYPE, (ItemAccessLevel)sharedObject.roletype );
										Audit.DashboardLogAuditEntry.Log(
											args.Session,
											new Audit.DashboardSharedArgs( this._itemID, sharedObject.usernum, sharedObject.usertype, dashboardxuser.Columns.ROLETYPE, (ItemAccessLevel)sharedObject.roletype ),
											args.Context );
									}
								}
							}
						}
						break;
					case (int)ItemMode.Public:
						// nothing to do
						break;
					default:
						// This is an unsupported mode
						throw ExceptionWhenModeIsInvalid();
				}
			}

			// write the update to the database
			args.DataAccess.Update( this._dbObject, where, _updatableColumns.ToArray() );

			LogUpdated( args );

			foreach( var columnValue in this._dbObject.ColumnValues )
			{
				if( _updatableColumns.Contains( columnValue.ColumnName ) )
				{
					// log any changed values
					var currentValue = currentValues[columnValue.ColumnName];
					if( !columnValue.Value.Equals( currentValue.Value ) )
					{
						if( columnValue.ColumnName == dashboardinfo.Columns.DASHBOARDMODE )
						{
							ItemMode itemMode;
							if( Enum.TryParse( Convert.ToString( columnValue.Value ), out itemMode ) )
							{
								LogUpdated( args, columnValue.ColumnName, Utilities.LocalizedString( itemMode ) );
							}
						}
						else if( columnValue.ColumnName == dashboardinfo.Columns.FLAGS )
						{
							LogFlagsUpdated( args, (ItemFlags)columnValue.Value );
						}
						else
						{
							LogUpdated( args, columnValue.ColumnName, columnValue.Value );
						}
					}
				}
			}

			args.Result.SetResponse( this, ConfigurationSerializer.SerializeItem( args.Session, args.DataAccess, this._dbObject.dashboardnum, this.ConfigLockType, nameof( dashboardinfo ) ) );
		}

		#endregion

		protected abstract Exception ExceptionWhenNameIsEmpty();

		protected abstract Exception ExceptionWhenNoPermissionToMakePublic();

		protected abstract Exception ExceptionWhenModeIsInvalid();

		protected abstract void LogShared( ExecuteCommandArgs args, dashboardxuser user, String columnName = null, Object value = null );

		protected abstract void LogUpdated( ExecuteCommandArgs args, String columnName = null, Object value = null );

		protected abstract void LogFlagsUpdated( ExecuteCommandArgs args, ItemFlags value );

		protected abstract ConfigLockType ConfigLockType { get; }

		protected abstract Int64 ObjectType { get; }
	}
}
