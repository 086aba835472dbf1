using System.Collections.Generic;
using Meldanix.Core;
using static Meldanix.Integrations.GIS.GeoUtility;

namespace Meldanix.Integrations.GIS.Models
{
    /// <summary>
    /// Contains the Geolocation field values and additional libraries on an OnBase object.
    /// </summary>
    public class ObjectGeolocations
    {
        /// <summary>
        /// Both collections are created up front so callers can add to them without null checks.
        /// </summary>
        public ObjectGeolocations()
        {
            GeolocationList = new List<GeoLocation>();
            TaskChecks = new Dictionary<GeocodeCheck, bool>();
        }

        /// <summary>
        /// List of geolocation OnBase field values.
        /// </summary>
        public List<GeoLocation> GeolocationList { get; set; }

        /// <summary>
        /// Tasks check for the geolocation OnBase field.
        /// </summary>
        public Dictionary<GeocodeCheck, bool> TaskChecks { get; set; }
    }
}
