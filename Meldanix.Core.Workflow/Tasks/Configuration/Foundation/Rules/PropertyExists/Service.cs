/*
 * Registers the property exists rule as a rule task type with its rule type ID, a localized name
 * and help topic 5033. Each service getter builds a new service bound to the module. The
 * configuration and report services also receive this task type service.
 */
using Meldanix.Common.Core;
using System;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.PropertyExists;

/// <summary>
/// Registers the property exists rule for all work item content types under the property category.
/// </summary>
[TaskTypePropertyCategory]
[SupportsWorkItemContentType(WorkItemType.All)]
[TaskTypeOwner(TaskTypeOwner.OnBase)]
class Service : ServiceBase
{
    /// <summary>
    /// Computed once from the CheckProperty rule type, when the class is first used.
    /// </summary>
    public static readonly Guid RuleTypeID = WorkflowUtils.GetRuleTypeID(RuleType.CheckProperty);
    public Service(ConfigurationModule module) : base(module, RuleTypeID,
        Meldanix.Localization.Strings.GetString("STR_RC_WFRULE_PROP_PROPERTY_EXISTS"), TaskType.Rule)
    { }

    public override long HelpTopicID => 5033L;

    /// <summary>
    /// Validation and the dependency service read the same PropertyName key.
    /// </summary>
    protected override ITaskTypeValidationService GetValidationService() => new ValidationService(Module);

    protected override ITaskTypeConfigurationService2 GetConfigurationService() => new ConfigurationService(Module, this);

    protected override ITaskTypeDependencyService GetDependencyService() => new DependencyService(Module);

    protected override ITaskTypeConfigurationReportService GetConfigurationReportService() => new ConfigurationReportService(Module, this);
}
