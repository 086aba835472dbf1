namespace Meldanix.Core.MedicalRecords.IHE.Data.Interfaces
{
	/// <summary>
	/// Reads every MIME type.
	/// </summary>
	public interface IMimeTypeDataAccess
	{
		System.Collections.Generic.IEnumerable<Meldanix.Core.MedicalRecords.IHE.Interfaces.IMimeType> GetAllMimetypes();
	}
}
