namespace Meldanix.Core.ReportCapture.Handlers
{
    using System.Collections.Generic;

    /// <summary>
    /// A generic list of report capture documents.
    /// </summary>
    public class ReportCaptureDocumentList : List<ReportCaptureDocument>
    {
        /// <summary>
        /// Instantiates the objector from a collection of report capture documents.
        /// </summary>
        public ReportCaptureDocumentList(IEnumerable<ReportCaptureDocument> documents)
            : base(documents)
        {
        }
    }
}
