using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
namespace Meldanix.Configuration.Repository.Commands.Workflow
{
    /// <summary>
    /// Repository command to add an existing sub tasklist to a task list
    /// </summary>
    public class AddTaskListToTaskListCommand : CommandBase, ICommandInternal, ICommand
    {
        private readonly WFTaskList _parentTaskList;
        private readonly WFTaskList _taskList;
        /// <summary>
        /// When false, execute only records the life cycle and skips the attach, for cases where
        /// the link already exists.
        /// </summary>
        private readonly bool _executeOnRepository;
        /// <summary>
        /// Recorded on execute from the parent's life cycle; null before execution or when the
        /// parent has none.
        /// </summary>
        private ItemID _lifeCycleID;

        /// <summary>
        /// Default constructor used by the factory method.
        /// </summary>
        /// <param name="parentTaskList">Task list to contain the attached task list.</param>
        /// <param name="taskList">The task list to attach to the parent task list.</param>
        /// <param name="executeOnRepository">True to execute command on repository</param>
        public AddTaskListToTaskListCommand(WFTaskList parentTaskList, WFTaskList taskList, bool executeOnRepository = true)
            : base(RepositoryCommandType.CommandTypeAttachTaskListToTaskList, CommandScope.LifeCycle)
        {
            _parentTaskList = parentTaskList;
            _taskList = taskList;
            _executeOnRepository = executeOnRepository;
        }

        public override ItemID LifeCycleID
        {
            get { return _lifeCycleID; }
        }

        /// <summary>
        /// Parent task list that will contain the newly attached task list.
        /// </summary>
        public WFTaskList ParentTaskList
        {
            get { return _parentTaskList; }
        }

        /// <summary>
        /// Task list that is attached to the parent task list.
        /// </summary>
        public WFTaskList TaskList
        {
            get { return _taskList; }
        }

        /// <summary>
        /// Update list of items to include all task lists attached to the attach to parent task list
        /// </summary>
        /// <param name="cancellation"></param>
        /// <returns>List of dirty repository items</returns>
        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(_parentTaskList, cancellation);
        }

        /// <summary>
        /// Verify that the ID of this task list is still in the given list of repository IDs
        /// </summary>
        /// <param name="removeIDList">List of repository IDs</param>
        /// <returns>True if ID of this task list is still in the given list of repository IDs</returns>
        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            // Remove this command if the life cycle has been removed
            if(_lifeCycleID != null && removeIDList.Contains(_lifeCycleID))
            {
                // Deleting the recorded life cycle drops the command whatever happens to the two
                // lists.
                return true;
            }

            // Remove this command if either task list has been removed from the _repository or it is already marked for removal
            return ((_parentTaskList != null && removeIDList.Contains(_parentTaskList.ID)) || removeIDList.Contains(_taskList.ID));
        }

        async Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            // Read before the attach so removal can track the life cycle even when the attach is
            // skipped.
            var lifeCycle = await _parentTaskList.GetLifeCycleAsync();
            _lifeCycleID = lifeCycle?.ID;

            if (_executeOnRepository)
            {
                await _parentTaskList.AttachTaskAsync(_taskList, cancellation);
            }
        }

        public override async Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var data = new ClientRepositoryCommandData(CommandType);
            await data.AddDataObjectsAsync(_taskList);
            // Without a parent the ID property is left out entirely, rather than sent as zero like
            // the create commands do.
            if (_parentTaskList != null)
            {
                // Sends the raw database ID, unlike the utility formatting used by the rule attach
                // command.
                data.SetProperty("ParentTaskListID", _parentTaskList.ID.DatabaseID);
            }
            return data;
        }

        public override string ToString()
        {
            return $"{base.ToString()}: Parent: {_parentTaskList} Task List: {_taskList}";
        }
    }
}
