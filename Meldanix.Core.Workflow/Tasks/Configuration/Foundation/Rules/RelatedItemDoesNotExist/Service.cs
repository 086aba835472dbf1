/*
 * Registers the related-item-does-not-exist rule type. Its attributes declare a system category,
 * the Document, Folder, Portfolio and ProjectSpace content types, and an owner. The constructor
 * passes the shared rule type ID, a localized display name and TaskType.Rule to the base class.
 * Only the configuration service is overridden here; the base class supplies the other services.
 */
using Meldanix.Common.Core;
using System;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.RelatedItemDoesNotExist;

[TaskTypeSystemCategory]
[SupportsWorkItemContentType(WorkItemType.Document)]
[SupportsWorkItemContentType(WorkItemType.Folder)]
[SupportsWorkItemContentType(WorkItemType.Portfolio)]
[SupportsWorkItemContentType(WorkItemType.ProjectSpace)]
[TaskTypeOwner(TaskTypeOwner.OnBase)]
class Service : ServiceBase
{
    /// <summary>
    /// Computed once from the RuleType value and held in a static field, so the constructor and any
    /// outside lookups share the same Guid.
    /// </summary>
    public static readonly Guid RuleTypeID = WorkflowUtils.GetRuleTypeID(RuleType.RelatedItemDoesNotExist);

    public Service(ConfigurationModule module) : base(module, RuleTypeID,
        Meldanix.Localization.Strings.GetString("STR_WFACTION_RELATED_ITEM_DOES_NOT_EXIST"), TaskType.Rule)
    { }

    public override long HelpTopicID => 5034L;

    /// <summary>
    /// Expression-bodied, so each read creates a new info object. It marks the related
    /// configuration as configurable for the content types the base class exposes.
    /// </summary>
    public override TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo =>
        TaskTypeRelatedConfigurationInfo.Create(TaskTypeRelatedConfigurationInfoMode.Configurable,
                                                SupportedWorkItemContentTypes);

    /// <summary>
    /// Creates a new instance on every call and passes this service as the ITaskTypeService.
    /// </summary>
    protected override ITaskTypeConfigurationService2 GetConfigurationService() => new ConfigurationService(Module, this);
}
