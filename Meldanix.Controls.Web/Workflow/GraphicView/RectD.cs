namespace Meldanix.Controls.Web.Workflow.GraphicView
{
    /// <summary>
    /// A rectangle defined by point and size using double
    /// </summary>
    internal struct RectD
    {
        /// <summary>
        /// Creates a new <see cref="RectD"/> using the X, Y, Width, and Height of the specified <see cref="QueueNode"/>
        /// </summary>
        /// <param name="queue">The queue to source the rectangle position and size</param>
        /// <returns>The new rectangle</returns>
        public static RectD FromQueue(QueueNode queue)
        {
            // Copies the queue's position and size as they are at this call; later moves of the
            // queue are not reflected in the returned rectangle.
            return new RectD(queue.X, queue.Y, queue.Width, queue.Height);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RectD"/> struct.
        /// </summary>
        /// <param name="X">The X-Coordinate of the left corner</param>
        /// <param name="Y">The Y-Coordinate of the top corner.</param>
        /// <param name="W">Width of the rectangle.</param>
        /// <param name="H">Height of the rectangle.</param>
        public RectD(double X, double Y, double W, double H)
        {
            // Only the top-left corner is stored; Right and Bottom are derived, so a negative
            // width or height puts Right left of X or Bottom above Y.
            location = new PointD(X, Y);
            width = W;
            height = H;
        }

        /// <summary>
        /// Gets the x-coordinate of the left edge of the rectangle.
        /// </summary>
        public double X
        {
            get { return location.X; }
        }

        /// <summary>
        /// Gets the y-coordinate of the top edge of the rectangle.
        /// </summary>
        public double Y
        {
            get { return location.Y; }
        }

        /// <summary>
        /// Gets the width of the rectangle.
        /// </summary>
        public double Width
        {
            get { return width; }
        }

        /// <summary>
        /// Gets the height of the rectangle.
        /// </summary>
        public double Height
        {
            get { return height; }
        }

        /// <summary>
        /// Gets the y-coordinate of the top edge of the rectangle.
        /// </summary>
        public double Top
        {
            get { return Y; }
        }

        /// <summary>
        /// Gets the y-coordinate that is the sum of the Y and Height property values of this rectangle.
        /// </summary>
        public double Bottom
        {
            // Bottom grows downward because SVG y increases down the page; Y 20 and Height 30 give
            // Bottom 50.
            get { return Y + Height; }
        }

        /// <summary>
        /// Gets the x-coordinate of the left edge of the rectangle.
        /// </summary>
        public double Left
        {
            get { return X; }
        }

        /// <summary>
        /// Gets the x-coordinate that is the sum of X and Width property values of this rectangle.
        /// </summary>
        public double Right
        {
            // X 10 and Width 40 give Right 50.
            get { return X + Width; }
        }

        /// <summary>
        /// Readonly fields keep the struct immutable, so copies made when passing it by value
        /// cannot drift apart.
        /// </summary>
        private readonly PointD location;
        private readonly double width;
        private readonly double height;
    }
}
