/*
 * Marks a workflow event as changed and sends its data objects to the client. ExecuteAsync
 * resolves the event's lifecycle and stores its ID. LifeCycleID and RemoveDeletedItems read that
 * ID, so it is null before ExecuteAsync runs. An event with no lifecycle leaves the ID null rather
 * than throwing.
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
    /// Updates a Workflow event in the repository.
    /// </summary>
    public class UpdateWorkflowEventCommand : CommandBase, ICommandInternal
    {
        private readonly WFEvent _wfEvent;
        /// <summary>
        /// Null before ExecuteAsync, or when the event has no lifecycle.
        /// </summary>
        private ItemID _lifeCycleID;

        public UpdateWorkflowEventCommand(WFEvent wfevent)
            : base(RepositoryCommandType.UpdateWFEvent, CommandScope.LifeCycle)
        {
            _wfEvent = wfevent;
        }

        /// <summary>
        /// The Workflow event to update.
        /// </summary>
        public WFEvent WorkflowEvent => _wfEvent;

        /// <inheritdoc />
        public override ItemID LifeCycleID => this._lifeCycleID;

        /// <inheritdoc />
        public override bool AllowMultiple => false;

        /// <inheritdoc />
        public override bool IsEqualTo(ICommand command)
        {
            // Compares through the other command's public WorkflowEvent property, which returns
            // that command's _wfEvent field.
            return command is UpdateWorkflowEventCommand otherCmd && otherCmd.WorkflowEvent == this._wfEvent;
        }

        /// <inheritdoc />
        public override Task<System.Collections.Generic.IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(this._wfEvent, cancellation);
        }

        /// <inheritdoc />
        public override bool RemoveDeletedItems(System.Collections.Generic.IEnumerable<ItemID> removeIDList)
        {
            if (this._lifeCycleID != null && removeIDList.Contains(this._lifeCycleID))
            {
                return true;
            }

            // With no matching lifecycle ID, the event's own ID decides the result.
            return removeIDList.Contains(_wfEvent.ID);
        }

        /// <inheritdoc />
        async Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            var lifeCycle = await this._wfEvent.GetLifeCycleAsync(default(CancellationToken));
            // The null-conditional means an event without a lifecycle leaves the ID null, so
            // RemoveDeletedItems then checks only the event's ID.
            this._lifeCycleID = lifeCycle?.ID;
        }

        /// <inheritdoc />
        public override async Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(this.CommandType);

            // Only the event's data objects are added, with no extra properties.
            await command.AddDataObjectsAsync(this._wfEvent);

            return command;
        }
    }
}
