using System;

namespace Meldanix.Common.Core.GIS {
    public class GeocodedWorkViewObject {
        public object Coordinates { get; set; }
        public long ClassId { get; set; }
        public DateTime ObjectDate { get; set; }
        public long ObjectId { get; set; }
    }
}
