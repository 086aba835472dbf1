/*
 * Writes a FHIR event from a builder and exposes the acting user id.
 */
namespace Meldanix.Core.FHIR
{
	public interface IFHIREventlogProvider
	{
		long UserId { get; }
		void LogFHIREvent(FHIREventLog.EventLogBuilder builder);
	}
}
