/*
 * A typed settings entry: its kind and its string value.
 */
using Meldanix.Common.Core.FHIR;

namespace Meldanix.Core.FHIR.Configuration
{
	public interface ISettings
	{
		FHIRSettingsType Type { get; }
		string Value { get; }
	}
}
