/*
 * Registers the keyword value exists rule as a rule task type with its localized name and help
 * topic. Each service getter builds a new configuration, validation, dependency or report service
 * bound to the module. The designer offers the rule through an add-to-item button, and the rule
 * lists two related rule types.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.KeywordValueExists
{
  /// <summary>
  /// Works on documents and regions; the two content-type attributes together set what
  /// SupportedWorkItemContentTypes holds.
  /// </summary>
  [TaskTypeOwner(TaskTypeOwner.WorkView)]
  [TaskTypeKeywordCategory]
  [SupportsWorkItemContentType(WorkItemType.Document)]
  [SupportsWorkItemContentType(WorkItemType.Region)]
  internal class Service : ServiceBase
  {
    /// <summary>
    /// Computed once, when the type is first used, from the KeywordExistsOnDocument rule type and
    /// passed to the base constructor as this task type's identifier.
    /// </summary>
    public static readonly Guid RuleTypeID = WorkflowUtils.GetRuleTypeID(RuleType.KeywordExistsOnDocument);

    public Service(ConfigurationModule module) 
      : base(module, RuleTypeID, Strings.GetString("STR_RC_WFRULE_KEY_KEYVALUE_EXISTS_ON_DOC"), TaskType.Rule)
    {
    }

    public override long HelpTopicID
    {
      get { return 5029; }
    }

    /// <summary>
    /// Offers an add-to-item button limited to the same supported content types.
    /// </summary>
    public override Meldanix.Common.Core.Workflow.Tasks.TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo
    {
      get
      {
        return Meldanix.Common.Core.Workflow.Tasks.TaskTypeRelatedConfigurationInfo.Create(TaskTypeRelatedConfigurationInfoMode.AddToItemButton, SupportedWorkItemContentTypes);
      }
    }

    protected override ITaskTypeConfigurationService2 GetConfigurationService()
    {
      return new ConfigurationService(Module, this);
    }

    protected override ITaskTypeValidationService GetValidationService()
    {
      return new ValidationService(Module);
    }

    /// <summary>
    /// Related rules are the field value and keyword record value checks.
    /// </summary>
    protected override IEnumerable<Guid> GetRelatedTaskTypes()
    {
      yield return WorkflowUtils.GetRuleTypeID(RuleType.FieldValueExistsOnDocument);
      yield return WorkflowUtils.GetRuleTypeID(RuleType.KeywordRecordValueExistsOnDocument);
    }

    /// <summary>
    /// GetImportExportService is not overridden here, so the base class supplies that service.
    /// </summary>
    protected override ITaskTypeDependencyService GetDependencyService()
    {
      return new DependencyService(Module);
    }

    protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
    {
      return new ConfigurationReportService(Module, this);
    }
  }
}
