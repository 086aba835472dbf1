/*
 * Registers the submit report-capture patient batch action for document work items under the
 * document category. ServiceBase receives the fixed type ID, the localized name and
 * TaskType.Action. Each factory override returns a new configuration, validation, dependency,
 * license or configuration report service per call, and the configuration and report services are
 * also given this instance as their owning task type.
 */
using System;
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ExternalReportCapture.Actions.SubmitReportCapturePatient 
{

    [SupportsWorkItemContentType(WorkItemType.Document)]
    [TaskTypeDocumentCategory]
    internal class Service : ServiceBase
    {
        public const string ActionTypeID = "0C569A17-71D3-4AE6-A0EB-152C97A2E981";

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

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(Module, this);
        }

        public override long HelpTopicID => 10073;

        /// <summary>
        /// Resolved once at type initialization, before the constructor hands it to ServiceBase.
        /// </summary>
        public static string ActionName = Strings.GetString("STR_RC_SUBMIT_REPORT_CAPTURE_PATIENT_BATCH");
    }
}
