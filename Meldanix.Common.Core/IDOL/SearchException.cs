/*
 * A search error carrying a message and an untyped Type value.
 */
using System;

namespace Meldanix.Common.Core.IDOL {
    public class SearchException : Exception {
        public SearchException(string message) : base(message) { }
        public object Type { get; set; }
    }
}
