/*
 * Checks a create PDF/TIFF configuration and collects its problems in one result rather than
 * stopping at the first. Two independent checks can both fire: a missing document type when output
 * is a new document, and an empty keyword type list when selected keywords are to be inherited.
 * Runs synchronously and returns an already completed task.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CreatePDFTiffFile
{
    using System.Threading;
    using System.Threading.Tasks;
    using Meldanix.Common.Core.Repository;
    using Meldanix.Common.Core.Workflow;
    using Meldanix.Common.Core.Workflow.Tasks;
    using static Meldanix.Common.FlagUtility;
    using Meldanix.Configuration.Repository;
    using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
    using Meldanix.Localization;
    using Meldanix.Workflow.Tasks.Actions.CreatePdfTiffFile;

    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module) : base(module) { }

        public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            IValidationResult result = Create<IValidationResult>();

            long flags = 0;
            args.Configuration.TryGetValue(TaskConfiguration.FlagPropertyKey, out flags);

            // A document type counts as missing when the property is absent or its DatabaseID is
            // 0; the critical issue is tied to the document type property key.
            if ((flags & (long)TaskConfiguration.CreatePdfTiffFileFlags.CreateTiffAsNewDocument) != 0)
            {
                if (!args.Configuration.TryGetValue(
                        TaskConfiguration.DocumentTypePropertyKey,
                        out Meldanix.Common.Core.Configuration.ItemID documentType)
                    || documentType.DatabaseID == 0)
                {
                    result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_WF_NO_DOCUMENT_TYPE"), ValidationIssueSeverity.Critical, TaskConfiguration.DocumentTypePropertyKey);
                }
            }

            args.Configuration.TryGetValue(TaskConfiguration.FlagPropertyKey, out flags);

            // This check does not look at the new-document bit, so a rendition configuration with
            // the selected-keywords bit set and no keyword types still gets the issue.
            if (TasksUtils.IsFlagSet(flags, TaskConfiguration.CreatePdfTiffFileFlags.InheritSelectedKeywords)
                && (!args.Configuration.TryGetValue(
                        TaskConfiguration.InheritSelectedKeywordTypesPropertyKey,
                        out Meldanix.Common.Core.Configuration.ItemID[] keywordTypes)
                    || keywordTypes.Length == 0))
            {
                // It can be reported in the same run as the document type issue.
                result.AddIssue(new NoKeywordTypesSelectedIssue(TaskConfiguration.InheritSelectedKeywordTypesPropertyKey));
            }

            return Task.FromResult(result);
        }
    }
}
