/*
 * A configured endpoint reached by a path extension, with its resources, its enabled and OAuth2
 * state, and its allowed user ids.
 */
using System.Collections.Generic;

namespace Meldanix.Core.FHIR.Configuration
{
	public interface IEndpoint
	{
		long ID { get; }
		string Name { get; }
		string PathExtension { get; }
		IEnumerable<IEndpointResource> Resources { get; }
		bool IsEnabled { get;  }
		bool IsOAuth2 { get; }
		IEnumerable<long> Users { get; }
		/// <summary>
		/// Both lookups are keyed by resource type and operation type together.
		/// </summary>
		IEnumerable<ITemplateMapping> GetTemplateMappings(ResourceType resourceType, FHIROperationType operationType);
		IResourceOperation GetResourceOperation(ResourceType resourceType, FHIROperationType operationType);
	}
}
