/*
 * Validates a DocTypeExistsOnChart rule by requiring a document type. A missing DocumentType key,
 * or one equal to ItemID.None, adds a DocumentTypeIsNotConfiguredIssue. The work is synchronous,
 * so the result is returned as an already completed task.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.MedicalChart.Rules.DocTypeExistsOnChart
{
    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module) : base(module) { }

        public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            IValidationResult result = Create<IValidationResult>();

            ItemID docTypeId;
            // The || short-circuits, so docTypeId is compared with None only when the key was
            // found.
            if (!args.Configuration.TryGetValue("DocumentType", out docTypeId)
                || docTypeId == ItemID.None)
            {
                result.AddIssue(new DocumentTypeIsNotConfiguredIssue("DocumentType"));
            }

            return Task.FromResult<IValidationResult>(result);
        }
    }
}
