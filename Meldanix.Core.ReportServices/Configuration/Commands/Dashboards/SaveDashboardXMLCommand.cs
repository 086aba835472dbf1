/*
 * Saves a new layout XML for one dashboard and replies with that dashboard's XML as read back
 * after the save. The constructor reads the ID, the layout and an optional version from the
 * command element. PreExecute rejects callers without Modify access and dashboards that are
 * neither Normal nor Public. Execute then writes the layout, stamps the modification date, audits
 * the change and replies.
 */
using System;

using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Enumerations;
using Meldanix.Core.ReportServices.Audit;
using Meldanix.Core.ReportServices.Data;
using Meldanix.Logging.Legacy;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.Types;

using Strings = Meldanix.Localization.Strings;

namespace Meldanix.Core.ReportServices.Configuration.Commands.Dashboards
{
	[CommandHandler( CommandType.SaveDashboardXML )]
	internal class SaveDashboardXMLCommand
		: CommandHandler
	{
		#region Fields

		private readonly Int64 _dashboardID;

		/// <summary>
		/// Kept when the command carries no devExpressVersion property; it only shapes how GetXml
		/// renders the reply, not what is saved.
		/// </summary>
		private readonly DevExpressVersion _devExpressVersion = DevExpressVersion.v21_1;

		private String _xml;

		#endregion

		#region Constructors

		public SaveDashboardXMLCommand( Element cmdData ) : base( cmdData )
		{
			// When a property value is null, Convert yields 0 for the ID and an empty string for
			// the layout.
			this._dashboardID = Convert.ToInt64( cmdData["dashboardID"] );
			this._xml = Convert.ToString( cmdData["layoutXml"] );

			if( cmdData.ContainsProperty( "devExpressVersion" ) )
			{
				this._devExpressVersion = Utilities.FromString( (String)cmdData["devExpressVersion"] );
			}
		}

		#endregion

		#region CommandHandler Overrides

		internal override void PreExecute( ExecuteCommandArgs args )
		{
			if( !Dashboard.CheckUserAccessLevel( args.Session, this._dashboardID, ItemAccessLevel.Modify, args.DataAccess ) )
			{
				throw new MeldanixException( Strings.GetString( "STR_RS_USER_DOES_NOT_HAVE_MODIFY_RIGHTS" ), "NO_RIGHTS", 0 );
			}

			// Looked up only after the access check has passed; a dashboard that cannot be found
			// is not rejected here.
			var dashboard = Dashboard.FromIDInsecure( args.DataSourceName, this._dashboardID );
			if( ( dashboard != null )
				&& ( ! ( dashboard.IsNormal || dashboard.IsPublic ) ) )
			{
				throw new MeldanixException( Strings.GetString( "STR_RS_DASHBOARD_NEEDS_TO_BE_NORMAL_PUBLIC" ), "INCORRECT_MODE", 0 );
			}
		}

		internal override void Execute( ExecuteCommandArgs args )
		{
			var dashboard = Dashboard.FromID( args.Session, this._dashboardID );

			// If the session cannot load the dashboard, the command ends with nothing written and
			// no response set.
			if( dashboard == null )
			{
				return;
			}

			dashboard.SaveXmlLayout( args.DataAccess, this._xml );

			args.DataAccess.UpdateItemModificationDate( ConfigLockType.Dashboard, this._dashboardID );

			DashboardLogAuditEntry.Log( args.Session,
										new DashboardConfigurationUpdatedArgs( this._dashboardID ),
										args.Context );

			var result = new Element();
			result["XML"] = dashboard.GetXml( args.DataAccess, this._devExpressVersion, args.Session.User.ID, false, true ).FullXml;

			args.Result.SetResponse( this, result );
		}

		#endregion
	}
}
