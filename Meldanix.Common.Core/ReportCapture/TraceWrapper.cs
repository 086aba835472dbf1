/*
 * Declares a static Write method that takes an object and a string.
 */
using System;

namespace Meldanix.Common.Core.ReportCapture {
    public class TraceWrapper {
        public static object Write(object arg1, string arg2) { throw new NotImplementedException(); }
    }
}
