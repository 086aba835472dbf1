/*
 * Marks a workflow transition as changed and sends its data objects to the client. ExecuteAsync
 * makes no change to the transition. It only looks up the transition's lifecycle and stores its
 * ID, which LifeCycleID and RemoveDeletedItems rely on afterwards. Serialization reads the
 * transition itself and is independent of that ID.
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
    /// Updates a workflow transition in the repository.
    /// </summary>
    public class UpdateTransitionCommand : CommandBase, ICommandInternal
    {
        private readonly WFTransition _transition;
        /// <summary>
        /// Null until ExecuteAsync has run.
        /// </summary>
        private ItemID _lifeCycleID;

        public UpdateTransitionCommand(WFTransition transition)
            : base(RepositoryCommandType.UpdateTransition, CommandScope.LifeCycle)
        {
            this._transition = transition;
        }

        /// <inheritdoc />
        public override ItemID LifeCycleID => this._lifeCycleID;

        /// <inheritdoc />
        public override bool AllowMultiple => false;

        /// <inheritdoc />
        public override bool IsEqualTo(ICommand command)
        {
            // Equality rests only on the held transition.
            return command is UpdateTransitionCommand otherCmd && _transition == otherCmd._transition;
        }

        /// <inheritdoc />
        public override Task<System.Collections.Generic.IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(this._transition, cancellation);
        }

        /// <inheritdoc />
        public override bool RemoveDeletedItems(System.Collections.Generic.IEnumerable<ItemID> removeIDList)
        {
            if (this._lifeCycleID != null && removeIDList.Contains(this._lifeCycleID))
            {
                return true;
            }

            // Reached when no lifecycle ID is recorded or the lifecycle is not being removed.
            return removeIDList.Contains(_transition.ID);
        }

        /// <inheritdoc />
        async Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            var lifeCycle = await this._transition.GetLifeCycleAsync(default(CancellationToken));
            // Not null-guarded, so the transition must have a lifecycle when this runs.
            this._lifeCycleID = lifeCycle.ID;
        }

        /// <inheritdoc />
        public override async Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(this.CommandType);

            // No extra data to add for this command.
            await command.AddDataObjectsAsync(this._transition);

            // The returned data holds only the transition's data objects.
            return command;
        }
    }
}
