/*
 * Validates the lifecycle-transition action's configuration. ValidateAsync reads the destination
 * lifecycle key that Configuration writes, and adds a LifeCycleNotConfigured issue when the key is
 * missing or its ID is not positive. The result is returned as an already completed task, since
 * nothing is awaited.
 */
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
            // The key must be present and its database ID positive; as in the compare rule, the
            // default of 0 fails.
            if( !( args.Configuration.TryGetValue( Configuration.TaskConfigurationConstants.DestinationLifecycleID, out configItem ) && configItem.DatabaseID > 0 ) ) {
                // The issue carries the stored key name, so it points at the setting that failed.
                result.AddIssue( new ValidationIssues.LifeCycleNotConfiguredIssue( Configuration.TaskConfigurationConstants.DestinationLifecycleID ) );
            }
            return Task.FromResult( result );
        }        
        #endregion
    }
}
