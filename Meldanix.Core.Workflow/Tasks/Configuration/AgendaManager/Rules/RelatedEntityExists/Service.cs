/*
 * Registers the agenda manager related-entity-exists rule by specializing the generic entity
 * service with this namespace's configuration type, supplying only its rule id and help topic. Its
 * six content type attributes cover the widest range among these tasks. They add case attachment
 * templates to the check-value rule's list.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Core.Workflow.Tasks.Configuration.Entity.Rules.RelatedEntityExists;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.AgendaManager.Rules.RelatedEntityExists
{
    [TaskTypeAgendaManagerCategory]
    [SupportsWorkItemContentType(WorkItemType.WorkItem, (long)ItemTypes.AgendaManagerCaseTypeTemplate)] //case types that haven't been configured yet
    [SupportsWorkItemContentType(WorkItemType.WorkItem, (long)ItemTypes.AgendaManagerTaskTypeTemplate)] //task types that haven't been configured yet
    [SupportsWorkItemContentType(WorkItemType.WorkItem, (long)ItemTypes.AgendaManagerCaseType)] //configured case types
    [SupportsWorkItemContentType(WorkItemType.WorkItem, (long)ItemTypes.AgendaManagerCaseAttachmentTypeTemplate)] //case attachment templates
    [SupportsWorkItemContentType(WorkItemType.WorkItem, (long)ItemTypes.AgendaManagerTaskTypeSubtaskTemplate)] //subtask templates
    [SupportsWorkItemContentType(WorkItemType.WorkItem, (long)ItemTypes.AgendaManagerCaseActiveNoteType)] //active note templates
    [TaskTypeOwner(TaskTypeOwner.AgendaManager)]
    internal class Service : Service<Configuration>
    {
        /// <summary>
        /// Hides the inherited constant, and the constructor passes this value as the id.
        /// </summary>
        public new const string RULE_TYPE_ID = "735B897E-33B5-4CD3-9D0E-A415D8A027CE";

        public Service(ConfigurationModule module)
            : base(module: module, id: RULE_TYPE_ID)
        {
        }

        /// <summary>
        /// Returns a fixed help topic, and each agenda manager task here uses a different one.
        /// </summary>
        public override long HelpTopicID
        {
            get
            {
                return 10036;
            }
        }
    }
}
