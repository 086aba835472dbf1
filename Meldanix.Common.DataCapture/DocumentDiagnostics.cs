using System;

namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// What a data capture process records about one document it processed, for the capture log.
    /// </summary>
    public class DocumentDiagnostics
    {
        public long DocumentID { get; set; }

        public long PageCount { get; set; }

        public long DocumentTypeID { get; set; }

        public ProductContext ProductContext { get; set; }

        public bool ProcessedByOCR { get; set; }

        public long BatchID { get; set; }

        public long ScanQueueID { get; set; }

        public long OriginalDocumentID { get; set; }

        public long OriginalPageCount { get; set; }

        public long OriginalDocumentTypeID { get; set; }

        public DateTime ProcessingStartTime { get; set; }

        public DateTime ProcessingEndTime { get; set; }

        public long TotalOCRCharacters { get; set; }

        /// <summary>
        /// The OCR characters per page of the document; 0 for a document with no pages.
        /// </summary>
        public long AverageOCRCharactersPerPage
        {
            get { return PageCount > 0 ? TotalOCRCharacters / PageCount : 0; }
        }

        public string MachineName { get; set; }

        public bool IsVirtualMachine { get; set; }

        public long ProcessID { get; set; }
    }
}
