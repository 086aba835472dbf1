/*
 * Registers the run-Unity-script rule type and hands out its services for validation,
 * configuration, licensing, reporting and dependencies. The class attributes declare its owner,
 * its suspended task type, the five work-item content types it supports and its system category.
 * Each factory method builds a new service over the same module. The configuration and report
 * services also receive this instance as their task type service.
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

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.RunUnityScript
{
    [TaskTypeOwner(TaskTypeOwner.TaskLibrary), SuspendedTaskType(SuspendedTaskType.UnityScript),
     SupportsWorkItemContentType(WorkItemType.Document),
     SupportsWorkItemContentType(WorkItemType.Case),
     SupportsWorkItemContentType(WorkItemType.File),
     SupportsWorkItemContentType(WorkItemType.DocumentLink),
     SupportsWorkItemContentType(WorkItemType.AttributeSearchRelationship),
     TaskTypeSystemCategory]
    internal class Service
        : ServiceBase
    {
        /// <summary>
        /// Computed once from the rule type and passed to the base constructor as this type's
        /// identity.
        /// </summary>
        public static readonly Guid RuleTypeID = WorkflowUtils.GetRuleTypeID(Meldanix.Workflow.Tasks.RuleType.RunUnityScript);

        public Service(ConfigurationModule module)
            : base(
                module, RuleTypeID, Strings.GetString("STR_RC_WFRULE_SYS_RUN_UNITY_SCRIPT"),
                TaskType.Rule)
        {
        }

        public override long HelpTopicID => 5039;

        [NotNull]
        protected override ITaskTypeValidationService GetValidationService() => new ValidationService(Module);

        [NotNull]
        protected override ITaskTypeConfigurationService2 GetConfigurationService() =>
            new ConfigurationService(Module, this);

        [NotNull]
        protected override ITaskTypeLicenseService GetLicenseService() => new LicenseService(Module);

        [NotNull]
        protected override ITaskTypeConfigurationReportService GetConfigurationReportService() =>
            new ConfigurationReportService(Module, this);

        [NotNull]
        protected override ITaskTypeDependencyService GetDependencyService() => new DependencyService(Module);
    }
}
