using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.Commands
{
    /// <summary>
    /// Repository command implementation that adds a new EIS offramp
    /// </summary>
    public class AddEisOffRampCommand : AddCommandBase<EisOffRamp>
    {
        private const string ContractBufferPropName = "_newContractData";

        private string _name;
        private string _description;
        private EisOffRampType _offrampType;
        private string _configuration;
        private string _contract;
        private EisOffRampFlags _flags;
        private EisOffRamp _eisOffRamp;
        /// <summary>
        /// Adds an EIS offramp
        /// </summary>
        /// <param name="name">
        /// The offramp name
        /// </param>
        /// <param name="description">
        /// The offramp description
        /// </param>
        /// <param name="offrampType">
        /// The offramp type
        /// </param>
        /// <param name="configuration">
        /// The initial configuration
        /// </param>
        /// <param name="contract">
        /// The contract values
        /// </param>
        /// <param name="flags">
        /// The initial flags
        /// </param>
        public AddEisOffRampCommand(string name, string description, EisOffRampType offrampType, string configuration, string contract, EisOffRampFlags flags)
            : base(RepositoryCommandType.AddEisOffRamp, true)
        {
            _name = name;
            _description = description;
            _offrampType = offrampType;
            _configuration = configuration;
            _contract = contract;
            _flags = flags;
        }

        protected override async Task<EisOffRamp> ExecuteOverrideAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            // The created offramp is kept for serialization and the EISOffRamp property.
            _eisOffRamp = await EisOffRamp.CreateAsync(repository, _name, _description, _offrampType, _configuration, _contract, _flags, cancellation);
            return _eisOffRamp;
        }

        public override async Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            ClientRepositoryCommandData command = new ClientRepositoryCommandData(CommandType);
            // Only the contract goes as a blob; the configuration and other values travel in the
            // data objects added below.
            AddBlobIfPresent(command, ContractBufferPropName, _contract);

            // Requires prior execution; the offramp is null until ExecuteOverrideAsync runs.
            await command.AddDataObjectsAsync(_eisOffRamp);
            return command;
        }

        /// <summary>
        /// Empty or null data adds no blob. Whitespace-only text is still sent, unlike the update
        /// commands, which check with IsNullOrWhiteSpace.
        /// </summary>
        private static void AddBlobIfPresent(ClientRepositoryCommandData command, string name, string data)
        {
            if (!string.IsNullOrEmpty(data))
            {
                // The stream is disposed once AddBlob returns.
                using (Stream stream = Utility.StreamFromString(data))
                {
                    command.AddBlob(name, stream);
                }
            }
        }

        /// <summary>
        /// The EIS offramp that will be added
        /// </summary>
        public EisOffRamp EISOffRamp
        {
            get { return _eisOffRamp; }
        }
    }

}
