using System;
using System.Collections.Generic;
using Meldanix.GIS.Common.Models.Geocoding;

namespace Meldanix.Common.Core.GIS {
    public class GeocodedWorkViewObject {
        public List<GeoCoordinate> Coordinates { get; set; }
        public long ClassId { get; set; }
        public DateTime ObjectDate { get; set; }
        public long ObjectId { get; set; }
        /// <summary>The name shown for the object: its class's display name.</summary>
        public string AutoName { get; set; }
    }
}
