/*
 * Builds the report rows for the set-property-on-approval-users action. One row shows the approval
 * process, resolved through the repository. The other shows the approval status as an enum row
 * with localized labels for Pending, Approved and Rejected.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Localization;
using Meldanix.Workflow.Shared.WAM;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WAM.Actions.SetPropertyToApprovalUsers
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

            // A missing ProcessID does not skip the row; validation is what reports it.
            TaskConfigurationExtensionMethods.TryGetValue( args.Configuration, "ProcessID", out ItemID processID );
            retVal.Add( await ConfigReportSettingNameValuePair.CreateAsync(
                Strings.GetString( "STR_OS_APPROVAL_PROCESS" ),
                args.Repository,
                processID ).ConfigureAwait( false ) );

            // Status is stored as a long, and the configuration service writes 1 as its default.
            // The cast to ApprovalStatusType does not check the range, so a stored value outside
            // the enum still reaches the row.
            args.Configuration.TryGetValue( "Status", out long status );
            retVal.Add( new ConfigReportSettingEnumNameValue<ApprovalStatusType>( 
                Strings.GetString( "STR_RC_STATUS" ), 
                (ApprovalStatusType) status,
                new KeyValuePair<ApprovalStatusType, string>( ApprovalStatusType.Pending,
                Strings.GetString( "STR_RC_PENDING" ) ),
                new KeyValuePair<ApprovalStatusType, string>( ApprovalStatusType.Approved,
                Strings.GetString( "STR_RC_APPROVED" ) ),
                new KeyValuePair<ApprovalStatusType, string>( ApprovalStatusType.Rejected,
                Strings.GetString( "STR_RC_REJECTED" ) ) ) );

            return retVal;
        }
    }
}
