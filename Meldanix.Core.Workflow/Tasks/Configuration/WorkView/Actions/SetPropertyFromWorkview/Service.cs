using System;
using System.Text;
using Meldanix.Common;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Common.Workflow;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Core.Workflow.Tasks.Configuration.WorkView;
using Meldanix.Localization;
using Meldanix.Types;
using Meldanix.Workflow.Tasks;
using Meldanix.WorkView.Enumerations;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SetPropertyFromWorkview
{
    /// <summary>
    /// Define our new task, which will fit into the list of tasks
    /// </summary>
    [TaskTypeOwner(TaskTypeOwner.WorkView)]
    [SupportsWorkItemContentType(Meldanix.Workflow.WorkItemType.WorkView)]
    [TaskTypeWorkViewCategory]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// Our new task type id.
        /// </summary>
        public const string ActionTypeID = "E5E6DD86-AD55-4F10-859F-7465286E67BB";

        /// <summary>
        /// The name of this task
        /// </summary>
        /// <remarks>
        /// Uses Set Property From WorkView strings
        /// </remarks>
        public static string ActionName = Strings.GetString("STR_WV_WFACTION_SET_PROPERTY_FROM_WV");

        /// <summary>
        /// Ctor
        /// </summary>
        public Service(ConfigurationModule module)
            : base(
            module,
            ActionTypeID,
            ActionName,
            TaskType.Action
            )
        {
        }

        /// <summary>
        /// Returns the help topic ID
        /// </summary>
        public override long HelpTopicID
        {
            // Fixed help topic for this action; changing it points the help button at a different
            // page.
            get { return 10012; }
        }

        /// <summary>
        /// Gets the configuration service.
        /// </summary>
        /// <returns></returns>
        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            // Each call builds a fresh configuration service bound to this module and to this task
            // type, so the service can read the type's own settings.
            return new ConfigurationService(this.Module, this);
        }

        /// <summary>
        /// Gets the validation service.
        /// </summary>
        /// <returns></returns>
        protected override ITaskTypeValidationService GetValidationService()
        {
            // The validation service only needs the module; it reads everything else from the
            // validation args.
            return new ValidationService(this.Module);
        }

        /// <summary>
        /// Gets the license service.
        /// </summary>
        /// <returns></returns>
        protected override ITaskTypeLicenseService GetLicenseService()
        {
            // Licensing is checked per module; no task-type state is passed in.
            return new LicenseService(this.Module);
        }
        
        /// <summary>
        /// Gets the import export service.
        /// </summary>
        /// <returns></returns>
        protected override ITaskTypeImportExportService GetImportExportService()
        {
            // Import and export come from the SetPropertyFromWorkview namespace, which is separate
            // from the SetMultiplePropertyValues services.
            return new ImportExportService(this.Module);
        }

        /// <summary>
        /// Gets the config report service.
        /// </summary>
        /// <returns></returns>
        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            // The report service gets this task type so it can label report entries with this
            // action.
            return new ConfigurationReportService(Module, this);
        }

        /// <summary>
        /// Gets the dependency service.
        /// </summary>
        /// <returns></returns>
        protected override ITaskTypeDependencyService GetDependencyService()
        {
            // Dependency lookup only needs the module; the configuration to inspect arrives with
            // each call.
            return new DependencyService(this.Module);
        }
    }
}
