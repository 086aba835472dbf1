namespace Meldanix.Core.MedicalRecords.IHE.Data.Interfaces
{
	/// <summary>
	/// HL7 table map values grouped by table ID.
	/// </summary>
	public interface IHL7TableMapDataAccess
	{
		System.Linq.ILookup<long, Meldanix.Core.MedicalRecords.IHE.HL7Template.API.Interfaces.IHL7TableMapValue> GetTableMapValuesByID();
	}
}
