/*
 * Registers the create-SharePoint-subsite action type. Its ID comes from
 * ActionType.DocumentCreateSharePointSubSite, with a localized name and TaskType.Action. It
 * creates this folder's configuration, validation, license and report services on demand, each
 * with Module. The configuration and report services also get this instance. It does not override
 * RelatedConfigurationInfo or related task types, so those come from ServiceBase.
 */
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using SerializeObjectToXmlMessageImportExportService = Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.SerializeObjectToXmlMessage.ImportExportService;
using LocalizationStrings = Meldanix.Localization.Strings;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.SharePoint.Actions.CreateSharePointSite
{
    /// <summary>
    /// SharePoint category, Document work items only, system owned.
    /// </summary>
    [TaskTypeSharepointCategory]
    [SupportsWorkItemContentType(WorkItemType.Document)]
    [TaskTypeOwnerAttribute(TaskTypeOwner.System)]
    internal class Service : ServiceBase
    {
        #region Declarations
        /// <summary>
        /// This Id identifies this action type
        /// </summary>
        public static readonly System.Guid ActionTypeID = WorkflowUtils.GetActionTypeID(ActionType.DocumentCreateSharePointSubSite);
        #endregion

        #region Constructor
        /// <summary>
        /// Class instance constructor
        /// </summary>
        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, LocalizationStrings.GetString("STR_RC_WFACTION_SPS_CREATE_SUBSITE"), TaskType.Action)
        {
        }
        #endregion

        #region ServiceBase Implementation
        /// <inheritdoc />
        public override long HelpTopicID => 1033;
        #endregion

        #region IConfigurationServiceProvider Implementation
        /// <summary>
        /// Its service supplies the default AdminInfo XML that validation and reporting read.
        /// </summary>
        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService(Module, this);
        }
        #endregion

        #region IValidationServiceProvider Implementation
        /// <summary>
        /// Validation checks the five AdminInfo attributes and reports each one that is missing as
        /// a warning.
        /// </summary>
        protected override ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService(Module);
        }
        #endregion
        #region ILicenseServiceProvider Implementation
        /// <summary>
        /// A new instance per call; licensing depends only on the create-site product.
        /// </summary>
        protected override ITaskTypeLicenseService GetLicenseService()
        {
            return new LicenseService(Module);
        }
        #endregion

        #region IConfigurationReportServiceProvider Implementation
        /// <summary>
        /// Passes this as the owning ITaskTypeService required by the report base class.
        /// </summary>
        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(Module, this);
        }
        #endregion
    }
}
