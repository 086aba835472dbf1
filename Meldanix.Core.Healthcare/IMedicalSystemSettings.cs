/*
 * Read-only settings: documents per patient-window page and gender autofill expansion to code.
 */
namespace Meldanix.Core.Healthcare
{
	public interface IMedicalSystemSettings
	{
		long PatientWindowDocumentsPerPage { get; }
		bool AutofillExpandsPatientGenderToCode { get; }
	}
}
