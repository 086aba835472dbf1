using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Typed list of external documents whose links are to be removed.
    /// </summary>
    public class SynchronizeExternalDocumentList : DataObjectList<SynchronizeExternalDocument>
    {
    }
}
