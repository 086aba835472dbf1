/*
 * Carries the flags that tell document loading what to fetch and filter. The constructor sets
 * every flag false except GetSystemDocuments, which starts true. Callers override flags through
 * object initializers, as DocPrepService does.
 */
namespace Meldanix.Canvas.Services
{
    public class GetDocumentOptionalProperties
    {
        public GetDocumentOptionalProperties()
        {
            this.GetPageCount = false;
            this.GetDocumentStatus = false;
            this.SupressRevisionInfo = false;
            // The only flag that defaults to true, so system documents are included unless a
            // caller sets it false.
            this.GetSystemDocuments = true;
            this.GetMedicalRecordDocChart = false;
            this.OverrideSecurityOnAllDocuments = false;
            this.GetImagesOnly = false;
            this.GetRescanInfo = false;
            this.GetPageRotationAndFlipValues = false;
            this.GetDocumentsForQAReview = false;
            this.GetUnidentifiedDocumentsOnly = false;
            this.GetIndexingDocumentsOnly = false;
            this.GetQaReIndexDocuments = false;
            // Callers preparing documents for separation must set this flag true themselves;
            // DocPrepService does so together with GetRescanInfo.
            this.GetDocumentsForDocumentSeparation = false;
        }
        
        public bool GetPageCount { get; set; }
        public bool GetImagesOnly { get; set; }
        public bool GetDocumentStatus { get; set; }
        public bool GetSystemDocuments { get; set; }
        public bool SupressRevisionInfo { get; set; }
        public bool GetRescanInfo { get; set; }
        public bool GetPageRotationAndFlipValues { get; set; }
        public bool OverrideSecurityOnAllDocuments { get; set; }
        public bool GetMedicalRecordDocChart { get; set; }
        public bool GetDocumentsForQAReview { get; set; }
        public bool GetUnidentifiedDocumentsOnly { get; set; }
        public bool GetIndexingDocumentsOnly { get; set; }
        public bool GetQaReIndexDocuments { get; set; }
        public bool GetDocumentsForDocumentSeparation { get; set; }
    }
}
