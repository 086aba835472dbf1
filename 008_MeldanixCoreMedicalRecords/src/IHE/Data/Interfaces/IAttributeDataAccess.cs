namespace Meldanix.Core.MedicalRecords.IHE.Data.Interfaces
{
	/// <summary>
	/// Reads every attribute definition.
	/// </summary>
	public interface IAttributeDataAccess
	{
		System.Collections.Generic.IEnumerable<IHEAttribute> GetAttributes();
	}
}
