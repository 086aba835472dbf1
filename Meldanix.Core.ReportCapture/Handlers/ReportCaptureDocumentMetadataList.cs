namespace Meldanix.Core.ReportCapture.Handlers
{
    using System.Collections.Generic;

    /// <summary>
    /// A generic list of document metadata.
    /// </summary>
    public class ReportCaptureDocumentMetadataList : List<ReportCaptureDocumentMetadata>
    {
        /// <summary>
        /// Instantiates the document metadata list object.
        /// </summary>
        public ReportCaptureDocumentMetadataList(IEnumerable<ReportCaptureDocumentMetadata> metadata)
            : base(metadata)
        {
        }
    }
}
