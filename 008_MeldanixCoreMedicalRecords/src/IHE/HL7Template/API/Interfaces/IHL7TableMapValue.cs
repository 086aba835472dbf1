namespace Meldanix.Core.MedicalRecords.IHE.HL7Template.API.Interfaces
{
	/// <summary>
	/// Maps an HL7 value to its stored value within a named table.
	/// </summary>
	public interface IHL7TableMapValue
	{
		long ID { get; }
		string HL7Value { get; }
		string OnBaseValue { get; }
		string TableName { get; }
	}
}
