namespace Meldanix.Core
{
    /// <summary>
    /// The tag IDs of the image metadata that is read (the IDs of the EXIF GPS tags, as
    /// System.Drawing reports them in PropertyItem.Id).
    /// </summary>
    public enum MetadataID : int
    {
        GpsLatitudeRef = 0x0001,
        GpsLatitude = 0x0002,
        GpsLongitudeRef = 0x0003,
        GpsLongitude = 0x0004,
        GpsAltitudeRef = 0x0005,
        GpsAltitude = 0x0006,
        GpsGpsTime = 0x0007,
        GpsGpsMeasureMode = 0x000A,
        GpsGpsDop = 0x000B,
        GpsDestBearRef = 0x0017,
        GpsDestBear = 0x0018,
        GpsGpsDate = 0x001D,
    }
}
