/*
 * Validates a check-value rule configuration. It adds an error when the field to check is missing
 * or blank. It then hands the result to the base source-type check with a "value to check" message
 * key. The work is synchronous, so it returns a completed task and never observes the cancellation
 * token.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Workflow.Tasks;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Entity.Rules.CheckValue
{
    internal class ValidationService : EntityValidationServiceBase
    {
        public ValidationService( ConfigurationModule module )
            : base( module )
        {
        }

        public override Task<IValidationResult> ValidateAsync( ValidationArgs args, CancellationToken cancellation )
        {
            ITaskConfiguration configuration = args.Configuration;

            var result = Create<IValidationResult>();

            string fieldToCheck;
            // A missing key and a whitespace-only value are treated the same and give the same
            // error. A defaulted configuration, with an empty string, fails here.
            if( !configuration.TryGetValue( "FieldToCheck", out fieldToCheck ) || string.IsNullOrWhiteSpace( fieldToCheck ) )
            {
               result.AddIssue( ValidationCategories.TaskConfigurationIssue, Localization.Strings.GetString( "STR_RC_FIELD_TO_CHECK_WAS_NOT_SELECTED" ),ValidationIssueSeverity.Error );
            }

            // The helper's return value replaces result, so the method returns whatever the helper
            // hands back.
            result = ValidateSourceType(configuration, result, "STR_RC_VALUE_TO_CHECK_WAS_NOT_CONFIGURED");

            return Task.FromResult( result );
        }
    }
}
