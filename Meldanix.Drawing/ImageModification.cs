using System.IO;
using System.Drawing;

namespace Meldanix.Drawing
{
    /// <summary>
    /// Factory class for creating instances of <see cref="IImageModification"/>.
    /// </summary>
    public class ImageModification : IImageModification
    {
        /// <summary>
        /// Create an <see cref="IImageModification"/> for redaction bitmap based image modification.
        /// </summary>
        /// <param name="markupBitmap">The stream containing the image markup.</param>
        /// <param name="position">Co-ordinates of the upper-left corner of the redaction.</param>
        /// <returns>A specialized instance of the <see cref="IImageModification"/> interface.</returns>
        public static IImageModification GetModification(Stream? markupBitmap, Point position)
        {
            // Flavor becomes Bitmap, and Location gets zero width and height, which the renderer
            // reads as "draw the markup bitmap at its own size".
            return new ImageModification(markupBitmap, position);
        }

        /// <summary>
        /// Flavor keeps its default value and no Location is set. The caller must set Location,
        /// because the renderer requires one for every flavor.
        /// </summary>
        public static IImageModification GetModification()
        {
            return new ImageModification();
        }

        public ImageModificationProperties Properties { get; set; } = new ImageModificationProperties();

        private ImageModification()
        {
        }

        private ImageModification(Stream? markupBitmap, Point position)
        {
            Properties.Flavor = RedactionFlavor.Bitmap;
            MarkupStream = markupBitmap;
            Properties.Location = new Rectangle(position.X, position.Y, 0, 0);
        }

        /// <summary>
        /// The renderer disposes this stream after reading it, so the modification cannot be
        /// rendered a second time.
        /// </summary>
        public Stream? MarkupStream { get; set; }
    }
}
