namespace Meldanix.Rendering.Print
{
    /// <summary>
    ///     The sheet size (width x height). A new PageSize is Letter, 8.5 x 11 inches.
    /// </summary>
    public sealed class PageSize
    {
        /// <summary>
        ///     Constructor: Letter, 8.5 x 11 inches
        /// </summary>
        public PageSize()
            : this(Measurement.Inch(8.5), Measurement.Inch(11))
        {
        }

        /// <summary>
        ///     Constructor
        /// </summary>
        public PageSize(Measurement width, Measurement height)
        {
            Width = width;
            Height = height;
        }

        public Measurement Width { get; set; }

        public Measurement Height { get; set; }

        public Measurement GetWidth()
        {
            return Width;
        }

        public Measurement GetHeight()
        {
            return Height;
        }
    }
}
