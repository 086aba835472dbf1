/*
 * Builds the configuration report rows for the send-to-previous-approval-level action. There is a
 * single row, naming the approval process stored under the ProcessID key, which
 * ConfigReportSettingNameValuePair.CreateAsync resolves through the repository.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WAM.Actions.SendItemToPreviousApprovalLevel
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService( ConfigurationModule module, ITaskTypeService taskTypeService )
            : base( module, taskTypeService )
        {
        }

        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(
            ConfigurationArgs args )
        {
            var retVal = new List<ConfigReportSetting>();

            // The lookup result is ignored. The row is added even when ProcessID is unset, using
            // whatever value the failed lookup leaves in processID.
            TaskConfigurationExtensionMethods.TryGetValue( args.Configuration, "ProcessID", out ItemID processID );
            // ConfigureAwait(false) lets the rest of the method resume without the caller's
            // synchronization context.
            retVal.Add( await ConfigReportSettingNameValuePair.CreateAsync( 
                Strings.GetString( "STR_OS_APPROVAL_PROCESS" ), 
                args.Repository, 
                processID ).ConfigureAwait( false ) );

            return retVal;
        }
    }
}
