using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.Commands
{
    /// <summary>
    /// Repository command implementation that adds a new serialization type for an operation.
    /// </summary>
    public class AddEISSerializationTypeCommand : AddCommandBase<EISSerializationType>
    {
        private EISSerializationType _eisSerializationType;
        private EISMessageItemTypeFormat _msgformat;
        private EISSerializationTypeOperation _eisGWOperation;
        private string _targetNamespace;

        /// <summary>
        /// Adds a new EISSerializationType by target Namespace and Operation
        /// </summary>
        /// <param name="eisOperation">
        /// EIS Operation.
        /// </param>
        /// <param name="targetNamespace">
        /// The new message target Namespace.
        /// </param>
        /// <param name="msgformat">
        /// The new EIS Serialization Type message format.
        /// </param>
        public AddEISSerializationTypeCommand(EISSerializationTypeOperation eisOperation, string targetNamespace, EISMessageItemTypeFormat msgformat)
            : base(RepositoryCommandType.AddEIMsgCommandMapping, true)
        {
            _msgformat = msgformat;
            _targetNamespace = targetNamespace;
            _eisGWOperation = eisOperation;
        }

        /// <inheritdoc cref="AddCommandBase{Repository, EISSerializationType}.EISSerializationType"/>
        public EISSerializationType EISSerializationType { get { return _eisSerializationType; } }

        /// <inheritdoc cref="AddObjectCommandBase{Repository, EISSerializationType}.ExecuteOverrideAsync"/>
        protected override async Task<EISSerializationType> ExecuteOverrideAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            _eisSerializationType = await EISSerializationType.CreateAsync(repository, _eisGWOperation, _targetNamespace, _msgformat, cancellation);
            return _eisSerializationType;
        }

        /// <inheritdoc cref="AddObjectCommandBase{Repository, EISSerializationType}.SerializeAsync"/>
        public override async Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            ClientRepositoryCommandData command = new ClientRepositoryCommandData(CommandType);
            await command.AddDataObjectsAsync(_eisSerializationType);
            return command;
        }
    }
}
