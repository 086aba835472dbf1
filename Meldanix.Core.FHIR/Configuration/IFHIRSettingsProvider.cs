/*
 * Returns the settings entry holding the FHIR environment id.
 */
namespace Meldanix.Core.FHIR.Configuration
{
	public interface IFHIRSettingsProvider
	{
		ISettings GetFHIREnvironmentId();
	}
}
