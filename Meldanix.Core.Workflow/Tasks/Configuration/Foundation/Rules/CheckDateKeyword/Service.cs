/*
 * Registers the date keyword check as a rule task type and hands out its configuration, validation
 * and report services, each built fresh from the module on request.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using Meldanix.Common.Core;

using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Repository;


using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;

using Meldanix.Workflow;
using Meldanix.Workflow.Tasks.Rules.CheckDateKeyword;

using Strings = Meldanix.Localization.Strings;

#endregion

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CheckDateKeyword
{
    /// <summary>
    /// These attributes place the rule in the keyword category and allow it for Work and Template
    /// content.
    /// </summary>
    [TaskTypeKeywordCategory]
    [SupportsWorkItemContentType(WorkItemType.Work)]
    [SupportsWorkItemContentType(WorkItemType.Template)]

    [Meldanix.Workflow.Tasks.TaskTypeOwner(Meldanix.Workflow.Tasks.TaskTypeOwner.FoundationSDK_57)]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// The ID is derived from the CheckDateKeyword rule type and is the same ID passed to the
        /// base constructor.
        /// </summary>
        public static readonly Guid RuleTypeID = WorkflowUtils.GetRuleTypeID(Meldanix.Workflow.Tasks.RuleType.CheckDateKeyword);

        public Service(ConfigurationModule module)
            : base(module, RuleTypeID, Strings.GetString("STR_RC_WFRULE_KEY_CHECK_DATE_KEYWORD"), TaskType.Rule)
        {
        }

        public override long HelpTopicID => 5006;

        /// <summary>
        /// Related configuration is grouped by content type, using SupportedWorkItemContentTypes.
        /// </summary>
        public override TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo => TaskTypeRelatedConfigurationInfo.Create(Meldanix.Workflow.Tasks.TaskTypeRelatedConfigurationInfoMode.ByContentTypes, SupportedWorkItemContentTypes);

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            // The configuration service receives this instance as its ITaskTypeService.
            return new ConfigurationService(this.Module, this);
        }

        protected override IEnumerable<Guid> GetRelatedTaskTypes()
        {
            // The date property check rule is returned as the only related task type.
            return WorkflowUtils.GetRuleTypeID(Meldanix.Workflow.Tasks.RuleType.CheckDateProperty).AsEnumerable();
        }

        protected override ITaskTypeValidationService GetValidationService()
        {
            // The validation service gets only the module, while the configuration and report
            // services also receive this instance.
            return new ValidationService(this.Module);
        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(Module, this);
        }
    }
}
