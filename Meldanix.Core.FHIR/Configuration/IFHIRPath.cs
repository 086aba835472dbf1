/*
 * A stored FHIRPath expression text identified by a numeric id.
 */
namespace Meldanix.Core.FHIR.Configuration
{
	public interface IFHIRPath
	{
		long ID { get; }
		string Text { get; }
	}
}
