namespace Meldanix.Core.MedicalRecords.IHE.Data.Interfaces
{
	/// <summary>
	/// Reads every HL7 field definition.
	/// </summary>
	public interface IIHEHL7FieldDataAccess
	{
		System.Collections.Generic.IEnumerable<Meldanix.Core.MedicalRecords.IHE.HL7Template.API.IHEHL7Field> GetAllFields();
	}
}
