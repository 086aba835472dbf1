/*
 * Configures the set-property-on-approval-users action. It opts into property bags and seeds new
 * instances with the context's approval process, a Status of 1 and UseRealName turned off.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.WAM.Actions.SetPropertyToApprovalUsers;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WAM.Actions.SetPropertyToApprovalUsers
{
    internal class ConfigurationService
        : ConfigurationServiceBase<TaskConfiguration>
    {
        public ConfigurationService(
            ConfigurationModule module,
            ITaskTypeService taskTypeService )
            : base( module, taskTypeService )
        {
        }

        /// <summary>
        /// Reported as true to the configuration framework; none of the other configuration
        /// services in this document override it.
        /// </summary>
        public override bool SupportsPropertyBags => true;


        public override void SetDefaultConfiguration( ConfigurationArgs args )
        {
            if( args.Context.ApprovalProcessID != (ItemID)null
                && args.Context.ApprovalProcessID != ItemID.None )
            {
                args.Configuration.Set( "ProcessID", args.Context.ApprovalProcessID );
            }
            // Status and UseRealName are set whether or not a process ID was copied. Status is
            // written as a long, so the report's long lookup reads it back.
            args.Configuration.Set( "Status", 1L );
            args.Configuration.Set( "UseRealName", false );
        }
    }
}
