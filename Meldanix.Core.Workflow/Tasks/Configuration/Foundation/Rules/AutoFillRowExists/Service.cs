using static Meldanix.Common.Core.WorkflowUtils;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.AutoFillRowExists;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using System;
using Meldanix.Localization;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.AutoFillRowExists
{
    /// <summary>
    /// Native AutoFill Row Exists Service
    /// </summary>
    [
        SupportsWorkItemContentType(WorkItemType.Process)
        , TaskTypeKeywordCategory()
        , TaskTypeOwner(TaskTypeOwner.Foundation)
    ]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// The ID comes from the RuleType enum entry for this rule.
        /// </summary>
        public static readonly Guid RuleTypeID = RuleType.AutoFillRowExists.GetRuleTypeID();

        /// <summary>
        /// The rule appears under the localized key set row-exists label and is limited to
        /// processes.
        /// </summary>
        public Service(
            Meldanix.Core.Workflow.Tasks.Configuration.ConfigurationModule module)
            : base(module, RuleTypeID,
                Strings.GetString("STR_RC_WFRULE_KEYSET_AF_ROW_EXISTS"),
                TaskType.Rule)
        {
        }

        /// <inheritdoc/>
        public override long HelpTopicID { get => 5001; }

        /// <inheritdoc/>
        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService(this.Module, this);
        }

        /// <inheritdoc/>
        protected override ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService(this.Module);
        }

        /// <inheritdoc/>
        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(this.Module, this);
        }
    }
}
