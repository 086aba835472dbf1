namespace Meldanix.Core.MedicalRecords.IHE.Data.Interfaces
{
	/// <summary>
	/// Loads and deletes associations, including lookups by source or target.
	/// </summary>
	public interface IAssociationDataAccess
	{
		IHE.Interfaces.IAssociation FromID(long ID);
		IHE.Interfaces.IMetadataRelationship GetReplacedTargetID(long targetID);
		void Delete(long ID);
		IHE.Interfaces.IAssociation GetDocumentEntryHasMember(long documentEntryID);
		IHE.Interfaces.IAssociation GetDocumentRelationshipBySourceID(long documentEntryID);
	}
}
