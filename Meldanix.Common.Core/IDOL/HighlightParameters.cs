/*
 * Inputs for a highlight request: view text, an optional page, navigation and a client name.
 */
using System;

namespace Meldanix.Common.Core.IDOL {
    public class HighlightParameters {
        public string ViewText { get; set; }
        public int? RequestedPage { get; set; }
        public HighlightNavigation Navigation { get; set; }
        public string Client { get; set; }
    }
}
