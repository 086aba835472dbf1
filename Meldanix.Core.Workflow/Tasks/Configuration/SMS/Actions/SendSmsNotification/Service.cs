/*
 * Describes the send-SMS-notification action type: its fixed GUID, localized name and help topic.
 * It also supplies the five services that report on, configure, check dependencies of, license and
 * validate the action. Each Get…Service override builds a new instance on every call. The report
 * and configuration services also receive this object as their task type service.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

using static Meldanix.Core.Workflow.Tasks.Configuration.TaskType;
using Strings = Meldanix.Localization.Strings;

namespace Meldanix.Core.Workflow.Tasks.Configuration.SMS.Actions.SendSmsNotification
{
    [SupportsWorkItemContentType(WorkItemType.None)]
    [TaskTypeSystemCategory]
    [TaskTypeOwner(TaskTypeOwner.CaptureSMS)]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// Looked up once in the localized string table when the type is initialized, then passed
        /// to the base constructor.
        /// </summary>
        public static string ActionName = Strings.GetString("STR_OS_SEND_SMS_NOTIFICATION");
        public const string ActionTypeID = "1641B06D-FA12-4DD0-82B0-B69C986E2092";

        /// <summary>
        /// Action here comes from the static import of TaskType.
        /// </summary>
        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, ActionName, Action)
        {
        }

        public override long HelpTopicID
        {
            get
            {
                // A fixed help topic number that is the same for every instance.
                return 0x480;
            }
        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(Module, this);
        }

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService(Module, this);
        }

        protected override ITaskTypeDependencyService GetDependencyService()
        {
            return new DependencyService(Module);
        }

        protected override ITaskTypeLicenseService GetLicenseService()
        {
            return new LicenseService(Module);
        }

        protected override ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService(Module);
        }
    }
}
