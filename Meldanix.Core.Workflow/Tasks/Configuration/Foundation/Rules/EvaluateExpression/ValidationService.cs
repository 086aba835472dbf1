/*
 * Flags the evaluate-expression rule as misconfigured when it has no expression.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Localization;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.EvaluateExpression
{
    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService( ConfigurationModule module )
            : base( module )
        {

        }

        public override Task<IValidationResult> ValidateAsync( ValidationArgs args, CancellationToken cancellation )
        {
            IValidationResult result = Create<IValidationResult>();

            /*
             * Validate Expression
             */
            string value;
            // A missing key, an empty string or whitespace-only text all raise the same Error
            // issue tied to the "Expression" setting; the check is synchronous and returns a
            // completed task.
            if( !args.Configuration.TryGetValue( "Expression", out value ) || String.IsNullOrWhiteSpace( value ) )
                result.AddIssue( ValidationCategories.TaskConfigurationIssue, Strings.GetString( "STR_EXPR_NOT_CONFIGURED" ), ValidationIssueSeverity.Error, "Expression" );

            return Task.FromResult( result );
        }
    }
}
