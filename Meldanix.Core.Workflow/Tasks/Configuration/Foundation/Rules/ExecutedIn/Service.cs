/*
 * Registers the executed-in rule as a system-owned, document-category task type limited to
 * document work items, and creates its configuration and report services.
 */
using System;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.ExecutedIn
{
    [TaskTypeDocumentCategory]
    [TaskTypeOwner( TaskTypeOwner.System )]
    [SupportsWorkItemContentType( WorkItemType.Document )]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// The TaskTypeID of the task type.
        /// </summary>
        public static readonly Guid RuleTypeID = WorkflowUtils.GetRuleTypeID( Meldanix.Workflow.Tasks.RuleType.ExecutedIn );


        /// <summary>
        /// The rule type ID is derived from the ExecutedIn rule type; the display name is a
        /// localized string.
        /// </summary>
        public Service( ConfigurationModule module )
            : base( module, RuleTypeID,
                    Strings.GetString( "STR_RC_WFRULE_SYS_EXECUTED_IN" ), 
                    TaskType.Rule )
        {

        }


        public override long HelpTopicID
        {
            get { return 5027; }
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
