/*
 * Registers the delete-note action for document work items under the document category, owned by
 * ApplicationEnablers. Service gives the base class a type ID from the shared action-type mapping
 * and a localized name. It builds new configuration, validation, dependency and report services on
 * each call, and names the remove-from-queue action as related.
 */
using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using System;
using System.Collections.Generic;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.DeleteNote
{
    [TaskTypeDocumentCategory]
    [SupportsWorkItemContentType(WorkItemType.Document)]
    [TaskTypeOwner(TaskTypeOwner.ApplicationEnablers)]
    class Service : ServiceBase
    {
        #region Public Static Constants
        /// <summary>
        /// Derived from ActionType.DeleteNote rather than written as a literal GUID.
        /// </summary>
        public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID(Meldanix.Workflow.Tasks.ActionType.DeleteNote);
        #endregion Public Static Constants

        #region Constructor
        /// <summary>
        /// The base class receives the ID, the localized display name and the Action task type.
        /// </summary>
        public Service(ConfigurationModule module)
            : base(module
                  , ActionTypeID
                  , Strings.GetString("STR_RC_WFACTION_DOC_DELETE_NOTE")
                  , TaskType.Action)
        {
        }
        #endregion

        public override long HelpTopicID
        {
            // Help topic number for this action.
            get { return 1038; }
        }

        /// <summary>
        /// The related configuration info is built from property names, matching
        /// DependencyService.GetPropertyNames.
        /// </summary>
        public override TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo
        {
            get { return TaskTypeRelatedConfigurationInfo.Create(TaskTypeRelatedConfigurationInfoMode.PropertyNames, this.SupportedWorkItemContentTypes); }
        }

        #region Overrides
        protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeConfigurationService2 GetConfigurationService()
        {
            // The configuration and report services get the task type itself as well as Module.
            // The validation and dependency services get only Module.
            return new ConfigurationService(this.Module, this);
        }

        protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService(this.Module);
        }

        /// <summary>
        /// The remove from queue action is listed as related to this action.
        /// </summary>
        protected override IEnumerable<Guid> GetRelatedTaskTypes()
        {
            return WorkflowUtils.GetActionTypeID(ActionType.RemoveFromQueue).AsEnumerable();
        }

        protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeDependencyService GetDependencyService()
        {
            return new DependencyService(Module);
        }

        protected override Meldanix.Common.Core.Workflow.Tasks.ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(this.Module, this);
        }
        #endregion
    }
}
