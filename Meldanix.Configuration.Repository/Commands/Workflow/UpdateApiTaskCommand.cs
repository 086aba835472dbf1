/*
 * Records a changed workflow API task as a command with no life-cycle scope. ExecuteAsync does no
 * work, so the command's content comes entirely from SerializeAsync, which adds the task's data
 * objects when it is called. Equality and deletion handling both key on the one API task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items.Workflow;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.Commands;
using Unity;

namespace Meldanix.Configuration.Repository.Commands.Workflow
{
    public class UpdateApiTaskCommand : CommandBase, ICommandInternal
    {
        public UpdateApiTaskCommand(WFApiTask apiTask)
            : base(RepositoryCommandType.UpdateWorkflowApiTask, CommandScope.None)
        {
            _apiTask = apiTask;
        }

        /// <summary>
        /// Exposes the wrapped API task under the name Rule.
        /// </summary>
        public WFApiTask Rule => _apiTask;

        public override bool AllowMultiple => false;

        /// <summary>
        /// Equality is by API task object identity.
        /// </summary>
        public override bool IsEqualTo(ICommand command)
        {
            var cmd = command as UpdateApiTaskCommand;
            return cmd != null && ReferenceEquals(cmd._apiTask, _apiTask);
        }

        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(_apiTask, cancellation);
        }

        /// <summary>
        /// The command is void only when the API task itself is deleted.
        /// </summary>
        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            return removeIDList.Contains(_apiTask.ID);
        }

        /// <summary>
        /// Returns an already completed task without touching the repository.
        /// </summary>
        Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            return Task.CompletedTask;
        }

        public override async Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(this.CommandType);

            // Reads the task's data at serialization time, so later edits to it are included.
            await command.AddDataObjectsAsync(_apiTask);

            return command;
        }

        #region Private

        readonly WFApiTask _apiTask;

        #endregion
    }
}
