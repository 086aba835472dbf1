/*
 * Builds the report rows for the transition-container action from its stored configuration. It
 * resolves the configured lifecycle to a WFLifeCycle and, if one is found, adds a row with its
 * display name. It then adds a checkbox row for the copy-properties flag when that key is stored.
 * The keys come from Configuration.TaskConfigurationConstants through the static using.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.ConfigReport;
using static Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.TransitionContainerItem.Configuration;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.TransitionContainerItem {

    /// <summary>
    /// Configuration report service exposed by the action. This service generates the report settings of the action task.
    /// </summary>
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService( ConfigurationModule module, ITaskTypeService taskTypeService )
            : base( module, taskTypeService )
        {
        }

        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync( ConfigurationArgs args )
        {
            Guard.VerifyArgumentNotNull( args, "args", null );
            var items = new List<ConfigReportSetting>();
            
            var transitionEISLC = await GetRepositoryItemFromConfigItemIDAsync<WFLifeCycle>( args, TaskConfigurationConstants.DestinationLifecycleID );
            // When the lookup returns null, no lifecycle row is added, and the report simply lacks
            // that line.
            if( transitionEISLC != null ) {
                items.Add( new ConfigReportSettingNameValuePair(
                    Localization.Strings.GetString( "STR_RC_LIFECYCLE" ),
                    await transitionEISLC.GetDisplayNameAsync() ) );
            }

            var copyPropBag = false;
            // The checkbox appears only when the key is stored, so an absent key gives no row
            // rather than an unchecked box.
            if( args.Configuration.TryGetValue( TaskConfigurationConstants.CopyPersistentProperties, out copyPropBag ) ) {
                items.Add( new ConfigReportSettingCheckBox(
                    Localization.Strings.GetString( "STR_RC_COPY_PROPS_NEWITEM" ), copyPropBag ) );
            }
            return items;
        }
    }
}
