/*
 * Builds the rows shown for a publish action in a configuration report, in a fixed order:
 * message-ID property, message type, message project, then the include checkboxes. Text rows
 * appear only when their value is found, while each top-level checkbox row is added whether or not
 * its flag lookup succeeds. Sub-options sit under their parent flag: the current-document URL and
 * bytes rows appear only when the current document is included, and the related-document ones only
 * when related documents are included.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISMessageBroker.Actions.PublishMessage
{
    internal class ConfigurationReportService
      : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(
          ConfigurationModule module,
          ITaskTypeService taskTypeService )
          : base( module, taskTypeService )
        {
        }

        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync( ConfigurationArgs args )
        {
            List<ConfigReportSetting> settingItems = new List<ConfigReportSetting>();
            string messageIdHolder;
            // Added whenever the key exists, even if its value is blank.
            if( args.Configuration.TryGetValue( "eismsgnum_holder", out messageIdHolder ) )
            {
                settingItems.Add( new ConfigReportSettingNameValuePair( Strings.GetString( "STR_RC_PROPERTY_NAME" ), messageIdHolder ) );
            }
            // Resolved from the repository by the ID stored under the key, and a null result
            // leaves the row out. The display name is awaited before the row is added, so row
            // order stays fixed.
            EISMessagingType fromRepositoryItemAsync = await GetRepositoryItemFromConfigItemIDAsync<EISMessagingType>( args, "eismsgtypenum" );
            if( fromRepositoryItemAsync != null )
            {
                List<ConfigReportSetting> configReportSettingList = settingItems;
                ConfigReportSettingNameValuePair reportSettingNameValuePair = new ConfigReportSettingNameValuePair( Strings.GetString( "STR_OS_MESSAGE_TYPE" ), await fromRepositoryItemAsync.GetDisplayNameAsync() );
                configReportSettingList.Add( reportSettingNameValuePair );
            }
            // The project works the same way; its key is not among the defaults this action's
            // configuration service sets.
            EISMessagingProject fromRepositoryItemAsync1 = await GetRepositoryItemFromConfigItemIDAsync<EISMessagingProject>( args, "msgprojectnum" );
            if( fromRepositoryItemAsync1 != null )
            {
                List<ConfigReportSetting> configReportSettingList = settingItems;
                ConfigReportSettingNameValuePair reportSettingNameValuePair = new ConfigReportSettingNameValuePair( Strings.GetString( "STR_OS_MESSAGE_PROJECT" ), await fromRepositoryItemAsync1.GetDisplayNameAsync() );
                configReportSettingList.Add( reportSettingNameValuePair );
            }
            bool configToIncludeWorkflowProperties;
            args.Configuration.TryGetValue( "IncludeWorkflowProperties", out configToIncludeWorkflowProperties );
            settingItems.Add( new ConfigReportSettingCheckBox( Strings.GetString( "STR_OS_INCLUDE_WORKFLOW_PROPERTIES" ), configToIncludeWorkflowProperties ) );
            // Current-document rows need both a Document content type and a non-null life cycle.
            // Example: a Folder-only task shows none of these rows, even if true is stored for
            // including the current document.
            if( args.Context.ContentTypes.Contains<WorkItemType>( WorkItemType.Document ) && args.LifeCycle != null )
            {
                bool configToIncludeCurrentDoc;
                args.Configuration.TryGetValue( "IncludeCurrentDocument", out configToIncludeCurrentDoc );
                settingItems.Add( new ConfigReportSettingCheckBox( Strings.GetString( "STR_RC_INCL_CURRENT_DOCUMENT" ), configToIncludeCurrentDoc ) );
                // The URL and bytes rows only apply when the current document is included, so they
                // are skipped otherwise.
                if( configToIncludeCurrentDoc )
                {
                    bool configToIncludeCurrentDocPop;
                    args.Configuration.TryGetValue( "IncludeCurrentDocPop", out configToIncludeCurrentDocPop );
                    settingItems.Add( new ConfigReportSettingCheckBox( Strings.GetString( "STR_RC_INCL_CURRENTDOC_URL" ), configToIncludeCurrentDocPop ) );
                    bool configToIncludeCurrentBase64;
                    args.Configuration.TryGetValue( "IncludeCurrentBase64", out configToIncludeCurrentBase64 );
                    settingItems.Add( new ConfigReportSettingCheckBox( Strings.GetString( "STR_RC_INCL_CURRENTDOC_BYTES" ), configToIncludeCurrentBase64 ) );
                }
            }
            // Unlike the current-document block, related-document rows are not gated on content
            // type or life cycle.
            bool configToIncludeRelatedDocs;
            args.Configuration.TryGetValue( "IncludeRelatedDocuments", out configToIncludeRelatedDocs );
            settingItems.Add( new ConfigReportSettingCheckBox( Strings.GetString( "STR_RC_INCL_RELATED_DOCUMENTS" ), configToIncludeRelatedDocs ) );
            // Example: IncludeRelatedDocuments false gives one related row; true gives three.
            if( configToIncludeRelatedDocs )
            {
                bool configToIncludeRelatedDocPop;
                args.Configuration.TryGetValue( "IncludeRelatedDocPop", out configToIncludeRelatedDocPop );
                settingItems.Add( new ConfigReportSettingCheckBox( Strings.GetString( "STR_RC_INCL_RELATEDDOCUMENTS_URL" ), configToIncludeRelatedDocPop ) );
                bool configToIncludeRelatedBase64;
                args.Configuration.TryGetValue( "IncludeRelatedBase64", out configToIncludeRelatedBase64 );
                settingItems.Add( new ConfigReportSettingCheckBox( Strings.GetString( "STR_RC_INCL_RELATEDDOC_BYTES" ), configToIncludeRelatedBase64 ) );
            }
            // The repository lookups above ran one after another, so the list is complete here.
            return settingItems;
        }
    }
}
