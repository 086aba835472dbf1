/*
 * Moves one task, or one filter rule when the flag is set, to a new position within a workflow
 * task list, and sends the list's resulting order to the client. ExecuteAsync records the moved
 * item's lifecycle ID and then calls the move method that matches the flag. SerializeAsync reads
 * the matching list back from the parent and encodes it as two parallel arrays of item type and
 * item ID. The flag has to agree across construction, execution and serialization, and it also
 * separates commands that would otherwise compare equal.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.Items.Interfaces;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands.Workflow
{
    /// <summary>
    /// Command to update the tasks sequence on a specified <see cref="WFTaskList"/>.
    /// </summary>
    public class UpdateTaskListTasksSequenceCommand : CommandBase, ICommandInternal
    {
        private readonly WFTaskList _parentTaskList;
        private readonly ITaskItem _task;
        private readonly int _toIndex;
        /// <summary>
        /// When true, _task must be a WFRule, and the filter rule order is changed instead of the
        /// task order.
        /// </summary>
        private readonly bool _isForFilterRuleOrder;

        /// <summary>
        /// Taken from the moved item, not the parent list; null until ExecuteAsync runs, or when
        /// the item has no lifecycle.
        /// </summary>
        private ItemID _lifeCycleID;

        public UpdateTaskListTasksSequenceCommand(WFTaskList parentTaskList, ITaskItem task, int toIndex, bool isForFilterRuleOrder = false)
            : base(RepositoryCommandType.UpdateTaskListTaskSequence, CommandScope.LifeCycle)
        {
            _parentTaskList = parentTaskList;
            _task = task;
            _toIndex = toIndex;
            _isForFilterRuleOrder = isForFilterRuleOrder;
        }

        /// <inheritdoc />
        public override ItemID LifeCycleID => this._lifeCycleID;

        /// <inheritdoc />
        public override bool AllowMultiple => false;

        /// <inheritdoc />
        public override bool IsEqualTo(ICommand command)
        {
            // Equality is per parent task list and flag, so the task and index are not compared.
            return command is UpdateTaskListTasksSequenceCommand otherCmd && otherCmd._parentTaskList == this._parentTaskList
                && otherCmd._isForFilterRuleOrder == this._isForFilterRuleOrder;
        }

        /// <inheritdoc />
        public override Task<System.Collections.Generic.IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(_parentTaskList, cancellation);
        }

        /// <inheritdoc />
        public override bool RemoveDeletedItems(System.Collections.Generic.IEnumerable<ItemID> removeIDList)
        {
            if (this._lifeCycleID != null && removeIDList.Contains(this._lifeCycleID))
            {
                return true;
            }

            // True if the recorded lifecycle, the parent list or the moved item appears in the
            // list; a null parent list only skips its own check.
            return (_parentTaskList != null && removeIDList.Contains(_parentTaskList.ID)) || removeIDList.Contains(_task.ID);
        }

        /// <inheritdoc />
        async Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            // _task is cast to ILifeCycleScope, so an item that doesn't implement it throws
            // InvalidCastException here, before any move happens.
            var lifeCycle = await ((ILifeCycleScope)this._task).GetLifeCycleAsync(cancellation).ConfigureAwait(false);
            this._lifeCycleID = lifeCycle?.ID;

            if (this._isForFilterRuleOrder)
            {
                // The cast requires _task to be a WFRule whenever the flag is set; otherwise this
                // throws before moving anything.
                await this._parentTaskList.MoveFilterRuleToIndexAsync((WFRule)this._task, this._toIndex, cancellation);
            }
            else
            {
                await this._parentTaskList.MoveTaskToIndexAsync(this._task, _toIndex, cancellation);
            }
        }

        /// <inheritdoc />
        public override async Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            // type and id are filled in step, one entry each per item, so index i in both arrays
            // describes the same item.
            var type = new List<long>();
            var id = new List<long>();

            IEnumerable<ITaskItem> tasks;
            if (this._isForFilterRuleOrder)
            {
                tasks = await this._parentTaskList.GetFilterRulesAsync(cancellation);
            }
            else
            {
                tasks = await this._parentTaskList.GetTasksAsync(cancellation);
            }

            tasks.Action(o =>
            {
                // For example, items of type 2 with ID 10 and type 5 with ID 4 give Sequence_Type
                // [2, 5] and Sequence_ID [10, 4].
                type.Add((long)o.ID.Type);
                id.Add(o.ID.GetItemIDAsInt64PropertyValue());
            });

            var command = new ClientRepositoryCommandData(this.CommandType);

            command.SetProperty("TaskListID", this._parentTaskList.ID.GetItemIDAsPropertyValue());
            // The flag is sent with the arrays, which have the same shape in both modes.
            command.SetProperty("IsForFilterRuleOrder", this._isForFilterRuleOrder);
            command.SetProperty("Sequence_Type", type.ToArray());
            command.SetProperty("Sequence_ID", id.ToArray());

            return command;
        }
    }
}
