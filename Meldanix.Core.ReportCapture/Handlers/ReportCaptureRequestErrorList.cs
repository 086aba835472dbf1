namespace Meldanix.Core.ReportCapture.Handlers
{
    using System.Collections.Generic;

    /// <summary>
    /// A generic list of report capture errors.
    /// </summary>
    public class ReportCaptureRequestErrorList : List<ReportCaptureError>
    {
        /// <summary>
        /// A constructor to instantiate a list of report capture errors from a collection.
        /// </summary>
        public ReportCaptureRequestErrorList(IEnumerable<ReportCaptureError> errors)
            : base(errors)
        {
        }

    }
}
