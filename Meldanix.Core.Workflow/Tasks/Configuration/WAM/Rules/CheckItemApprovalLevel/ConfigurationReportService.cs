/*
 * Builds the report rows for the check-item-approval-level rule. The first row is the approval
 * process, resolved through the repository. The second says whether the rule targets the first or
 * the last approval level.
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

namespace Meldanix.Core.Workflow.Tasks.Configuration.WAM.Rules.CheckItemApprovalLevel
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

            // The lookup result is ignored; the process row is added either way.
            TaskConfigurationExtensionMethods.TryGetValue( args.Configuration, "ProcessID", out ItemID processID );
            retVal.Add( await ConfigReportSettingNameValuePair.CreateAsync(
                Strings.GetString( "STR_OS_APPROVAL_PROCESS" ),
                args.Repository,
                processID ).ConfigureAwait( false ) );

            // LastLevel is a bool. If the key is missing and the lookup leaves false, the row
            // reads as the first level, the same as an explicit false.
            args.Configuration.TryGetValue( "LastLevel", out bool lastLevel );
            retVal.Add( new ConfigReportSettingNameValuePair(
                Strings.GetString( "STR_FIRST_OR_LAST" ),
                lastLevel
                    ? Strings.GetString( "STR_OS_LAST_LEVEL" )
                    : Strings.GetString( "STR_OS_FIRST_LEVEL" ) ) );

            return retVal;
        }
    }
}
