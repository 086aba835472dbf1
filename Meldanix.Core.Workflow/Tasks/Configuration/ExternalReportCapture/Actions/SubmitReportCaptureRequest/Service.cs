/*
 * Registers the submit external report-capture batch action for document work items under the
 * document category. ServiceBase receives the fixed type ID, the localized name and
 * TaskType.Action. Each factory override returns a new configuration, validation, dependency,
 * license or configuration report service per call, and the configuration and report services are
 * also handed this instance as their owning task type.
 */
using System;
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ExternalReportCapture.Actions.SubmitReportCaptureRequest
{
    [SupportsWorkItemContentType(WorkItemType.Document)]
    [TaskTypeDocumentCategory]
    internal class Service : ServiceBase
    {
        public const string ActionTypeID = "E28E6DFA-657B-423F-9850-5B8E24F29968";

        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, ActionName, TaskType.Action)
        {
        }

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService(Module, this);
        }

        protected override ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService(Module);
        }

        protected override ITaskTypeDependencyService GetDependencyService()
        {
            return new DependencyService(Module);
        }

        protected override ITaskTypeLicenseService GetLicenseService()
        {
            return new LicenseService(Module);
        }

        public override long HelpTopicID => 10043;

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(Module, this);
        }

        /// <summary>
        /// Resolved once at type initialization, before the constructor passes it to ServiceBase.
        /// </summary>
        public static string ActionName = Strings.GetString("STR_RC_SUBMIT_EXTERNAL_REPORT_CAPTURE_BATCH");
    }
}
