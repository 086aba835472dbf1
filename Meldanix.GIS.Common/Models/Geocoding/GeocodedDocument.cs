using System;
using System.Collections.Generic;

namespace Meldanix.GIS.Common.Models.Geocoding
{
    /// <summary>
    /// A document with the positions it was geocoded to.
    /// </summary>
    public class GeocodedDocument
    {
        public GeocodedDocument()
        {
            Coordinates = new List<GeoCoordinate>();
        }

        public long DocId { get; set; }

        /// <summary>
        /// The document's id, as <see cref="DocId"/>.
        /// </summary>
        public long Id
        {
            get { return DocId; }
            set { DocId = value; }
        }

        public string AutoName { get; set; }

        public DateTime QueryDate { get; set; }

        /// <summary>
        /// The document date.
        /// </summary>
        public DateTime ObjectDate { get; set; }

        public List<GeoCoordinate> Coordinates { get; set; }
    }
}
