/*
 * Carries a highlight outcome: an exception, nullable page counts and first and last hit pages,
 * the resulting page, a display type and the hit rectangles.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Meldanix.Common.Core.IDOL {
    // The full-text server's highlighted page of a hit; disposing it releases the page data.
    public class HighlightResult : IDisposable {
        public Exception Exception { get; set; }
        public int? TotalPages { get; set; }
        public int? TotalPagesWithHits { get; set; }
        public int? LastPageWithHit { get; set; }
        public int? FirstPageWithHit { get; set; }
        public Meldanix.Core.PageData PageData { get; set; }
        public Meldanix.DisplayType Display { get; set; }
        /// <summary>
        /// Unlike the page counts, ResultingPage is not nullable, so it reads zero when never
        /// assigned.
        /// </summary>
        public int ResultingPage { get; set; }
        public List<Rectangle> Coordinates { get; set; }
        /// <summary>
        /// A null PageData makes this do nothing, and the other properties are left as they are.
        /// </summary>
        public void Dispose() { PageData?.Dispose(); }
    }
}
