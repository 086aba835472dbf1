/*
 * Declares the retrieve-from-Adobe-Sign action type and creates its helper services. The
 * constructor passes the fixed ActionTypeID, the localized ActionName and TaskType.Action to
 * ServiceBase. ActionName is a static field, so it is already set when the constructor runs. Each
 * of the four Get overrides builds a new service on every call and passes it the shared Module.
 * The configuration and report services also receive this instance as their ITaskTypeService.
 */
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using SerializeObjectToXmlMessageImportExportService = Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.SerializeObjectToXmlMessage.ImportExportService;
using System;
using LocalizationStrings = Meldanix.Localization.Strings;
using Meldanix.Core.Workflow.Tasks.Configuration.SignatureIntegrations;
using Meldanix.Common.Core.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.SignatureIntegrations.Actions.RetrieveFromAdobeSign
{
    /// <summary>
    /// Same attributes as the upload action. This ValidationService does not override the suspended
    /// task types.
    /// </summary>
    [TaskTypeDocumentCategory]
    [SupportsWorkItemContentType(WorkItemType.Document)]
    [SuspendedTaskType(SuspendedTaskType.NewVersionUploaded)]
    [SuspendedTaskType(SuspendedTaskType.LinkUrlFailure)]
    [TaskTypeOwner(TaskTypeOwner.System)]
    internal class Service : ServiceBase
    {
        #region Declarations
         /// <summary>
         /// This Id identifies this action type
         /// </summary>
        public const string ActionTypeID = "5593458C-552D-4162-A42B-94F7386788AE";
        #endregion

        #region Constructor
        /// <summary>
        /// Class instance constructor
        /// </summary>
        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, ActionName, TaskType.Action)
        {
        }
        #endregion

        #region ServiceBase Implementation
        /// <inheritdoc />
        public override long HelpTopicID => 10130;
        /// <summary>
        /// Offered in every client type: desktop, web, API and client.
        /// </summary>
        public override TaskTypeAvailableIn AvailableIn => TaskTypeAvailableIn.Desktop | TaskTypeAvailableIn.Web | TaskTypeAvailableIn.API | TaskTypeAvailableIn.Client;

        #endregion

        #region Public Constants
        /// <summary>
        /// Friendly name of task type in the workflow definition.
        /// </summary>
        public static string ActionName = LocalizationStrings.GetString("STR_SI_RETRIEVEFROMADOBESIGN");
        #endregion
        #region IConfigurationServiceProvider Implementation

        /// <summary>
        /// The configuration service leaves a new action with no keys, so validation reports both
        /// fields until a user sets them.
        /// </summary>
        protected override ITaskTypeConfigurationService2 GetConfigurationService() 
        {
            return new ConfigurationService(Module, this);
        }
        #endregion

        #region IValidationServiceProvider Implementation

        /// <summary>
        /// Flags KeywordTypeID and DocTypeID separately, when either key is absent or its
        /// DatabaseID is 0.
        /// </summary>
        protected override ITaskTypeValidationService GetValidationService() 
        {
            return new ValidationService(Module);
        }
        #endregion

        #region IConfigurationReportServiceProvider Implementation

        /// <summary>
        /// Receives this instance, like the configuration service. Its two rows read the same
        /// KeywordTypeID and DocTypeID keys that validation checks.
        /// </summary>
        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(Module, this);
        }
        #endregion


        #region IImportExportServiceProvider Implementation

        /// <summary>
        /// Reuses the SerializeObjectToXmlMessage action's import and export service through the
        /// alias at the top of the file. Any change to that service also changes how this action is
        /// imported and exported.
        /// </summary>
        protected override ITaskTypeImportExportService GetImportExportService() 
        {
            return new SerializeObjectToXmlMessageImportExportService(this.Module);
        }

        #endregion
    }
}
