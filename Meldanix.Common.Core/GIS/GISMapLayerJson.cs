using System;

namespace Meldanix.Common.Core.GIS {
    public class GISMapLayerJson {
        public object id { get; set; }
        public object name { get; set; }
        public long classId { get; set; }
        public object type { get; set; }
        public object layerURL { get; set; }
        public object defaultVisibility { get; set; }
        public object fields { get; set; }
        public string mapName { get; set; }
    }
}
