/*
 * Registers the agenda manager set-property-value action by specializing the generic entity
 * service with this namespace's configuration type. The attributes put it in the agenda manager
 * category and owner and declare the four work item content types it supports. The class itself
 * only supplies its own id and help topic.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Core.Workflow.Tasks.Configuration.Entity.Actions.SetPropertyValue;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.AgendaManager.Actions.SetPropertyValue
{
    [TaskTypeAgendaManagerCategory]
    [SupportsWorkItemContentType(WorkItemType.WorkItem, (long)ItemTypes.AgendaManagerCaseTypeTemplate)]
    [SupportsWorkItemContentType(WorkItemType.WorkItem, (long)ItemTypes.AgendaManagerTaskTypeTemplate)]
    [SupportsWorkItemContentType(WorkItemType.WorkItem, (long)ItemTypes.AgendaManagerCaseType)]
    [SupportsWorkItemContentType(WorkItemType.WorkItem, (long)ItemTypes.AgendaManagerCaseActiveNoteType)]
    [TaskTypeOwner(TaskTypeOwner.AgendaManager)]
    internal class Service : Service<Configuration>
    {
        /// <summary>
        /// The new modifier hides the inherited id, so the constructor passes this one explicitly.
        /// </summary>
        public new const string ACTION_TYPE_ID = "2C5DDFA9-25A0-4014-8747-A71AD3C550FE";

        public Service(ConfigurationModule module) 
            : base(module: module, id: ACTION_TYPE_ID)
        {
        }

        public override long HelpTopicID
        {
            get
            {
                return 10033; 
            }
        }
    }
}
