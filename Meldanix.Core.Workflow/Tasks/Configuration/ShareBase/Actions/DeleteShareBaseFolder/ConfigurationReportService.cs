/*
 * Builds the configuration report rows for the delete-folder action from its saved settings.
 * Localized rows are appended in a fixed order: profile, library, parent folder, folder name, then
 * the delete-only-if-empty check box. The library name is fetched from the ShareBase server only
 * when the profile resolves, and a failed fetch adds a notice section instead of ending the
 * report. The path and folder-name rows each report either a property name or a literal value,
 * chosen by their flag.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ShareBase.Actions.DeleteShareBaseFolder
{
	internal class ConfigurationReportService : ConfigurationReportServiceBase
	{
		public ConfigurationReportService( ConfigurationModule module, ITaskTypeService taskTypeService ) : base( module, taskTypeService ) { }

		public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync( ConfigurationArgs args )
		{
			List<ConfigReportSetting> settings = new List<ConfigReportSetting>();

			// The as cast turns both an unresolved ID and an item of another type into null, which
			// shows an empty profile name and adds the invalid-profile section below.
			var repositoryItem = await GetRepositoryItemFromConfigItemIDAsync( args, "ShareBaseProfileID" ) as ShareBaseProfile;
			settings.Add( new ConfigReportSettingNameValuePair( Strings.GetString( "STR_RC_SHAREBASE_PROFILE" ), repositoryItem == null ? string.Empty : await repositoryItem.GetNameAsync() ) );

			string libraryIDStr = null;
			var sbProfile = repositoryItem;
			if ( sbProfile is null )
			{
				settings.Add( new ConfigReportSettingSection( Strings.GetString( "STR_OS_INVALID_PROFILE_SHAREBASE_CANNOT_REPORT" ) ) );
			}
			else
			{
				// Get the SB Library that is set
				var libraryName = Strings.GetString( "STR_RC_NOT_CONFIGURED" );
				args.Configuration.TryGetValue( "ShareBaseLibrary", out libraryIDStr );
				var repo = args.Repository as Meldanix.Configuration.Repository.Repository;
				try
				{
					var libraries = await repo.GetShareBaseLibrariesAsync( sbProfile.URL, sbProfile.AuthToken );
					// Example: ID "3" found among the returned libraries shows that library's
					// name; a null ID, or one the server did not return, keeps the not-configured
					// text.
					if ( libraryIDStr != null && libraries.ContainsKey( libraryIDStr ) )
						libraryName = libraries[ libraryIDStr ];
				}
				catch ( Meldanix.Public.ServiceException )
				{
					// The library row below is still added after this section and shows the
					// not-configured text.
					settings.Add( new ConfigReportSettingSection( Strings.GetString( "STR_OS_FAILED_CONNECTION_SHAREBASE_CANNOT_REPORT" ) ) );
				}
				settings.Add( new ConfigReportSettingNameValuePair( Strings.GetString( "STR_RC_SHAREBASE_LIBRARY" ), libraryName ) );
			}


			bool bGetPathFromProperty;
			ConfigReportSettingSection folderPath = new ConfigReportSettingSection( Strings.GetString( "STR_OS_PARENT_FOLDER_CONFIGURATION" ) );
			// Only a flag that is present and true switches to the property-name row; a missing
			// flag reports the literal ShareBasePath.
			if ( args.Configuration.TryGetValue( "GetPathFromProperty", out bGetPathFromProperty ) && bGetPathFromProperty )
			{
				string propertyName;
				args.Configuration.TryGetValue( "PathPropertyName", out propertyName );
				folderPath.Items.Add( new ConfigReportSettingNameValuePair( Strings.GetString( "STR_RC_FOLDER_PATH_FROM_PROPERTY" ), propertyName ) );
			}
			else
			{
				string sbPath;
				args.Configuration.TryGetValue( "ShareBasePath", out sbPath );
				folderPath.Items.Add( new ConfigReportSettingNameValuePair( Strings.GetString( "STR_RC_SPEC_PATH_TO_FOLDER" ), sbPath ) );
			}
			settings.Add( folderPath );


			// This section has its own caption, but it uses the same flag-driven choice between
			// FolderNamePropertyName and FolderName.
			ConfigReportSettingSection folderName = new ConfigReportSettingSection( Strings.GetString( "STR_RC_FOLDERNAME" ) );
			bool bGetFolderNameFromProperty;
			if ( args.Configuration.TryGetValue( "GetFolderNameFromProperty", out bGetFolderNameFromProperty ) && bGetFolderNameFromProperty )
			{
				string propertyName;
				args.Configuration.TryGetValue( "FolderNamePropertyName", out propertyName );
				folderName.Items.Add( new ConfigReportSettingNameValuePair( Strings.GetString( "STR_RC_FOLDER_NAME_FROM_PROPERTY" ), propertyName ) );
			}
			else
			{
				string sbName;
				args.Configuration.TryGetValue( "FolderName", out sbName );
				folderName.Items.Add( new ConfigReportSettingNameValuePair( Strings.GetString( "STR_RC_SPECIFIED_FOLDER" ), sbName ) );
			}
			settings.Add( folderName );

			bool bOnlyIfEmpty;
			args.Configuration.TryGetValue( "DeleteOnlyIfEmpty", out bOnlyIfEmpty );
			settings.Add( new ConfigReportSettingCheckBox( Strings.GetString( "STR_OS_DELETE_ONLY_IF_EMPTY" ), bOnlyIfEmpty ) );

			return settings;
		}
	}
}
