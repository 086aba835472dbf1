/*
 * Registers the set-keyword-to-user-name action type and hands out its configuration, validation,
 * dependency and report services, each built on the shared module. The attributes limit it to
 * document and queue work items and mark it as a keyword task. The set-keyword-from-literal action
 * is declared as its related type.
 */
using Meldanix.Common.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Strings = Meldanix.Localization.Strings;
using Meldanix.Workflow.Tasks.Actions.SetKeywordToUserName;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetKeywordToUserName
{
    [TaskTypeOwner(TaskTypeOwner.Foundation)]
    [SupportsWorkItemContentType(WorkItemType.Document)]
    [SupportsWorkItemContentType(WorkItemType.Queue)]
    [TaskTypeKeywordCategory]
    internal class Service : ServiceBase
    {
        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, Strings.GetString("STR_RC_WFACTION_KEY_SET_KEYWORD_TO_USER_NAME"), TaskType.Action)
        {
        }

        public override long HelpTopicID => 1093;

        /// <summary>
        /// Related configuration is enabled for the same work item content types this service
        /// supports.
        /// </summary>
        public override TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo
            => TaskTypeRelatedConfigurationInfo.Create(TaskTypeRelatedConfigurationInfoMode.UseRelatedConfiguration,
            SupportedWorkItemContentTypes);

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            // The service passes itself as the task type service argument.
            return new ConfigurationService(Module, this);
        }

        /// <summary>
        /// Returns exactly one related type: the set-keyword-from-literal action.
        /// </summary>
        protected override IEnumerable<Guid> GetRelatedTaskTypes()
        {
            return EnumerableUtils.AsEnumerable(WorkflowUtils.GetActionTypeID(ActionType.SetKeywordFromLiteral));
        }

        protected override ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService(Module);
        }

        protected override ITaskTypeDependencyService GetDependencyService()
        {
            return new DependencyService(Module);
        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(Module, this);
        }


        /// <summary>
        /// Static, so it is initialised before any instance exists and the constructor can hand it
        /// to the base class.
        /// </summary>
        public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID(ActionType.SetKeywordToUserName);
    }
}
