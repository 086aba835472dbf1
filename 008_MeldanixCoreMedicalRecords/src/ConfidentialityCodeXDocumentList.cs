using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords
{
	/// <summary>
	/// container to list multiple ConfidentialityCodeXDocument
	/// </summary>
	public class ConfidentialityCodeXDocumentList : DataObjectList<ConfidentialityCodeXDocument> {}
}
