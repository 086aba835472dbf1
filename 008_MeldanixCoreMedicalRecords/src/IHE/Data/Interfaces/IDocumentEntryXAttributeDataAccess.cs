namespace Meldanix.Core.MedicalRecords.IHE.Data.Interfaces
{
	/// <summary>
	/// Attribute rows belonging to a document entry.
	/// </summary>
	public interface IDocumentEntryXAttributeDataAccess
	{
		System.Collections.Generic.IEnumerable<IHEDocumentEntryXAttribute> FromID(long ID);
		void Delete(long ID);
	}
}
