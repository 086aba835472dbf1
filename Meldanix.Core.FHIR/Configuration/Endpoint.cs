/*
 * Holds one endpoint row together with its resources and permitted user IDs, and looks up the
 * operation and template mappings for a resource type and operation type. Resources are indexed by
 * ResourceType once, at construction. Each lookup goes from the endpoint resource to its
 * operation, and returns an empty sequence or null rather than throwing when a step is missing.
 */
using Meldanix.Common;
using FenteLor;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Security.Principal;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.FHIR.Configuration
{
    [DebuggerDisplay("ID = {ID}", Name = "{Name}")]
    internal sealed class Endpoint : IEndpoint
    {
        private readonly IReadOnlyDictionary<ResourceType, IEndpointResource> _resources;
        private readonly fhirendpoint _dataObject;

        public Endpoint(fhirendpoint dataObject, IEnumerable<IEndpointResource> resources, IEnumerable<long> users)
        {
            Guard.VerifyArgumentNotNull(dataObject, nameof(dataObject));
            Guard.VerifyArgumentNotNull(resources, nameof(resources));
            Guard.VerifyArgumentNotNull(users, nameof(users));

            _dataObject = dataObject;
            // ToDictionary throws if two resources share a ResourceType, so each type may appear
            // only once per endpoint.
            _resources = resources.ToDictionary(ep => ep.ResourceType);
            // Users is copied into a list here, so later changes to the passed sequence do not
            // show.
            Users = users.ToList();
        }

        public long ID => _dataObject.fhirendpointnum;

        public string Name => _dataObject.fhirendpointname;

        public string PathExtension => _dataObject.fhirendpointpathext;

        public IEnumerable<IEndpointResource> Resources => _resources.Values;

        public bool IsEnabled => _dataObject.flags.IsFlagSet(FHIREndpointFlags.Enabled);

        public bool IsOAuth2 => _dataObject.flags.IsFlagSet(FHIREndpointFlags.OAuth2);

        public IEnumerable<long> Users { get; }
        public IEnumerable<ITemplateMapping> GetTemplateMappings(ResourceType resourceType, FHIROperationType operationType)
        {
            // A zero value in either enum is treated as unset and yields no mappings.
            if ((resourceType == 0) || (operationType == 0))
            {
                return Enumerable.Empty<ITemplateMapping>();
            }

            if (!_resources.TryGetValue(resourceType, out IEndpointResource endpointResource))
            {
                return Enumerable.Empty<ITemplateMapping>();
            }

            var operation = endpointResource.GetResourceOperation(operationType);

            // A configured resource that lacks this operation also gives an empty sequence, never
            // null.
            return operation?.TemplateMappings ?? Enumerable.Empty<ITemplateMapping>();
        }

        public IResourceOperation GetResourceOperation(ResourceType resourceType, FHIROperationType operationType)
        {
            if ((resourceType == 0) || (operationType == 0))
            {
                return null;
            }

            if (!_resources.TryGetValue(resourceType, out var endpointResource))
            {
                return null;
            }

            return endpointResource.GetResourceOperation(operationType);
        }
    }
}
