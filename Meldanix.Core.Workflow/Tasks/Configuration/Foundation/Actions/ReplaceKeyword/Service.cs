/*
 * Registers the Replace Keyword action as a workflow task type for content and document work
 * items. It supplies the localized name and help topic, and the factories the base class uses to
 * get the configuration, validation, report and dependency services. Each factory call creates a
 * new service bound to Module, and the configuration and report services also receive this
 * instance. The related task types point to the find-documents-by-keyword action.
 */
using Meldanix.Common.Core;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.ReplaceKeyword;
using System;
using System.Collections.Generic;
using static Meldanix.Core.Workflow.Tasks.Configuration.Utility;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.ReplaceKeyword
{
    [Attributes.TaskTypeKeywordCategory]
    [Attributes.SupportsWorkItemContentType(WorkItemType.Content)]
    [Attributes.SupportsWorkItemContentType(WorkItemType.Document)]
    [TaskTypeOwner(TaskTypeOwner.OnBase)]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// Derived from the action type constant held in TaskConfiguration, so the runtime
        /// configuration and this registration share one ID.
        /// </summary>
        public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID(TaskConfiguration.ActionTypeID);
        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, Strings.GetString("STR_RC_WFACTION_KEY_REPLACE_KEYWORD"), TaskType.Action)
        {
        }

        public override long HelpTopicID => 1078;

        /// <summary>
        /// Built from the two content types declared by the attributes above.
        /// </summary>
        public override TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo => TaskTypeRelatedConfigurationInfo.Create(TaskTypeRelatedConfigurationInfoMode.Exchange, SupportedWorkItemContentTypes);

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService(Module, this);
        }

        protected override ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService(Module);
        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(Module, this);
        }

        protected override IEnumerable<Guid> GetRelatedTaskTypes()
        {
            // Returns a sequence built from the single find-documents-by-keyword action ID.
            return WorkflowUtils.GetActionTypeID(ActionType.FindDocumentsByKeyword).AsEnumerable();
        }

        protected override ITaskTypeDependencyService GetDependencyService()
        {
            // Reports the old and new value property names as dependencies.
            return new DependencyService(Module);
        }
    }
}
