/*
 * Registers the obsolete Execute Workview Action task type with a fixed type ID, a localized name
 * and a help topic. Its attributes limit it to WorkView work items. It hands out configuration,
 * validation, license and dependency services, each newly built on the shared Module.
 */
using System;
using System.Text;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions;
using Meldanix.Common.Core.Workflow;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Configuration;
using Meldanix.Workflow;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.ExecuteWorkviewAction
{
    [TaskTypeOwner(TaskTypeOwner.Workview)]
    [SupportsWorkItemContentType(WorkItemType.WorkView)]
    [TaskTypeWorkViewCategory]
    class Service : ServiceBase
    {
        /// <summary>
        /// This is static so the constructor's base call can read it, and it is set when the type
        /// is first used.
        /// </summary>
        public static string ActionName = Strings.GetString("STR_WV_WFACTION_EXECUTE_WORKVIEW_ACTION");
        /// <summary>
        /// A constant identifier, passed to the base constructor together with the name and
        /// TaskType.Action.
        /// </summary>
        public const string ActionTypeID = "914A7407-461D-4918-A997-1AD9B485D796";
  

        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, ActionName, TaskType.Action)
        {
        }

        public override long HelpTopicID
        {
            get { return 10024; }
        }

        /// <summary>
        /// Marked obsolete, and unlike LogEvent it supplies no import/export or configuration
        /// report service.
        /// </summary>
        public override bool IsObsolete => true;

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            // As with the other actions, this service is given as the task type service.
            return new ConfigurationService(Module, this);
        }

        protected override ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService(Module);
        }

        protected override ITaskTypeLicenseService GetLicenseService()
        {
            return new LicenseService(Module);
        }

        protected override ITaskTypeDependencyService GetDependencyService()
        {
            return new DependencyService(Module);
        }
    }
}
