namespace Meldanix.Core
{
    /// <summary>
    /// The page size.
    /// </summary>
    public class PageSize
    {
        /// <summary>
        /// Constructs a new page size.
        /// </summary>
        /// <param name="height"></param>
        /// <param name="width"></param>
        public PageSize(int height, int width)
        {
            // Height comes first in the parameter list, so a call with width first swaps the two
            // values.
            Height = height;
            Width = width;
        }

        /// <summary>
        /// The height of the page.
        /// </summary>
        public int Height { get; set; }

        /// <summary>
        /// The width of the page.
        /// </summary>
        public int Width { get; set; }
    }
}
