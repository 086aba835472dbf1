/*
 * Client template settings: resource type, parameter name, base URL, template text and linked
 * template ids.
 */
namespace Meldanix.Core.FHIR.Configuration
{
	public interface IClientTemplate
	{
		long ID { get; }
		long ClientType { get; }
		ResourceType ResourceType { get; }
		string ParameterName { get; }
		string BaseUrl { get; }
		string ResourceTemplate { get; }
		long TemplateID { get; }
		long AutofillKeywordSetID { get; }
	}
}
