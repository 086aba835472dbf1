/*
 * A template's id, name, resource type code and flag bits.
 */
namespace Meldanix.Core.FHIR.Configuration
{
	public interface ITemplate
	{
		long TemplateID { get; }
		string TemplateName { get; }
		long ResourceType { get; }
		long Flags { get; }
	}
}
