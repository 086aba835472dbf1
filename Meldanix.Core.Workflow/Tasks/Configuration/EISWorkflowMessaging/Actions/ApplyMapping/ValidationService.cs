/*
 * Checks that an apply-mapping action has its message item type and mapping keys, adding one issue
 * per missing key. Both checks always run, so both issues can be reported together, and the result
 * is returned already completed.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.ApplyMapping;

using System.Threading;
using System.Threading.Tasks;

using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;

using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Localization;
using Meldanix.Workflow;

using static Common;

/// <summary>
/// Validation service for Apply ItemType Mapping to Message workflow action.
/// </summary>
internal class ValidationService : ValidationServiceBase
{
    public ValidationService(ConfigurationModule module)
        : base(module)
    {
    }

    public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
    {
        // A null args throws before any issue is built.
        Guard.VerifyArgumentNotNull(args, nameof(args));

        IValidationResult result = this.Create<IValidationResult>();

        // Only a missing key raises this issue; a stored ID is not compared with ItemID.None here.
        if (!args.Configuration.TryGetValue(MessageItemTypeNum, out ItemID messageItemType))
        {
            result.AddIssue(new EISMessageItemTypeNotConfiguredIssue(MessageItemTypeNum));
        }

        // A missing mapping is reported at warning severity and tagged with its key.
        if (!args.Configuration.TryGetValue(MessageItemTypeMappingNum, out ItemID messageMappingType))
        {
            result.AddIssue(
                        ValidationCategories.TaskConfigurationIssue,
                        Strings.GetString("STR_WF_MAPPING_NOT_CONFIGURED"),
                        ValidationIssueSeverity.Warning,
                        MessageItemTypeMappingNum);
        }

        return Task.FromResult(result);
    }
}
