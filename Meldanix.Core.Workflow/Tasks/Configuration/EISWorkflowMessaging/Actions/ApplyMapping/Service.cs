/*
 * Registers the apply-mapping action with the workflow task framework. Its attributes limit it to
 * queues and place it in the EISMessaging category. The constructor passes the fixed type ID, a
 * localized name and TaskType.Action to the base, and each Get method hands back one of the
 * action's helper services. Related configuration is kept as a central list that applies to
 * Document and WorkviewItem items.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.ApplyMapping;

using System.Collections.Generic;

using Meldanix.Common.Core.Integrations;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;

using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Core.Workflow.Tasks.Configuration.EISMessageBroker;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

using ActionTaskTypeRelatedConfigurationInfo = Meldanix.Common.Core.Workflow.Tasks.TaskTypeRelatedConfigurationInfo;

/// <summary>
/// Only queues can host this action, unlike the check-published-message rule, which also allows
/// project tasks and folders.
/// </summary>
[SupportsWorkItemContentType(WorkItemType.Queue)]
[EISMessagingCategoryAttribute]
[TaskTypeOwnerAttribute(TaskTypeOwner.Meldanix)]

internal class Service : ServiceBase
{
    /// <summary>
    /// The task type id.
    /// </summary>
    public const string ActionTypeID = "AC384B0E-884D-4F5A-AF44-A6C9B3732166";

    /// <summary>
    /// The rule name.
    /// </summary>
    public static string ActionName = Strings.GetString("STR_WF_APPLY_MAPPING_TO_MESSAGE");

    /// <summary>
    /// Initializes a new instance of the <see cref="Service"/> class.
    /// </summary>
    /// <param name="module">The module.</param>
    public Service(ConfigurationModule module)
        : base(
            module,
            ActionTypeID,
            ActionName,
            TaskType.Action)
    {
    }

    /// <summary>
    /// Gets the help topic ID.
    /// </summary>
    /// <value>The help topic ID.</value>
    public override long HelpTopicID => 10099;

    /// <inheritdoc/>
    public override ActionTaskTypeRelatedConfigurationInfo RelatedConfigurationInfo =>
        ActionTaskTypeRelatedConfigurationInfo.Create(
            TaskTypeRelatedConfigurationInfoMode.CentralList,
            SupportedWorkItemType.Document,
            SupportedWorkItemType.WorkviewItem);

    /// <inheritdoc/>
    protected override ITaskTypeConfigurationService2 GetConfigurationService()
    {
        // Each call builds a fresh instance, and the configuration and report services also
        // receive this Service as their ITaskTypeService.
        return new ConfigurationService(this.Module, this);
    }

    /// <inheritdoc/>
    protected override ITaskTypeConfigurationReportService? GetConfigurationReportService()
    {
        // Reports the type, mapping and error property rows for this action.
        return new ConfigurationReportService(this.Module, this);
    }

    /// <inheritdoc/>
    protected override ITaskTypeValidationService GetValidationService()
    {
        // The validator flags a missing message item type or mapping.
        return new ValidationService(this.Module);
    }

    /// <inheritdoc/>
    protected override ITaskTypeDependencyService GetDependencyService()
    {
        return new DependencyService(this.Module);
    }

    /// <inheritdoc/>
    protected override ITaskTypeLicenseService GetLicenseService()
    {
        return new LicenseService(this.Module);
    }
}
