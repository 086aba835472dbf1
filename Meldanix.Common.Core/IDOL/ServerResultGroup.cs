/*
 * A list of results sharing an ID, together with its highest-scoring result.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.Common.Core.IDOL {
    public class ServerResultGroup : List<ServerResult> {
        public ServerResult HighestScore { get; set; }
    }
}
