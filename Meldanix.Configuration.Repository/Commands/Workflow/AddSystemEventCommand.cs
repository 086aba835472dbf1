using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Workflow;
namespace Meldanix.Configuration.Repository.Commands.Workflow
{
    /// <summary>
    /// Repository command to add a new SystemEvent with a default TaskList to an existing MapWorkflow
    /// </summary>
    public class AddSystemEventCommand : CommandBase, ICommandInternal, ICommand
    {
        private readonly string _name;
        private readonly WorkflowEventSource _eventSource;
        private readonly WorkItemType _contentType;
        private readonly long _eventCategory;

        /// <summary>
        /// Set once on the first execute; later executes reuse it.
        /// </summary>
        private WFEvent _wfEvent;

        /// <summary>
        /// Constructor for AddSystemEventCommand
        /// </summary>
        /// <param name="name">Name of the new System Event</param>
        /// <param name="eventSource">EventSource of the new System Event</param>
        /// <param name="eventcategory">Event category of the new System Event</param>
        /// <param name="contentType">Content type of the new system event</param>
        public AddSystemEventCommand(string name, WorkflowEventSource eventSource, long eventcategory, WorkItemType contentType)
            : base(RepositoryCommandType.CommandTypeAddSystemEvent, CommandScope.None)
        {
            _name = name;
            _contentType = contentType;
            _eventSource = eventSource;
            _eventCategory = eventcategory;
        }

        /// <summary>
        /// Newly created WorkflowEvent, null until command has been executed.
        /// </summary>
        public WFEvent WorkflowEvent
        {
            get { return _wfEvent; }
        }

        public override async Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            var list = new List<RepositoryItem>();
            list.AddRange(await ReturnItemAndParentsAsync(_wfEvent, cancellation));
            // The event's own task list counts as changed too, because it is created along with
            // the event.
            list.Add(await _wfEvent.GetTaskAsync(cancellation));
            return list;
        }

        /// <summary>
        /// Removes the command if the command has been removed
        /// </summary>
        /// <param name="removeIDList">IDs to remove</param>
        /// <returns>true if this command has been deleted</returns>
        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            // Before execution there is no event yet, so nothing can match and the command stays.
            return _wfEvent != null && removeIDList.Contains(_wfEvent.ID);
        }

        async Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            // Guards against re-execution creating a duplicate event.
            if (_wfEvent == null)
            {
                _wfEvent = await WFEvent.CreateSystemEventAsync(repository, _name, _eventSource, _eventCategory, _contentType, cancellation);
            }
        }

        public override async Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var data = new ClientRepositoryCommandData(CommandType);
            await data.AddDataObjectsAsync(_wfEvent);
            var wfTask = await _wfEvent.GetTaskAsync(cancellation);
            if (wfTask != null)
            {
                // The task is sent under an empty key, unlike the named entries in the rule
                // command.
                data.AddDataObject(wfTask.dataObject, "");
            }
            return data;
        }
    }
}
