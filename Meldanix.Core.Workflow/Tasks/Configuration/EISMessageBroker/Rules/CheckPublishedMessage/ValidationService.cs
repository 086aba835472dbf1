/*
 * Checks a published-message rule's configuration and collects all issues into one result. The
 * property bag must be Persist, a message-ID holder must be set, and the life cycle type decides
 * which extra setting is required. Type 1 requires a container item name holder and type 2
 * requires a life cycle ID; any other or missing type adds no life cycle issue.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ValidationIssues;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Localization;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Workflow;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISMessageBroker.Rules.CheckPublishedMessage
{
    internal class ValidationService
      : ValidationServiceBase
    {
        public ValidationService( ConfigurationModule module )
          : base( module )
        {
        }

        public override Task<IValidationResult> ValidateAsync( ValidationArgs args, CancellationToken cancellation )
        {
            Guard.VerifyArgumentNotNull<ValidationArgs>( args, nameof( args ), null );
            IValidationResult result = Create<IValidationResult>();
            if( args.Configuration.WFPropertyBagType != PropertyBagType.Persist )
            {
                result.AddIssue( new WorkflowPropertyBagTypeConfigurationIssue( Strings.GetString( "STR_WF_MUST_USE_PERSIST_PROP_SCOPE" ) ) );
            }
            string emptyX;
            if( !args.Configuration.TryGetValue( "eismsgnum_holder", out emptyX ) || string.IsNullOrWhiteSpace( emptyX ) )
            {
                result.AddIssue( new PropertyNotConfiguredIssue( "eismsgnum_holder" ) );
            }
            long lifeCycleType;
            string containerItemName;
            // Example: type 1 with a blank container item name adds one issue, while type 2 skips
            // this check and is handled by the next one.
            if( args.Configuration.TryGetValue( "LifeCycleType", out lifeCycleType ) && lifeCycleType == 1L && ( !args.Configuration.TryGetValue( "containerItemName_holder", out containerItemName ) || string.IsNullOrWhiteSpace( containerItemName ) ) )
            {
                result.AddIssue( ValidationCategories.TaskConfigurationIssue, Strings.GetString( "STR_RC_NO_CONTAINER_ITEMNAME" ), ValidationIssueSeverity.Error, "containerItemName_holder" );
            }
            // The lookup overwrites this starting value; when the key is absent, the short-circuit
            // adds the issue anyway.
            ItemID lifeCycleId = ItemID.None;
            if( args.Configuration.TryGetValue( "LifeCycleType", out lifeCycleType ) && lifeCycleType == 2L && ( !args.Configuration.TryGetValue( "lifecycleid", out lifeCycleId ) || ( lifeCycleId == ItemID.None ) ) )
            {
                result.AddIssue( new LifeCycleNotConfiguredIssue( ValidationIssueSeverity.Error, "lifecycleid" ) );
            }
            // Returned as an already completed task.
            return Task.FromResult<IValidationResult>( result );
        }
    }
}
