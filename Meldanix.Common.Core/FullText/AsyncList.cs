using System;

namespace Meldanix.Common.Core.FullText {
    public class AsyncList<T> {
        public object ExpectedItems { get; set; }
        public object Token { get; set; }
        public bool Complete { get; set; }
        public object Items { get; set; }
    }
}
