using System;

namespace Meldanix.Common.Core.GIS {
    public class GISMapLayerFieldsJson {
        public object type { get; set; }
        public object name { get; set; }
        public object alias { get; set; }
    }
}
