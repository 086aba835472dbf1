/*
 * One resource type exposed by an endpoint, with its operations; an operation is looked up by
 * operation type.
 */
using System.Collections.Generic;

namespace Meldanix.Core.FHIR.Configuration
{
	public interface IEndpointResource
	{
		long ID { get; }
		string Name { get; }
		ResourceType ResourceType { get; }
		IEnumerable<IResourceOperation> Operations { get; }
		bool IsEnabled { get; }
		IResourceOperation GetResourceOperation(FHIROperationType operationType);
	}
}
