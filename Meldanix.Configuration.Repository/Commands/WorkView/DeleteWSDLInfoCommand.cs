/*
 * Deletes a WSDL info item. Serialization adds the WSDL info as data objects, the dirty set comes
 * from it, and execution removes it through WVWSDLInfo.DeleteAsync with the cancellation token.
 * AllowMultiple is false, and two commands count as equal when they hold the same WSDL info.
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
    /// Command that deletes a WSDL info
    /// </summary>
    public class DeleteWSDLInfoCommand
        : CommandBase, ICommandInternal, ICommand
    {
        /// <summary>
        /// Set once in the constructor; equality, serialization, the dirty set and execution all
        /// depend on this one item.
        /// </summary>
        private WVWSDLInfo _wsdlInfo;

        public DeleteWSDLInfoCommand(WVWSDLInfo infoToDelete)
            : base(RepositoryCommandType.WV_DeleteWSDLInfo, CommandScope.None)
        {
            _wsdlInfo = infoToDelete;
        }

        public override bool AllowMultiple => false;

        public override bool IsEqualTo(ICommand command)
        {
            if (command is DeleteWSDLInfoCommand c &&
                c._wsdlInfo == _wsdlInfo
            )
                return true;
            return false;
        }

        public override async Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            ClientRepositoryCommandData command = new ClientRepositoryCommandData(this.CommandType);
            await command.AddDataObjectsAsync(_wsdlInfo);
            return command;
        }

        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(_wsdlInfo, cancellation);
        }

        /// <summary>
        /// Public, so the command can be executed directly as well as through ICommandInternal,
        /// with the token passed through to the delete.
        /// </summary>
        public Task ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            return WVWSDLInfo.DeleteAsync(_wsdlInfo, cancellation);
        }
    }
}
