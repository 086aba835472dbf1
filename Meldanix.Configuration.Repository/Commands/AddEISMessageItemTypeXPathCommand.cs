using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.Commands
{
    /// <summary>
    /// Defines a repository command to add an EIS message item type XPath.
    /// </summary>
    public class AddEISMessageItemTypeXPathCommand : AddCommandBase<EISMessageItemTypeXPath>
    {
        private EISMessageItemType _messageItemType;
        private string _xpathName = string.Empty;
        private string _xpath = string.Empty;
        private string _expression = string.Empty;
        private long _flags;
        private EISMessageItemTypeXPath _eisMessageItemTypeXPath;
        /// <summary>
        /// Property name under which the server receives the expression blob.
        /// </summary>
        private const string ExpressionBufferPropName = "_newExpressionData";

        /// <summary>
        /// Initializes a new instance of the <see cref="AddEISMessageItemTypeXPathCommand" /> class.
        /// </summary>
        public AddEISMessageItemTypeXPathCommand(EISMessageItemType messageItemType, string xpathName, string xpath, string expression, long flags)
            : base(RepositoryCommandType.AddEISMessageItemTypeXPathCommand, true)
        {
            _messageItemType = messageItemType;
            _xpathName = xpathName;
            _xpath = xpath;
            _expression = expression;
            _flags = flags;
        }

        /// <summary>
        /// Processes the command when executed by the repository.
        /// </summary>
        /// <param name="repository">The repository.</param>
        /// <param name="context">The command context.</param>
        /// <param name="cancellation">The cancellation token.</param>
        protected async override Task<EISMessageItemTypeXPath> ExecuteOverrideAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            // The expression is not passed to CreateAsync; it reaches the server only as a blob in
            // SerializeAsync.
            _eisMessageItemTypeXPath = await EISMessageItemTypeXPath.CreateAsync(repository, _messageItemType, _xpathName, _xpath, _flags, cancellation);
            // The XPath is attached to its message item type once it has been created.
            await _messageItemType.AttachXPathAsync(_eisMessageItemTypeXPath);

            return _eisMessageItemTypeXPath;
        }

        /// <summary>
        /// Serializes the command to a <see cref="ClientRepositoryCommandData" /> object.
        /// </summary>
        /// <param name="cancellation">The cancellation token.</param>
        /// <returns>A <see cref="Task{ClientRepositoryCommandData}"/> object representing the Task.</returns>
        public async override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(CommandType);
            // A null, empty or whitespace-only expression sends no blob.
            if (!string.IsNullOrWhiteSpace(_expression))
            {
                // The stream is disposed when the block ends, so AddBlob must read it beforehand.
                using (var stream = Utility.StreamFromString(_expression))
                {
                    command.AddBlob(ExpressionBufferPropName, stream);
                }
            }

            await command.AddDataObjectsAsync(_eisMessageItemTypeXPath);
            return command;
        }

        /// <summary>
        /// Gets the EIS message item type XPath.
        /// </summary>
        /// <value>
        /// The <see cref="EISMessageItemTypeXPath" /> object.
        /// </value>
        public EISMessageItemTypeXPath EISMsgItemTypeXPath
        {
            get { return _eisMessageItemTypeXPath; }
        }
    }
}
