/*
 * Registers the Generate Document Packet action task type and creates its helper services. The
 * constructor passes a fixed action type ID, a localized display name and TaskType.Action to
 * ServiceBase. The attributes mark it as a document task for document work items that suspends as
 * Light. Each Get...Service override returns a new instance bound to the same Module, and the
 * configuration and report services also receive this Service as their task type service.
 */
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DocumentPacket.Actions.GenerateDocumentPacket
{
    /// <summary>
    /// The Service for the "Generate Document Packet" action task type.
    /// </summary>
    [TaskTypeOwner(TaskTypeOwner.StudioDocumentTasks)]
    [TaskTypeDocumentCategory]
    [SupportsWorkItemContentType(WorkItemType.Document)]
    [SuspendedTaskType(SuspendedTaskType.Light)]
    internal class Service : ServiceBase
    {
        #region Static Fields/Properties

        public const string ActionTypeID = "B07EF26A-D1E0-4003-91B4-CD4857269D38";

        /// <summary>
        /// Evaluated once, when the type is first initialized, so the name is localized at that
        /// moment.
        /// </summary>
        public static string ActionName = Strings.GetString("STR_WFACTION_GENERATE_DOCPACKET");

        #endregion

        #region Constructor(s)

        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, ActionName, TaskType.Action)
        {
        }
        #endregion

        #region Public/Protected Properties

        public override long HelpTopicID
        {
            get { return 1136;/* HELP */ }
        }

        #endregion

        #region Services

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
        #endregion
    }
}
