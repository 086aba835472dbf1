using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.Commands
{
    /// <summary>
    /// Defines a repository command that deletes an EIS OnRamp Operation.
    /// </summary>
    public class DeleteEISOnRampOperationCommand : DeleteCommandBase<EISOnRampOperation>
    {
        /// <summary>
        /// Holds the constructor argument; the WebOperation and WebOperationID properties read it.
        /// </summary>
        private EISOnRampOperation _eisGWWebOperation;

        /// <summary>
        /// Initializes a new instance of the <see cref="DeleteEISOnRampOperationCommand" /> class.
        /// </summary>
        public DeleteEISOnRampOperationCommand(EISOnRampOperation webOperation)
            : base(RepositoryCommandType.DeleteEISOnRampOperationCommand, string.Empty, webOperation)
        {
            _eisGWWebOperation = webOperation;
        }

        /// <summary>
        /// Gets the OnRamp operation.
        /// </summary>
        /// <value>
        /// The OnRamp operation.
        /// </value>
        public EISOnRampOperation WebOperation
        {
            get { return _eisGWWebOperation; }
        }

        /// <summary>
        /// Gets the ID of the OnRamp operation.
        /// </summary>
        /// <value>
        /// The ID of the OnRamp operation.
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
            // Only the operation's ID is listed as deleted.
            yield return _eisGWWebOperation.ID;
        }


        /// <summary>
        /// Processes the delete command when executed by the repository.
        /// </summary>
        /// <param name="repository">The repository.</param>
        /// <param name="webOperation">The EIS OnRamp operation.</param>
        /// <param name="cancellation">The cancellation token.</param>
        protected override Task ExecuteOverrideAsync(Repository repository, EISOnRampOperation webOperation, CancellationToken cancellation)
        {
            // Deletion is delegated to the operation type's static DeleteAsync.
            return EISOnRampOperation.DeleteAsync(webOperation);
        }

        /// <summary>
        /// Serializes the command to a <see cref="ClientRepositoryCommandData" /> object.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="webOperation">The EIS OnRamp operation.</param>
        /// <param name="cancellation">The cancellation token.</param>
        /// <returns>
        /// A <see cref="Task" /> object representing the Task.
        /// </returns>
        protected async override Task SerializeOverrideAsync(RepositoryCommandData command, EISOnRampOperation webOperation, CancellationToken cancellation)
        {
            // The operation is serialized whole for the server.
            await command.AddDataObjectsAsync(webOperation);
        }
    }
}
