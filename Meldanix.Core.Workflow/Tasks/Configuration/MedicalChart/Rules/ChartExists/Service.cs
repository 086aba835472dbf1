namespace Meldanix.Core.Workflow.Tasks.Configuration.MedicalChart.Rules.ChartExists
{
    using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
    using Meldanix.Workflow;

    /// <summary>
    /// Class Service.
    /// </summary>
    /// <seealso cref="ServiceBase" />
    [SupportsWorkItemContentType(WorkItemType.Document)]
    [TaskTypeDocumentCategory]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// The rule type identifier
        /// </summary>
        public const string RuleTypeID = "B172C8B4-9C66-48CD-AC77-C0D332D6FFE5";

        /// <summary>
        /// The rule name
        /// </summary>
        public static string RuleName = Localization.Strings.GetString("STR_CHECK_FOR_PATIENT_CHART");

        /// <summary>
        /// Initializes a new instance of the <see cref="Service"/> class.
        /// </summary>
        /// <param name="module">The <see cref="ConfigurationModule"/>.</param>
        public Service(ConfigurationModule module)
            : base(module, RuleTypeID, RuleName, TaskType.Rule)
        {
        }

        /// <inheritdoc />
        public override long HelpTopicID => (long)HelpTopicIDs.Doc_MedicalChartExists;

        /// <inheritdoc />
        protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService(this.Module, this);
        }

        /// <inheritdoc />
        protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeLicenseService GetLicenseService()
        {
            // Resolves to the licence service in this namespace, which is not shown here.
            return new LicenseService(this.Module);
        }
    }
}
