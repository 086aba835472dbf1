using Esri.ArcGISRuntime.Geometry;

namespace Meldanix.Integrations.GIS.Models
{
    /// <summary>
    /// A bounding box to that of the geometry queried upon.
    /// </summary>
    public interface IQuery4326Extent
    {
        /// <summary>
        /// Determines if a Meldanix.Core.GeoLocation lat/long point lies within the geometry queried.
        /// </summary>
        /// <param name="g"></param>
        /// <returns></returns>
        bool IsMapPointInGeometry(Meldanix.Core.GeoLocation g);

        /// <summary>
        /// The left-most longitude value of the queried geometry.
        /// </summary>
        double MinX { get; }

        /// <summary>
        /// The right-most longitude value of the queried geometry.
        /// </summary>
        double MaxX { get; }

        /// <summary>
        /// The bottom latitude value of the queried geometry.
        /// </summary>
        double MinY { get; }

        /// <summary>
        /// The top latitude value of the queried geometry
        /// </summary>
        double MaxY { get; }

        /// <summary>
        /// A validator to tell wheter the geometry input is valid.
        /// </summary>
        bool HasValidGeometry { get; }
    }
}
