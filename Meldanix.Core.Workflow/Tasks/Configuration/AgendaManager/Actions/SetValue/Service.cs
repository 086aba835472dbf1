/*
 * Registers the agenda manager set-value action by specializing the generic entity service with
 * this namespace's configuration type. Its attributes declare the category, the owner and three
 * supported work item content types. The class only supplies its own id and help topic.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Core.Workflow.Tasks.Configuration.Entity.Actions.SetValue;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.AgendaManager.Actions.SetValue
{
    [TaskTypeAgendaManagerCategory]
    [SupportsWorkItemContentType(WorkItemType.WorkItem, (long)ItemTypes.AgendaManagerCaseTypeTemplate)]
    [SupportsWorkItemContentType(WorkItemType.WorkItem, (long)ItemTypes.AgendaManagerTaskTypeTemplate)]
    [SupportsWorkItemContentType(WorkItemType.WorkItem, (long)ItemTypes.AgendaManagerCaseType)]
    [TaskTypeOwner(TaskTypeOwner.AgendaManager)]
    internal class Service : Service<Configuration>
    {
        /// <summary>
        /// Hides the inherited id, and the constructor passes this one to the base.
        /// </summary>
        public new const string ACTION_TYPE_ID = "BCBE0E82-0CB9-45FD-B138-4BBA9379612C";

        public Service(ConfigurationModule module) 
            : base(module: module, id: ACTION_TYPE_ID)
        {
        }

        public override long HelpTopicID
        {
            get
            {
                return 10034; 
            }
        }
    }
}
