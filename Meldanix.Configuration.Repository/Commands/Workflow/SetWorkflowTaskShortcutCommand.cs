/*
 * Sets the shortcut of a workflow task list as a life-cycle-scoped command. Execution is
 * synchronous: it reads the life cycle ID straight from the task list, sets the shortcut and
 * returns an already completed task. Serialization writes the task list ID and the shortcut,
 * sending an empty string when the shortcut is null. Equality looks at both the task list ID and
 * the shortcut text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.Commands;
using Unity;

namespace Meldanix.Configuration.Repository.Commands.Workflow
{
    public class SetWorkflowTaskShortcutCommand : CommandBase, ICommandInternal
    {
        #region Public

        public SetWorkflowTaskShortcutCommand(WFTaskList tasklist, string taskShortcut)
            : base(RepositoryCommandType.SetWorkflowTaskShortcut, CommandScope.LifeCycle)
        {
            _taskList = tasklist;
            _taskShortcut = taskShortcut;
        }

        public override ItemID LifeCycleID => _lifeCycleID;

        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(_taskList, cancellation);
        }

        public override bool AllowMultiple => false;

        /// <summary>
        /// Equal only for task lists with equal IDs and shortcuts that match case-insensitively
        /// under the invariant culture; for example "Ctrl+K" matches "ctrl+k", while null and "" do
        /// not compare equal even though both serialize as "".
        /// </summary>
        public override bool IsEqualTo(ICommand command)
        {
            var cmd = command as SetWorkflowTaskShortcutCommand;
            if (cmd != null)
            {
                return _taskList.ID == cmd._taskList.ID
                    && String.Compare(_taskShortcut, cmd._taskShortcut, true, CultureInfo.InvariantCulture) == 0;
            }
            return base.IsEqualTo(command);
        }

        /// <summary>
        /// The command is void once its life cycle (known after execution) or its task list is
        /// deleted.
        /// </summary>
        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            if (_lifeCycleID != null
                && removeIDList.Contains(_lifeCycleID))
            {
                return true;
            }
            return (_taskList != null && removeIDList.Contains(_taskList.ID));
        }

        Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            // Taken from the task list's own property before the shortcut changes; no await is
            // needed.
            _lifeCycleID = _taskList.LifeCycleID;
            _taskList.SetShortcut(_taskShortcut);

            return Task.CompletedTask;
        }

        public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(this.CommandType);

            command.SetProperty("TaskListID", Utility.GetItemIDAsPropertyValue(_taskList.ID));
            // Null and empty shortcuts are both sent as an empty string.
            command.SetProperty("Shortcut", String.IsNullOrEmpty(_taskShortcut) ? String.Empty : _taskShortcut);

            return System.Threading.Tasks.Task.FromResult(command);
        }

        #endregion

        #region Private

        readonly WFTaskList _taskList;
        ItemID _lifeCycleID;
        /// <summary>
        /// The constructor always overwrites this initializer with the value passed in, null
        /// included.
        /// </summary>
        readonly string _taskShortcut = String.Empty;

        #endregion
    }
}
