/*
 * Settings for one operation on a resource: enabled state, template mappings, document lock,
 * unique-id rules and lifecycle choice.
 */
using System.Collections.Generic;

namespace Meldanix.Core.FHIR.Configuration
{
	public interface IResourceOperation
	{
		long ID { get; }
		FHIROperationType OperationType { get; }
		bool IsEnabled { get; }
		IEnumerable<ITemplateMapping> TemplateMappings { get; }
		bool ApplyClinicalDocumentLock { get; }
		bool RequiresUniqueId { get; }
		bool AddToDefaultLifecycle { get; }
		long UniqueIdentifierFhirPathID { get; }
	}
}
