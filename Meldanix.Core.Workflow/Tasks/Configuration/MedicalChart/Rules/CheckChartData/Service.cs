/*
 * Registers the chart data check as a workflow rule for Document and Folder work items in the
 * medical records category. Its ID comes from WorkflowUtils.GetRuleTypeID for
 * RuleType.MedRecCheckChartData, and its display name is looked up each time a Service is
 * constructed. The four overrides give the base class new configuration, validation, license and
 * configuration report services, all bound to this.Module.
 */
using System;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.MedicalChart.Rules.CheckChartData
{
    /// <summary>
    /// Class Service.
    /// </summary>
    /// <seealso cref="ServiceBase" />
    [SupportsWorkItemContentType(WorkItemType.Document)]
    [SupportsWorkItemContentType(WorkItemType.Folder)]
    [TaskTypeMedicalRecordsCategory]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// RuleTypeID
        /// </summary>
        public static readonly Guid RuleTypeID = WorkflowUtils.GetRuleTypeID(RuleType.MedRecCheckChartData);

        /// <summary>
        /// Initializes a new instance of the <see cref="Service"/> class.
        /// </summary>
        /// <param name="module">The <see cref="ConfigurationModule"/>.</param>
        public Service(ConfigurationModule module)
            : base(module, RuleTypeID, Strings.GetString("STR_RC_WFRULE_MED_CHECK_CHARTDATA"), TaskType.Rule)
        {
        }

        /// <inheritdoc />
        public override long HelpTopicID => (long)HelpTopicIDs.Rule_CheckChartDataOnThisChart;

        /// <inheritdoc />
        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            // The configuration reads and writes the ChartDataItem, ChartValues, Operator and
            // Flags keys that the validation and report services consume.
            return new ConfigurationService(this.Module, this);
        }

        /// <inheritdoc />
        protected override ITaskTypeValidationService GetValidationService()
        {
            // The validation service checks that the chart data item is in range and that values
            // to compare to exist.
            return new ValidationService(this.Module);
        }

        /// <inheritdoc />
        protected override ITaskTypeLicenseService GetLicenseService()
        {
            return new LicenseService(this.Module);
        }

        /// <inheritdoc />
        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(this.Module, this);
        }
    }
}
