using System.Threading;
using System.Threading.Tasks;

using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Workflow;

namespace Meldanix.Configuration.Repository.Commands
{
    /// <summary>
    /// Repository command implementation that adds a new message type to the server.
    /// </summary>
    public class AddEISMessagingTypeCommand : AddCommandBase<EISMessagingType>
    {
        private EISMessagingFormat _msgformat;
        private EISMessagingType _eisMessageType;
        private EISMessagingOperation _eisGWOperation;
        private string _messageTypeCode;
        private string _eisMessagingProjectName;
        /// <summary>
        /// Adds a new EISMessagingType by name and Operation and Project Name
        /// </summary>
        /// <param name="eisOperation">
        /// EIS Operation.
        /// </param>
        /// <param name="eisMessagingProjectName">
        /// EIS Message Gateway Project Name.
        /// </param>
        /// <param name="messageTypeCode">
        /// The new EIS message type code.
        /// </param>
        /// <param name="msgformat">
        /// The new EIS message type format.
        /// </param>
        public AddEISMessagingTypeCommand(EISMessagingOperation eisOperation, string eisMessagingProjectName, string messageTypeCode, EISMessagingFormat msgformat)
            : base(RepositoryCommandType.AddEIMsgType, true)
        {
            _msgformat = msgformat;
            _eisGWOperation = eisOperation;
            _eisMessagingProjectName = eisMessagingProjectName;
            _messageTypeCode = messageTypeCode;
        }

        /// <inheritdoc cref="AddCommandBase{Repository, EISMessagingType}.EISMessagingType"/>
        public EISMessagingType EISMessagingType { get { return _eisMessageType; } }

        /// <inheritdoc cref="AddObjectCommandBase{Repository, EISMessagingType}.ExecuteOverrideAsync"/>
        protected override async Task<EISMessagingType> ExecuteOverrideAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            // The project is looked up by name at execution, not at construction, so it reflects
            // the repository's current state.
            EISMessagingProject _eisGWWebProject = await EISMessagingProject.FromNameAsync(repository, _eisMessagingProjectName, cancellation);
            // The message type is created against both the project and the given operation.
            _eisMessageType = await EISMessagingType.CreateAsync(repository, _eisGWWebProject, _eisGWOperation,  _messageTypeCode, _msgformat, cancellation);
            // It is attached to the project only after creation succeeds; if creation throws,
            // nothing is attached.
            await _eisGWWebProject.AttachEISMessageTypeAsync(_eisMessageType);
            return _eisMessageType;
        }

        /// <inheritdoc cref="AddObjectCommandBase{Repository, EISMessagingType}.SerializeAsync"/>
        public override async Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            ClientRepositoryCommandData command = new ClientRepositoryCommandData(CommandType);
            await command.AddDataObjectsAsync(_eisMessageType);
            return command;
        }
    }
}
