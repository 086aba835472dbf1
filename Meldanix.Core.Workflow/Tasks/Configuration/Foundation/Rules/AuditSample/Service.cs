using static Meldanix.Common.Core.WorkflowUtils;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.CheckAutoFillValue;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using System;
using Meldanix.Localization;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.AuditSample
{
    /// <summary>
    /// Native System Audit Sampling
    /// </summary>
    [
        TaskTypeSystemCategory()
        , TaskTypeOwner(TaskTypeOwner.Foundation)
        , SupportsWorkItemContentType(WorkItemType.AnyType)
    ]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// The ID comes from the RuleType enum entry for system audit sampling.
        /// </summary>
        public static readonly Guid RuleTypeID = RuleType.System_Audit_Sample.GetRuleTypeID();

        /// <summary>
        /// The rule applies to any content type, carries no validation rules and reports a single
        /// percentage.
        /// </summary>
        public Service(
            Meldanix.Core.Workflow.Tasks.Configuration.ConfigurationModule module)
            : base(module, RuleTypeID,
                Strings.GetString("STR_RC_WFRULE_SYS_AUDIT_SAMPLE"),
                TaskType.Rule)
        {
        }

        /// <inheritdoc/>
        public override long HelpTopicID { get => 5000; }

        /// <inheritdoc/>
        protected override ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService(this.Module);
        }

        /// <inheritdoc/>
        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService(this.Module, this);
        }

        /// <inheritdoc/>
        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(this.Module, this);
        }
    }
}
