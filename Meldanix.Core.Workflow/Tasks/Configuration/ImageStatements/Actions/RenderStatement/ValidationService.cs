/*
 * Validates RenderStatement by requiring the PrintQueue and StatementTypeID settings, adding one
 * error for each that is missing.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

#nullable disable

namespace Meldanix.Core.Workflow.Tasks.Configuration.ImageStatements.Actions.RenderStatement
{
    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module) : base(module)
        {
        }

        public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            // Get required info from configuration
            IValidationResult result = Create<IValidationResult>();

            // ContainsKey only tests that the key exists, so a key that is present but holds an
            // empty or unresolvable value still passes.
            if (!args.Configuration.ContainsKey("PrintQueue"))
            {
                result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_NO_NETWORK_PRINTQUEUES"), ValidationIssueSeverity.Error, "PrintQueue");
            }

            // This is checked independently of PrintQueue, so both errors can be reported together
            // when both keys are absent.
            if (!args.Configuration.ContainsKey("StatementTypeID"))
            {
                result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_NO_STATEMENTTYPES"), ValidationIssueSeverity.Error, "StatementTypeID");
            }

            // Nothing here awaits, so the result is wrapped in a completed task.
            return Task.FromResult(result);
        }
    }

}
