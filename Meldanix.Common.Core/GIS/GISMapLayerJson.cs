using System;
using System.Collections.Generic;

namespace Meldanix.Common.Core.GIS {
    /// <summary>
    /// A map layer: its ID, name, class, type, URL, default visibility, fields and owning map name.
    /// </summary>
    public class GISMapLayerJson {
        public long id { get; set; }
        public string name { get; set; }
        public string classId { get; set; }
        public string type { get; set; }
        public string layerURL { get; set; }
        public bool defaultVisibility { get; set; }
        /// <summary>
        /// Null until set; no list is created here.
        /// </summary>
        public List<GISMapLayerFieldsJson> fields { get; set; }
        public string mapName { get; set; }
    }
}
