using System;

namespace Meldanix.Common.Core.Scheduler {
    public class NilReadURLProvider {
        public NilReadURLProvider(object arg1) { }
        public object GenerateThumbnailURL(object arg1, object arg2) { throw new NotImplementedException(); }
    }
}
