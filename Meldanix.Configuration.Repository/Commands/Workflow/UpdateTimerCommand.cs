/*
 * Marks a workflow timer as changed and sends its data objects to the client, together with its
 * content type. ExecuteAsync only fetches the timer's lifecycle and keeps its ID, which
 * LifeCycleID returns and RemoveDeletedItems checks. Until ExecuteAsync runs, that ID is null.
 * SerializeAsync reads the timer directly and does not need the lifecycle.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands.Workflow
{
    /// <summary>
    /// Updates a Workflow timer in the repository.
    /// </summary>
    public class UpdateTimerCommand : CommandBase, ICommandInternal
    {
        private readonly WFTimer _timer;
        /// <summary>
        /// Null before ExecuteAsync; afterwards, a removal of this lifecycle also makes
        /// RemoveDeletedItems return true.
        /// </summary>
        private ItemID _lifeCycleID;

        public UpdateTimerCommand(WFTimer timer)
            : base(RepositoryCommandType.UpdateTimer, CommandScope.LifeCycle)
        {
            this._timer = timer;
        }

        /// <summary>
        /// The timer to update.
        /// </summary>
        public WFTimer Timer => this._timer;

        /// <inheritdoc />
        public override ItemID LifeCycleID => this._lifeCycleID;

        /// <inheritdoc />
        public override bool AllowMultiple => false;

        /// <inheritdoc />
        public override bool IsEqualTo(ICommand command)
        {
            // Two commands for the same timer compare equal.
            return command is UpdateTimerCommand otherCmd && otherCmd._timer == this._timer;
        }

        /// <inheritdoc />
        public override Task<System.Collections.Generic.IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(this._timer, cancellation);
        }

        /// <inheritdoc />
        public override bool RemoveDeletedItems(System.Collections.Generic.IEnumerable<ItemID> removeIDList)
        {
            if (this._lifeCycleID != null && removeIDList.Contains(this._lifeCycleID))
            {
                return true;
            }

            // Without a matching lifecycle ID, the timer's own ID decides.
            return removeIDList.Contains(_timer.ID);
        }

        /// <inheritdoc />
        async Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            var lifeCycle = await this._timer.GetLifeCycleAsync(default(CancellationToken));
            // No null guard here, so the timer is required to belong to a lifecycle when this
            // runs.
            this._lifeCycleID = lifeCycle.ID;
        }

        /// <inheritdoc />
        public override async Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(this.CommandType);

            await command.AddDataObjectsAsync(this._timer);
            // The content type is converted to a 64-bit integer and then to decimal text, so a
            // type whose value is 5 is sent as the string "5".
            command.SetProperty("ContentType", Convert.ToInt64(this._timer.ContentTypeID.Type).ToString());

            return command;
        }
    }
}
