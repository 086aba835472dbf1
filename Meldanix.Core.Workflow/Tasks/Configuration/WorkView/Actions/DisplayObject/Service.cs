/*
 * Registers the WorkView Display Object action. Its attributes place it in the WorkView category,
 * owned by the module, with the system suspended type and folder, launch-process and park-process
 * content. The constructor passes the fixed type ID and localized name to the base, and the
 * overrides hand the base one service per concern, each built from the shared module.
 */
using System;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Core.Workflow.Tasks.Configuration.WorkView;
using Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.DisplayObject;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.WorkView;
using Meldanix.Common.Core.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.DisplayObject
{
    
    /// <summary>
    /// WorkView Display Object Service.
    /// </summary>
    [SupportsWorkItemContentType(ProcessContentType.Folder | ProcessContentType.LaunchProcess | ProcessContentType.ParkProcess)]
    [TaskTypeWorkViewCategory]
    [SuspendedTaskType(SuspendedTaskType.System)]
    [TaskTypeOwner(TaskTypeOwner.Module)]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// Fixed identifier for this action type, passed to the base constructor; stored
        /// configurations are tied to it.
        /// </summary>
        public const string ActionTypeID = "CA8C2181-CA02-4C74-9C93-9115612BA22D";
        #region Constructors
        /// <summary>
        /// ActionName is a static field declared below; static initializers run before any instance
        /// constructor, so the base already receives the localized name.
        /// </summary>
        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, ActionName, TaskType.Action)
        {
        }
        #endregion
        
        #region Properties

        /// <summary>
        /// Resolved once when the type is first used, so it holds the localized text of that
        /// moment.
        /// </summary>
        public static string ActionName = Strings.GetString("STR_WV_WFACTION_DISPLAY_OBJECT");

        /// <summary>
        /// A fixed topic number, returned unchanged on every call.
        /// </summary>
        public override long HelpTopicID
        {
            get { return 10031; }
        }
        #endregion

        #region Public Functions

        /// <summary>
        /// Every getter builds a new service on each call; only the configuration and report
        /// services also receive this Service as their task type service.
        /// </summary>
        protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService(Module, this);
        }
        protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService(Module);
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
        #endregion
    }
}
