namespace Meldanix.GIS.Common.Models.Geocoding
{
    /// <summary>
    /// A document type that a geocoding service places on the map, and whether a position read
    /// from an image's EXIF data wins over the device's.
    /// </summary>
    public class GeolocationDocType
    {
        public long Id { get; set; }

        public long DocTypeId { get; set; }

        public bool IsExifOverrideDeviceLocation { get; set; }
    }
}
