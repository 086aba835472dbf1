namespace Meldanix.GIS.Common.Models.Configuration
{
    /// <summary>
    /// A query for the geocoded objects of one WorkView class inside a geometry.
    /// </summary>
    public class GeocodeClassParameters
    {
        public GeocodeClassParameters()
        {
            EsriOutWKID = 4326;
        }

        public long ClassId { get; set; }

        /// <summary>
        /// The query geometry as Esri JSON; empty for no geometry.
        /// </summary>
        public string EsriGeometryJSON { get; set; }

        /// <summary>
        /// The well-known id of the spatial reference coordinates are returned in.
        /// </summary>
        public long EsriOutWKID { get; set; }

        public bool IsGetCountOnly { get; set; }
    }
}
