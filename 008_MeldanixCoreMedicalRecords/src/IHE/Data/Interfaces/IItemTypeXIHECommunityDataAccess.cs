namespace Meldanix.Core.MedicalRecords.IHE.Data.Interfaces
{
	/// <summary>
	/// Item type to community rows.
	/// </summary>
	public interface IItemTypeXIHECommunityDataAccess
	{
		System.Collections.Generic.IEnumerable<ItemTypeXIHECommunity> GetAllItemTypes();
	}
}
