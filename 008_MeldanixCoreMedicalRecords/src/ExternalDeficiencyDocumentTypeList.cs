using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Typed list of external deficiency document types.
    /// </summary>
    public class ExternalDeficiencyDocumentTypeList : DataObjectList<ExternalDeficiencyDocumentType>
    {
    }
}
