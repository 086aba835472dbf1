/*
 * Validates a set-property-on-approval-users action. It adds one issue for a missing or blank
 * PropertyName and one for a missing ProcessID, and both can be reported together.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Workflow.Tasks.WAM.Actions.SetPropertyToApprovalUsers;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WAM.Actions.SetPropertyToApprovalUsers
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

            // The whitespace test matches the one in DependencyService. A name that would produce
            // no dependency is therefore also reported here as not configured.
            if ( !args.Configuration.TryGetValue( "PropertyName", out string propertyName ) 
                || string.IsNullOrWhiteSpace( propertyName ) )
            {
                validationResult.AddIssue(  
                    new PropertyNotConfiguredIssue( "PropertyName" ) );
            }

            // The process value is discarded; only whether it can be read matters.
            if( !TaskConfigurationExtensionMethods.TryGetValue( args.Configuration, "ProcessID", out ItemID _ ) )
            {
                validationResult.AddIssue( 
                    new ApprovalProcessNotConfiguredIssue( "ProcessID" ) );
            }

            // All checks are synchronous, so a completed task is returned.
            return Task.FromResult<IValidationResult>( validationResult );
        }
    }
}
