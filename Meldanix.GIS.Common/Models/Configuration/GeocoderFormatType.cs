namespace Meldanix.GIS.Common.Models.Configuration
{
    /// <summary>
    /// The address format a geocoder takes; stored by number in the map configuration row
    /// (geoaddressformat) and packed as one bit of four in a geocoder layer's flags.
    /// </summary>
    public enum GeocoderFormatType
    {
        SingleLine = 0,
        Freeform = 1,
        US = 2,
        World = 3,
        /// <summary>
        /// The geocoding service's names for the same formats: one line, one field (free form),
        /// street, city, state and zip (US), address, city, region and postal code (World).
        /// </summary>
        SingleLineAddress = SingleLine,
        SingleFieldAddress = Freeform,
        StreetCityStateZip = US,
        AddressCityStateZip = World,
        /// <summary>
        /// No address format configured: the service is given no address keys.
        /// </summary>
        Standard = 4,
        /// <summary>
        /// The address keyword holds "x,y" coordinates, or "x,y,z" with an altitude.
        /// </summary>
        Coordinates = 5,
        CoordinatesAltitude = 6,
        /// <summary>
        /// Each distinct value of the first address keyword type is geocoded on its own.
        /// </summary>
        MULTIPLEFIELDS = 7,
        SUBADDRESSAPPROACH = 8,
    }
}
