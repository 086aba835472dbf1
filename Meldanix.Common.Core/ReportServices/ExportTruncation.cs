/*
 * Declares an export truncation type that is built from three objects and a flag.
 */
using System;

namespace Meldanix.Common.Core.ReportServices {
    public class ExportTruncation {
        public ExportTruncation(object arg1, object arg2, object arg3, bool arg4) { }
    }
}
