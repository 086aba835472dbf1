/*
 * Marks a workflow action as changed, as a life-cycle-scoped command. Execution does not change
 * the action; it only looks up the action's life cycle and keeps its ID, or null when there is
 * none. Serialization adds the action's data objects to the command, so the command carries the
 * action's state at the moment it is serialized.
 */
using System;
using System.Collections.Generic;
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
    public class UpdateActionCommand : CommandBase, ICommandInternal
    {
        public UpdateActionCommand(WFAction action)
            : base(RepositoryCommandType.UpdateAction, CommandScope.LifeCycle)
        {
            _action = action;
        }

        /// <summary>
        /// Exposes the wrapped action.
        /// </summary>
        public WFAction Action => _action;
        public override ItemID LifeCycleID => _lifeCycleID;

        public override bool AllowMultiple => false;

        /// <summary>
        /// Equality is by action object identity, so every update for one action instance compares
        /// equal.
        /// </summary>
        public override bool IsEqualTo(ICommand command)
        {
            var cmd = command as UpdateActionCommand;
            return cmd != null && ReferenceEquals(cmd._action, _action);
        }

        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(_action, cancellation);
        }

        /// <summary>
        /// The command is void once its life cycle (known after execution) or the action is
        /// deleted.
        /// </summary>
        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            if (_lifeCycleID != null
                && removeIDList.Contains(_lifeCycleID))
            {
                return true;
            }
            return removeIDList.Contains(_action.ID);
        }

        async Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            // The lookup uses CancellationToken.None rather than the caller's token.
            var lifecycle = await _action.GetLifeCycleAsync(CancellationToken.None);
            // An action without a life cycle is accepted here and leaves LifeCycleID null.
            _lifeCycleID = (lifecycle != null)
                ? lifecycle.ID
                : null;
        }

        public override async Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(this.CommandType);

            // The action's data is read now, not at construction, so later edits to it are
            // included.
            await command.AddDataObjectsAsync(_action);

            return command;
        }

        #region Private

        readonly WFAction _action;
        ItemID _lifeCycleID;

        #endregion
    }
}
