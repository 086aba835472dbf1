// Stand-in for Esri.ArcGISRuntime.Geometry.SpatialReference and SpatialReferences: a spatial
// reference named by its well-known id.
using System;

namespace Esri.ArcGISRuntime.Geometry
{
    public sealed class SpatialReference : IEquatable<SpatialReference>
    {
        public SpatialReference(int wkid)
        {
            if (wkid <= 0)
            {
                throw new ArgumentException("Invalid well-known id " + wkid + ".", "wkid");
            }
            Wkid = wkid;
        }

        public int Wkid { get; private set; }

        /// <summary>
        /// True for longitude/latitude references (WGS 84).
        /// </summary>
        public bool IsGeographic
        {
            // Only 4326 counts as geographic here, whereas ArcGIS Runtime reports any geographic
            // coordinate system, such as 4269, as geographic.
            get { return Wkid == 4326; }
        }

        /// <summary>
        /// Web Mercator under its current and its older ids.
        /// </summary>
        internal bool IsWebMercator
        {
            get { return Wkid == 3857 || Wkid == 102100 || Wkid == 102113 || Wkid == 900913; }
        }

        public bool Equals(SpatialReference other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            return Wkid == other.Wkid || (IsWebMercator && other.IsWebMercator);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as SpatialReference);
        }

        public override int GetHashCode()
        {
            return IsWebMercator ? 3857 : Wkid;
        }

        public override string ToString()
        {
            return "wkid " + Wkid;
        }
    }

    public static class SpatialReferences
    {
        public static SpatialReference Wgs84
        {
            get { return new SpatialReference(4326); }
        }

        public static SpatialReference WebMercator
        {
            get { return new SpatialReference(3857); }
        }
    }
}
