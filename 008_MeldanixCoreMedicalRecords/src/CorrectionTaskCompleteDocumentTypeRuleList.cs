using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Typed list of CorrectionTaskCompleteDocumentTypeRule; all behavior comes from
    /// DataObjectList.
    /// </summary>
    internal class CorrectionTaskCompleteDocumentTypeRuleList : DataObjectList<CorrectionTaskCompleteDocumentTypeRule>
    {
    }
}
