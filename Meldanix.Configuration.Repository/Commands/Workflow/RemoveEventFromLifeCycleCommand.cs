/*
 * Wraps detaching one workflow event from a workflow life cycle as a repository command. The
 * constructor only stores the two items. ExecuteAsync, reachable only through ICommandInternal,
 * records the life cycle's ID and then starts the detach. LifeCycleID reads that recorded ID, so
 * it is null until the command has run. RemoveDeletedItems uses that ID together with the life
 * cycle's own ID to tell whether the command touches a deleted item. SerializeAsync writes both
 * IDs as properties and does not depend on execution having happened.
 */
namespace Meldanix.Configuration.Repository.Commands.Workflow
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    using Meldanix.Common.Core.Configuration;
    using Meldanix.Common.Core.Configuration.Repository;
    using Meldanix.Configuration.Repository.Items;


    /// <summary>
    /// This command removes a WFEvent instance from a WFLifeCycle instance.
    /// </summary>
    public class RemoveEventFromLifeCycleCommand : CommandBase, ICommandInternal
    {
        private readonly WFLifeCycle _lifeCycle;
        private readonly WFEvent _wfEvent;
        /// <summary>
        /// Null until ExecuteAsync runs, because it is assigned from _lifeCycle.ID there and not in
        /// the constructor.
        /// </summary>
        private ItemID _lifeCycleID;
        /// <summary>
        /// The public constructor for the command.
        /// </summary>
        /// <param name="lifeCycle">The life cycle to be updated during execution.</param>
        /// <param name="wfevent">The workflow event to be removed.</param>
        public RemoveEventFromLifeCycleCommand(WFLifeCycle lifeCycle, WFEvent wfevent)
            : base(RepositoryCommandType.RemoveEventFromLifeCycle, CommandScope.LifeCycle)
        {
            _lifeCycle = lifeCycle;
            _wfEvent = wfevent;
        }

        public override ItemID LifeCycleID => _lifeCycleID;

        /// <inheritdoc />
        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(_lifeCycle, cancellation);
        }

        /// <inheritdoc />
        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            // Only the life cycle is checked, once through the recorded ID and once through the
            // live item. The event's ID is not consulted, so a list holding only the event's ID
            // gives false.
            if ((_lifeCycleID != null) && removeIDList.Contains(_lifeCycleID)) return true;
            if ((_lifeCycle != null) && removeIDList.Contains(_lifeCycle.ID)) return true;
            return false;
        }

        
        Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            _lifeCycleID = _lifeCycle.ID;
            return _lifeCycle.DetachWorkflowEventAsync(_wfEvent);
        }

        /// <inheritdoc />
        public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(CommandType);
            command.SetProperty("LifeCycleID", Utility.GetItemIDAsPropertyValue(_lifeCycle.ID));
            command.SetProperty("EventID", Utility.GetItemIDAsPropertyValue(_wfEvent.ID));
            return Task.FromResult(command);
        }
    }
}
