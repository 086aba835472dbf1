using System;

namespace Meldanix.Common.Core.WorkView.Models {
    /// <summary>
    /// A result row for the compressed JSON and load-file serializers. A count summary filter's
    /// row also carries the summary's name, count and percentage.
    /// </summary>
    public class CompressedQueryObjectModel : FilterObjectModelBase {
        public string SummaryName { get; set; }
        public long SummaryCount { get; set; }
        public decimal SummaryPercentage { get; set; }
    }
}
