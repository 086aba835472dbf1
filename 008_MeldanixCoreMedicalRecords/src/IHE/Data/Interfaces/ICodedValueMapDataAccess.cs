namespace Meldanix.Core.MedicalRecords.IHE.Data.Interfaces
{
	/// <summary>
	/// Reads every coded value map.
	/// </summary>
	public interface ICodedValueMapDataAccess
	{
		System.Collections.Generic.IEnumerable<Meldanix.Core.MedicalRecords.IHE.Interfaces.ICodedValueMap> GetAllCodedValueMaps();
	}
}
