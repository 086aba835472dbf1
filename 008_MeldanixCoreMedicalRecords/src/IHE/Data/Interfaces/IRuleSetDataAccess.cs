namespace Meldanix.Core.MedicalRecords.IHE.Data.Interfaces
{
	/// <summary>
	/// Reads every rule set.
	/// </summary>
	public interface IRuleSetDataAccess
	{
		System.Collections.Generic.IEnumerable<IHERuleSet> GetAllSets();
	}
}
