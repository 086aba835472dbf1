/*
 * A class ID and display name with a queue of attribute IDs, read first in, first out.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.Common.Core.GIS {
    public class GeocodeWorkViewConfig {
        public long ClassId { get; set; }
        public Queue<long> AttributeIds { get; set; }
        public string DisplayName { get; set; }
    }
}
