using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.Commands
{
    /// <summary>
    /// Defines a repository command that deletes an EIS Web Operation.
    /// </summary>
    public class DeleteEISGWWebOperationCommand : DeleteCommandBase<EISGWOperation>
    {
        private EISGWOperation _eisGWWebOperation;
        private EISGWWebService _parentWebService;

        /// <summary>
        /// Initializes a new instance of the <see cref="DeleteEISGWWebOperationCommand" /> class.
        /// </summary>
        public DeleteEISGWWebOperationCommand(EISGWOperation webOperation)
            : base(RepositoryCommandType.DeleteEISGWWebOperationCommand, string.Empty, webOperation)
        {
            _eisGWWebOperation = webOperation;
            // The parent is captured at construction, while the operation is still linked to it,
            // so the dirty-item list can still name it after the delete.
            _parentWebService = webOperation.EISGWWebService;
        }

        /// <summary>
        /// Gets the web operation.
        /// </summary>
        /// <value>
        /// The web operation.
        /// </value>
        public EISGWOperation WebOperation
        {
            get { return _eisGWWebOperation; }
        }

        /// <summary>
        /// Gets the ID of the web operation.
        /// </summary>
        /// <value>
        /// The ID of the web operation.
        /// </value>
        public ItemID WebOperationID
        {
            get { return _eisGWWebOperation.ID; }
        }

        /// <summary>
        /// Gets the deleted items for this command.
        /// </summary>
        public override IEnumerable<ItemID> GetDeletedItems()
        {
            // Only the operation's own ID is reported as deleted; any child items are not listed
            // here.
            yield return _eisGWWebOperation.ID;
        }

        /// <summary>
        /// Gets the dirty items for this command.
        /// </summary>
        public async override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            // The parent web service and its ancestors are reported dirty rather than the
            // operation itself, since the operation no longer exists after deletion.
            return await ReturnItemAndParentsAsync(_parentWebService, cancellation);
        }

        /// <summary>
        /// Processes the delete command when executed by the repository.
        /// </summary>
        /// <param name="repository">The repository.</param>
        /// <param name="webOperation">The EIS web operation.</param>
        /// <param name="cancellation">The cancellation token.</param>
        protected override Task ExecuteOverrideAsync(Repository repository, EISGWOperation webOperation, CancellationToken cancellation)
        {
            // The repository-supplied item is deleted, not the field, though both refer to the
            // object given to the constructor.
            return EISGWOperation.DeleteAsync(webOperation);
        }

        /// <summary>
        /// Serializes the command to a <see cref="ClientRepositoryCommandData" /> object.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="webOperation">The EIS web operation.</param>
        /// <param name="cancellation">The cancellation token.</param>
        /// <returns>
        /// A <see cref="Task" /> object representing the Task.
        /// </returns>
        protected async override Task SerializeOverrideAsync(RepositoryCommandData command, EISGWOperation webOperation, CancellationToken cancellation)
        {
            await command.AddDataObjectsAsync(webOperation);
        }
    }
}
