/*
 * Registers the action that sets a keyword value from an auto-fill key set, limited to document
 * and queue work items and marked as a keyword task. It supplies configuration, validation and
 * report services. No dependency service or related-type list is overridden here, so those come
 * from ServiceBase.
 */
using Meldanix.Common.Core;
using System;
using System.Collections.Generic;
using System.Text;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Strings = Meldanix.Localization.Strings;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetKeywordValueFromAutoFillValue
{
    [TaskTypeOwner(TaskTypeOwner.Foundation)]
    [SupportsWorkItemContentType(WorkItemType.Document)]
    [SupportsWorkItemContentType(WorkItemType.Queue)]
    [TaskTypeKeywordCategory]
    internal class Service : ServiceBase
    {
        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, Strings.GetString("STR_RC_WFACTION_KEYSET_SET_KW_VALUE_FROM_AUTOFILL_VALUE"), TaskType.Action)
        {
        }

        public override long HelpTopicID => 1094;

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

        /// <summary>
        /// Static, so it is ready before the constructor passes it to the base class.
        /// </summary>
        public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID(ActionType.KeySetSetKeywordFromAutoFill);
    }
}
