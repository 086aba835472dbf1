using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Tasks.Geocoding;

namespace Meldanix.Integrations.GIS
{
    /// <summary>
    /// Holds the results returned from an Esri Geocoder.
    /// </summary>
    public interface IGeocodeServiceResult
    {
        /// <summary>
        /// Normalized location point.
        /// </summary>
        IMapPoint DisplayLocation { get; set; }

        /// <summary>
        /// Matching score based on the addresses provided and what was returned by ESRI geocoding server.
        /// </summary>
        double Score { get; set; }

        /// <summary>
        /// Checks if the geocoder results is coming from direct address string push(Keyword) or caluclated using the address indexes from OnBase.
        /// </summary>
        bool IsFromKeyword { get; }

        /// <summary>
        /// Flag to indicate if the geocoder result should be ignored and not stored as geolocation keyword field.
        /// </summary>
        bool IsIgnoreGeolocationStorage { get; set; }
    }
}

namespace Meldanix.Integrations.GIS.Models
{
    /// <summary>
    /// Geocode Result with X, Y, M and Z
    /// </summary>
    public class GeocodeMapPoint : IMapPoint
    {
        /// <summary>
        /// Default empty constructor.
        /// </summary>
        public GeocodeMapPoint() { }

        /// <summary>
        /// Constructor out of Esri's Geocoder MapPoint
        /// </summary>
        /// <param name="mapPointEsri"></param>
        public GeocodeMapPoint(MapPoint mapPointEsri)
        {
            // The Esri point is copied field by field, so the result stays usable without keeping
            // the Esri object.
            this.X = mapPointEsri.X;
            this.Y = mapPointEsri.Y;
            this.Z = mapPointEsri.Z;
            this.M = mapPointEsri.M;
            this.HasZ = mapPointEsri.HasZ;
        }

        /// <summary>
        /// Altitude attribute of the MapPoint.
        /// </summary>
        public double Z { get; set; }

        /// <summary>
        /// Y-attribute of MapPoint.
        /// </summary>
        public double Y { get; set; }

        /// <summary>
        /// X attribute of the MapPoint.
        /// </summary>
        public double X { get; set; }

        /// <summary>
        /// Measure of the MapPoint.
        /// </summary>
        public double M { get; set; }

        /// <summary>
        /// Flag to indicate if the MapPoint has an altitude attached.
        /// </summary>
        public bool HasZ { get; set; }
    }

    /// <summary>
    /// Result of the geocoding operation.
    /// </summary>
    public class GeocodeServiceResult : IGeocodeServiceResult
    {
        public GeocodeServiceResult() { }

        /// <summary>
        /// IsFromKeyword defaults to true, so callers must pass false for results built from
        /// address indexes.
        /// </summary>
        public GeocodeServiceResult(MapPoint mapPointEsri, double score, bool isFromKeyword = true)
        {
            this.DisplayLocation = new GeocodeMapPoint(mapPointEsri);
            this.Score = score;
            this.IsFromKeyword = isFromKeyword;
        }

        /// <summary>
        /// Constructor used when IIG geocoder was used.
        /// </summary>
        /// <param name="geocodeResultEsri"></param>
        /// <param name="isIgnoreGeolocationStorage"></param>
        public GeocodeServiceResult(GeocodeResult geocodeResultEsri, bool isIgnoreGeolocationStorage)
        {
            // This overload never sets IsFromKeyword, so it stays false.
            this.DisplayLocation = new GeocodeMapPoint(geocodeResultEsri.DisplayLocation);
            this.Score = geocodeResultEsri.Score;
            this.IsIgnoreGeolocationStorage = isIgnoreGeolocationStorage;
        }

        /// <inheritdoc/>
        public IMapPoint DisplayLocation { get; set; }

        /// <inheritdoc/>
        public double Score { get; set; }

        /// <inheritdoc/>
        public bool IsFromKeyword { get; private set; }

        /// <inheritdoc/>
        public bool IsIgnoreGeolocationStorage { get; set; }
    }
}
