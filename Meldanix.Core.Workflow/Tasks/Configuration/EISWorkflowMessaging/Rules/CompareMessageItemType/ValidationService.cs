/*
 * Validates the compare rule's configuration. It adds one EISMessageItemTypeNotConfiguredIssue
 * when the key is missing or its DatabaseID is not greater than 0. The check runs synchronously
 * and returns a completed task without consulting the cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Rules.CompareMessageItemType {

    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService( ConfigurationModule module ) : base( module )
        {
        }

        public override Task<IValidationResult> ValidateAsync( ValidationArgs args, CancellationToken cancellation )
        {
            Guard.VerifyArgumentNotNull( args, "args", null );
            var result = Create<IValidationResult>();


            ItemID configItem;
            // For example, a missing key, or a stored ID whose DatabaseID is 0 or -1, raises the
            // issue, while a DatabaseID of 5 raises none.
            if( !( args.Configuration.TryGetValue( Common.MessageItemTypeNum, out configItem ) && configItem.DatabaseID > 0 ) ) {
                result.AddIssue( new ValidationIssues.EISMessageItemTypeNotConfiguredIssue( Common.MessageItemTypeNum ) );
            }

            return Task.FromResult( result );
        }
    }
}
