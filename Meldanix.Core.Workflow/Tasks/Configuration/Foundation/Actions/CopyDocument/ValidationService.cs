/*
 * Validates the copy-document configuration with two independent rules, each able to add one
 * issue. Keyword types must be selected unless all keywords are copied, and a property name must
 * be set when the document handle is copied to a property.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using System.Threading;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Configuration;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CopyDocument
{
    class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module) : base(module)
        {
        }

        public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            var result = Create<IValidationResult>();

            ItemID[] keywordTypeIDs;
            args.Configuration.TryGetValue("CopyAllKeywords", out Boolean copyAllKeywords);
            // The length is read only after TryGetValue has found the key, because ||
            // short-circuits. For example, CopyAllKeywords false with SelectedKeywordTypes stored
            // as an empty array adds NoKeywordTypesSelectedIssue, and CopyAllKeywords true skips
            // the check entirely.
            if (!copyAllKeywords && (!args.Configuration.TryGetValue("SelectedKeywordTypes", out keywordTypeIDs) || keywordTypeIDs.Length == 0))
            {
                result.AddIssue(new NoKeywordTypesSelectedIssue("SelectedKeywordTypes"));
            }

            /* Copy DocHandle to Property */
            args.Configuration.TryGetValue("CopyDocumentHandleToProperty", out Boolean copyDocHandle);
            if (copyDocHandle)
            {
                string propertyName = string.Empty;
                args.Configuration.TryGetValue("DocumentHandlePropertyName", out propertyName);
                // Whitespace-only names such as "  " count as unset and produce a warning tied to
                // DocumentHandlePropertyName. When the copy flag is off, this rule is skipped.
                if (string.IsNullOrWhiteSpace(propertyName))
                {
                    result.AddIssue(ValidationCategories.TaskConfigurationIssue,
                        Strings.GetString("STR_PROPERTY_NAME_WAS_NOT_CONFIGURED"),
                        ValidationIssueSeverity.Warning,
                        "DocumentHandlePropertyName");
                }
            }

            return Task.FromResult(result);
        }
    }
}
