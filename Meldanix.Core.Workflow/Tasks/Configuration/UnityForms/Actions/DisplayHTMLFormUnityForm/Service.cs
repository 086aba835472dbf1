/*
 * Registers the 'Display HTML Form (UnityForm)' action for any work item content type, with a
 * fixed type ID, a localized name and TaskType.Action. It declares its related configuration as
 * document-associated for the content types it supports. Each Get...Service override builds a new
 * service on the shared Module.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Strings = Meldanix.Localization.Strings;

namespace Meldanix.Core.Workflow.Tasks.Configuration.UnityForms.Actions.DisplayHTMLFormUnityForm
{
    [TaskTypeFormsCategory]
    [SupportsWorkItemContentType(WorkItemType.Any)]
    [SuspendedTaskType(SuspendedTaskType.AutoCreateDocumentWithRelationship)]
    internal class Service : ServiceBase
    {
        public const string ActionTypeID = "9220D3F8-9D59-453F-8AC4-F7C48B312A51";
        /// <summary>
        /// Looked up once when the type is first used, so it keeps the localization active at that
        /// time.
        /// </summary>
        public static readonly string ActionName = Strings.GetString("STR_UFORMS_DISPLAYHTMLFORMUNITYFORMACTION");

        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, ActionName, TaskType.Action)
        {
        }

        public override long HelpTopicID => 10110;

        /// <summary>
        /// A new info object is built on each read from the mode and SupportedWorkItemContentTypes.
        /// </summary>
        public override TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo =>
                TaskTypeRelatedConfigurationInfo.Create(TaskTypeRelatedConfigurationInfoMode.DocumentAssociated, SupportedWorkItemContentTypes);

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService(Module, this);
        }

        protected override ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService(Module);
        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(Module, this);
        }

        protected override ITaskTypeLicenseService GetLicenseService()
        {
            return new LicenseService(Module);
        }
    }
}
