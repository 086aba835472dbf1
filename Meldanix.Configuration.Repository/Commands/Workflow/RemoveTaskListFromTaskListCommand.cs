/*
 * Wraps detaching a child workflow task list from a parent task list as a life-cycle-scoped
 * command. ExecuteAsync, reachable only through ICommandInternal, records the parent's life cycle
 * ID for LifeCycleID and then awaits DetachTaskAsync with the child. SerializeAsync adds the child
 * task list itself as a data object rather than only its ID. It writes the parent's DatabaseID
 * directly instead of going through Utility.GetItemIDAsPropertyValue.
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
    /// This command can be used to remove an exisiting WFTaskList instance from a WFTaskList.
    /// </summary>
    public class RemoveTaskListFromTaskListCommand : CommandBase, ICommandInternal
    {
        private readonly WFTaskList _parentTaskList;
        private readonly WFTaskList _taskList;
        /// <summary>
        /// Null before execution and when the parent has no life cycle, and RemoveDeletedItems then
        /// skips its first check.
        /// </summary>
        private ItemID _lifeCycleID;

        public RemoveTaskListFromTaskListCommand(WFTaskList parentTaskList, WFTaskList taskList)
            : base(RepositoryCommandType.RemoveTaskListFromTaskList, CommandScope.LifeCycle)
        {
            _parentTaskList = parentTaskList;
            _taskList = taskList;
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
            // Reached when neither the life cycle nor the parent matched, so the result rests on
            // the child's ID alone.
            return removeIDList.Contains(_taskList.ID);
        }
        
        async Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            var lifeCycle = await _parentTaskList.GetLifeCycleAsync();
            _lifeCycleID = lifeCycle?.ID;
            await _parentTaskList.DetachTaskAsync(_taskList, cancellation);
        }

        /// <inheritdoc />
        public override async Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(CommandType);
            await command.AddDataObjectsAsync(_taskList);
            // Because of this null test, a command without a parent still serializes, just without
            // the ParentTaskListID property.
            if (_parentTaskList != null)
            {
                command.SetProperty("ParentTaskListID", _parentTaskList.ID.DatabaseID);
            }
            return command;
        }
    }
}
