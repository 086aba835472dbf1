namespace Meldanix.Core.MedicalRecords
{
    using Meldanix.Data;
    using Meldanix.Data.Legacy;

    /// <summary>
    /// Typed list of chartless documents.
    /// </summary>
    public class ChartlessDocumentList : DataObjectList<ChartlessDocument>
    {
    }
}
