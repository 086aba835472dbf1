/*
 * Registers the action as a WorkView task type and creates its configuration, validation,
 * import/export XML, license, report and dependency services. The attributes set the WorkView
 * category, ownership and content type, and give DisplayForAction as its suspended type. That is
 * the same type ValidationService reports when DisplayNewObject is on. Each Get...Service call
 * builds a new instance around the shared Module, and the configuration and report services also
 * receive this instance. Unlike the CloseObject Service, it supplies an import/export XML service,
 * which remaps attribute data addresses.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using System;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.CreateNewObject
{
    [TaskTypeWorkViewCategory]
    [SuspendedTaskType(SuspendedTaskType.DisplayForAction)]
    [TaskTypeOwner(TaskTypeOwner.Workview)]
    [SupportsWorkItemContentType(WorkItemType.Workview)]
    class Service : ServiceBase
    {
        #region Fields
        /// <summary>
        /// Static initializer: the localized name is looked up once, when the type is initialized.
        /// </summary>
        public static string ActionName = Strings.GetString("STR_WV_WFACTION_CREATE_NEW_OBJECT");
        public const string ActionTypeID = "348F56BB-DB02-42BB-99D4-010C032C6967";

        #endregion Fields

        #region Constructors

        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, ActionName, TaskType.Action)
        {
        }

        #endregion Constructors

        #region Public Methods
        public override long HelpTopicID => 10018L;

        #endregion Public Methods

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService(Module, this);
        }

        protected override ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService(Module);
        }
        /// <summary>
        /// This service lets exported configurations carry attribute references that are remapped
        /// on import; without it those dataaddress values would not be updated.
        /// </summary>
        protected override ITaskTypeImportExportXmlService GetImportExportXmlService()
        {
            return new ImportExportXmlService(Module);
        }

        protected override ITaskTypeLicenseService GetLicenseService()
        {
            return new LicenseService(Module);
        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(Module, this);
        }

        protected override ITaskTypeDependencyService GetDependencyService()
        {
            return new DependencyService(Module);
        }
    }
}
