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
    }
}
