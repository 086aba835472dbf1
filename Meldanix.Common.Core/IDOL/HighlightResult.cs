using System;

namespace Meldanix.Common.Core.IDOL {
    public class HighlightResult {
        public object Exception { get; set; }
        public object TotalPages { get; set; }
        public object TotalPagesWithHits { get; set; }
        public object LastPageWithHit { get; set; }
        public object FirstPageWithHit { get; set; }
        public object PageData { get; set; }
        public object Display { get; set; }
        public object ResultingPage { get; set; }
    }
}
