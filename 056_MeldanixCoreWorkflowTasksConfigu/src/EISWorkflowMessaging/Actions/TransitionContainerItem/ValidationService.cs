using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.TransitionContainerItem {

    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService( ConfigurationModule module ) : base( module )
        {
        }
        #region Validation

        public override Task<IValidationResult> ValidateAsync( ValidationArgs args, CancellationToken cancellation )
        {
            Guard.VerifyArgumentNotNull( args, "args", null );
            var result = Create<IValidationResult>();
            

            ItemID configItem;
            // Only the presence of the key is checked; unlike the compare rule, a lifecycle ID of
            // 0 passes.
            if( !( args.Configuration.TryGetValue( Configuration.TaskConfigurationConstants.DestinationLifecycleID, out configItem ) ) ) {
                result.AddIssue( new ValidationIssues.LifeCycleNotConfiguredIssue( Configuration.TaskConfigurationConstants.DestinationLifecycleID ) );
            }
            return Task.FromResult( result );
        }        
        #endregion
    }
}
