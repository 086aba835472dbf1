using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.Commands
{
    /// <summary>
    /// Defines a repository command to create a new EIS message item type.
    /// </summary>
    public class AddEISMessageItemTypeCommand : AddCommandBase<EISMessageItemType>
    {
        /// <summary>
        /// Null until ExecuteOverrideAsync runs; SerializeAsync and the EISMessageItemType property
        /// both read it.
        /// </summary>
        private EISMessageItemType _eisMessageItemType;
        private string _itemTypeName;
        private string _xsdName = string.Empty;
        private string _xsdRootName = string.Empty;
        private string _xsdBlobData = string.Empty;
        private string _autoName;
        private EISMessageItemTypeFormat _messageItemTypeFormat;
        private long _serializationRuleNum;
        private long _eisofframpNum;
        /// <summary>
        /// Property name under which the server receives the XSD blob.
        /// </summary>
        private const string XsdBufferPropName = "_newXsdData";  

        /// <summary>
        /// Initializes a new instance of the <see cref="AddEISMessageItemTypeCommand" /> class. Used for Inbound Message Item Types
        /// </summary>
        public AddEISMessageItemTypeCommand(string itemTypeName, string xsdName, string xsdRootName, string xsdData, string autoNameString, 
                                                EISMessageItemTypeFormat messageItemTypeFormat)
            : base(RepositoryCommandType.AddEISMessageItemTypeCommand, true)
        {
            _itemTypeName = itemTypeName;
            _xsdName = xsdName;
            _xsdRootName = xsdRootName;
            _xsdBlobData = xsdData;
            _autoName = autoNameString;
            _messageItemTypeFormat = messageItemTypeFormat;
        }

		/// <summary>
        /// Initializes a new instance of the <see cref="AddEISMessageItemTypeCommand" /> class. Used for OffRamp Message Item Types
        /// </summary>
        public AddEISMessageItemTypeCommand(string itemTypeName, string xsdName, string xsdRootName, string xsdData, string autoNameString, 
                                                EISMessageItemTypeFormat messageItemTypeFormat, long offRampNum)
            : base(RepositoryCommandType.AddEISMessageItemTypeCommand, true)
        {
            _itemTypeName = itemTypeName;
            _xsdName = xsdName;
            _xsdRootName = xsdRootName;
            _xsdBlobData = xsdData;
            _autoName = autoNameString;
            _messageItemTypeFormat = messageItemTypeFormat;
			// Only this constructor sets the off-ramp number; the others leave it at zero.
			_eisofframpNum = offRampNum;
        }
		
        /// <summary>
        /// Used when no XSD is supplied: the XSD fields keep their empty-string defaults and the
        /// off-ramp number stays zero.
        /// </summary>
        public AddEISMessageItemTypeCommand(string itemTypeName, string autoNameString, 
                                                EISMessageItemTypeFormat messageItemTypeFormat, long serializationRuleNum)
            : base(RepositoryCommandType.AddEISMessageItemTypeCommand, true)
        {
            _itemTypeName = itemTypeName;
            _autoName = autoNameString;
            _messageItemTypeFormat = messageItemTypeFormat;
            _serializationRuleNum = serializationRuleNum;
        }

        /// <summary>
        /// Gets the MessageItemType.
        /// </summary>
        /// <value>
        /// The MessageItemType.
        /// </value>
        public EISMessageItemType EISMessageItemType
        {
            get { return _eisMessageItemType; }
        }

        /// <summary>
        /// Processes the command when executed by the repository.
        /// </summary>
        /// <param name="repository">The repository.</param>
        /// <param name="context">The command context.</param>
        /// <param name="cancellation">The cancellation token.</param>
        protected async override Task<EISMessageItemType> ExecuteOverrideAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            // Every field is passed whichever constructor ran, so unset values arrive as empty
            // strings or zero.
            _eisMessageItemType = await EISMessageItemType.CreateAsync(repository, _itemTypeName, _xsdName, _xsdRootName, _autoName, _messageItemTypeFormat, _xsdBlobData, _serializationRuleNum, _eisofframpNum, cancellation);
            return _eisMessageItemType;
        }

        /// <summary>
        /// Serializes the command to a <see cref="ClientRepositoryCommandData" /> object.
        /// </summary>
        /// <param name="cancellation">The cancellation token.</param>
        /// <returns>A <see cref="Task{ClientRepositoryCommandData}"/> object representing the Task.</returns>
        public async override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(CommandType);
			// IsNullOrEmpty is used here, unlike the sibling commands, so a whitespace-only XSD is
			// still sent as a blob.
			if (!string.IsNullOrEmpty(_xsdBlobData))
			{
                // The stream is disposed at the end of the block, so AddBlob must finish reading
                // it first.
                using (var stream = Utility.StreamFromString(_xsdBlobData))
				{
                    command.AddBlob(XsdBufferPropName, stream);
                }
			}
            await command.AddDataObjectsAsync(_eisMessageItemType);
            return command;
        }
    }
}
