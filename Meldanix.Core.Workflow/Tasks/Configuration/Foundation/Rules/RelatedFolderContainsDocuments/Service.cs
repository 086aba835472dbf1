/*
 * Registers the related folder contains documents rule as a rule task type with its rule type ID,
 * a localized name and help topic 5036. Each getter builds a new validation, configuration or
 * report service. GetDependencyService is not overridden, so the base class supplies it.
 */
using Meldanix.Common.Core;
using System;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.RelatedFolderContainsDocuments;

/// <summary>
/// Registers the related folder contains documents rule, which is offered only for documents.
/// </summary>
[TaskTypeDocumentCategory]
[SupportsWorkItemContentType(WorkItemType.Document)]
[TaskTypeOwner(TaskTypeOwner.OnBase)]
class Service : ServiceBase
{
    /// <summary>
    /// Computed once from the RelatedFolderContainsDocuments rule type, when the class is first
    /// used, and passed to the base constructor.
    /// </summary>
    public static readonly Guid RuleTypeID = WorkflowUtils.GetRuleTypeID(RuleType.RelatedFolderContainsDocuments);

    public Service(ConfigurationModule module) : base(module, RuleTypeID,
        Meldanix.Localization.Strings.GetString("STR_RC_WFRULE_DOC_REL_FOLDER_CONTAINS_DOCUMENTS"), TaskType.Rule)
    { }

    public override long HelpTopicID => 5036L;

    protected override ITaskTypeValidationService GetValidationService() => new ValidationService(Module);

    protected override ITaskTypeConfigurationService2 GetConfigurationService() => new ConfigurationService(Module, this);

    protected override ITaskTypeConfigurationReportService GetConfigurationReportService() => new ConfigurationReportService(Module, this);
}
