/*
 * A keyword value with its keyword type and translation table id.
 */
namespace Meldanix.Core.FHIR
{
	public interface IKeywordValueMapping
	{
		long KeywordTypeID { get; }
		string Value { get; }
		string KeywordTypeName { get; }
		long TranslationTableID { get; }
	}
}
