using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Core.Workflow.Tasks.Configuration.WorkView;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SetMultiplePropertyValues
{
    /// <summary>
    /// Responsible for overall definition of a task type.
    /// </summary>
    [TaskTypeOwner(TaskTypeOwner.WorkView)]
    [SupportsWorkItemContentType(Meldanix.Workflow.WorkItemType.WorkView)]
    [TaskTypeWorkViewCategory]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// The type ID for this service
        /// </summary>
        public const string ActionTypeID = "FAC72C0A-BFE2-4F52-BEEA-6B0EC010C23C";

        /// <summary>
        /// The name of this task
        /// </summary>
        /// <remarks>
        /// Uses Set Property Values strings
        /// </remarks>
        public static string ActionName = Strings.GetString("STR_WV_WVACTION_SET_MULTIPLE_PROPERTY_VALUES_WV");

        /// <summary>
        /// Constructs a new instance of the service.
        /// </summary>
        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, ActionName, TaskType.Action)
        {
        }

        /// <summary>
        /// Returns the help topic ID
        /// </summary>
        public override long HelpTopicID
        {
            // Fixed help topic for the multiple-values action, separate from the single-property
            // action.
            get { return 10124; }
        }

        /// <summary>
        /// Gets the configuration service.
        /// </summary>
        /// <returns></returns>
        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            // The configuration service is bound to this type and supports property bags.
            return new ConfigurationService(Module, this);
        }

        /// <summary>
        /// Gets the validation service.
        /// </summary>
        /// <returns></returns>
        protected override ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService(this.Module);
        }

        /// <summary>
        /// Gets the license service.
        /// </summary>
        /// <returns></returns>
        protected override ITaskTypeLicenseService GetLicenseService()
        {
            return new LicenseService(this.Module);
        }

        /// <summary>
        /// Gets the dependency service.
        /// </summary>
        /// <returns></returns>
        protected override ITaskTypeDependencyService GetDependencyService()
        {
            return new DependencyService(this.Module);
        }

        /// <summary>
        /// Gets the config report service.
        /// </summary>
        /// <returns></returns>
        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            // The report lists one section per configured property.
            return new ConfigurationReportService(Module, this);
        }

        /// <summary>
        /// Gets the import export service.
        /// </summary>
        /// <returns></returns>
        protected override ITaskTypeImportExportService GetImportExportService()
        {
            // Import/export remaps the class and the attribute IDs in each dotted data address.
            return new ImportExportService(this.Module);
        }

        /// <summary>
        /// Gets the import export XML service.
        /// </summary>
        /// <returns></returns>
        protected override ITaskTypeImportExportXmlService GetImportExportXmlService()
        {
            // Only this action supplies an XML import/export service, which rewrites attribute IDs
            // inside raw configuration XML.
            return new ImportExportXmlService(this.Module);
        }
    }
}
