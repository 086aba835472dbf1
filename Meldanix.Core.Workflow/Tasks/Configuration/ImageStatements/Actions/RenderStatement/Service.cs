/*
 * Registers the RenderStatement action for document queues in the document category. It wires the
 * configuration, license, validation and report services, each built fresh around the shared
 * Module.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using System;
using Meldanix.Localization;

#nullable enable

namespace Meldanix.Core.Workflow.Tasks.Configuration.ImageStatements.Actions.RenderStatement
{
    [SupportsWorkItemContentType(WorkItemType.Document)]
    [TaskTypeDocumentCategory]
    internal class Service : ServiceBase
    {
        public const string ActionTypeID = "ce551446-d61f-431e-803c-02a57dae37fa";

        /// <summary>
        /// Resolved once, at type initialization, from the localized strings.
        /// </summary>
        public static string ActionName = Strings.GetString("STR_RENDERSTATEMENT");

        public Service(ConfigurationModule module) : base(module, ActionTypeID, ActionName, TaskType.Action)
        {
        }

        public override long HelpTopicID
        {
            // Fixed help topic number returned for this action.
            get { return 10029; }
        }

        protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService(Module, this);
        }

        /// <summary>
        /// LicenseService resolves to the class in the enclosing ImageStatements namespace, which
        /// checks the RenderStatement product.
        /// </summary>
        protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeLicenseService GetLicenseService()
        {
            return new LicenseService(Module);
        }

        protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService(Module);
        }

        protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(Module, this);
        }

    }

}
