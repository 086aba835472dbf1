namespace Meldanix.Core.MedicalRecords.IHE.CoreWrappers.Interfaces
{
	/// <summary>
	/// Relates an Association to a Repository Document via the Source IDs
	/// </summary>
	internal interface IDocumentAssociation
	{
		/// <summary>
		/// The document and the association it is linked to.
		/// </summary>
		CoreWrappers.Interfaces.ICoreDocumentWrapper Document { get; }
		IHE.Interfaces.IAssociation Association { get; }
	}
}
