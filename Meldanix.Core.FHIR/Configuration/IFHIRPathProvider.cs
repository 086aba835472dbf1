/*
 * Resolves a stored FHIRPath expression from its numeric id.
 */
namespace Meldanix.Core.FHIR.Configuration
{
	public interface IFHIRPathProvider
	{
		IFHIRPath FromId(long Id);
	}
}
