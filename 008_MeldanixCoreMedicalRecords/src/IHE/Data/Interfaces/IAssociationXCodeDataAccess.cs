namespace Meldanix.Core.MedicalRecords.IHE.Data.Interfaces
{
	/// <summary>
	/// Code rows belonging to an association.
	/// </summary>
	public interface IAssociationXCodeDataAccess
	{
		void Delete(long ID);
		System.Collections.Generic.IEnumerable<IHEAssociationXCode> FromID(long ID);
	}
}
