/*
 * Named list of ExternalSystemValues whose constructor copies the given sequence's items in order.
 */
using System.Collections.Generic;

namespace Meldanix.Core.ReportCapture.Handlers
{
    public class ExternalSystemValuesList : List<ExternalSystemValues>
    {
        public ExternalSystemValuesList(IEnumerable<ExternalSystemValues> values) : base(values)
        {
        }
    }
}
