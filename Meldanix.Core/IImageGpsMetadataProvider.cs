/*
 * Reads GPS fields from an image; the nullable results allow for a missing field, and
 * GetGeoLocation returns the location as one object.
 */
namespace Meldanix.Core
{
    public interface IImageGpsMetadataProvider
    {
        decimal? GetLatitude();
        decimal? GetLongitude();
        decimal? GetAltitude();
        decimal? GetBearing();
        bool? IsBearingRelativeToMagneticNorth();
        decimal? GetHorizontalAccuracy();
        decimal? GetVerticalAccuracy();
        System.DateTime? GetTimestamp();
        GeoLocation GetGeoLocation();
    }
}
