using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.Commands
{
    /// <summary>
    /// Defines a repository command to add an EIS message item type mapping.
    /// </summary>
    public class AddEISMessageItemTypeMappingCommand : AddCommandBase<EISMessageItemTypeMapping>
    {
        private EISMessageItemType _msgItemType;
        private string _mappingName = string.Empty;
        private EISMessageItemTypeMapping _msgItemTypeMapping;
        /// <summary>
        /// Property name under which the server receives the mapping's blob data.
        /// </summary>
        private const string AddBlobBufferPropName = "_newBlobData";

        /// <summary>
        /// Initializes a new instance of the <see cref="AddEISMessageItemTypeMappingCommand" /> class.
        /// </summary>
        public AddEISMessageItemTypeMappingCommand(EISMessageItemType msgItemType, string mappingName)
            : base(RepositoryCommandType.AddEISMessageItemTypeMappingCommand, true)
        {
            _msgItemType = msgItemType;
            _mappingName = mappingName;
        }

        /// <summary>
        /// Processes the command when executed by the repository.
        /// </summary>
        /// <param name="repository">The repository.</param>
        /// <param name="context">The command context.</param>
        /// <param name="cancellation">The cancellation token.</param>
        protected async override Task<EISMessageItemTypeMapping> ExecuteOverrideAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            _msgItemTypeMapping = await EISMessageItemTypeMapping.CreateAsync(repository, _msgItemType, _mappingName,  cancellation);
            // The new mapping is attached to its message item type after creation, giving the
            // parent a reference to it.
            await _msgItemType.AttachMappingAsync(_msgItemTypeMapping);

            return _msgItemTypeMapping;
        }

        /// <summary>
        /// Serializes the command to a <see cref="ClientRepositoryCommandData" /> object.
        /// </summary>
        /// <param name="cancellation">The cancellation token.</param>
        /// <returns>A <see cref="Task{ClientRepositoryCommandData}"/> object representing the Task.</returns>
        public async override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(CommandType);
            // Blob data is read from the created mapping, not from the command, so it is whatever
            // the mapping holds after creation.
            if (!string.IsNullOrWhiteSpace(_msgItemTypeMapping.UploadBlobData))
            {
                // The stream is disposed when the block ends, so AddBlob must consume it first.
                using (var stream = Utility.StreamFromString(_msgItemTypeMapping.UploadBlobData))
                {
                    command.AddBlob(AddBlobBufferPropName, stream);
                }
            }
            await command.AddDataObjectsAsync(_msgItemTypeMapping);
            return command;
        }

        /// <summary>
        /// Gets the EIS message item type mapping.
        /// </summary>
        /// <value>
        /// The <see cref="EISMessageItemTypeMapping" /> object.
        /// </value>
        public EISMessageItemTypeMapping EISMsgItemTypeMapping
        {
            get { return _msgItemTypeMapping; }
        }
    }
}
