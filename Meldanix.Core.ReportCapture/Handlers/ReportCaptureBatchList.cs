/*
 * Named list of ReportCaptureBatch items whose constructor copies the given sequence in order.
 */
using System.Collections.Generic;

namespace Meldanix.Core.ReportCapture.Handlers
{
    public class ReportCaptureBatchList : List<ReportCaptureBatch>
    {
        public ReportCaptureBatchList(IEnumerable<ReportCaptureBatch> batches) : base(batches)
        {
        }
    }
}
