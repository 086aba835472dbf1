/*
 * Checks a transform-message action for its transformation name holder, message item type and
 * transformation, adding one issue per gap. The three checks are independent, so one call can
 * return all three issues, and the result is returned already completed.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.ApplyTransformation;

using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Integrations;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;

using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Localization;
using Meldanix.Workflow;

#pragma warning disable SA1601 // Partial elements should be documented

internal class ValidationService : ValidationServiceBase
{
    public ValidationService(ConfigurationModule module)
        : base(module)
    {
    }

    public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
    {
        // A null args throws before any check runs.
        Guard.VerifyArgumentNotNull(args, nameof(args));

        IValidationResult result = this.Create<IValidationResult>();

        // An absent key and a blank or whitespace-only name both count as unset. DependencyService
        // drops the same values, so an action warned about here also declares no property
        // dependency.
        if (!args.Configuration.TryGetValue("eismsgtransformname_holder", out string transformName)
           || string.IsNullOrWhiteSpace(transformName))
        {
            result.AddIssue(
                        ValidationCategories.TaskConfigurationIssue,
                        Strings.GetString("STR_RC_NO_CONTAINER_ITEMNAME"),
                        ValidationIssueSeverity.Warning,
                        "eismsgtransformname_holder");
        }

        // A missing key and the ItemID.None default set at creation both raise the not-configured
        // issue.
        if (!args.Configuration.TryGetValue("eismsgitemtypenum", out ItemID messageItemType)
           || ItemID.None.Equals(messageItemType))
        {
            // The item type gap uses the shared not-configured issue with the key, as the
            // apply-mapping validator does.
            result.AddIssue(new EISMessageItemTypeNotConfiguredIssue("eismsgitemtypenum"));
        }

        // As above, a missing key and a stored ItemID.None transformation are both flagged.
        if (!args.Configuration.TryGetValue("eismsgitemtypetrnsfrmnum", out ItemID messageTransformType)
           || ItemID.None.Equals(messageTransformType))
        {
            // A transformation gap is a warning tagged with its key.
            result.AddIssue(
                        ValidationCategories.TaskConfigurationIssue,
                        Strings.GetString("STR_WF_TRANSFORM_NOT_CONFIGURED"),
                        ValidationIssueSeverity.Warning,
                        "eismsgitemtypetrnsfrmnum");
        }

        // No awaited work happens here, so the finished result is wrapped directly.
        return Task.FromResult(result);
    }
}
