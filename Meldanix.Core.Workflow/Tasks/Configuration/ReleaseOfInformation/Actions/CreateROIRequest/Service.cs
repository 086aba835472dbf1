using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Core.Workflow.Tasks.Configuration.ReleaseOfInformation.Actions.CreateROIRequest;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using System;
using Meldanix.Common.Core.Workflow;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Workflow;
using Meldanix.Core;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ReleaseOfInformation.Actions.CreateROIRequest
{
    /// <summary>
    /// A service for determining details about this task type, and to
    /// create appropriate services for configuring a instance of a task.
    /// </summary>
    [TaskTypeDocumentCategory]
    [SupportsWorkItemContentType(WorkItemType.Document)]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// Indicates the ActionTypeID for this client action
        /// </summary>
        public const string ActionTypeID = "2092E81D-D66E-4E6F-ACED-CF971B00FF55";
        /// <summary>
        /// Static and mutable, and evaluated once per process. A culture change after that does not
        /// change the name.
        /// </summary>
        public static string ActionName = Strings.GetString("STR_ROI_WFACTION_CREATE_REQUEST");

        /// <summary>
        /// Creates a new instance of the service
        /// </summary>
        /// <param name="module">The web module owning this service</param>
        public Service(ConfigurationModule module)
            : base(module,
                ActionTypeID,
                ActionName, TaskType.Action)
        {
        }

        /// <inheritdoc />
        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService(Module, this);
        }

        /// <inheritdoc />
        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(Module, this);
        }

        /// <inheritdoc />
        protected override ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService(Module);
        }

        /// <inheritdoc/>
        protected override ITaskTypeLicenseService GetLicenseService()
        {
            return new LicenseService(Module);
        }

        /// <summary>
        /// The unique numeric ID for the help topic link 
        /// associated with this node.
        /// </summary>
        public override long HelpTopicID => 10070;
    }
}
