/*
 * Wraps detaching the on-abort task list from a parent workflow task list as a life-cycle-scoped
 * command. The constructor takes only the parent and looks up its current on-abort list at once,
 * blocking on the async call. This makes the child known to RemoveDeletedItems and SerializeAsync
 * from the start. ExecuteAsync, reachable only through ICommandInternal, records the parent's life
 * cycle ID for LifeCycleID and then awaits the detach on the parent, which is passed no child.
 */
namespace Meldanix.Configuration.Repository.Commands.Workflow
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    using Meldanix.Common.Core.Configuration;
    using Meldanix.Common.Core.Configuration.Repository;
    using Meldanix.Common.Core.OnBaseStudio;
    using Meldanix.Configuration.Repository.Items;

    public class RemoveOnAbortTaskListFromTaskListCommand : CommandBase, ICommandInternal
    {
        private readonly WFTaskList _parentTaskList;
        /// <summary>
        /// Readonly and set once in the constructor, so every later use refers to the list the
        /// parent returned at construction.
        /// </summary>
        private readonly WFTaskList _onAbortTaskList;
        private ItemID _lifeCycleID;

        /// <summary>
        /// The public constructor for the command.
        /// </summary>
        /// <param name="parentTaskList">The task list that contains the on abort task list that's being removed.</param>
        public RemoveOnAbortTaskListFromTaskListCommand(WFTaskList parentTaskList)
            : base(RepositoryCommandType.RemoveOnAbortTaskListFromTaskList, CommandScope.LifeCycle)
        {
            _parentTaskList = parentTaskList;
            // RunSynchronously blocks the constructor until the lookup finishes. Because
            // CancellationToken.None is passed, the lookup cannot be cancelled from here.
            _onAbortTaskList = AsyncUtils.RunSynchronously(()=> _parentTaskList.GetOnAbortTaskListAsync(CancellationToken.None));
        }

        public override ItemID LifeCycleID => _lifeCycleID;

        /// <inheritdoc />
        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(_parentTaskList, cancellation); // Return both itself and the LifeCycle
        }

        /// <inheritdoc />
        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            if ((_lifeCycleID != null) && removeIDList.Contains(_lifeCycleID))
                return true;
            if ((_parentTaskList != null) && removeIDList.Contains(_parentTaskList.ID))
                return true;
            // Reads _onAbortTaskList.ID directly, so it relies on the constructor's lookup having
            // returned a list.
            return removeIDList.Contains(_onAbortTaskList.ID);
        }
        
        async Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            var lifeCycle = await _parentTaskList.GetLifeCycleAsync();
            _lifeCycleID = lifeCycle?.ID;
            await _parentTaskList.DetachOnAbortTaskListAsync(cancellation);
        }

        /// <inheritdoc />
        public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(CommandType);
            command.SetProperty(
                "ParentTaskListID", Utility.GetItemIDAsPropertyValue(_parentTaskList.ID));
            command.SetProperty(
                "OnAbortTaskListID", Utility.GetItemIDAsPropertyValue(_onAbortTaskList.ID));
            return Task.FromResult(command);
        }
    }
}
