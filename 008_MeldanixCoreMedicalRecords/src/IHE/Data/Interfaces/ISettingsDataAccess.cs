namespace Meldanix.Core.MedicalRecords.IHE.Data.Interfaces
{
	/// <summary>
	/// Settings grouped under a long key.
	/// </summary>
	public interface ISettingsDataAccess
	{
		System.Linq.ILookup<long, IHESettings> GetAllSettings();
	}
}
