/*
 * Checks that a send-to-previous-approval-level action has an approval process set. A missing
 * ProcessID yields an ApprovalProcessNotConfiguredIssue tied to that key.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WAM.Actions.SendItemToPreviousApprovalLevel
{
    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService( ConfigurationModule module )
            : base( module )
        {
        }

        public override Task<IValidationResult> ValidateAsync( ValidationArgs args, CancellationToken cancellation )
        {
            var validationResult = this.Create<IValidationResult>();

            // The value read is discarded; only whether an ItemID can be read under ProcessID
            // decides the issue.
            if( !TaskConfigurationExtensionMethods.TryGetValue( args.Configuration, "ProcessID", out ItemID _ ) )
            {
                validationResult.AddIssue(
                    new ApprovalProcessNotConfiguredIssue( "ProcessID" ) );
            }

            // No work is awaited, so the result is wrapped in a completed task and the
            // cancellation token is not consulted.
            return Task.FromResult<IValidationResult>( validationResult );
        }
    }
}
