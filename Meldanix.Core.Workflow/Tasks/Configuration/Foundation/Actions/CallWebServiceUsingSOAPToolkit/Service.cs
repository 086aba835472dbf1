using static Meldanix.Common.Core.WorkflowUtils;
using System;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions;
using Localization = Meldanix.Localization;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CallWebServiceUsingSOAPToolkit
{
    /// <summary>
    /// Service objects for this task
    /// </summary>
    [Meldanix.Core.Workflow.Tasks.Configuration.Attributes.TaskTypeSystemCategory]
    [Meldanix.Core.Workflow.Tasks.Configuration.Attributes.SupportsWorkItemContentType(WorkItemType.ActiveStep)]
    [TaskTypeOwner(TaskTypeOwner.DocumentTransfer)]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// Gets the task type id for this action.
        /// </summary>
        public static readonly Guid ActionTypeID = Meldanix.Common.Core.WorkflowUtils.GetActionTypeID(ActionType.CallWebServiceUsingSOAPToolkit);

        /// <summary>
        /// Initializes a new instance of the <see cref="Service"/> class.
        /// </summary>
        /// <param name="module">The configuration module.</param>
        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, Localization.Strings.GetString("STR_RC_WFACTION_SYS_CALL_WEB_SERVICE_USING_MSSOAPTOOLKIT"), TaskType.Action)
        {
        }

        /// <summary>
        /// Gets the help topic id.
        /// </summary>
        public override long HelpTopicID => 1010;

        /// <summary>
        /// Gets a value indicating whether this instance is obsolete.
        /// </summary>
        public override bool IsObsolete => true;

        /// <summary>
        /// Gets a message that describes the obsoletion.
        /// </summary>
        public override string IsObsoleteMessage => Localization.Strings.GetString("STR_OS_CWSTK_NOT_SUPPORTED_MSG");

        /// <summary>
        /// Gets a value indicating whether to allow disabling action when task type is obsolete.
        /// </summary>
        public override bool AllowDisableWhenObsolete => true;

        /// <summary>
        /// Gets the configuration service for this task type.
        /// </summary>
        /// <returns>The configuration service.</returns>
        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            // Passing this service lets the configuration service reach the task type it belongs
            // to.
            return new ConfigurationService(Module, this);
        }

        /// <summary>
        /// Gets the import/export xml service for this task type.
        /// </summary>
        /// <returns>Import/Export Xml service</returns>
        protected override ITaskTypeImportExportXmlService GetImportExportXmlService()
        {
            return new ImportExportXmlService(Module);
        }

        /// <summary>
        /// Gets the dependency service for this task type.
        /// </summary>
        /// <returns>The dependency service.</returns>
        protected override ITaskTypeDependencyService GetDependencyService()
        {
            return new DependencyService(Module);
        }

        /// <summary>
        /// Gets the configuration report service for this task type.
        /// </summary>
        /// <returns>The configuration report service.</returns>
        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            // The report service also receives this task type service, like the configuration
            // service.
            return new ConfigurationReportService(Module, this);
        }
    }
}
