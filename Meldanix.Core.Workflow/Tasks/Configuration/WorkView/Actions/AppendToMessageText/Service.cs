/*
 * Registers the append-to-message-text action for WorkView items. Its fixed type ID, localized
 * name and TaskType.Action go to ServiceBase. The attributes place it in the WorkView category and
 * owner, and AvailableIn limits it to the WorkView viewer. The Get methods return new
 * configuration, validation, license, report and dependency services built on the shared Module.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.AppendToMessageText
{
    [TaskTypeWorkViewCategory]
    [TaskTypeOwner(TaskTypeOwner.WorkView)]
    [SupportsWorkItemContentType(WorkItemType.WorkView)]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// Identifier passed to ServiceBase as this action's type.
        /// </summary>
        public const string ActionTypeID = "F7869B36-1031-48B2-9453-5D7BDCF0EFD5";

        /// <summary>
        /// The localized name is resolved once, on first use of the class.
        /// </summary>
        public static string ActionName = Strings.GetString( "STR_WV_WFACTION_APPEND_MESSAGE_TEXT");

        public Service( ConfigurationModule module )
            : base( module, Service.ActionTypeID, Service.ActionName, TaskType.Action )
        {
        }

        /// <summary>
        /// Restricts where the action can be offered to TaskTypeAvailableIn.WorkViewViewer.
        /// </summary>
        public override TaskTypeAvailableIn AvailableIn => TaskTypeAvailableIn.WorkViewViewer;

        public override long HelpTopicID => 10007;

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService(Module, this);
        }

        protected override ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService(Module);
        }

        protected override ITaskTypeLicenseService GetLicenseService()
        {
            // Unlike the approval rules, licensing uses this action's own LicenseService.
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
