using System.Drawing;

namespace Meldanix.Rendering.Print
{
    /// <summary>
    ///     A class to hold Border properties
    /// </summary>
    public sealed class Border
    {
        /// <summary>
        ///     Border width.
        /// </summary>
        public double Width { get; set; }

        /// <summary>
        ///     Border color.
        /// </summary>
        public Color Color { get; set; } = Color.Black;
    }
}
