/*
 * Builds a command that creates an EIS serialization type operation in the repository and then
 * packages the created item as command data. The constructors only capture the names, IDs, object
 * type, operation items and source. ExecuteOverrideAsync creates the item and stores it in a
 * field, and SerializeAsync reads that field, so the command has to execute before it is
 * serialized.
 */
namespace Meldanix.Configuration.Repository.Commands
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using Meldanix.Configuration.Repository.Items;
    using FenteLor;
    using Meldanix.Types;

    /// <summary>
    /// Add EISSerializationTypeOperationCommand
    /// </summary>
    public class AddEISSerializationTypeOperationCommand : AddCommandBase<EISSerializationTypeOperation>
    {
        /// <summary>
        /// OperationItems
        /// </summary>
        private IEnumerable<eisgwopitem> _operationItems;

        /// <summary>
        /// Creation inputs kept from the constructor and handed unchanged to
        /// EISSerializationTypeOperation.CreateAsync during execution.
        /// </summary>
        private string _canonicalName;
        private string _displayName;
        private long _objectId;
        private long _subobjectId;
        private long _objectType;
        private SerializationTypeSource _source;
        /// <summary>
        /// Assigned only in ExecuteOverrideAsync, so it stays null until the command has executed;
        /// both SerializeAsync and the public property read it.
        /// </summary>
        private EISSerializationTypeOperation _eisSerializationTypeOperation;

        /// <summary>
        /// AddEISSerializationTypeOperationCommand
        /// </summary>
        public AddEISSerializationTypeOperationCommand(
            string canonicalName,
            string displayName,
            long objectID,
            long subobjectID,
            long objectType,
            IEnumerable<eisgwopitem> operationItem)
            : base(Meldanix.Common.Core.Configuration.Repository.RepositoryCommandType.AddEISSerializationTypeOperation, true)
        {
            _canonicalName = canonicalName;
            _displayName = displayName;
            _objectType = objectType;
            _objectId = objectID;
            _subobjectId = subobjectID;
            // Default source for the six-argument constructor; the seven-argument overload runs
            // this body first and then replaces the value.
            _source = SerializationTypeSource.EIS;
            _operationItems = operationItem;
        }

        /// <summary>
        /// AddEISSerializationTypeOperationCommand
        /// </summary>
        public AddEISSerializationTypeOperationCommand(
            string canonicalName,
            string displayName,
            long objectID,
            long subobjectID,
            long objectType,
            IEnumerable<eisgwopitem> operationItem,
            SerializationTypeSource source)
            : this(canonicalName, displayName, objectID, subobjectID, objectType, operationItem)
        {
            // Runs after the chained constructor body, so an explicitly passed source overrides
            // the EIS default set there.
            _source = source;
        }

        /// <summary>
        /// <see cref="AddCommandBase{T}.ExecuteOverrideAsync(Repository, ExecuteCommandContext, CancellationToken)"/>
        /// </summary>
        protected override async Task<EISSerializationTypeOperation> ExecuteOverrideAsync(
            Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            // Arguments follow CreateAsync's order, with the object type ahead of the object and
            // subobject IDs, which differs from the constructor's parameter order; keep them
            // aligned when editing either signature.
            _eisSerializationTypeOperation = await EISSerializationTypeOperation.CreateAsync(
                repository, _canonicalName, _displayName, _objectType, _objectId, _subobjectId, _operationItems, _source, cancellation);
            return _eisSerializationTypeOperation;
        }

        /// <summary>
        /// <see cref="AddCommandBase{T}.SerializeAsync(CancellationToken)"/>
        /// </summary>
        public override async Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(CommandType);
            // Serializes the item produced during execution rather than the raw constructor
            // inputs, so the data reflects whatever CreateAsync returned.
            await command.AddDataObjectsAsync(_eisSerializationTypeOperation);
            return command;
        }

        /// <summary>
        /// Serialization Type Operation
        /// </summary>
        public EISSerializationTypeOperation EISSerializationTypeOperation => _eisSerializationTypeOperation;
    }
}
