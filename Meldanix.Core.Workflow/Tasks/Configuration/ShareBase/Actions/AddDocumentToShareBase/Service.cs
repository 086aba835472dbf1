using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Localization;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ShareBase.Actions.AddDocumentToShareBase
{
    /// <summary>
    /// Offered only for document work items, under the ShareBase task category.
    /// </summary>
    [TaskTypeShareBaseCategory]
    [SupportsWorkItemContentType(WorkItemType.Document)]
    class Service : ServiceBase
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="Service"/> class.
        /// </summary>
        /// <param name="module">The configuration module.</param>
        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, ActionName, TaskType.Action)
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the Help Topic ID that maps to the desired help topic for 
        /// this task type.
        /// </summary>
        /// <returns>The Help Topic ID.
        /// </returns>
        public override long HelpTopicID
        {
            get
            {
                // Fixed help topic for the add-document action; the create-folder action uses
                // 1138.
                return 1140;
            }
        }

        /// <summary>
        /// Gets the <see cref="Meldanix.Common.Core.Workflow.Tasks.TaskTypeRelatedConfigurationInfo"/> for this configuration.
        /// </summary>
        public override TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo
        {
            get
            {
                // Related configuration is looked up by type, limited to the content types
                // declared by the attribute above.
                return TaskTypeRelatedConfigurationInfo.Create(TaskTypeRelatedConfigurationInfoMode.OfType, SupportedWorkItemContentTypes);
            }
        }
        #endregion

        #region CurrentQueueID
        /// <summary>
        /// Current Queue ID actually represents -1 value, which has a special meaning.
        /// </summary>
        public static readonly ItemID CurrentQueueID = new ItemID(Meldanix.Common.Core.Repository.RepositoryItemType.WorkflowQueue, -1);
        #endregion

        #region ActionTypeID
        /// <summary>
        /// The ActionTypeID for this task 
        /// </summary>
        public const string ActionTypeID = "BF3F830B-822A-42EA-9D36-60386C12AC86";
        #endregion

        #region Service Type Specific Members

        #region ActionName
        /// <summary>
        /// Gets the action name for this type.
        /// </summary>
        public static string ActionName = Strings.GetString("STR_WF_ADD_DOCUMENT_TO_SHAREBASE");
        #endregion

        #endregion Service Type Specific Members

        /// <summary>
        /// Get the Configuration Service for this TaskType.
        /// </summary>
        /// <returns>The Configuration Service for this task.</returns>
        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            // A new service object is built on every call and given this task type service.
            return new ConfigurationService(Module, this);
        }
        /// <summary>
        /// Get the Validation Service for this TaskType.
        /// </summary>
        /// <returns>The Validation Service for this task.</returns>
        protected override ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService(Module);
        }
        /// <summary>
        /// Gets the configuration report service.
        /// </summary>
        /// <returns>The report service object.</returns>
        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(Module, this);
        }
        /// <summary>
        /// Get the Dependency Service for this TaskType.
        /// </summary>
        /// <returns>The Dependency Service for this task.</returns>
        protected override ITaskTypeDependencyService GetDependencyService()
        {
            // Dependency services report which document properties the configuration reads.
            return new DependencyService(Module);
        }
    }
}
