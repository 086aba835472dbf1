/*
 * Deletes a legacy LOB info item. Serialization adds the LOB info as data objects, the dirty set
 * comes from it, and execution removes it through WVLOBInfo.DeleteAsync with the cancellation
 * token. AllowMultiple is false, and two commands count as equal when they hold the same LOB info.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands.WorkView
{
    /// <summary>
    /// Command that deletes a legacy lob info
    /// </summary>
    public class DeleteLOBInfoCommand
        : CommandBase, ICommandInternal, ICommand
    {
        /// <summary>
        /// The item to delete. It is set once in the constructor and is the sole input to equality,
        /// serialization, the dirty set and execution.
        /// </summary>
        private WVLOBInfo _lobInfo;

        public DeleteLOBInfoCommand(WVLOBInfo infoToDelete)
            : base(RepositoryCommandType.WV_DeleteLOBInfo, CommandScope.None)
        {
            _lobInfo = infoToDelete;
        }

        public override bool AllowMultiple => false;

        public override bool IsEqualTo(ICommand command)
        {
            if (command is DeleteLOBInfoCommand c &&
                c._lobInfo == _lobInfo
            )
                return true;
            return false;
        }

        public override async Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            ClientRepositoryCommandData command = new ClientRepositoryCommandData(this.CommandType);
            await command.AddDataObjectsAsync(_lobInfo);
            return command;
        }

        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(_lobInfo, cancellation);
        }

        /// <summary>
        /// Being public, this method can be called on the command directly, not only through
        /// ICommandInternal; the token reaches WVLOBInfo.DeleteAsync.
        /// </summary>
        public Task ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            return WVLOBInfo.DeleteAsync(_lobInfo, cancellation);
        }
    }
}
