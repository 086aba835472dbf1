using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.Commands
{
    /// <summary>
    /// Defines a repository command to add an EIS message item type transformation.
    /// </summary>
    public class AddEISMessageItemTransformationCommand : AddCommandBase<EISMsgItemTransformation>
    {
        private EISMessageItemType _messageItemType;
        private string _xFormationName = string.Empty;
        private EISMsgItemTransformation _xFormation;
        /// <summary>
        /// Property name under which the server receives the new transformation's XSLT blob.
        /// </summary>
        private const string AddBlobBufferPropName = "_newTransformationBlobData";
        private ItemID _selectedTargetMsgItemTypeID;

        /// <summary>
        /// Initializes a new instance of the <see cref="AddEISMessageItemTransformationCommand" /> class.
        /// </summary>
        public AddEISMessageItemTransformationCommand(EISMessageItemType msgItemType, string xFormationName, ItemID SelectedTargetMsgItemTypeID)
            : base(RepositoryCommandType.AddEISMsgItemTransformationCommand, true)
        {
            _messageItemType = msgItemType;
            _xFormationName = xFormationName;
            _selectedTargetMsgItemTypeID = SelectedTargetMsgItemTypeID;
        }

        /// <summary>
        /// Processes the command when executed by the repository.
        /// </summary>
        /// <param name="repository">The repository.</param>
        /// <param name="context">The command context.</param>
        /// <param name="cancellation">The cancellation token.</param>
        protected async override Task<EISMsgItemTransformation> ExecuteOverrideAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            // The target message item type ID is passed after the cancellation token, matching
            // CreateAsync's parameter order.
            _xFormation = await EISMsgItemTransformation.CreateAsync(repository, _messageItemType, _xFormationName, cancellation, _selectedTargetMsgItemTypeID);
            // The transformation is attached to its owning message item type only after it has
            // been created.
            await _messageItemType.AttachTransformationAsync(_xFormation);

            return _xFormation;
        }

        /// <summary>
        /// Serializes the command to a <see cref="ClientRepositoryCommandData" /> object.
        /// </summary>
        /// <param name="cancellation">The cancellation token.</param>
        /// <returns>A <see cref="Task{ClientRepositoryCommandData}"/> object representing the Task.</returns>
        public async override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(CommandType);
            // The XSLT blob is added only when there is non-whitespace pending data, so an empty
            // or blank XSLT sends no blob.
            if (!string.IsNullOrWhiteSpace(_xFormation.PendingXsltData))
            {
                // The stream is disposed when the block ends, so AddBlob has to consume it before
                // returning.
                using (var stream = Utility.StreamFromString(_xFormation.PendingXsltData))
                {
                    command.AddBlob(AddBlobBufferPropName, stream);
                }
            }
            await command.AddDataObjectsAsync(_xFormation);
            return command;
        }
    }
}
