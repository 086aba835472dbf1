/*
 * Kinds of external client; the single member is numbered 1, so zero names none.
 */
namespace Meldanix.Core.FHIR
{
	internal enum ExternalClientType
	{
		Epic = 1
	}
}
