namespace Meldanix.Rendering.Print
{
    /// <summary>
    ///     The sheet size (width x height): Letter, 8.5 x 11 inches.
    /// </summary>
    public sealed class PageSize
    {
        private readonly Measurement _width = Measurement.Inch(8.5);

        private readonly Measurement _height = Measurement.Inch(11);

        public Measurement GetWidth()
        {
            return _width;
        }

        public Measurement GetHeight()
        {
            return _height;
        }
    }
}
