/*
 * Builds the configuration report rows for the post-event-on-managed-folder action. It reads the
 * event set and the event type from the task configuration, and for events that allow a different
 * date it also reads the chosen date source. Stored item IDs are resolved to repository names, and
 * each name is paired with a localized label. Missing items become empty values rather than
 * dropped rows, except in the keyword case.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.PostEventOnManagedFolder;
using Meldanix.Common.Core.Workflow.Tasks;


namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.PostEventOnManagedFolder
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
			var settings = new List< ConfigReportSetting >( );

			if( args.Configuration.TryGetValue( TaskConfiguration.TaskConfigurationConstants.EventSetNumber, out Meldanix.Common.Core.Configuration.ItemID eventSetNumber ) )
			{
				// A database ID of zero means any event set, which is shown without a repository
				// lookup.
				if( eventSetNumber.DatabaseID == 0 )
				{
					// Any event
					settings.Add( new ConfigReportSettingNameValuePair( Strings.GetString( "STR_RC_EVENT_SET" ), Strings.GetString( "STR_RC_ANY" ) ) );
				}
				else
				{
					RepositoryItem setItem = await GetRepositoryItemFromConfigItemIDAsync( args, TaskConfiguration.TaskConfigurationConstants.EventSetNumber );
					settings.Add( new ConfigReportSettingNameValuePair( Strings.GetString( "STR_RC_EVENT_SET" ), setItem == null ? string.Empty : await setItem.GetNameAsync( ) ) );
				}
			}

			// The event row is always added; a null event item leaves its value empty.
			RepositoryItem eventItem = await GetRepositoryItemFromConfigItemIDAsync( args, TaskConfiguration.TaskConfigurationConstants.EventTypeNumber );
			settings.Add( new ConfigReportSettingNameValuePair( Strings.GetString("STR_RC_POSTEVENT"), eventItem == null ? string.Empty : await eventItem.GetNameAsync( ) ) );

			// The date row depends on the event type: only events that allow a different date get
			// one, and a missing event skips it.
			if( eventItem != null && ( ( RIMEvents ) ( ( RepositoryItem ) eventItem ) ).AllowsDifferentDate )
			{
				// The result of the lookup is ignored, so the switch works on whatever configValue
				// holds. A value that matches no case adds no date row.
				args.Configuration.TryGetValue( TaskConfiguration.TaskConfigurationConstants.GetDateFrom, out long configValue );
				PostEventOnManagedFolderDateSource dateSource = ( PostEventOnManagedFolderDateSource ) configValue;

				switch( dateSource )
				{
					case PostEventOnManagedFolderDateSource.CurrentDate:
						settings.Add( new ConfigReportSettingNameValuePair( Strings.GetString( "STR_RC_EVENTDATE" ), Strings.GetString( "STR_RC_WF_CURRENT_DATE_CAPD" ) ) );
						break;
					case PostEventOnManagedFolderDateSource.ConstantDate:
						args.Configuration.TryGetValue( TaskConfiguration.TaskConfigurationConstants.ConstantDate, out DateTime constantDate );
						// The date is shown with ToShortDateString, so its format follows the
						// current culture.
						settings.Add( new ConfigReportSettingNameValuePair( Strings.GetString( "STR_RC_EVENTDATE" ), constantDate.ToShortDateString( ) ) );
						break;
					case PostEventOnManagedFolderDateSource.PropertyDate:
						args.Configuration.TryGetValue( TaskConfiguration.TaskConfigurationConstants.PropertyName, out string propertyName );
						// The property name is passed as the parameter of a localized template
						// rather than shown on its own.
						settings.Add( new ConfigReportSettingNameValuePair( Strings.GetString( "STR_RC_EVENTDATE" ), Strings.GetString( "STR_FROM_PROPERTY_PARAM", propertyName ) ) );
						break;
					case PostEventOnManagedFolderDateSource.KeywordDate:
						RepositoryItem keyword = await GetRepositoryItemFromConfigItemIDAsync( args, TaskConfiguration.TaskConfigurationConstants.KeywordTypeID );
						// Unlike the other rows, an unresolved keyword type adds no date row at
						// all.
						if( keyword != null )
						{
							settings.Add( new ConfigReportSettingNameValuePair( Strings.GetString( "STR_RC_EVENTDATE" ), Strings.GetString( "STR_FROM_KEYWORD_PARAM", await keyword.GetNameAsync( ) ) ) );
						}
						break;
				}
			}

			return settings;
		}
	}
}
