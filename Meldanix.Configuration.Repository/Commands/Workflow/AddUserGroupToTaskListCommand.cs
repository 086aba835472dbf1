using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands.Workflow
{
    /// <summary>
    /// Gives a user group access to a task list. The task list may have no life cycle, in which
    /// case LifeCycleID stays null.
    /// </summary>
    public class AddUserGroupToTaskListCommand : CommandBase, ICommandInternal
    {
        private readonly WFTaskList _taskList = null;
        private readonly UserGroup _userGroup = null;
        private ItemID _lifeCycleID = null;

        public AddUserGroupToTaskListCommand(WFTaskList taskList, UserGroup userGroup)
            : base(RepositoryCommandType.AddUserGroupToTaskList, CommandScope.LifeCycle)
        {
            _taskList = taskList;
            _userGroup = userGroup;
        }

        public override ItemID LifeCycleID => _lifeCycleID;

        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(_taskList, cancellation);
        }

        /// <summary>
        /// Both the task list and the user group are dereferenced, so neither may be null.
        /// </summary>
        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            if (_lifeCycleID != null && removeIDList.Contains(_lifeCycleID))
            {
                return true;
            }
            return removeIDList.Contains(_taskList.ID) || removeIDList.Contains(_userGroup.ID);
        }

        Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            return ExecuteAsync();

            async Task ExecuteAsync()
            {
                WFLifeCycle lifeCycle = await _taskList.GetLifeCycleAsync(cancellation).ConfigureAwait(false);
                // A task list without a life cycle leaves the ID null, and the life cycle check in
                // RemoveDeletedItems is then skipped.
                _lifeCycleID = lifeCycle?.ID;
                await _taskList.AttachUserGroupAsync(_userGroup, cancellation);
            }
        }

        public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            ClientRepositoryCommandData command = new ClientRepositoryCommandData(CommandType);
            //Don't use WriteDataObject here, instead, use SetProperty.
            //AddUserGroupTo<NAME>Command serialize different than AddUserTo<NAME>Command!
            //This difference exists because of an issue discovered during a timer command deserialization.
            //Serializing two lifecycle items (timer, tasklist), tasklist calls into the action and userform, and because timers execute before 
            // userforms and actions the timer command will default to the previous properties and could break the repository.
            command.SetProperty("TaskListID", Utility.GetItemIDAsPropertyValue(_taskList.ID));
            command.SetProperty("UserGroupID", Utility.GetItemIDAsPropertyValue(_userGroup.ID));
            // Serialization does no asynchronous work, so a completed task is returned.
            return Task.FromResult(command);
        }
    }
}
