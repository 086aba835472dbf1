/*
 * Registers the note-exists rule as a document-category rule task type, owned by Studio and marked
 * as supporting document work items. It creates its validation, configuration, dependency and
 * report services when the base class asks for them, giving each the shared module. It passes
 * itself as the task type service to the configuration and report services.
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

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.NoteExists
{
  [TaskTypeDocumentCategory]
  [TaskTypeOwner(TaskTypeOwner.Studio)]
  [SupportsWorkItemContentType(WorkItemType.Document)]
  internal class Service : ServiceBase
  {
    /// <summary>
    /// Derived from RuleType.KeywordedNoteExists and passed to the base constructor together with
    /// the localized display name.
    /// </summary>
    public static readonly Guid RuleTypeID = WorkflowUtils.GetRuleTypeID(RuleType.KeywordedNoteExists);

    public Service(ConfigurationModule module)
      : base(module, RuleTypeID, Strings.GetString("STR_RC_WFRULE_DOC_IF_NOTE_EXISTS"), TaskType.Rule)
    {
    }

    public override long HelpTopicID
    {
      get { return 5031; }
    }

    protected override ITaskTypeValidationService GetValidationService()
    {
      return new ValidationService(Module);
    }

    protected override ITaskTypeConfigurationService2 GetConfigurationService()
    {
      return new ConfigurationService(Module, this);
    }

    protected override ITaskTypeDependencyService GetDependencyService()
    {
      return new DependencyService(Module);
    }

    protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
    {
      return new ConfigurationReportService(Module, this);
    }

    /// <summary>
    /// Lists the keyed-note validation rule as the only related task type.
    /// </summary>
    protected override IEnumerable<Guid> GetRelatedTaskTypes()
    {
      yield return WorkflowUtils.GetRuleTypeID(RuleType.KeyedNoteValidation);
    }
  }
}
