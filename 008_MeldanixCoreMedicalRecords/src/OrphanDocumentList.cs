using Meldanix.Types;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Represents a list of orphan documents
    /// </summary>
    public class OrphanDocumentList : Meldanix.Data.Legacy.DataObjectList<OrphanDocument>
    { }
}
