/*
 * Checks a check-agreement-status rule's settings. It adds one issue when no keyword type with a
 * database ID has been configured.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.SignatureIntegrations.Rules.CheckAgreementStatus;
using Meldanix.Workflow.Tasks;
using static Meldanix.Common.Core.Workflow.TaskConfigurationExtensionMethods;

namespace Meldanix.Core.Workflow.Tasks.Configuration.SignatureIntegrations.Rules.CheckAgreementStatus
{
    class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module) : base(module) { }

        public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            var result = Create<IValidationResult>();

            ItemID keywordTypeId;
            // A missing key and a DatabaseID of 0 both count as not configured. Either case adds a
            // KeywordTypeNotConfiguredIssue that names the key.
            if (!(args.Configuration.TryGetValue(Constants.KeywordTypeID, out keywordTypeId) && keywordTypeId.DatabaseID != 0))
            {
                result.AddIssue(new ValidationIssues.KeywordTypeNotConfiguredIssue(Constants.KeywordTypeID));
            }

            // The work is synchronous, so the result is wrapped in a completed task.
            return Task.FromResult(result);
        }
    }
}
