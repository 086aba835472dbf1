/*
 * Checks that the check-item-approval-level rule has an approval process configured. Only
 * ProcessID is validated; LastLevel gets no check, since both of its values map to a report label.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WAM.Rules.CheckItemApprovalLevel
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

            if( !TaskConfigurationExtensionMethods.TryGetValue( args.Configuration, "ProcessID", out ItemID _ ) )
            {
                validationResult.AddIssue( 
                    new ApprovalProcessNotConfiguredIssue( "ProcessID" ) );
            }

            // Nothing is awaited, so the result is returned as an already completed task.
            return Task.FromResult<IValidationResult>( validationResult );
        }
    }
}
