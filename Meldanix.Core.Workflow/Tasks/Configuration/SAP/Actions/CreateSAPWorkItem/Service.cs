using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Core.Workflow.Tasks.Configuration.SAP.Actions.CreateSAPWorkItem;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using System;

namespace Meldanix.Core.Workflow.Tasks.Configuration.SAP.Actions.CreateSAPWorkItem
{
    /// <summary>
    /// A service for determining details about this task type, and to
    /// create appropriate services for configuring an instance of a task.
    /// </summary>
    [TaskTypeDocumentCategory]
    [SupportsWorkItemContentType(WorkItemType.Document)]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// Indicates the ActionTypeID for this client action
        /// </summary>
        public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID(ActionType.CreateSAPWorkItem);

        /// <summary>
        /// Creates a new instance of the service
        /// </summary>
        /// <param name="module">The web module owning this service</param>
        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, Strings.GetString("STR_RC_WFACTION_DOC_CREATE_SAP_WORK_ITEM"), TaskType.Action)
        {
        }

        /// <inheritdoc />
        public override bool IsObsolete
        {
            // Always obsolete, but the action keeps its services so existing configurations still
            // load, validate and report.
            get
            {
                return true;
            }
        }

        /// <inheritdoc />
        public override long HelpTopicID
        {
            // Fixed help topic number for this action; changing it changes which help page opens.
            get { return 1031; }
        }

        /// <inheritdoc />
        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService(Module, this);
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

        /// <inheritdoc/>
        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(Module, this);
        }
    }
}
