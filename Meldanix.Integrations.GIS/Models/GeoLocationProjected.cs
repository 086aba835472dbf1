using Meldanix.Core;

namespace Meldanix.Integrations.GIS.Models
{
    /// <summary>
    /// GeoLocation for the Web UI
    /// </summary>
    public class GeoLocationProjected : GeoLocation
    {
        /// <summary>
        /// Projected longitude
        /// </summary>
        internal double LongitudeProjected { get; set; }

        /// <summary>
        /// Projected latitude
        /// </summary>
        internal double LatitudeProjected { get; set; }

        /// <summary>
        /// Projected well known ID
        /// </summary>
        internal long WellKnownID { get; set; }
    }
}
