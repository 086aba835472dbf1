namespace Meldanix.GIS.Common.Models
{
    /// <summary>
    /// One point of a document, in the spatial reference named by its well-known id.
    /// </summary>
    public class SimpleCoordinate
    {
        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public double Altitude { get; set; }

        /// <summary>
        /// The well-known id of the spatial reference, 4326 for longitude/latitude degrees.
        /// </summary>
        public long spatialReference { get; set; }
    }
}
