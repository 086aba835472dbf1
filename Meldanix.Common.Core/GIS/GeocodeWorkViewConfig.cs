using System;

namespace Meldanix.Common.Core.GIS {
    public class GeocodeWorkViewConfig {
        public long ClassId { get; set; }
        public object AttributeIds { get; set; }
        public string DisplayName { get; set; }
    }
}
