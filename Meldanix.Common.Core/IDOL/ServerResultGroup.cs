using System;

namespace Meldanix.Common.Core.IDOL {
    public class ServerResultGroup {
        public ServerResult HighestScore { get; set; }
    }
}
