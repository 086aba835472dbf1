/*
 * Registers the date-check rule as a task type. Its constructor passes the rule ID, the localized
 * display name and the Rule kind to the base, and the attributes place it in the medical records
 * category for document and item group work items. Each Get override builds a new service bound to
 * the same module, passing this to the two that take a task type service.
 */
using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using System;

namespace Meldanix.Core.Workflow.Tasks.Configuration.MedicalChart.Rules.CheckDateData
{
    [TaskTypeMedicalRecordsCategory]
    [SupportsWorkItemContentType(WorkItemType.Document)]
    [SupportsWorkItemContentType(WorkItemType.ItemGroup)]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// This value is resolved once, when the type is initialized, and is then shared by the
        /// constructor and any other code that reads it.
        /// </summary>
        public static readonly Guid RuleTypeID = WorkflowUtils.GetRuleTypeID(RuleType.MedCheckDateData);
        public Service(ConfigurationModule module)
            : base(module,
                  RuleTypeID,
                  Strings.GetString("STR_RC_WFRULE_MED_CHECK_DATE_DATA"),
                   TaskType.Rule)
        { }

        public override long HelpTopicID => 5005;

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService(Module, this);
        }

        protected override ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService(Module);
        }

        protected override ITaskTypeLicenseService GetLicenseService()
        {
            return new LicenseService(Module);
        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(Module, this);
        }
    }
}
