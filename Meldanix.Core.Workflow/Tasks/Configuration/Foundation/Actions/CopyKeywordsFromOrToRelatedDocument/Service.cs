/*
 * Registers the copy-keywords-from-or-to-related-document action for page work items, with read
 * access to a related configuration. It provides configuration, validation and configuration
 * report services, each created fresh per call. It overrides no import/export or dependency
 * service. GetRelatedTaskTypes links it to one other action type.
 */
using Meldanix.Common.Core;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.CopyKeywordsFromOrToRelatedItems;
using System;
using System.Collections.Generic;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CopyKeywordsFromOrToRelatedDocument
{
    [TaskTypeKeywordCategory]
    [SupportsWorkItemContentType(WorkItemType.Page)]
    [TaskTypeOwnerAttribute(TaskTypeOwner.Core)]
    internal class Service : Meldanix.Core.Workflow.Tasks.Configuration.ServiceBase
    {
        /// <summary>
        /// Looked up through WorkflowUtils from ActionType.CopyKeywordsFromOrToRelatedDocument.
        /// This is a different member from the one used in GetRelatedTaskTypes below.
        /// </summary>
        public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID(ActionType.CopyKeywordsFromOrToRelatedDocument);

        public Service(ConfigurationModule module)
          : base(module, Service.ActionTypeID, Strings.GetString("STR_RC_WFACTION_KEY_COPY_KEYWORDS_TOORFROM_RELDOC"), TaskType.Action)
        {
        }

        public override long HelpTopicID => 1021;

        public override TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo => TaskTypeRelatedConfigurationInfo.Create(TaskTypeRelatedConfigurationInfoMode.Read, this.SupportedWorkItemContentTypes);

        protected override ITaskTypeConfigurationService2 GetConfigurationService() => new ConfigurationService(this.Module, this);

        /// <summary>
        /// Supplies the ID of the CopyKeywordToFromRelatedDocument action type as this task type's
        /// related type. That ID is distinct from this action's own ActionTypeID.
        /// </summary>
        protected override IEnumerable<Guid> GetRelatedTaskTypes() => WorkflowUtils.GetActionTypeID(ActionType.CopyKeywordToFromRelatedDocument).AsEnumerable<Guid>();

        protected override ITaskTypeValidationService GetValidationService() => new ValidationService(this.Module);

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService() => new ConfigurationReportService(this.Module, this);
    }
}
