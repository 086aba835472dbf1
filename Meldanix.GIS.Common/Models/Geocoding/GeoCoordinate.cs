namespace Meldanix.GIS.Common.Models.Geocoding
{
    /// <summary>
    /// One geographic position, in degrees unless projected, with its accuracies in metres.
    /// </summary>
    public class GeoCoordinate
    {
        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public double Altitude { get; set; }

        public double HorizontalAccuracy { get; set; }

        public double VerticalAccuracy { get; set; }

        public double Speed { get; set; }

        /// <summary>
        /// The heading, in degrees from north.
        /// </summary>
        public double Course { get; set; }
    }
}
