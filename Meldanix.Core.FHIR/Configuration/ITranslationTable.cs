/*
 * A numbered table that turns one string value into another.
 */
namespace Meldanix.Core.FHIR.Configuration
{
	public interface ITranslationTable
	{
		long ID { get; }
		string TranslateValue(string fromValue);
	}
}
