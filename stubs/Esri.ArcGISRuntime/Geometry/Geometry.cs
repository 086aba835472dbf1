// Stand-in for Esri.ArcGISRuntime.Geometry.Geometry and GeometryType: the base of the geometry
// types, with Esri JSON reading and writing.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Esri.ArcGISRuntime.Geometry
{
    public enum GeometryType
    {
        Unknown = -1,
        Point = 0,
        Envelope = 1,
        Polyline = 2,
        Polygon = 3,
        Multipoint = 4
    }

    public abstract class Geometry
    {
        protected Geometry(SpatialReference spatialReference)
        {
            SpatialReference = spatialReference;
        }

        public SpatialReference SpatialReference { get; private set; }

        public abstract GeometryType GeometryType { get; }

        /// <summary>
        /// The smallest envelope holding the geometry.
        /// </summary>
        public abstract Envelope Extent { get; }

        /// <summary>
        /// The same geometry with every vertex passed through the conversion, in another reference.
        /// </summary>
        internal abstract Geometry Convert(Func<double, double, double[]> convertXY, SpatialReference spatialReference);

        internal abstract JObject ToJObject();

        public string ToJson()
        {
            JObject json = ToJObject();
            if (SpatialReference != null)
            {
                json["spatialReference"] = new JObject(new JProperty("wkid", SpatialReference.Wkid));
            }
            return json.ToString(Newtonsoft.Json.Formatting.None);
        }

        /// <summary>
        /// Reads an Esri JSON geometry: a point (x, y[, z, m]), an envelope (xmin, ymin, xmax,
        /// ymax), a polygon (rings) or a polyline (paths), each with an optional spatialReference.
        /// </summary>
        public static Geometry FromJson(string json)
        {
            if (string.IsNullOrWhiteSpace(json))
            {
                throw new ArgumentException("No geometry JSON given.", "json");
            }
            JObject o = JObject.Parse(json);
            SpatialReference sr = null;
            JObject srJson = o["spatialReference"] as JObject;
            if (srJson != null)
            {
                JToken wkid = srJson["latestWkid"] ?? srJson["wkid"];
                if (wkid != null && wkid.Type != JTokenType.Null)
                {
                    sr = new SpatialReference((int)wkid);
                }
            }

            if (o["x"] != null && o["y"] != null)
            {
                double x = (double)o["x"];
                double y = (double)o["y"];
                bool hasZ = o["z"] != null && o["z"].Type != JTokenType.Null;
                double z = hasZ ? (double)o["z"] : 0;
                double m = o["m"] != null && o["m"].Type != JTokenType.Null ? (double)o["m"] : double.NaN;
                return new MapPoint(x, y, z, m, hasZ, sr);
            }
            if (o["xmin"] != null && o["ymin"] != null && o["xmax"] != null && o["ymax"] != null)
            {
                return new Envelope((double)o["xmin"], (double)o["ymin"], (double)o["xmax"], (double)o["ymax"], sr);
            }
            if (o["rings"] is JArray rings)
            {
                return new Polygon(ReadParts(rings), sr);
            }
            if (o["paths"] is JArray paths)
            {
                return new Polyline(ReadParts(paths), sr);
            }
            throw new ArgumentException("Unsupported geometry JSON.", "json");
        }

        private static List<List<double[]>> ReadParts(JArray parts)
        {
            return parts.Select(part => ((JArray)part)
                .Select(p => new[] { (double)p[0], (double)p[1] })
                .ToList()).ToList();
        }
    }
}
