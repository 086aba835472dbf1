/*
 * Fetches a client template by parameter name, or one of two fixed document templates.
 */
namespace Meldanix.Core.FHIR.Configuration
{
	public interface IClientTemplateDataAccess
	{
		IClientTemplate GetClientTemplate(string fhirparametername);
		IClientTemplate GetDocumentTypeTemplate();
		IClientTemplate GetDocumentNotificationTemplate();
	}
}
