/*
 * Moves a queue to a new position in its life cycle's queue order. ExecuteAsync resolves the life
 * cycle, keeps its ID and asks it to move the queue to _toIndex. SerializeAsync then sends the
 * whole resulting queue sequence rather than the index, so the receiver gets the complete order.
 * The life cycle, not the queue, is reported as dirty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.Items.Workflow;
using Meldanix.Configuration.Repository.Commands;
using Unity;

namespace Meldanix.Configuration.Repository.Commands.Workflow
{
    public class UpdateLifeCycleQueueSequenceCommand : CommandBase, ICommandInternal
    {
        public UpdateLifeCycleQueueSequenceCommand(WFQueue queue, int toIndex)
            : base(RepositoryCommandType.UpdateWorkflowQueueSequence, CommandScope.LifeCycle)
        {
            _queue = queue;
            _toIndex = toIndex;
        }

        public override ItemID LifeCycleID => _lifeCycleID;

        public override bool AllowMultiple => false;

        /// <summary>
        /// Equality is by life cycle object, so any two reorder commands in the same life cycle
        /// match regardless of which queue moved or to which index.
        /// </summary>
        public override bool IsEqualTo(ICommand command)
        {
            var cmd = command as UpdateLifeCycleQueueSequenceCommand;
            return cmd != null && ReferenceEquals(cmd._queue.LifeCycle, _queue.LifeCycle);
        }

        /// <summary>
        /// The order belongs to the life cycle, so the life cycle and its parents are reported
        /// dirty; the lookup uses CancellationToken.None.
        /// </summary>
        public override async Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            var item = await _queue.GetLifeCycleAsync(CancellationToken.None);
            return await ReturnItemAndParentsAsync(item, cancellation);
        }

        /// <summary>
        /// The command is void once its life cycle (known after execution) or the moved queue is
        /// deleted.
        /// </summary>
        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            if (_lifeCycleID != null
                && removeIDList.Contains(_lifeCycleID))
            {
                return true;
            }
            return _queue != null && removeIDList.Contains(_queue.ID);
        }

        async Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            var lifecycle = await _queue.GetLifeCycleAsync(CancellationToken.None);
            // Stored before the move so LifeCycleID is set even if the move fails.
            _lifeCycleID = lifecycle.ID;

            await lifecycle.MoveQueueToIndexAsync(_queue, _toIndex);
        }

        public override async Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(this.CommandType);

            // Uses the queue's LifeCycle property here, where execution used GetLifeCycleAsync.
            var queues = await _queue.LifeCycle.GetQueuesAsync(cancellation).ConfigureAwait(false);

            // If the order after the move is Q3, Q1, Q2, Sequence holds their database IDs in that
            // order.
            command.SetProperty("Sequence", queues.Select(o => o.ID.DatabaseID).ToArray());

            return command;
        }

        #region Private

        readonly WFQueue _queue;
        readonly int _toIndex;
        ItemID _lifeCycleID;

        #endregion
    }
}
