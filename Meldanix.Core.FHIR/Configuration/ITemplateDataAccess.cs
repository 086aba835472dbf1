/*
 * Loads one template by its numeric id.
 */
namespace Meldanix.Core.FHIR.Configuration
{
	public interface ITemplateDataAccess
	{
		ITemplate GetTemplate(long id);
	}
}
