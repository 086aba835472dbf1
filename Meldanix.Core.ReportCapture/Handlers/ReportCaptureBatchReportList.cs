/*
 * Named list of ReportCaptureBatchReport items whose constructor copies the given sequence's items
 * in order.
 */
using System.Collections.Generic;

namespace Meldanix.Core.ReportCapture.Handlers
{
    public class ReportCaptureBatchReportList : List<ReportCaptureBatchReport>
    {
        public ReportCaptureBatchReportList(IEnumerable<ReportCaptureBatchReport> reports)
            : base(reports)
        {
        }
    }
}
