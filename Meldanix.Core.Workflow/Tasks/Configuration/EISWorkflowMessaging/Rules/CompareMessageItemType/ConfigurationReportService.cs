/*
 * Builds the report rows for the compare-message-item-type rule. It resolves the ID stored under
 * Common.MessageItemTypeNum to an EISMessageItemType and adds one row with its display name under
 * the message data type label.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.ConfigReport;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Rules.CompareMessageItemType {

    /// <summary>
    /// Configuration report service exposed by the Rule. This service generates the report settings of the rule task.
    /// </summary>
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService( ConfigurationModule module, ITaskTypeService taskTypeService )
            : base( module, taskTypeService )
        {
        }

        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync( ConfigurationArgs args )
        {
            var items = new List<ConfigReportSetting>();


            var messageItemType = await GetRepositoryItemFromConfigItemIDAsync<EISMessageItemType>( args, Common.MessageItemTypeNum );
            // When the lookup returns null, no row is added and the report gets an empty list.
            if( messageItemType != null ) {
                items.Add( new ConfigReportSettingNameValuePair(
                    Localization.Strings.GetString( "STR_RC_CATEGORY_MESSAGE_DATA_TYPE" ),
                    await messageItemType.GetDisplayNameAsync() ) );
            }
            return items;
        }
    }
}
