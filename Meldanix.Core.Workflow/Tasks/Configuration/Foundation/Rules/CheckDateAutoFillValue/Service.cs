/*
 * Registers the rule that compares a keyword date against a date from an AutoFill key set, offered
 * only for Work items. Each service getter builds a new instance on the shared Module. All three
 * services read the same configuration keys, so a key renamed in one must be changed in the
 * others.
 */
#region Using Directives

using System;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Repository;

using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;

using Meldanix.Workflow;

using Strings = Meldanix.Localization.Strings;

#endregion

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CheckDateAutoFillValue
{
    /// <summary>
    /// This task type is offered for Work items only.
    /// </summary>
    [TaskTypeKeywordCategory]
    [SupportsWorkItemContentType(WorkItemType.Work)]

    [Meldanix.Workflow.Tasks.TaskTypeOwner(Meldanix.Workflow.Tasks.TaskTypeOwner.FoundationSDK_57)]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// The rule type ID is computed once per type and shared by every instance.
        /// </summary>
        public static readonly Guid RuleTypeID = WorkflowUtils.GetRuleTypeID(Meldanix.Workflow.Tasks.RuleType.CheckDatesAgainstAutoFillValue);

        public Service(ConfigurationModule module)
            : base(module, RuleTypeID, Strings.GetString("STR_RC_WFRULE_KEYSET_CHECK_DATE_AF_VALUE"), TaskType.Rule)
        {
        }

        public override long HelpTopicID => 5004;

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            // Passes itself as the task type service, which the configuration service's base takes
            // alongside the module.
            return new ConfigurationService(this.Module, this);
        }

        protected override ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService(this.Module);
        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            // The report reads KeySet, CheckedKeyType and the CompareTo flags, the same keys that
            // the default configuration and the validation service use.
            return new ConfigurationReportService(Module, this);
        }
    }
}
