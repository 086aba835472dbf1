/*
 * Resource kinds with explicit long values; zero, the default of an unset field, is Unknown.
 */
namespace Meldanix.Core.FHIR
{
	public enum ResourceType : long
	{
		Unknown = 0,
		DocumentReference = 1,
		Binary = 2,
		Patient = 3,
		Account = 4,
		Encounter = 5,
		Procedure = 6,
		ValueSet = 7,
		Location = 8,
		ServiceRequest = 9,
		Appointment = 10,
		Group = 11,
		ExplanationOfBenefit = 12,
		Coverage = 13,
		Communication = 14,
	}
}
