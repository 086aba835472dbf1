/*
 * Registers the log-event workflow action as an action type owned by WorkView. The constructor
 * hands its fixed type ID and localized name to the base service. Each Get…Service override builds
 * a fresh helper bound to the same module. The configuration and report helpers also receive this
 * service itself, while the validation, import/export, license and dependency helpers receive only
 * the module.
 */
using System;
using System.Text;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Configuration;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.LogEvent
{
    [TaskTypeOwner(TaskTypeOwner.Workview)]
    [SupportsWorkItemContentType(WorkItemType.WorkView)]
    [TaskTypeWorkViewCategory]
    class Service : ServiceBase
    {
        /// <summary>
        /// Looked up once, when the type is initialized, and then shared by every instance as the
        /// display name given to the base constructor.
        /// </summary>
        public static string ActionName = Meldanix.Localization.Strings.GetString("STR_WV_WFACTION_LOG_EVENT");
        /// <summary>
        /// Passed to the base constructor as the action type identifier, so changing it registers
        /// the action under a different type.
        /// </summary>
        public const string ActionTypeID = "D7289F32-977D-47B2-AA53-C7D87B18F973";

        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, ActionName, TaskType.Action)
        {
        }

        /// <inheritdoc />
        public override long HelpTopicID
        {
            get { return 10008; }
        }

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            // Each call builds a new configuration service; nothing is cached here.
            return new ConfigurationService(Module, this);
        }

        protected override ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService(Module);
        }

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
