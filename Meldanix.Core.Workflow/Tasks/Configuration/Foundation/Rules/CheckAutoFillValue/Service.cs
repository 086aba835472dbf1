using static Meldanix.Common.Core.WorkflowUtils;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.CheckAutoFillValue;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using System;
using Meldanix.Localization;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CheckAutoFillValue
{
    /// <summary>
    /// Native Check AutoFill Value
    /// </summary>
    [
        SupportsWorkItemContentType(WorkItemType.Process)
        , TaskTypeKeywordCategory()
        , TaskTypeOwner(TaskTypeOwner.Foundation)
    ]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// The ID is taken from the RuleType enum rather than a literal, so it stays in step with
        /// the runtime rule type.
        /// </summary>
        public static readonly Guid RuleTypeID = RuleType.CheckAFValue.GetRuleTypeID();

        /// <summary>
        /// The display name is the localized keyword-set check label. No public name field is
        /// exposed for this type.
        /// </summary>
        public Service(
            Meldanix.Core.Workflow.Tasks.Configuration.ConfigurationModule module)
            : base(module, RuleTypeID,
                Strings.GetString("STR_RC_WFRULE_KEYSET_CHECK_AF_VALUE"),
                TaskType.Rule)
        {
        }

        /// <inheritdoc/>
        public override long HelpTopicID { get => 5002; }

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
            // Configuration, validation and report services are each created fresh from the module
            // on every call.
            return new ConfigurationReportService(this.Module, this);
        }
    }
}
