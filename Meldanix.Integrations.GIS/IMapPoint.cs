namespace Meldanix.Integrations.GIS
{
    /// <summary>
    /// Define an XYZM coordinate
    /// </summary>
    public interface IMapPoint
    {
        /// <summary>
        /// Gets and sets the Z coordinate of the point.
        /// </summary>
        double Z { get; set; }

        /// <summary>
        /// Gets and sets the Y coordinate of the point.
        /// </summary>
        double Y { get; set; }

        /// <summary>
        /// Gets and sets the X coordinate of the point.
        /// </summary>
        double X { get; set; }

        /// <summary>
        /// Gets and sets the M coordinate of the point.
        /// </summary>
        double M { get; set; }

        /// <summary>
        /// Gets and sets the HasZ flag (boolean does the mappoint have a valid Z coordinate).
        /// </summary>
        bool HasZ { get; set; }
    }
}
