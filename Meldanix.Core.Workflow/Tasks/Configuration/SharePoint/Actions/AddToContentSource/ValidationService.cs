/*
 * Checks that the action's configuration has a ContentSourceID key whose value is not ItemID.None.
 * If the check fails, one warning is added for the ContentSourceID field. No asynchronous work is
 * done, so the result comes back as an already completed task and the cancellation token is never
 * read.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Workflow.Tasks;
using LocalizationStrings = Meldanix.Localization.Strings;

namespace Meldanix.Core.Workflow.Tasks.Configuration.SharePoint.Actions.AddToContentSource
{
    internal class ValidationService : ValidationServiceBase
    {
        /// <summary>
        /// Class instance constructor
        /// </summary>
        public ValidationService(ConfigurationModule module)
            : base(module)
        {
        }

        public override System.Threading.Tasks.Task<IValidationResult> ValidateAsync(ValidationArgs args, System.Threading.CancellationToken cancellation)
        {

            // When a content source is set, this result is returned with nothing added to it.
            IValidationResult issues = Create<IValidationResult>();
            // ItemID.None counts the same as a missing key.
            if (!args.Configuration.TryGetValue("ContentSourceID", out ItemID contentSourceID) || contentSourceID == ItemID.None)
            {
                // The last argument is the same ContentSourceID key that the report service reads,
                // so the warning points at that field.
                issues.AddIssue(ValidationCategories.TaskConfigurationIssue, LocalizationStrings.GetString("STR_RC_CONTENT_SOURCE_NOT_CONFIGURED"), ValidationIssueSeverity.Warning, "ContentSourceID");
            }
            return System.Threading.Tasks.Task.FromResult(issues);
        }
    }
}
