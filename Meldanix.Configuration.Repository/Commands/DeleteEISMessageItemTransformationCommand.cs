using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.Commands
{
    /// <summary>
    /// Deletes a transformation and tells the server to remove its blob as well.
    /// </summary>
    public class DeleteEISMessageItemTransformationCommand : DeleteCommandBase<EISMsgItemTransformation>
    {
        private EISMessageItemType _messageItemType;
        private EISMsgItemTransformation _xFormation;
        private const string DeleteBlobBufferPropName = "_deleteTransformationBlobData";

        /// <summary>
        /// Initializes a new instance of the <see cref="DeleteEISMessageItemTransformationCommand" /> class.
        /// </summary>
        public DeleteEISMessageItemTransformationCommand(EISMsgItemTransformation xFormation, EISMessageItemType msgItemType)
            : base(RepositoryCommandType.DeleteEISMsgItemTransformationCommand, string.Empty, xFormation)
        {
            _xFormation = xFormation;
            // The owning message item type is passed in explicitly rather than read from the
            // transformation.
            _messageItemType = msgItemType;
        }

        /// <summary>
        /// Gets the deleted items for this command.
        /// </summary>
        public override IEnumerable<ItemID> GetDeletedItems()
        {
            yield return _xFormation.ID;
        }

        /// <summary>
        /// Gets the dirty items for this command.
        /// </summary>
        public async override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            // The owning message item type and its ancestors are marked dirty, since they lose the
            // transformation.
            return await ReturnItemAndParentsAsync(_messageItemType, cancellation);
        }

        /// <summary>
        /// Processes the delete command when executed by the repository.
        /// </summary>
        /// <param name="repository">The repository.</param>
        /// <param name="_xFormation">The EIS message item transformation.</param>
        /// <param name="cancellation">The cancellation token.</param>
        protected override Task ExecuteOverrideAsync(Repository repository, EISMsgItemTransformation _xFormation, CancellationToken cancellation)
        {
            // The parameter shadows the field of the same name; the item supplied by the base
            // class is the one deleted.
            return EISMsgItemTransformation.DeleteAsync(_xFormation);
        }

        /// <summary>
        /// Serializes the command to a <see cref="ClientRepositoryCommandData" /> object.
        /// </summary>
        /// <param name="cancellation">The cancellation token.</param>
        /// <returns>A <see cref="Task{ClientRepositoryCommandData}"/> object representing the Task.</returns>
        public async override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(CommandType);
            // This flag asks the server to delete the stored transformation blob along with the
            // item.
            command.SetProperty(DeleteBlobBufferPropName, true);
            // SerializeAsync is overridden here instead of SerializeOverrideAsync, so the flag and
            // the data are assembled directly.
            await command.AddDataObjectsAsync(_xFormation);
            return command;
        }
    }
}
