/*
 * Registers the Exclude from Document Retention action task type and creates its helper services.
 * Its type ID is derived from ActionType.ExRetention through WorkflowUtils and is passed, with a
 * localized name and TaskType.Action, to ServiceBase. The attributes mark it as a document task
 * for document work items. Each Get...Service override builds a new instance on the shared Module,
 * and the configuration and report services are also given this Service.
 */
using System;

using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

using Configuration = Meldanix.Core.Workflow.Tasks.Configuration.DocumentRetention.Actions.ExcludeFromDocumentRetention.Configuration;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DocumentRetention.Actions.ExcludeFromDocumentRetention
{
    /// <summary>
    /// The Service for the "Exclude from Document Retention" action task type.
    /// </summary>
    [TaskTypeOwner(TaskTypeOwner.StudioCoreUI)]
    [TaskTypeDocumentCategory]
    [SupportsWorkItemContentType(WorkItemType.Document)]
    internal class Service : ServiceBase
    {
        #region Static Fields/Properties

        /// <summary>
        /// Static readonly, so the ID is computed once at type initialization and then shared by
        /// every instance.
        /// </summary>
        public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID(ActionType.ExRetention);

        #endregion

        #region Constructor(s)

        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, Strings.GetString("STR_RC_WFACTION_SYS_EXCLUDE_FROM_DOCUMENT_RETENTION"), TaskType.Action)
        {
        }
        #endregion

        #region Public/Protected Properties

        public override long HelpTopicID
        {
            get { return 1050;/* HELP */ }
        }

        #endregion

        #region Services

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService(Module, this);
        }

        protected override ITaskTypeLicenseService GetLicenseService()
        {
            return new LicenseService(Module);
        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(Module, this);
        }

        protected override ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService(Module);
        }

        #endregion
    }
}
