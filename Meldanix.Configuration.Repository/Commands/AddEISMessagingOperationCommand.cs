using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using FenteLor;
using Meldanix.Workflow;

namespace Meldanix.Configuration.Repository.Commands
{
    /// <summary>
    /// Repository command implementation that adds a new operation to the server.
    /// </summary>
    public class AddEISMessagingOperationCommand : AddCommandBase<EISMessagingOperation>
    {
        private string _projectName;
        private EISMessagingOperation _eisMessagingOperation;
        private IEnumerable<eisgwopitem> _operationItems;
        private string _canonicalOperationName;
        private string _displayName;
        private long _objectId;
        private long _subobjectId;
        private long _objectType;
        private long _action;

        /// <summary>
        /// Adds a new operation.
        /// </summary>
        /// <param name="projectName">
        /// The name of the EIS message gateway project.
        /// </param>
        /// <param name="canonicalOperationName">
        /// The canonical name of the EISMessagingOperation to add.
        /// </param>
        /// <param name="displayName">
        /// The display name of the EISMessagingOperation to add.
        /// </param>
        /// <param name="objectID">
        /// The object ID of the EISMessagingOperation to add.
        /// </param>
        /// <param name="subobjectID">
        /// The subobject id of the EISMessagingOperation to add.
        /// </param>
        /// <param name="objectType">
        /// The object type of the EISMessagingOperation to add.
        /// </param>
        /// <param name="action">
        /// The action of the EISMessagingOperation to add.
        /// </param>
        /// <param name="operationItem">
        /// The operation item detail of the EISMessagingOperation to add.
        /// </param>
        public AddEISMessagingOperationCommand(string projectName, string canonicalOperationName, string displayName, long objectID, long subobjectID, long objectType, long action, IEnumerable<eisgwopitem> operationItem)
            : base(RepositoryCommandType.AddEIOperation, true)
        {
            // Arguments are only stored; nothing is checked until execution.
            _projectName = projectName;
            _canonicalOperationName = canonicalOperationName;
            _displayName = displayName;
            _objectType = objectType;
            _objectId = objectID;
            _subobjectId = subobjectID;
            _action = action;
            // The item sequence is kept as given, not copied, so later changes to it by the caller
            // are seen when the command executes.
            _operationItems = operationItem;
        }

        /// <inheritdoc cref="AddObjectCommandBase{Repository, EISGWOperation}.ExecuteOverrideAsync"/>
        protected override async Task<EISMessagingOperation> ExecuteOverrideAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            await EISMessagingProject.FromNameAsync(repository, _projectName, cancellation);
            // The created operation is stored so SerializeAsync and the EISMessagingOperation
            // property can use it after execution.
            _eisMessagingOperation = await EISMessagingOperation.CreateAsync(repository, _projectName, _canonicalOperationName, _displayName, _objectType, _objectId, _subobjectId, _action, _operationItems, cancellation);
            return _eisMessagingOperation;
        }

        /// <inheritdoc cref="AddObjectCommandBase{Repository, EISGWOperation}.SerializeAsync"/>
        public override async Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            ClientRepositoryCommandData command = new ClientRepositoryCommandData(CommandType);
 
            await command.AddDataObjectsAsync(_eisMessagingOperation);
            return command;
        }

        /// <summary>
        /// The EISMessagingOperation that was added to the server.
        /// </summary>
        public EISMessagingOperation EISMessagingOperation { get { return _eisMessagingOperation; } }
    }
}
