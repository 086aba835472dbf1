/*
 * Registers the Display Object For Input workflow action with a fixed type ID, a localized name
 * and a help topic. The attributes limit it to folder, launch-process and park-process content in
 * the WorkView category, mark it as a UserAction suspended task and set the owner to Module. Each
 * Get override builds a new helper on every call, all sharing the same Module.
 */
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Core.Workflow.Tasks.Configuration.WorkView;
using Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.DisplayObjectForInput;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.WorkView;
using System;
using Meldanix.Common.Core.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.DisplayObjectForInput
{
    
    /// <summary>
    /// WorkView DisplayObjectForInput Service.
    /// </summary>
    [SupportsWorkItemContentType(ProcessContentType.Folder | ProcessContentType.LaunchProcess | ProcessContentType.ParkProcess)]
    [TaskTypeWorkViewCategory]
    [SuspendedTaskType(SuspendedTaskType.UserAction)]
    [TaskTypeOwner(TaskTypeOwner.Module)]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// Fixed identifier for this action type; saved configurations refer to it.
        /// </summary>
        public const string ActionTypeID = "BF3B084F-1F59-4083-BECE-0BC1FDC544F0";
        #region Constructors
        /// <summary>
        /// ActionName is a static field, so it is already set when this base call reads it.
        /// </summary>
        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, ActionName, TaskType.Action)
        {
 
        }
        #endregion
        

        #region Properties

        /// <summary>
        /// Localized once when the type is first used.
        /// </summary>
        public static string ActionName = Strings.GetString("STR_WV_WFACTION_DISPLAY_OBJECT_FOR_INPUT");

        public override long HelpTopicID
        {
            // A fixed topic number, returned unchanged on every call.
            get { return 10118; }
        }

        #endregion

        #region Public Functions

        protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeConfigurationService2 GetConfigurationService()
        {
            // This service is passed as the task type service, as with the report service below.
            return new ConfigurationService(Module, this);
        }
        protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeValidationService GetValidationService()
        {
            // Each call returns a new validation service over the same Module.
            return new ValidationService(Module);
        }
        protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeLicenseService GetLicenseService()
        {
            // Only Module is passed.
            return new LicenseService(Module);
        }

        protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            // This also gets this service as its task type service, matching the configuration
            // service.
            return new ConfigurationReportService(Module, this);
        }
        protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeDependencyService GetDependencyService()
        {
            // Dependency lookup gets only Module.
            return new DependencyService(Module);
        }
        #endregion
    }
}
