namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// docID is looked up as the external document id on link rows.
    /// </summary>
    public class SynchronizeExternalDocument
    {
        public string docID { get; set; }
    }
}
