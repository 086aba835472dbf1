using System;
using Esri.ArcGISRuntime.Geometry;

namespace Meldanix.Integrations.GIS.Models
{
    /// <summary>
    /// Converts an Esri.ArcGISRuntime.Geometry.Geometry into WGS84/EPSG:4326 coordinate x/y portions.
    /// </summary>
    public class EsriQuery4326Extent : IQuery4326Extent
    {
        private Geometry _geometry4326;
        private double _XPointBuffer = 0.00001;
        private double _YPointBuffer = 0.00001;

        /// <summary>
        /// The query geometry
        /// </summary>
        /// <param name="esriGeometryJSON"></param>
        internal EsriQuery4326Extent(string esriGeometryJSON)
        {
            // Bounds start at zero so a missing or rejected geometry still reports a defined,
            // empty box rather than stale values.
            MinX = 0;
            MaxX = 0;
            MinY = 0;
            MaxY = 0;
            // Null or empty input leaves HasValidGeometry false, so IsMapPointInGeometry returns
            // false for every location.
            if (StringUtils.IsNullOrEmpty(esriGeometryJSON))
            {
                HasValidGeometry = false;
                Meldanix.Logging.TraceLogWriter.Write("No geometry passed in. Geometry queries will be ignored.");
                return;
            }

            Genenerate4326Extent(esriGeometryJSON);
        }

        /// <summary>
        /// Determines if a Meldanix.Core.GeoLocation lat/long point lies within the geometry queried.
        /// </summary>
        /// <param name="g"></param>
        /// <returns></returns>
        public bool IsMapPointInGeometry(Meldanix.Core.GeoLocation g)
        {
            bool contains = false;
            // Without a valid geometry every location is reported as outside, including on the
            // null-input path where _geometry4326 is never set.
            if (HasValidGeometry)
            {
                // A location missing either coordinate counts as outside and is not logged.
                if (g.Longitude != null)
                {
                    if (g.Latitude != null)
                    {
                        double x = (double)(double)g.Longitude;
                        double y = (double)(double)g.Latitude;
                        MapPoint geoLocationPointEsri = new MapPoint(x, y, this._geometry4326.SpatialReference);
                        // A queried point has zero area, so Contains would almost never match;
                        // every located document is accepted and the buffered Min/Max bounds do
                        // the narrowing.
                        if (_geometry4326.GeometryType == GeometryType.Point)
                        {
                            // If a MapPoint is passed in, we already converted the point so that it lies within an Envelope.
                            contains = true;
                        }
                        else
                        {
                            // The document coordinates are taken as already being in WGS84, since
                            // they are tagged with the projected geometry's spatial reference
                            // without projecting.
                            contains = GeometryEngine.Contains(this._geometry4326, geoLocationPointEsri);
                        }

                        if (!contains)
                        {
                            Meldanix.Logging.TraceLogWriter.Write(Microsoft.Extensions.Logging.LogLevel.Trace, "Document Id '{0}' coordinates {1},{2} fall outside the geometry queried.", g.DocumentID, g.Longitude, g.Latitude);
                        }
                    }
                }
            }

            return contains;
        }

        /// <summary>
        /// The minimum x-point of the Geometry.
        /// </summary>
        public double MinX { get; private set; }

        /// <summary>
        /// The maximum x-point of the Geometry.
        /// </summary>
        public double MaxX { get; private set; }

        /// <summary>
        /// The minumum y-point of the Geometry.
        /// </summary>
        public double MinY { get; private set; }

        /// <summary>
        /// The maximum y-point of the Geometry.
        /// </summary>
        public double MaxY { get; private set; }

        /// <summary>
        /// True or False value of whether a valid Geometry was passed in.
        /// </summary>
        public bool HasValidGeometry { get; private set; }

        #region Helpers

        /// <summary>
        /// Convert geometry to WGS 84 EPSG 4326
        /// </summary>
        /// <param name="geometryJSON"></param>
        private void Genenerate4326Extent(string geometryJSON)
        {
            // Projecting to 4326 makes the bounds longitude/latitude, matching the stored document
            // coordinates.
            SpatialReference destSpatialReference = new SpatialReference(4326);
            var geometryDeserialized = Geometry.FromJson(geometryJSON);
            // Any JSON geometry is projected first; whether it is supported is decided afterwards
            // by its projected type.
            _geometry4326 = GeometryEngine.Project(geometryDeserialized, destSpatialReference);
            switch (_geometry4326.GeometryType)
            {
                case GeometryType.Envelope:
                case GeometryType.Polygon:
                    // Polygons are reduced to their rectangular extent here, while
                    // IsMapPointInGeometry still tests the exact polygon.
                    MinX = _geometry4326.Extent.XMin;
                    MinY = _geometry4326.Extent.YMin;
                    MaxX = _geometry4326.Extent.XMax;
                    MaxY = _geometry4326.Extent.YMax;
                    HasValidGeometry = true;
                    break;
                case GeometryType.Point:
                    Meldanix.Logging.TraceLogWriter.Write(Microsoft.Extensions.Logging.LogLevel.Trace, "Original map point with MinX:{0},MinY:{1},MaxX:{2},MaxY:{3}.", _geometry4326.Extent.XMin, _geometry4326.Extent.YMin, _geometry4326.Extent.XMax, _geometry4326.Extent.YMax);
                    Envelope buffered = (Envelope)_geometry4326.Extent;
                    // A point's extent has zero width, so it is widened by 0.00001 degrees on each
                    // side; for example x = -81.5 gives MinX -81.50001 and MaxX -81.49999.
                    MinX = buffered.XMin - _XPointBuffer;
                    MaxX = buffered.XMax + _XPointBuffer;
                    MinY = buffered.YMin - _YPointBuffer;
                    MaxY = buffered.YMax + _YPointBuffer;
                    HasValidGeometry = true;
                    break;
                default:
                    Meldanix.Logging.ErrorViewerWriter.WriteMessage("Unsupported geometry type '{0}' for querying OnBase layers.", _geometry4326.GeometryType);
                    // Other types, such as polylines, leave the bounds at zero and disable
                    // geometry filtering.
                    HasValidGeometry = false;
                    break;
            }

            Meldanix.Logging.TraceLogWriter.Write("Initializing coordinate query with geometry '{0}' with MinX:{1},MinY:{2},MaxX:{3},MaxY:{4}.", _geometry4326.GeometryType, MinX, MinY, MaxX, MaxY);
        }
        #endregion
    }
}
