/*
 * Marks a workflow task list as changed and sends its data objects to the client. ExecuteAsync
 * does not alter the list; it resolves the list's lifecycle and keeps its ID for LifeCycleID and
 * RemoveDeletedItems. Serialization reads the list itself, so it carries whatever state the list
 * has when SerializeAsync is called.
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
    /// Updates a workflow tasklist in the repository.
    /// </summary>
    public class UpdateTaskListCommand : CommandBase, ICommandInternal
    {
        private readonly WFTaskList _taskList;
        /// <summary>
        /// Null until ExecuteAsync runs, and stays null when the task list has no lifecycle.
        /// </summary>
        private ItemID _lifeCycleID;

        public UpdateTaskListCommand(WFTaskList taskList)
            : base(RepositoryCommandType.UpdateTasklist, CommandScope.LifeCycle)
        {
            this._taskList = taskList;
        }

        /// <summary>
        /// The tasklist to update.
        /// </summary>
        public WFTaskList TaskList => this._taskList;

        /// <inheritdoc />
        public override ItemID LifeCycleID => this._lifeCycleID;

        /// <inheritdoc />
        public override bool AllowMultiple => false;

        /// <inheritdoc />
        public override bool IsEqualTo(ICommand command)
        {
            // Equality depends only on which task list is held, so two commands for the same list
            // compare equal.
            return command is UpdateTaskListCommand otherCmd && otherCmd._taskList == this._taskList;
        }

        /// <inheritdoc />
        public override Task<System.Collections.Generic.IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(this._taskList, cancellation);
        }

        /// <inheritdoc />
        public override bool RemoveDeletedItems(System.Collections.Generic.IEnumerable<ItemID> removeIDList)
        {
            if (this._lifeCycleID != null && removeIDList.Contains(this._lifeCycleID))
            {
                return true;
            }

            // Reached when no lifecycle ID was recorded or the lifecycle is not being removed; the
            // list's own ID then decides.
            return removeIDList.Contains(this._taskList.ID);
        }

        /// <inheritdoc />
        async Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            var lifeCycle = await this._taskList.GetLifeCycleAsync(default(CancellationToken));
            // A list without a lifecycle leaves the ID null rather than throwing, which disables
            // the lifecycle check in RemoveDeletedItems.
            this._lifeCycleID = lifeCycle?.ID;
        }

        /// <inheritdoc />
        public override async Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(this.CommandType);

            // No properties are set beyond the list's data objects.
            await command.AddDataObjectsAsync(this._taskList);

            return command;
        }
    }
}
