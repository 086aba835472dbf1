/*
 * Registers the attribute-check rule type, marked for WorkView content, category and owner, and
 * creates its configuration, validation, license, import/export, report and dependency services.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Rules.CheckAttributeValue
{
    using Meldanix.Common.Core.Workflow.Tasks;
    using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
    using Meldanix.Workflow.Tasks;
    using Meldanix.Localization;
    using WorkItemType = Meldanix.Workflow.WorkItemType;

    [SupportsWorkItemContentType(WorkItemType.Workview)]
    [TaskTypeWorkViewCategoryAttribute]
    [TaskTypeOwnerAttribute(TaskTypeOwner.WorkView)]
    internal class Service : ServiceBase
    {
        public const string RuleTypeID = "2228FF0A-4AAA-4A27-950D-F32029290C34";
        /// <summary>
        /// RuleName is a static field, so the localized string is looked up once when the type is
        /// initialized and keeps the language active at that moment.
        /// </summary>
        public static string RuleName = Strings.GetString("STR_WV_WFRULE_CHECK_ATTR_VALUE");

        public Service(ConfigurationModule module)
            : base(module, RuleTypeID, RuleName, TaskType.Rule)
        {
        }

        public override long HelpTopicID => 10013L;

        /// <summary>
        /// Each factory call builds a new service; the configuration and report services also get
        /// this instance as their ITaskTypeService.
        /// </summary>
        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService(this.Module, this);
        }

        protected override ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService(this.Module);
        }

        protected override ITaskTypeLicenseService GetLicenseService()
        {
            return new LicenseService(this.Module);
        }

        protected override Meldanix.Common.Core.Workflow.Tasks.Services.ITaskTypeImportExportService GetImportExportService()
        {
            return new ImportExportService(this.Module);
        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(this.Module, this);
        }

        protected override ITaskTypeDependencyService GetDependencyService()
        {
            return new DependencyService(this.Module);
        }
    }
}
