using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using FenteLor;

namespace Meldanix.Configuration.Repository.Commands
{
    /// <summary>
    /// Defines a repository command to add an EIS Gateway OnRampOperation.
    /// </summary>
    public class AddEISOnRampOperationCommand : AddCommandBase<EISOnRampOperation>
    {
        private IEnumerable<eisgwopitem> _operationItems;
        private string _canonicalName;
        private string _displayName;
        private long _objectId;
        private long _subobjectId;
        private long _objectType;
        private long _actionType;
        /// <summary>
        /// Set only by ExecuteOverrideAsync; read by SerializeAsync and the EISOperation property.
        /// </summary>
        private EISOnRampOperation _eisOnRampOperation;

        /// <summary>
        /// Initializes a new instance of the <see cref="AddEISOnRampOperationCommand" /> class.
        /// </summary>
        public AddEISOnRampOperationCommand(string canonicalName, string displayName, long objectID, long subobjectID, long objectType, long actionType, IEnumerable<eisgwopitem> operationItem)
            : base(RepositoryCommandType.AddEISOnRampOperationCommand, true)
        {
            _canonicalName = canonicalName;
            _displayName = displayName;
            _objectType = objectType;
            _objectId = objectID;
            _subobjectId = subobjectID;
            _actionType = actionType;
            // The sequence is stored by reference and only enumerated when CreateAsync runs, so
            // changes to the source collection before execution are seen.
            _operationItems = operationItem;
        }

        /// <summary>
        /// Processes the command when executed by the repository.
        /// </summary>
        /// <param name="repository">The repository.</param>
        /// <param name="context">The command context.</param>
        /// <param name="cancellation">The cancellation token.</param>
        protected async override Task<EISOnRampOperation> ExecuteOverrideAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            // The stored action type is not passed to CreateAsync here, so it does not affect the
            // created operation.
            _eisOnRampOperation = await EISOnRampOperation.CreateAsync(repository, _canonicalName, _displayName, _objectType, _objectId, _subobjectId, _operationItems, cancellation);
            return _eisOnRampOperation;
        }

        /// <summary>
        /// Serializes the command to a <see cref="ClientRepositoryCommandData" /> object.
        /// </summary>
        /// <param name="cancellation">The cancellation token.</param>
        /// <returns>A <see cref="Task{ClientRepositoryCommandData}"/> object representing the Task.</returns>
        public async override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            // Serialization depends on execution having run, because _eisOnRampOperation is null
            // until then.
            var command = new ClientRepositoryCommandData(this.CommandType);
            await command.AddDataObjectsAsync(_eisOnRampOperation);
            return command;
        }

        /// <summary>
        /// Gets the Operation.
        /// </summary>
        /// <value>
        /// The Operation.
        /// </value>
        public EISOnRampOperation EISOperation
        {
            get { return _eisOnRampOperation; }
        }
    }
}
