/*
 * Builds the configuration report rows for the create-folder action. It reads the saved task
 * settings and turns each one into a localized name/value pair, check box or section, appending
 * them to one list in a fixed order. The ShareBase profile is resolved first, and only when it
 * resolves is the library list fetched from the server so the stored library ID can be shown by
 * name. The path and folder-name rows each show either a property name or a literal value,
 * depending on their flag. Document type, scan queue and the modification keyword item are
 * resolved through the repository and added last.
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

namespace Meldanix.Core.Workflow.Tasks.Configuration.ShareBase.Actions.CreateShareBaseFolder
{
	internal class ConfigurationReportService : ConfigurationReportServiceBase
	{
		public ConfigurationReportService( ConfigurationModule module, ITaskTypeService taskTypeService ) : base( module, taskTypeService ) { }

		/// <summary>
		/// Rows come in this order: the profile, then either the profile error or the library (with
		/// an optional connection-failure section before it), the parent folder section, the new
		/// folder name section, the monitoring and import check boxes, the indexing section, and
		/// finally the modification keyword item.
		/// </summary>
		public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync( ConfigurationArgs args )
		{
			List<ConfigReportSetting> settings = new List<ConfigReportSetting>();

			// SB profile
			var repo = args.Repository as Meldanix.Configuration.Repository.Repository;
			var repositoryItem = await GetRepositoryItemFromConfigItemIDAsync( args, "ShareBaseProfileID" ) as ShareBaseProfile;
			// The as cast turns both an unresolved item and an item of another type into null,
			// which shows an empty name here rather than the not-configured text used elsewhere in
			// the report.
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
				// The null check below guards the ContainsKey lookup, so a null library ID leaves
				// the not-configured text in place.
				args.Configuration.TryGetValue( "ShareBaseLibrary", out libraryIDStr );
				try
				{
					var libraries = await repo.GetShareBaseLibrariesAsync( sbProfile.URL, sbProfile.AuthToken );
					// Example: a stored ID "7" with libraries {"7": "Invoices"} reports
					// "Invoices"; an ID the server does not return keeps the not-configured text.
					if ( libraryIDStr != null && libraries.ContainsKey( libraryIDStr ) ) 
						libraryName = libraries[ libraryIDStr ];
				}
				catch ( Meldanix.Public.ServiceException )
				{
					// A ServiceException does not end the report: a failure section is added, and
					// the library row below still appears with the not-configured text.
					settings.Add( new ConfigReportSettingSection( Strings.GetString( "STR_OS_FAILED_CONNECTION_SHAREBASE_CANNOT_REPORT" ) ) );
				}
				settings.Add( new ConfigReportSettingNameValuePair( Strings.GetString( "STR_RC_SHAREBASE_LIBRARY" ), libraryName ) );
			}


			// Add the folder path
			bool bGetPathFromProperty;
			ConfigReportSettingSection folderPath = new ConfigReportSettingSection( Strings.GetString( "STR_OS_PARENT_FOLDER_CONFIGURATION" ) );
			// The property-name row is shown only when the flag is present and true; otherwise the
			// literal ShareBasePath is reported, even when it is empty.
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


			// Add the folder name
			ConfigReportSettingSection folderName = new ConfigReportSettingSection( Strings.GetString( "STR_OS_NEW_FOLDER_NAME" ) );
			bool bGetFolderNameFromProperty;
			// The same choice as for the path: the flag picks between the FolderNamePropertyName
			// value and the literal FolderName.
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


			// Add on the other settings
			bool bMonitorNewDocuments;
			args.Configuration.TryGetValue( "MonitorNewDocuments", out bMonitorNewDocuments );
			settings.Add( new ConfigReportSettingCheckBox( Strings.GetString( "STR_OS_MONITOR_NEW_DOCS" ), bMonitorNewDocuments ) );

			if ( bMonitorNewDocuments == true )
			{
				// If we are not monitoring for new documents, then this setting is not used.
				bool bDeleteAfterImport;
				args.Configuration.TryGetValue( "DeleteFromSBAfterImport", out bDeleteAfterImport );
				settings.Add( new ConfigReportSettingCheckBox( Strings.GetString( "STR_DELETE_FROM_SB_AFTER_IMPORT" ), bDeleteAfterImport ) );
			}

			bool bAddToWorkflow;
			args.Configuration.TryGetValue( "AddToWorkflow", out bAddToWorkflow );
			settings.Add( new ConfigReportSettingCheckBox( Strings.GetString( "STR_OS_ADD_TO_WORKFLOW" ), bAddToWorkflow ) );

			bool bCreateRevision;
			args.Configuration.TryGetValue( "CreateRevision", out bCreateRevision );
			settings.Add( new ConfigReportSettingCheckBox( Strings.GetString( "STR_OS_CREATE_REVISION_IF_CHANGED" ), bCreateRevision ) );


			// Both indexing rows fall back to the not-configured text when their repository item
			// does not resolve.
			ConfigReportSettingSection indexingSection = new ConfigReportSettingSection( Strings.GetString( "STR_OS_INDEXING" ) );

			var docT = await this.GetRepositoryItemFromConfigItemIDAsync( args, "DocumentTypeID" );
			indexingSection.Items.Add( new ConfigReportSettingNameValuePair( Strings.GetString( "STR_OS_USE_DOCUMENTTYPE" ),
				docT == null ? Strings.GetString( "STR_RC_NOT_CONFIGURED" ) : await docT.GetNameAsync() ) );


			var scanQueue = await this.GetRepositoryItemFromConfigItemIDAsync( args, "ScanQueueID" );
			indexingSection.Items.Add( new ConfigReportSettingNameValuePair( Strings.GetString( "STR_OS_USE_SCAN_QUEUE" ),
				scanQueue == null ? Strings.GetString( "STR_RC_NOT_CONFIGURED" ) : await scanQueue.GetNameAsync() ) );


			settings.Add( indexingSection );

			// The shared helper pulls the modification keyword settings out of the configuration,
			// and TasksUtils renders them as a single report item.
			settings.Add( await TasksUtils.GetModificationKeywordSettingItemAsync( repo, Meldanix.Workflow.Tasks.KeywordRecordActionsRulesConfigurationHelper.GetModificationKeywordValueSettings( args.Configuration ) ) );

			return settings;
		}
	}
}
