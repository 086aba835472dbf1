/*
 * Validates the copy-keywords-from-or-to-related-document action without awaiting anything and
 * returns an already completed task. Only one rule is checked: when bit 8 of the Flags setting is
 * set, at least one keyword type must be selected.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.CopyKeywordsFromOrToRelatedItems;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CopyKeywordsFromOrToRelatedDocument
{
    internal class ValidationService : Meldanix.Core.Workflow.Tasks.Configuration.ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module)
          : base(module)
        {
        }

        public override Task<IValidationResult> ValidateAsync(
          ValidationArgs args,
          CancellationToken cancellation)
        {
            IValidationResult result = this.Create<IValidationResult>();
            long flags;
            // The TryGetValue result is ignored, and only bit 8 of flags matters. For example,
            // Flags 12 (8 + 4) turns the check on, while Flags 4 does not.
            args.Configuration.TryGetValue("Flags", out flags);
            if ((flags & 8L) != 0L)
            {
                // The as cast makes a value of any other type count as null. Null and an empty
                // array both raise NoKeywordTypesSelectedIssue for the SelectedKeywordTypes key.
                ItemID[] keywordTypeIds = args.Configuration["SelectedKeywordTypes"] as ItemID[];
                if (keywordTypeIds == null || keywordTypeIds.Length == 0)
                {
                    result.AddIssue(new NoKeywordTypesSelectedIssue("SelectedKeywordTypes"));
                }
            }
            return Task.FromResult(result);
        }
    }
}
