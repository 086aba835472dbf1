/*
 * Wraps one endpoint-resource row with its operations, indexed by FHIROperationType at
 * construction, so Endpoint can resolve a resource's operation by type.
 */
using Meldanix.Common;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.FHIR.Configuration
{
    internal sealed class EndpointResource : IEndpointResource
    {
        private readonly IReadOnlyDictionary<FHIROperationType, IResourceOperation> _operations;
        private readonly fhirendpointresource _dataObject;

        public EndpointResource(fhirendpointresource dataObject, IEnumerable<IResourceOperation> operations)
        {
            Guard.VerifyArgumentNotNull(dataObject, nameof(dataObject));
            Guard.VerifyArgumentNotNull(operations, nameof(operations));

            _dataObject = dataObject;
            // Two operations of the same type make ToDictionary throw, so each operation type
            // appears at most once per resource.
            _operations = operations.ToDictionary(op => op.OperationType);
        }

        public long ID => _dataObject.fhirepresourcenum;

        /// <summary>
        /// Enum.GetName returns null when the stored number is not a defined ResourceType member.
        /// </summary>
        public string Name => Enum.GetName(typeof(ResourceType), (ResourceType)_dataObject.fhirrestypenum);

        public ResourceType ResourceType => (ResourceType)_dataObject.fhirrestypenum;

        public IEnumerable<IResourceOperation> Operations => _operations.Values;

        public bool IsEnabled => _dataObject.flags.IsFlagSet(FHIREndpointResourceFlags.Enabled);

        public IResourceOperation GetResourceOperation(FHIROperationType operationType)
        {
            // Yields null for an operation type that is not configured. Endpoint's lookups pass
            // this null through or turn it into an empty sequence.
            _operations.TryGetValue(operationType, out var operation);
            return operation;
        }
    }
}
