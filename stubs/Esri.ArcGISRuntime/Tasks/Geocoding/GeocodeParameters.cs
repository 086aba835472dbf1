// Stand-in for Esri.ArcGISRuntime.Tasks.Geocoding.GeocodeParameters and GeocodeResult.
using Esri.ArcGISRuntime.Geometry;

namespace Esri.ArcGISRuntime.Tasks.Geocoding
{
    public class GeocodeParameters
    {
        public SpatialReference OutputSpatialReference { get; set; }

        public double MinScore { get; set; }

        public int MaxResults { get; set; }
    }

    public sealed class GeocodeResult
    {
        internal GeocodeResult(MapPoint displayLocation, double score)
        {
            DisplayLocation = displayLocation;
            Score = score;
        }

        public MapPoint DisplayLocation { get; private set; }

        public double Score { get; private set; }
    }
}
