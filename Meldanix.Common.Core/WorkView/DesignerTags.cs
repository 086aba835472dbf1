using System;

namespace Meldanix.Common.Core.WorkView {
    /// <summary>
    /// Matching of the view designer's HTML: tag, attribute and style names and values compare
    /// without regard to case, as HTML does (the parser gives tag names in lower case).
    /// </summary>
    public static class DesignerTags {
        public static bool Equals(string first, string second) {
            return string.Equals(first, second, StringComparison.OrdinalIgnoreCase);
        }
    }
}
