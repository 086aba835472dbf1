/*
 * Attaches an existing action to a task list as a lifecycle-scoped command. ExecuteAsync first
 * records the lifecycle of the task list and then, unless told otherwise, attaches the action. The
 * lifecycle ID found at execution time is what LifeCycleID and RemoveDeletedItems use afterwards.
 * The client payload carries only the task list ID and the action ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.Items.Workflow;
using Meldanix.Types;

namespace Meldanix.Configuration.Repository.Commands.Workflow
{
    public class AddActionToTaskListCommand : CommandBase, ICommandInternal
    {
        #region Private Fields
        private readonly WFTaskList _parentTaskList;
        private readonly WFAction _action;
        /// <summary>
        /// When false, ExecuteAsync still records the lifecycle but leaves the attach undone, and
        /// the command is still serialized.
        /// </summary>
        private readonly bool _executeOnRepository;

        /// <summary>
        /// Null before ExecuteAsync, and also null after it when the task list has no lifecycle.
        /// </summary>
        private ItemID _lifeCycleID;
        #endregion

        #region Constructors
        public AddActionToTaskListCommand(WFTaskList parentTaskList, WFAction action, bool executeOnRepository = true)
            : base(RepositoryCommandType.AddActionToTaskList, CommandScope.LifeCycle)
        {
            _parentTaskList = parentTaskList;
            _action = action;
            _executeOnRepository = executeOnRepository;
        }
        #endregion

        #region ICommandInternal Implementation
        public override ItemID LifeCycleID => _lifeCycleID;

        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            // Attaching changes the task list, so the task list and its parents are reported
            // dirty, not the action.
            return ReturnItemAndParentsAsync(_parentTaskList, cancellation);
        }

        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            // The null check makes a command with no recorded lifecycle fall through to the action
            // and task list tests.
            if (_lifeCycleID != null &&removeIDList.Contains(_lifeCycleID))
                return true;

            // The command is dropped when the action or the task list has been deleted, as well as
            // when the lifecycle has.
            return removeIDList.Contains(_action.ID) || removeIDList.Contains(_parentTaskList.ID);
        }

        async Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            var lifeCycle = await _parentTaskList.GetLifeCycleAsync(cancellation);
            // This runs on every execution, even when _executeOnRepository is false, so
            // LifeCycleID becomes available either way.
            _lifeCycleID = lifeCycle != null ? lifeCycle.ID : null;

            if (_executeOnRepository)
                await _parentTaskList.AttachTaskAsync(_action, cancellation);
        }
        #endregion

        #region ICommand Implementation
        public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(CommandType);
            // Both IDs go through Utility.GetItemIDAsPropertyValue rather than taking DatabaseID
            // directly.
            command.SetProperty("ParentTaskListID", Utility.GetItemIDAsPropertyValue(_parentTaskList.ID));
            command.SetProperty("ActionID", Utility.GetItemIDAsPropertyValue(_action.ID));
            return Task.FromResult(command);
        }
        #endregion
    }
}
