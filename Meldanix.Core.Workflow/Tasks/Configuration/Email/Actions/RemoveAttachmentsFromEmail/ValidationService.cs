/*
 * Validates the remove-attachments configuration, and checks only when SaveType is New;
 * active-document and revision configurations always pass. It reports an error against DocTypeID
 * when no usable document type is set. It reports a NoKeywordTypesSelectedIssue when specific
 * keyword inheritance is on but no types are selected. The work is synchronous and returned
 * through Task.FromResult, and the cancellation token is not consulted.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Localization;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow;
using Meldanix.Configuration.Repository;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Email.Actions.RemoveAttachmentsFromEmail
{
    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module)
            : base(module)
        {
        }

        public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            IValidationResult result = this.Create<IValidationResult>();

            // The literal key must match nameof(SaveType), which the configuration and report
            // services use to store and read the same value.
            args.Configuration.TryGetValue("SaveType", out long saveType);

            // Document Type
            if (saveType == (long)SaveType.New)
            {
                // A missing entry and an ItemID whose DatabaseID is 0 both count as no document
                // type.
                if (!args.Configuration.TryGetValue("DocTypeID", out ItemID docTypeId)
                    || docTypeId.DatabaseID == 0)
                {
                    result.AddIssue(
                        ValidationCategories.TaskConfigurationIssue,
                        Strings.GetString("STR_RC_WF_NO_DOCUMENT_TYPE"),
                        Meldanix.Common.Core.Repository.ValidationIssueSeverity.Error,
                        "DocTypeID");
                }

                args.Configuration.TryGetValue("InheritKeywords", out bool inheritKeywords);

                if (inheritKeywords)
                {
                    args.Configuration.TryGetValue("InheritAllKeywords", out bool inheritAllKeywords);

                    if (!inheritAllKeywords)
                    {
                        // Reached only when InheritKeywords is true and InheritAllKeywords is
                        // false. Either a missing array or an empty one raises the issue.
                        if (!args.Configuration.TryGetValue("SelectedKeywordTypes", out ItemID[] keywordTypes)
                            || keywordTypes.Length == 0)
                        {
                            result.AddIssue(new ValidationIssues.NoKeywordTypesSelectedIssue("SelectedKeywordTypes"));
                        }
                    }
                }
            }

            return Task.FromResult(result);
        }
    }
}
