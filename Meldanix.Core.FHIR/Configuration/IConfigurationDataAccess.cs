/*
 * Reads endpoint configuration, translation tables and per-type resources from a named data
 * source.
 */
using System.Collections.Generic;

namespace Meldanix.Core.FHIR.Configuration
{
	public interface IConfigurationDataAccess
	{
		string DataSource { get; }
		IEnumerable<IEndpoint> GetEndpointConfiguration();
		IEnumerable<ITranslationTable> GetTranslationTables();
		IEndpointResource GetResourceByType(ResourceType type);
	}
}
