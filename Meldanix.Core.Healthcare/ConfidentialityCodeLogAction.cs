/*
 * Sub-action codes for confidentiality code audit entries, stored as long values.
 */
namespace Meldanix.Core.Healthcare
{
	public enum ConfidentialityCodeLogAction : long
	{
		AddedByUser = 1,
		RemovedByUser = 2,
		AddedByKeywordOrHL7 = 3,
		RemovedByKeywordOrHL7 = 4
	}
}
