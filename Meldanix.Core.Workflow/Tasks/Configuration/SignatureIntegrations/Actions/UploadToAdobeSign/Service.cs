/*
 * Registers the upload-to-Adobe-Sign action type under a fixed GUID string and the localized name
 * in ActionName. ActionName is a static field, so it is initialized before any instance
 * constructor runs and can be passed to the base call. The action is available in Desktop, Web,
 * API and Client, and its related configuration is limited to Document work items. It creates this
 * folder's configuration, validation and report services, and for import/export it reuses the
 * SerializeObjectToXmlMessage service through a using alias. It also declares two suspended task
 * types.
 */
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using SerializeObjectToXmlMessageImportExportService = Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.SerializeObjectToXmlMessage.ImportExportService;
using LocalizationStrings = Meldanix.Localization.Strings;
using Meldanix.Common.Core.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.SignatureIntegrations.Actions.UploadToAdobeSign
{
    /// <summary>
    /// Document category, Document work items, suspendable on NewVersionUploaded and
    /// LinkUrlFailure, system owned.
    /// </summary>
    [TaskTypeDocumentCategoryAttribute]
    [SupportsWorkItemContentTypeAttribute(WorkItemType.Document)]
    [SuspendedTaskTypeAttribute(SuspendedTaskType.NewVersionUploaded)]
    [SuspendedTaskTypeAttribute(SuspendedTaskType.LinkUrlFailure)]
    [TaskTypeOwnerAttribute(TaskTypeOwner.System)]
    internal class Service : ServiceBase
    {
        #region Declarations
         /// <summary>
         /// This Id identifies this action type
         /// </summary>
        public const string ActionTypeID = "8914899F-9ED2-4454-A8BC-9986B9C8DA22";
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
        public override long HelpTopicID => 10129;

        /// <summary>
        /// The flags are combined with bitwise OR, so the action is offered in all four listed
        /// places at once.
        /// </summary>
        public override TaskTypeAvailableIn AvailableIn => TaskTypeAvailableIn.Desktop | TaskTypeAvailableIn.Web | TaskTypeAvailableIn.API | TaskTypeAvailableIn.Client;

        /// <summary>
        /// Unlike actions that use SupportedWorkItemContentTypes, this passes a fixed one-element
        /// array holding Document.
        /// </summary>
        public override TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo =>
            TaskTypeRelatedConfigurationInfo.Create(TaskTypeRelatedConfigurationInfoMode.OnlySupportedWorkItemTypes, new SupportedWorkItemType[] { SupportedWorkItemType.Document });
        #endregion

        #region Public Constants
        /// <summary>
        /// Friendly name of task type in the workflow definition.
        /// </summary>
        public static string ActionName = LocalizationStrings.GetString("STR_SI_UPLOADTOADOBESIGN");
        #endregion

        #region IConfigurationServiceProvider Implementation

        /// <summary>
        /// Passes this so the configuration service can reach the owning task type.
        /// </summary>
        protected override ITaskTypeConfigurationService2 GetConfigurationService() 
        {
            return new ConfigurationService(Module, this);
        }
        #endregion

        #region IValidationServiceProvider Implementation

        /// <summary>
        /// Validation needs only Module; it checks the keyword type and the optional agreement
        /// fields.
        /// </summary>
        protected override ITaskTypeValidationService GetValidationService() 
        {
            return new ValidationService(Module);
        }
        #endregion

        #region IConfigurationReportServiceProvider Implementation

        /// <summary>
        /// The report service also takes this as its ITaskTypeService.
        /// </summary>
        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(Module, this);
        }
        #endregion


        #region IImportExportServiceProvider Implementation

        /// <summary>
        /// Import and export is handled by the shared SerializeObjectToXmlMessage service,
        /// constructed with Module alone.
        /// </summary>
        protected override ITaskTypeImportExportService GetImportExportService() 
        {
            return new SerializeObjectToXmlMessageImportExportService(this.Module);
        }

        #endregion

    }
}
