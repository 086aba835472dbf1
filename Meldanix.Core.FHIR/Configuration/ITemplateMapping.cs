/*
 * Maps a template field, addressed by a FHIRPath, to a keyword type and a translation table id.
 */
namespace Meldanix.Core.FHIR.Configuration
{
	public interface ITemplateMapping
	{
		long ID { get; }
		long TemplateID { get; }
		string MappingName { get; }
		long KeywordTypeID { get; }
		string FHIRPath { get; }
		string KeywordTypeName { get; }
		long TranslationTableID { get; }
	}
}
