namespace Meldanix.Core.MedicalRecords.IHE.Data.Interfaces
{
	/// <summary>
	/// Code rows belonging to a document entry.
	/// </summary>
	public interface IDocumentEntryXCodeDataAccess
	{
		System.Collections.Generic.IEnumerable<IHEDocumentEntryXCode> FromID(long ID);
		void Delete(long ID);
	}
}
