/*
 * Marks a workflow queue as changed and packages its data, together with its lifecycle's content
 * type, for the client. ExecuteAsync changes nothing on the queue; it only looks up the lifecycle
 * and keeps its ID, which LifeCycleID and RemoveDeletedItems use afterwards. SerializeAsync
 * fetches the lifecycle again on its own, so serialization does not depend on ExecuteAsync having
 * run.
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
    /// Updates a workflow queue in the repository.
    /// </summary>
    public class UpdateQueueCommand : CommandBase, ICommandInternal
    {
        private readonly WFQueue _queue;
        /// <summary>
        /// Set by ExecuteAsync and null before that, which turns off the lifecycle check in
        /// RemoveDeletedItems.
        /// </summary>
        private ItemID _lifeCycleID;

        public UpdateQueueCommand(WFQueue queue)
            : base(RepositoryCommandType.UpdateQueue, CommandScope.LifeCycle)
        {
            this._queue = queue;
        }

        /// <summary>
        /// The queue to update.
        /// </summary>
        public WFQueue Queue => this._queue;

        /// <inheritdoc />
        public override ItemID LifeCycleID => this._lifeCycleID;

        /// <inheritdoc />
        public override bool AllowMultiple => false;

        /// <inheritdoc />
        public override bool IsEqualTo(ICommand command)
        {
            // Commands match when they refer to the same queue by ==; the queue's data is read
            // only at serialization, so whichever command is kept carries the queue's latest
            // state.
            return command is UpdateQueueCommand otherCmd && otherCmd._queue == this._queue;
        }

        /// <inheritdoc />
        public override Task<System.Collections.Generic.IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(this._queue, cancellation);
        }

        /// <inheritdoc />
        public override bool RemoveDeletedItems(System.Collections.Generic.IEnumerable<ItemID> removeIDList)
        {
            if (this._lifeCycleID != null && removeIDList.Contains(this._lifeCycleID))
            {
                return true;
            }

            // A null queue yields false here instead of throwing; the lifecycle check above runs
            // first because it doesn't need the queue's ID.
            return this._queue != null && removeIDList.Contains(this._queue.ID);
        }

        /// <inheritdoc />
        async Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            var lifeCycle = await this._queue.GetLifeCycleAsync(default(CancellationToken));
            this._lifeCycleID = lifeCycle.ID;
        }

        /// <inheritdoc />
        public override async Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(this.CommandType);

            var queueLifeCycle = await this._queue.GetLifeCycleAsync(default(CancellationToken));
            // The lifecycle's content type is cast to long, so a content type whose numeric value
            // is 3 is sent as 3L.
            command.SetProperty("ContentType", (long)queueLifeCycle.ContentType);

            // The queue's own data objects are added after the ContentType property.
            await command.AddDataObjectsAsync(this._queue);

            return command;
        }
    }
}
