/*
 * Builds the configuration report rows for the place-hold-on-managed-folder action by reading the
 * task configuration and turning each setting into a localized name/value pair. The hold set row
 * appears only when a hold set ID is stored, and the hold reason row is always added. The reason
 * row shows either the configured text or a fixed message, so the report has two or three rows.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks;


namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.PlaceHoldOnManagedFolder
{
	internal class ConfigurationReportService : ConfigurationReportServiceBase
	{
		public ConfigurationReportService( ConfigurationModule module, ITaskTypeService taskTypeService )
			: base( module, taskTypeService )
		{
			// Nothing more to do
		}

		public override async Task< IEnumerable< ConfigReportSetting > > GetSettingItemsAsync( ConfigurationArgs args )
		{
			var list = new List< ConfigReportSetting >( );

			if( args.Configuration.TryGetValue( Meldanix.Workflow.Tasks.Actions.PlaceHoldOnManagedFolder.TaskConfiguration.TaskConfigurationConstants.HoldSetNumber, out Meldanix.Common.Core.Configuration.ItemID holdSetID ) )
			{
				// A database ID of zero marks the any-hold-set choice, so no repository lookup is
				// made for it.
				if( holdSetID.DatabaseID == 0 )
				{
					// Any hold set
					list.Add( new ConfigReportSettingNameValuePair( Strings.GetString( "STR_RC_HOLD_SET" ), Strings.GetString( "STR_RC_ANY" ) ) );
				}
				else
				{
					// The item is fetched again through the configuration key rather than from
					// holdSetID. A null item leaves the value empty instead of failing.
					RepositoryItem itm = await GetRepositoryItemFromConfigItemIDAsync( args, Meldanix.Workflow.Tasks.Actions.PlaceHoldOnManagedFolder.TaskConfiguration.TaskConfigurationConstants.HoldSetNumber );
					list.Add( new ConfigReportSettingNameValuePair( Strings.GetString( "STR_RC_HOLD_SET" ), itm == null ? string.Empty : await itm.GetNameAsync( ) ) );
				}
			}

			// This row is added even when no reason is configured: a null item gives an empty
			// value, but the row is still present.
			RepositoryItem reasonItm = await GetRepositoryItemFromConfigItemIDAsync( args, Meldanix.Workflow.Tasks.Actions.PlaceHoldOnManagedFolder.TaskConfiguration.TaskConfigurationConstants.HoldReasonNumber );
			list.Add( new ConfigReportSettingNameValuePair( Strings.GetString( "STR_RC_HOLD_REASON" ), reasonItm == null ? string.Empty : await reasonItm.GetNameAsync( ) ) );

			// To check for this we can't use the method that checks for
			// null or value
			args.Configuration.TryGetValue( Meldanix.Workflow.Tasks.Actions.PlaceHoldOnManagedFolder.TaskConfiguration.TaskConfigurationConstants.UseAnotherReasonText, out bool useOtherText );
			// When the flag is set, the stored reason text is shown as it stands, even if it is
			// null or empty. Otherwise a fixed localized message takes its place.
			if( useOtherText )
			{
				args.Configuration.TryGetValue( Meldanix.Workflow.Tasks.Actions.PlaceHoldOnManagedFolder.TaskConfiguration.TaskConfigurationConstants.HoldReasonText, out string holdReason );
				list.Add( new ConfigReportSettingNameValuePair( Strings.GetString( "STR_RC_REASON" ), holdReason ) );
			}
			else
			{
				list.Add( new ConfigReportSettingNameValuePair( Strings.GetString( "STR_RC_REASON" ), Strings.GetString( "STR_RC_USE_REASON_TEXT_CONF_FOR_HOLD" ) ) );
			}

			return list;
		}
	}
}
