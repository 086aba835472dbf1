/*
 * Registers the related-item-exists rule type and wires up its validation, configuration,
 * dependency, context and report services. The attributes match the does-not-exist rule's and add
 * the ElectronicDocument suspended task type, which the validation service reports when users may
 * choose items. The constructor passes the shared rule type ID, a localized name and TaskType.Rule
 * to the base class.
 */
using Meldanix.Common.Core;
using System;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.RelatedItemExists;

[TaskTypeSystemCategory]
[SupportsWorkItemContentType(WorkItemType.Document)]
[SupportsWorkItemContentType(WorkItemType.Folder)]
[SupportsWorkItemContentType(WorkItemType.Portfolio)]
[SupportsWorkItemContentType(WorkItemType.ProjectSpace)]
[SuspendedTaskType(SuspendedTaskType.ElectronicDocument)]
[TaskTypeOwner(TaskTypeOwner.OnBase)]
class Service : ServiceBase
{
    /// <summary>
    /// Computed once from the RuleType value, so every user of this type shares the same Guid.
    /// </summary>
    public static readonly Guid RuleTypeID = WorkflowUtils.GetRuleTypeID(RuleType.RelatedItemExists);

    public Service(ConfigurationModule module) : base(module, RuleTypeID,
        Meldanix.Localization.Strings.GetString("STR_WFACTION_RELATED_ITEM_EXISTS"), TaskType.Rule)
    { }

    public override long HelpTopicID => 5035L;

    public override TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo =>
        TaskTypeRelatedConfigurationInfo.Create(TaskTypeRelatedConfigurationInfoMode.Configurable,
                                                SupportedWorkItemContentTypes);

    /// <summary>
    /// Each getter creates a new service instance per call. Validation, dependency and context need
    /// only the module.
    /// </summary>
    protected override ITaskTypeValidationService GetValidationService() => new ValidationService(Module);

    /// <summary>
    /// The configuration and report services also receive this service as their ITaskTypeService.
    /// </summary>
    protected override ITaskTypeConfigurationService2 GetConfigurationService() => new ConfigurationService(Module, this);

    protected override ITaskTypeDependencyService GetDependencyService() => new DependencyService(Module);

    protected override ITaskTypeContextService GetContextService() => new ContextService(Module);

    protected override ITaskTypeConfigurationReportService GetConfigurationReportService() => new ConfigurationReportService(Module, this);
}
