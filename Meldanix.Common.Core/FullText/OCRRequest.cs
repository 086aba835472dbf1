using System;

namespace Meldanix.Common.Core.FullText {
    /// <summary>
    /// What the indexer sends an OCR worker over its pipe: the item to OCR, the OCR format to
    /// use, and the last-modified date and hash of the document, which the worker writes into
    /// the coordinate file it stores. The worker answers with an <see cref="OCRResponse"/>.
    /// </summary>
    public class OCRRequest {
        public string UniqueIdentifier { get; set; }
        public long OCRFormat { get; set; }
        public DateTime LastModified { get; set; }
        public string DocumentHash { get; set; }
    }
}
