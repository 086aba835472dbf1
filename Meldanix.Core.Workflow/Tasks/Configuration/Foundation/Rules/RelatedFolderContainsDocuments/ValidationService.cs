/*
 * Checks that a related folder contains documents rule has a usable folder type and returns the
 * result as a completed task.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Configuration.Repository;
using Meldanix.Common.Core.Configuration;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.RelatedFolderContainsDocuments;

class ValidationService : ValidationServiceBase
{
    public ValidationService(ConfigurationModule module) : base(module) { }

    public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
    {
        var result = Create<IValidationResult>();

        // A folder type that is missing, or whose database ID is zero or less, is an error.
        if (!args.Configuration.TryGetValue("FolderType", out ItemID folderTypeID)
            || folderTypeID.DatabaseID <= 0)
        {
            // Filed as an error in the task configuration category, with a localized message and
            // the FolderType key, so it points at that setting.
            result.AddIssue(
                ValidationCategories.TaskConfigurationIssue,
                Meldanix.Localization.Strings.GetString("STR_RC_WF_INVALID_FOLDER_TYPE"),
                ValidationIssueSeverity.Error,
                "FolderType");
        }

        return Task.FromResult(result);
    }
}
