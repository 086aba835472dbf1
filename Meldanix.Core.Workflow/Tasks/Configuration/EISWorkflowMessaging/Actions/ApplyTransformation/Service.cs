namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.ApplyTransformation;

using System.Collections.Generic;
using Meldanix.Common.Core.Integrations;

using Meldanix.Common.Core.Workflow.Tasks;

using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Core.Workflow.Tasks.Configuration.EISMessageBroker;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

/// <summary>
/// Limited to queue work items and grouped under the messaging category.
/// </summary>
[SupportsWorkItemContentType(WorkItemType.Queue)]
[EISMessagingCategoryAttribute]
[TaskTypeOwnerAttribute(TaskTypeOwner.Meldanix)]
internal class Service : ServiceBase
{
    /// <summary>
    /// The task type id.
    /// </summary>
    public const string ActionTypeID = "C5DA0E58-B9C2-4B49-B4E3-E253833C07ED";

    /// <summary>
    /// The rule name.
    /// </summary>
    public static string ActionName = Strings.GetString("STR_RC_TRANSFORM_MESSAGE");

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
    public override long HelpTopicID => 10096;

    /// <inheritdoc/>
    protected override ITaskTypeConfigurationService2 GetConfigurationService()
    {
        // Each accessor builds a new service per call; the configuration and report services take
        // this instance as their task type service.
        return new ConfigurationService(this.Module, this);
    }

    /// <inheritdoc/>
    protected override ITaskTypeConfigurationReportService? GetConfigurationReportService()
    {
        return new ConfigurationReportService(this.Module, this);
    }

    /// <inheritdoc/>
    protected override ITaskTypeValidationService GetValidationService()
    {
        return new ValidationService(this.Module);
    }

    /// <inheritdoc/>
    protected override ITaskTypeDependencyService GetDependencyService()
    {
        return new DependencyService(this.Module);
    }

    /// <inheritdoc/>
    protected override ITaskTypeLicenseService? GetLicenseService()
    {
        // Licensing is shared with the other messaging tasks through the common LicenseService.
        return new LicenseService(this.Module);
    }
}
