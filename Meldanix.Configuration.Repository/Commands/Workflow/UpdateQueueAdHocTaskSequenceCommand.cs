/*
 * Records a move of one ad hoc task to a new position in a queue's ad hoc task order, and sends
 * the resulting order to the client as command data. ExecuteAsync must run first. It looks up and
 * stores the queue's lifecycle ID, which LifeCycleID and RemoveDeletedItems read, and then applies
 * the move on the queue. SerializeAsync reads the queue's order as it stands at that moment, not
 * the single move. GetDirtyItemsAsync hands the parent queue, not the moved task, to the base
 * helper.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands.Workflow
{
    /// <summary>
    /// Command to update the ad hoc task sequence on a specified <see cref="WFQueue"/>.
    /// </summary>
    public class UpdateQueueAdHocTaskSequenceCommand : CommandBase, ICommandInternal
    {
        private readonly WFQueue _parentQueue;
        private readonly WFTaskList _adHocTask;
        /// <summary>
        /// Target position, passed unchanged to MoveAdhocTaskToIndexAsync; no range check is made
        /// in this class.
        /// </summary>
        private readonly int _toIndex;

        /// <summary>
        /// Null until ExecuteAsync runs, so before then LifeCycleID returns null and
        /// RemoveDeletedItems skips its lifecycle check.
        /// </summary>
        private ItemID _lifeCycleID;

        public UpdateQueueAdHocTaskSequenceCommand(WFQueue parentQueue, WFTaskList adHocTask, int toIndex)
            : base(RepositoryCommandType.UpdateQueueAdHocTaskSequence, CommandScope.LifeCycle)
        {
            _parentQueue = parentQueue;
            _adHocTask = adHocTask;
            _toIndex = toIndex;
        }

        /// <inheritdoc />
        public override ItemID LifeCycleID => this._lifeCycleID;

        /// <inheritdoc />
        public override bool AllowMultiple => false;

        /// <inheritdoc />
        public override bool IsEqualTo(ICommand command)
        {
            // Only the queue is compared, so two commands that move different tasks, or move to
            // different indexes, in the same queue compare equal.
            return command is UpdateQueueAdHocTaskSequenceCommand otherCmd && otherCmd._parentQueue == this._parentQueue;
        }

        /// <inheritdoc />
        public override Task<System.Collections.Generic.IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(_parentQueue, cancellation);
        }

        /// <inheritdoc />
        public override bool RemoveDeletedItems(System.Collections.Generic.IEnumerable<ItemID> removeIDList)
        {
            if (this._lifeCycleID != null && removeIDList.Contains(this._lifeCycleID))
            {
                return true;
            }

            // True when either the queue or the moved task is in the removal list.
            return removeIDList.Contains(_parentQueue.ID) || removeIDList.Contains(_adHocTask.ID);
        }

        /// <inheritdoc />
        async Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            var lifeCycle = await this._parentQueue.GetLifeCycleAsync(default(CancellationToken));
            // Stored before the move, so the lifecycle ID is already set even if the move throws.
            this._lifeCycleID = lifeCycle.ID;

            // Update Sequence on Parent Queue
            await this._parentQueue.MoveAdhocTaskToIndexAsync(this._adHocTask, this._toIndex);
        }

        /// <inheritdoc />
        public override async Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(this.CommandType);

            command.SetProperty("QueueID", this._parentQueue.ID.GetItemIDAsPropertyValue());

            var adhocTasks = await this._parentQueue.GetAdhocTasksAsync(cancellation);
            // Sends the whole current order as DatabaseIDs. For example, ad hoc tasks with IDs 7,
            // 3 and 9 after the move give Sequence [7, 3, 9], so any earlier moves already applied
            // to the queue are included too.
            command.SetProperty("Sequence",
                adhocTasks.Select(o => o.ID.DatabaseID).ToArray());

            return command;
        }
    }
}
