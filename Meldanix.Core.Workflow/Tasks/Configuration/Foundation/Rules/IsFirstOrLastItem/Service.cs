/*
 * Registers the first-or-last-item rule as a system-owned task type for any work item content, and
 * creates its configuration and report services.
 */
using System;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.IsFirstOrLastItem
{
    [TaskTypeSystemCategory]
    [TaskTypeOwner( TaskTypeOwner.System )]
    [SupportsWorkItemContentType( WorkItemType.Any )]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// The TaskTypeID of the task type.
        /// </summary>
        public static readonly Guid RuleTypeID = WorkflowUtils.GetRuleTypeID( Meldanix.Workflow.Tasks.RuleType.IsFirstOrLastItem );


        /// <summary>
        /// The rule type ID is derived from the IsFirstOrLastItem rule type; the display name is a
        /// localized string.
        /// </summary>
        public Service( ConfigurationModule module )
            : base( module, RuleTypeID, 
                    Strings.GetString( "STR_RC_WFRULE_IS_FIRST_OR_LAST_ITEM" ), 
                    TaskType.Rule )
        {

        }


        public override long HelpTopicID
        {
            get { return 5028; }
        }

        /// <summary>
        /// The configuration and report services receive this instance as their task type service.
        /// </summary>
        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService( Module, this );
        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService( Module, this );
        }
    }
}
