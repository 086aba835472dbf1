/*
 * One translation pair: the incoming value and its replacement.
 */
namespace Meldanix.Core.FHIR.Configuration
{
	public interface ITranslation
	{
		string FromValue { get; }
		string ToValue { get; }
	}
}
