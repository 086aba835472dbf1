using System;

namespace Meldanix.Common.Core.IDOL {
    public class IndexCache {
        public IndexCache(object arg1) { }
        public int AutoReopenTime { get; set; }
        public DateTime AutoCloseTime { get; set; }
    }
}
