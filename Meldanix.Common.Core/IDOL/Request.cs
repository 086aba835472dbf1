/*
 * Holds a request's parameters, kept as an untyped object.
 */
using System;

namespace Meldanix.Common.Core.IDOL {
    public class Request {
        public DateTime GetParameter(string arg1, object arg2) { throw new NotImplementedException(); }
        public object Parameters { get; set; }
    }
}
