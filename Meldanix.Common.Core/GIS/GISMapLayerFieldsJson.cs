/*
 * One field of a map layer: its type, name and alias.
 */
using System;

namespace Meldanix.Common.Core.GIS {
    public class GISMapLayerFieldsJson {
        public string type { get; set; }
        public string name { get; set; }
        public string alias { get; set; }
    }
}
