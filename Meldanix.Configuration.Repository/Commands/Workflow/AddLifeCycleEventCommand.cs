/*
 * Creates a workflow event inside a given life cycle, with a name and an event category, as a
 * command scoped to that life cycle. With a null life cycle, execution creates no event,
 * LifeCycleID is null and RemoveDeletedItems returns false. When an event exists, serialization
 * sends its data objects, the life cycle's database ID and, if there is one, the event's task data
 * object.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Workflow;

namespace Meldanix.Configuration.Repository.Commands.Workflow
{
    public class AddLifeCycleEventCommand : CommandBase, ICommandInternal
    {
        private readonly WFLifeCycle _lifeCycle;
        private readonly string _eventName;
        private readonly LifeCycleWorkflowEventCategory _eventCategory;
        /// <summary>
        /// Null until ExecuteAsync runs, and it stays null when no life cycle was given.
        /// </summary>
        private WFEvent _wfEvent;


        [ExcludeFromTargetCoverage]
        public AddLifeCycleEventCommand(WFLifeCycle lifeCycle, string name, LifeCycleWorkflowEventCategory eventCategory)
            : base(RepositoryCommandType.AddLifeCycleEvent, CommandScope.LifeCycle)
        {
            _lifeCycle = lifeCycle;
            _eventName = name;
            _eventCategory = eventCategory;
        }


        public WFEvent WorkflowEvent
        {
            [ExcludeFromTargetCoverage]
            get { return _wfEvent; }
        }


        public override ItemID LifeCycleID
        {
            [ExcludeFromTargetCoverage]
            get
            {
                return _lifeCycle?.ID;
            }
        }


        [ExcludeFromTargetCoverage]
        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(System.Threading.CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(_wfEvent, cancellation);
        }


        [ExcludeFromTargetCoverage]
        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            // Only the event is checked, not the life cycle, so with no event this is always
            // false.
            return _wfEvent != null && removeIDList.Contains(_wfEvent.ID);
        }


        [ExcludeFromTargetCoverage]
        async Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, System.Threading.CancellationToken cancellation)
        {
            if (_lifeCycle != null)
            {
                // The category enum is passed as its integer value.
                _wfEvent = await WFEvent.CreateLifeCycleEventAsync(repository, _eventName, (int)_eventCategory, _lifeCycle, cancellation);
            }
        }


        [ExcludeFromTargetCoverage]
        public override async Task<ClientRepositoryCommandData> SerializeAsync(System.Threading.CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(CommandType);
            if (_wfEvent != null)
                await command.AddDataObjectsAsync(_wfEvent);
            if (_lifeCycle != null)
                command.SetProperty("LifeCycleID", _lifeCycle.ID.DatabaseID);

            // The task is looked up only when an event exists. It is added without a name key,
            // unlike the named task lists the other commands send.
            var task = _wfEvent != null ? await _wfEvent.GetTaskAsync(cancellation) : null;
            if (task != null)
            {
                command.AddDataObject(task.dataObject);
            }
            return command;
        }
    }
}
