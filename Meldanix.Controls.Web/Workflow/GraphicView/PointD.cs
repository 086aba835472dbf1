namespace Meldanix.Controls.Web.Workflow.GraphicView
{
    /// <summary>
    /// Represents an ordered pair of double x and y coordinates that define a point in a two-dimensional plane.
    /// </summary>
    internal struct PointD
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PointD"/> struct.
        /// </summary>
        /// <param name="X">The x-coordinate.</param>
        /// <param name="Y">The y-coordinate.</param>
        public PointD(double X, double Y)
        {
            // Readonly fields make the point immutable; a new PointD is built for every offset
            // rather than mutating one.
            x = X;
            y = Y;
        }

        /// <summary>
        /// Gets the x-coordinate.
        /// </summary>
        public double X
        {
            get { return x; }
        }

        /// <summary>
        /// Gets the y-coordinate.
        /// </summary>
        public double Y
        {
            get { return y; }
        }

        private readonly double x;
        private readonly double y;
    }
}
