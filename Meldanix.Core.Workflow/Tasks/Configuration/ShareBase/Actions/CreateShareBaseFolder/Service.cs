using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Common.Core.Repository;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ShareBase.Actions.CreateShareBaseFolder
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
                // Fixed help topic for the create-folder action; the add-document action uses
                // 1140.
                return 1138;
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
        public const string ActionTypeID = "C903D63B-0373-4D24-8F90-A0EAF9911E71";
        #endregion

        #region Service Type Specific Members

        #region ActionName
        /// <summary>
        /// Gets the action name for this type.
        /// </summary>
        public static string ActionName = Strings.GetString("STR_RC_WF_CREATE_SHAREBASE_FOLDER");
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
        ///  Gets the import/export service.
        /// </summary>
        /// <returns>The import/export service.</returns>
        protected override ITaskTypeImportExportService GetImportExportService()
        {
            // This action supplies an import/export service so keyword settings survive export and
            // import.
            return new ImportExportService(Module);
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
