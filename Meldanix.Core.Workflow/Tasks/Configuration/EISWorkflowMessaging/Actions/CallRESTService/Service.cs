/*
 * Registers the call-REST-service action type. Its attributes mark it as an action for E_ISHelix
 * work items in the EIS messaging category. The class passes its fixed type ID, localized name and
 * TaskType.Action to the base class and supplies the services that configure, report on, validate,
 * track dependencies for and license the action. Each Get...Service override builds a new service
 * object on every call, all sharing this instance's Module.
 */
using Meldanix.Common.Core.Integrations;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.CallRESTService;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using System;
using System.Text;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.CallRESTService
{
    [SupportsWorkItemContentType(WorkItemType.E_ISHelix)]
    [EISMessagingCategory]
    [TaskTypeOwner(TaskTypeOwner.EISWorkflowMessaging)]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// Id used to identify configuration type within a configuration.
        /// </summary>
        public const string ActionTypeID = "01697106-7046-4D75-AB97-2BC5493FAF70";
        /// <summary>
        /// A public static field that is not readonly. It is evaluated once when the type is
        /// initialized and then shared by every instance.
        /// </summary>
        public static string ActionName = Strings.GetString("STR_RC_CALL_REST_OFFRAMP");
        public Service(ConfigurationModule module) : base(module, ActionTypeID, ActionName, TaskType.Action) { }

        public override long HelpTopicID => 10126;

        /// <summary>
        /// The configuration and report services also receive this instance as their
        /// ITaskTypeService, while the validation, dependency and license services get only the
        /// module.
        /// </summary>
        protected override ITaskTypeConfigurationService2 GetConfigurationService() => new ConfigurationService(Module, this);
        protected override ITaskTypeConfigurationReportService GetConfigurationReportService() => new ConfigurationReportService(Module, this);
        protected override ITaskTypeValidationService GetValidationService() => new ValidationService(Module);
        protected override ITaskTypeDependencyService GetDependencyService() => new DependencyService(Module);
        protected override ITaskTypeLicenseService GetLicenseService() => new LicenseService(Module);
    }
}
