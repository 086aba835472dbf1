namespace Meldanix.Core.MedicalRecords.IHE.Data.Interfaces
{
	/// <summary>
	/// Attribute rows belonging to an association.
	/// </summary>
	public interface IAssociationXAttributeDataAccess
	{
		System.Collections.Generic.IEnumerable<IHEAssociationXAttribute> FromID(long ID);
		void Delete(long ID);
	}
}
