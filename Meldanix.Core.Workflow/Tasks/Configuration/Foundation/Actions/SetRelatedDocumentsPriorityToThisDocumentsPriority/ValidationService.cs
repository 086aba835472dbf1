/*
 * Checks only that RelatedLifeCycleID is present in the configuration. When it is absent, the
 * result carries a LifeCycleNotConfiguredIssue at Warning severity rather than an error. Any
 * stored value passes, including one with DatabaseID 0, and the result is returned as a completed
 * task.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Workflow.Tasks.Actions.SetRelatedDocumentsPriorityToThisDocumentsPriority;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetRelatedDocumentsPriorityToThisDocumentsPriority {
    internal class ValidationService
        : ValidationServiceBase
    {
        #region Constructors...

        public ValidationService( ConfigurationModule module )
            : base( module ) {
        }

        #endregion

        public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            IValidationResult result = this.Create<IValidationResult>();

            // The out argument overwrites this initial ItemID.None whether or not the key is
            // found.
            ItemID lifeCycleID = ItemID.None;
            if( !args.Configuration.TryGetValue("RelatedLifeCycleID", out lifeCycleID) ) {
                result.AddIssue( new LifeCycleNotConfiguredIssue( ValidationIssueSeverity.Warning, "RelatedLifeCycleID" ) );
            }

            return Task.FromResult(result);
        }
    }
}
