/*
 * Looks up a translation table by its numeric id.
 */
namespace Meldanix.Core.FHIR.Configuration
{
	public interface ITranslationProvider
	{
		ITranslationTable FromID(long id);
	}
}
