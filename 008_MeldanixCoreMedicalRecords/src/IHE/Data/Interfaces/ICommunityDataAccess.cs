namespace Meldanix.Core.MedicalRecords.IHE.Data.Interfaces
{
	/// <summary>
	/// Reads every configured community.
	/// </summary>
	public interface ICommunityDataAccess
	{
		System.Collections.Generic.IEnumerable<IHECommunity> GetCommunities();
	}
}
