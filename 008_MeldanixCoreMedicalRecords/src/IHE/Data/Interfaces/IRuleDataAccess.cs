namespace Meldanix.Core.MedicalRecords.IHE.Data.Interfaces
{
	/// <summary>
	/// Rules grouped under a long key.
	/// </summary>
	public interface IRuleDataAccess
	{
		System.Collections.Generic.IDictionary<long, System.Collections.Generic.IEnumerable<IHE.Interfaces.IRule>> GetRules();
	}
}
