/*
 * Describes the check-agreement-status rule type for document work items. It sets the GUID,
 * localized name, help topic and the four hosts the rule is offered in. It also supplies the
 * services that configure, validate, report on and import or export the rule. Each Get…Service
 * override creates a new instance on every call.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Core.Workflow.Tasks.Configuration.SignatureIntegrations.Rules.CheckAgreementStatus;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using static Meldanix.Core.Workflow.Tasks.Configuration.TaskType;
using Strings = Meldanix.Localization.Strings;

namespace Meldanix.Core.Workflow.Tasks.Configuration.SignatureIntegrations.Rules.CheckAgreementStatus
{
    [SupportsWorkItemContentType(WorkItemType.Document)]
    [TaskTypeDocumentCategory]
    [TaskTypeOwner(TaskTypeOwner.CaptureSignatureIntegrations)]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// Looked up once from the localized string table when the type is initialized.
        /// </summary>
        public static string RuleName = Strings.GetString("STR_SI_CHECKAGREEMENTSTATUS");
        public const string RuleTypeID = "100A5DD9-AC4D-4F92-9341-13F1F7AF7E6D";
        /// <summary>
        /// TaskType.Rule registers this type as a rule rather than an action.
        /// </summary>
        public Service(ConfigurationModule module) : base(module, RuleTypeID, RuleName, TaskType.Rule) { }

        public override long HelpTopicID
        {
            get { return 0x2793L; }
        }

        public override TaskTypeAvailableIn AvailableIn
        {
            get
            {
                // The flags are combined with bitwise OR, so the rule is offered in all four
                // listed hosts at once.
                return TaskTypeAvailableIn.Griffin |
                       TaskTypeAvailableIn.DocumentManager |
                       TaskTypeAvailableIn.Capture |
                       TaskTypeAvailableIn.WebDataEntry;
            }
        }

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

        protected override ITaskTypeImportExportService GetImportExportService()
        {
            // Import and export reuse the ImportExportService of the
            // serialize-object-to-XML-message action.
            return new EISWorkflowMessaging.Actions.SerializeObjectToXmlMessage.ImportExportService(Module);
        }
    }
}
