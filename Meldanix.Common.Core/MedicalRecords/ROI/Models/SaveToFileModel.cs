namespace Meldanix.Common.Core.MedicalRecords.ROI.Models
{
    /// <summary>A document of a release of information request that is saved to a file.</summary>
    public class SaveToFileModel
    {
        public long DocumentID { get; set; }

        public string DocumentName { get; set; }

        public long DocumentTypeID { get; set; }
    }
}
