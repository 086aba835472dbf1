namespace Meldanix.Core.Workflow.Tasks.Configuration.EISMessageBroker.Rules.CheckPublishedMessage;

using Meldanix.Common.Core.Integrations;
using Meldanix.Common.Core.Workflow.Tasks;
using System.Collections.Generic;

using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using static Enums;

/// <summary>
/// Usable on active project tasks, folders and queues, unlike the queue-only actions.
/// </summary>
[SupportsWorkItemContentType(Meldanix.Workflow.WorkItemType.ActiveProjectTask)]
[SupportsWorkItemContentType(Meldanix.Workflow.WorkItemType.Folder)]
[SupportsWorkItemContentType(Meldanix.Workflow.WorkItemType.Queue)]
[EISMessagingCategoryAttribute]
internal class Service : ServiceBase
{
    /// <summary>
    /// The rule type ID.
    /// </summary>
    public const string RuleTypeID = "15A21D55-4F93-4681-AF08-53BD0D1CF0DC";

    /// <summary>
    /// The rule name.
    /// </summary>
    public static string RuleName = Strings.GetString("STR_WF_CHECK_PUBLISHED_MESSAGE");

    /// <summary>
    /// Initializes a new instance of the <see cref="Service"/> class.
    /// </summary>
    /// <param name="module">The module.</param>
    public Service(ConfigurationModule module)
        : base(
            module,
            RuleTypeID,
            RuleName,
            TaskType.Rule)
    {
    }

    /// <summary>
    /// Gets the help topic ID.
    /// </summary>
    /// <value>The help topic ID.</value>
    public override long HelpTopicID => 10078;

    /// <inheritdoc/>
    protected override ITaskTypeConfigurationService2 GetConfigurationService()
    {
        return new ConfigurationService(this.Module, this);
    }

    /// <inheritdoc/>
    protected override ITaskTypeConfigurationReportService?
        GetConfigurationReportService()
    {
        return new ConfigurationReportService(this.Module, this);
    }

    /// <inheritdoc/>
    protected override ITaskTypeLicenseService? GetLicenseService()
    {
        // Licensing is checked against the same product as the messaging actions.
        return new LicenseService(this.Module);
    }

    /// <inheritdoc/>
    protected override ITaskTypeDependencyService GetDependencyService()
    {
        return new DependencyService(this.Module);
    }

    /// <inheritdoc/>
    protected override ITaskTypeValidationService GetValidationService()
    {
        return new ValidationService(this.Module);
    }
}
