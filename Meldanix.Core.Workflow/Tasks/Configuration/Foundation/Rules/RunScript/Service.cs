/*
 * Registers the script-running rule as a rule task type for document work items, with a localized
 * name, a fixed help topic and an ID taken from the rule type. The base class gets factories for
 * the validation, configuration and report services. The validation service decides for each
 * configuration whether the rule suspends for core scripts.
 */
#nullable enable

using System;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

using JetBrains.Annotations;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.RunScript
{
    /// <summary>
    /// Limited to document work items and declared as able to suspend for core scripts.
    /// </summary>
    [TaskTypeDocumentCategory, TaskTypeOwner(TaskTypeOwner.TaskLibrary), SuspendedTaskType(SuspendedTaskType.CoreScript),
     SupportsWorkItemContentType(WorkItemType.Document)]
    internal class Service
        : ServiceBase
    {
        /// <summary>
        /// Computed once from the rule type enum value, so all instances share one ID.
        /// </summary>
        public static readonly Guid RuleTypeID = WorkflowUtils.GetRuleTypeID(Meldanix.Workflow.Tasks.RuleType.RunScript);

        public Service(ConfigurationModule module)
            : base(
                module, RuleTypeID, Strings.GetString("STR_RC_WFRULE_SYS_RUN_SCRIPT"),
                TaskType.Rule)
        {
        }

        /// <summary>
        /// Help topic for this rule type; the client script rule uses the neighbouring topic.
        /// </summary>
        public override long HelpTopicID => 5038;

        /// <summary>
        /// Each call creates a new service bound to the module; nothing is cached here.
        /// </summary>
        [NotNull]
        protected override ITaskTypeValidationService GetValidationService() => new ValidationService(Module);

        /// <summary>
        /// Unlike the validation service, this one and the report service also receive this task
        /// type instance.
        /// </summary>
        [NotNull]
        protected override ITaskTypeConfigurationService2 GetConfigurationService() =>
            new ConfigurationService(Module, this);

        [NotNull]
        protected override ITaskTypeConfigurationReportService GetConfigurationReportService() =>
            new ConfigurationReportService(Module, this);
    }
}
