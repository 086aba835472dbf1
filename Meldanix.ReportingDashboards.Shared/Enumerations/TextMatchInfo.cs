/*
 * Holds Index and Length as untyped objects, both settable through their properties.
 */
using System;

namespace Meldanix.ReportingDashboards.Shared.Enumerations {
    public class TextMatchInfo {
        public TextMatchInfo(object arg1, object arg2) { }
        public object Index { get; set; }
        public object Length { get; set; }
    }
}
