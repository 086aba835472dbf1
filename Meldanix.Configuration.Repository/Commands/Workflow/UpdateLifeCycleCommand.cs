/*
 * Records a changed workflow life cycle as a life-cycle-scoped command of type UpdateNode. Unlike
 * commands that learn their life cycle during execution, LifeCycleID here is the life cycle's own
 * ID from construction on. ExecuteAsync does no work, and SerializeAsync adds the life cycle's
 * data objects when it is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.Items.Workflow;
using Meldanix.Configuration.Repository.Commands;
using Unity;

namespace Meldanix.Configuration.Repository.Commands.Workflow
{
    public class UpdateLifeCycleCommand : CommandBase, ICommandInternal
    {
        public UpdateLifeCycleCommand(WFLifeCycle lifeCycle)
            : base(RepositoryCommandType.UpdateNode, CommandScope.LifeCycle)
        {
            _lifeCycle = lifeCycle;
        }

        public WFLifeCycle LifeCycle => _lifeCycle;

        /// <summary>
        /// Available before execution because it reads the wrapped life cycle directly.
        /// </summary>
        public override ItemID LifeCycleID => _lifeCycle.ID;

        public override bool AllowMultiple => false;

        /// <summary>
        /// Equality is by life cycle object identity.
        /// </summary>
        public override bool IsEqualTo(ICommand command)
        {
            var cmd = command as UpdateLifeCycleCommand;
            return cmd != null && ReferenceEquals(cmd._lifeCycle, _lifeCycle);
        }

        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(_lifeCycle, cancellation);
        }

        /// <summary>
        /// The command is void only when the life cycle itself is deleted.
        /// </summary>
        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            return removeIDList.Contains(_lifeCycle.ID);
        }

        /// <summary>
        /// Returns an already completed task; nothing is changed in memory.
        /// </summary>
        Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            return Task.CompletedTask;
        }

        public override async Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(this.CommandType);

            // The life cycle's data is read at serialization time, so later edits are included.
            await command.AddDataObjectsAsync(_lifeCycle);

            return command;
        }

        #region Private

        readonly WFLifeCycle _lifeCycle;

        #endregion
    }
}
