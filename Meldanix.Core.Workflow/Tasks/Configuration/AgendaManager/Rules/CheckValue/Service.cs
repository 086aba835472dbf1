/*
 * Registers the agenda manager check-value rule by specializing the generic entity service with
 * this namespace's configuration type and passing a rule id rather than an action id. Its
 * attributes declare the category, the owner and five supported work item content types, including
 * subtask templates and active note types.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Core.Workflow.Tasks.Configuration.Entity.Rules.CheckValue;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.AgendaManager.Rules.CheckValue
{
    [TaskTypeAgendaManagerCategory]
    [SupportsWorkItemContentType(WorkItemType.WorkItem, (long)ItemTypes.AgendaManagerCaseTypeTemplate)]
    [SupportsWorkItemContentType(WorkItemType.WorkItem, (long)ItemTypes.AgendaManagerTaskTypeTemplate)]
    [SupportsWorkItemContentType(WorkItemType.WorkItem, (long)ItemTypes.AgendaManagerCaseType)]
    [SupportsWorkItemContentType(WorkItemType.WorkItem, (long)ItemTypes.AgendaManagerTaskTypeSubtaskTemplate)]
    [SupportsWorkItemContentType(WorkItemType.WorkItem, (long)ItemTypes.AgendaManagerCaseActiveNoteType)]
    [TaskTypeOwner(TaskTypeOwner.AgendaManager)]
    internal class Service : Service<Configuration>
    {
        /// <summary>
        /// Hides the inherited constant of the same name, and the constructor passes this value to
        /// the base.
        /// </summary>
        public new const string RULE_TYPE_ID = "7F792594-B1D1-4AFC-A27C-80DBC05D9C14";

        public Service(ConfigurationModule module) : base(module: module, id: RULE_TYPE_ID)
        {

        }

        public override long HelpTopicID
        {
            get
            {
                return 10035; 
            }
        }
    }
}
