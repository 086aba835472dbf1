/*
 * Validates the item-in-approval-process rule by requiring that a ProcessID is stored. The work is
 * synchronous and returns a completed task.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WAM.Rules.ItemInApprovalProcess
{
    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService( ConfigurationModule module )
            : base( module )
        {
        }

        public override Task<IValidationResult> ValidateAsync( ValidationArgs args, CancellationToken cancellation )
        {
            var result = Create<IValidationResult>();

            // Only presence is tested, not whether the ID still resolves. A missing key yields
            // exactly one ApprovalProcessNotConfiguredIssue, attached to ProcessID.
            if ( !args.Configuration.TryGetValue( "ProcessID", out Meldanix.Common.Core.Configuration.ItemID processID ) )
                result.AddIssue( new ApprovalProcessNotConfiguredIssue( "ProcessID" ) );

            return Task.FromResult( result );
        }
    }
}
