using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Localization;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DKT.Rules.DocumentAssignedToReadingGroup
{
    /// <summary>
    /// Validation for the rule: a reading group must be chosen.
    /// </summary>
    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService( ConfigurationModule module )
            : base( module ) {}

        /// <summary>
        /// Determines if the requested configuration for the task type is in a valid state.
        /// </summary>
        /// <param name="args">Context specific data.</param>
        /// <param name="cancellation">Provides the ability to cancel the request.</param>
        /// <returns>True if the task configuration is in a valid state; otherwise, false.</returns>
        public override Task<IValidationResult> ValidateAsync( ValidationArgs args, CancellationToken cancellation )
        {
            var result = Create<IValidationResult>();

            // A missing key and a non-positive database ID are both errors. So the ItemID.None
            // default and negative IDs both fail here.
            if( !args.Configuration.TryGetValue(
                    "ReadingGroup",
                    out ItemID? readingGroupKeyID ) ||
                readingGroupKeyID.DatabaseID <= 0 )
            {
                // The "ReadingGroup" owner tag ties the issue to that setting.
                result.AddIssue(
                    ValidationCategories.TaskConfigurationIssue,
                    Strings.GetString( "STR_RC_WF_INVALID_READING_GROUP" ),
                    severity: ValidationIssueSeverity.Error,
                    "ReadingGroup" );
            }

            // Validation is synchronous, so the result is wrapped in a completed task. The
            // cancellation token is not used.
            return Task.FromResult( result );
        }
    }
}
