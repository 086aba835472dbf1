/*
 * Registers the is-child-work-item rule as a system-owned task type for document work items,
 * offered on the server only, with configuration and report services.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.IsChildWorkItem
{
    [TaskTypeSystemCategory]
    [TaskTypeOwner( TaskTypeOwner.System )]
    [SupportsWorkItemContentType( WorkItemType.Document )]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// The TaskTypeID of the task type.
        /// </summary>
        public const string RuleTypeID = "A357FC70-499E-4627-B25B-4BDD9AA617C5";


        /// <summary>
        /// The ID is a fixed GUID string, and RuleName is a static field resolved once when the
        /// type is initialized, before this constructor reads it.
        /// </summary>
        public Service( ConfigurationModule module )
            : base( module, RuleTypeID, RuleName, TaskType.Rule )
        {

        }


        public override TaskTypeAvailableIn AvailableIn
        {
            get { return TaskTypeAvailableIn.Server; }
        }

        public override long HelpTopicID
        {
            get { return 5053; }
        }

        /// <summary>
        /// Both services receive this instance as their task type service.
        /// </summary>
        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService( Module, this );
        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService( Module, this );
        }
        

        public static readonly string RuleName = Strings.GetString( "STR_WFRULE_ISCHILDWORKITEM" );
    }
}
