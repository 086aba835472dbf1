/*
 * Registers the question-box prompt as a system-category rule task type owned by WorkView. It is
 * marked as a user-prompt suspended task and as supporting every work item type. As in the note
 * rule, it creates its validation, configuration, dependency and report services when the base
 * class asks for them, from the shared module. It passes itself to the configuration and report
 * services.
 */
using System;
using System.Resources;

using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.PromptUserWithQuestionBox
{
  [TaskTypeOwner(TaskTypeOwner.WorkView)]
  [SuspendedTaskType(SuspendedTaskType.UserPrompt)]
  [TaskTypeSystemCategory]
  [SupportsWorkItemContentType(WorkItemType.All)]
  internal class Service : ServiceBase
  {
    /// <summary>
    /// Derived from RuleType.PromptUserWithQuestionBox and handed to the base constructor along
    /// with the localized display name.
    /// </summary>
    public static readonly Guid RuleTypeID = WorkflowUtils.GetRuleTypeID(RuleType.PromptUserWithQuestionBox);

    public Service(ConfigurationModule module) 
      : base(module, RuleTypeID, Strings.GetString("STR_RC_WFRULE_SYS_PROMPT_QUESTION"), TaskType.Rule)
    {
    }

    public override long HelpTopicID
    {
      get { return 5032; }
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
  }
}
