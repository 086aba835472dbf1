/*
 * Registers the workflow action that sets attribute values, and supplies its configuration,
 * validation, import-export XML, license, report and dependency services.
 */
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SetAttributeValue
{
    [SupportsWorkItemContentType(WorkItemType.Image)]
    [TaskTypeWorkViewCategory]
    [TaskTypeOwner(TaskTypeOwner.WorkView)]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// Fixed identifier passed to the base constructor with the localized name and
        /// TaskType.Action.
        /// </summary>
        public const string ActionTypeID = "57ED3767-A9F9-4466-A3D5-64A21E233992";
        /// <summary>
        /// Looked up once, at type initialization, so later changes to the active localization do
        /// not alter it.
        /// </summary>
        public  static string ActionName = Strings.GetString("STR_WV_WFACTION_SET_ATTRIBUTE_VALUE");

        public Service(ConfigurationModule module) : base(module, ActionTypeID, ActionName, TaskType.Action)
        {
        }

        public override long HelpTopicID
        { 
            get
            {
                return 10011;
            } 
        }

        /// <summary>
        /// Every factory call returns a new instance built on the shared module.
        /// </summary>
        protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService(Module, this);
        }

        protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService(Module);
        }

        /// <summary>
        /// Supplies the handler that lists and remaps the attribute data addresses in this action's
        /// XML, using import ID mappings.
        /// </summary>
        protected override Meldanix.Common.Core.Workflow.Tasks.Services.ITaskTypeImportExportXmlService GetImportExportXmlService()
        {
            return new ImportExportXmlService(Module);
        }

        protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeLicenseService GetLicenseService()
        {
            return new LicenseService(Module);
        }

        protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(Module, this);
        }

        protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeDependencyService GetDependencyService()
        {
            return new DependencyService(Module);
        }
    }
}
