/*
 * Registers the has-child-work-items rule as a system-owned task type for document work items,
 * offered on the server only, with a configuration service.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.HasChildWorkItems
{
    [TaskTypeSystemCategory]
    [TaskTypeOwner( TaskTypeOwner.System )]
    [SupportsWorkItemContentType( WorkItemType.Document )]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// The TaskTypeID of the task type.
        /// </summary>
        public const string RuleTypeID = "B004E81B-086B-46b6-AF79-870E055B2CCA";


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
            get { return 5054; }
        }

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService( Module, this );
        }
        

        public static readonly string RuleName = Strings.GetString( "STR_WFRULE_HASCHILDWORKITEMS" );
    }
}
