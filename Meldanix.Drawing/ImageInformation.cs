using System.Drawing;

namespace Meldanix.Drawing
{
    /// <summary>
    /// Class for returning the handle and height/width of a decompressed image.
    /// </summary>
    public class ImageInformation
    {
        /// <summary>
        /// Gets or sets the memory handle of the decompressed image.
        /// </summary>
        /// <value>The handle.</value>
        public int Handle { get; set; } = -1;

        /// <summary>
        /// Initializes a new instance of the <see cref="Meldanix.Drawing.ImageInformation"/> class.
        /// </summary>
        /// <param name="handle">Handle.</param>
        public ImageInformation(int handle)
        {
            // Only this constructor sets Handle; the parameterless one leaves it at -1.
            this.Handle = handle;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Meldanix.Drawing.ImageInformation"/> class.
        /// </summary>
        public ImageInformation()
        {
        }

        /// <summary>
        /// Gets or sets the bits per pixel of the image on the disk.
        /// </summary>
        /// <value>The original bits per pixel.</value>
        public BitDepth OriginalBitsPerPixel { get; set; }

        /// <summary>
        /// Gets or sets the bits per pixel of the image currently being returned by LEADTOOLS.
        /// </summary>
        /// <value>The current bits per pixel.</value>
        public BitDepth CurrentBitsPerPixel { get; set; }

        /// <summary>
        /// Gets or sets the size of the image currently being returned by LEADTOOLS.
        /// </summary>
        /// <value>The size of the current.</value>
        public Size CurrentSize { get; set; }

        /// <summary>
        /// Gets or sets the size of the image on disk.
        /// </summary>
        /// <value>The size of the original.</value>
        public Size OriginalSize { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the quality of the image has been reduced while decompressing.
        /// </summary>
        /// <value><c>true</c> if quality reduced; otherwise, <c>false</c>.</value>
        public bool QualityReduced { get; set; }

        /// <summary>
        /// Gets or sets the TIFF image bits per sample. Used in case of TIFF black and white files.
        /// </summary>
        /// <value>The tiff image bits per sample.</value>
        public ushort TiffImgBitsPerSample { get; set; }

        /// <summary>
        /// Gets or sets the TIFF image invert flag. Used in case of TIFF black and white files.
        /// </summary>
        /// <value>The tiff image invert flag.</value>
        public ushort TiffImgInverted { get; set; }

        /// <summary>
        /// Gets or sets the orientation of the TIFF image. Used in case of TIFF black and white files.
        /// </summary>
        /// <value>The TIFF image orientation value.</value>
        public ushort TiffImgOrientation { get; set; }

        /// <summary>
        /// Updates from the bitmap info header.
        /// </summary>
        /// <param name="bih">BITMAPINFOHEADER</param>
        public void UpdateFromBitmapInfoHeader(BITMAPINFOHEADER bih)
        {
            // Original and current values both come from the same header, so right after this call
            // they match. Later decompression settings can make the current values differ.
            this.OriginalSize = new Size(bih.Width, bih.Height);
            this.CurrentSize = this.OriginalSize;
            ushort originalBitDepth = bih.BitCount;
            // The header's BitCount is cast straight to BitDepth, so a bit count with no matching
            // enum member is still stored as a raw number rather than rejected.
            var newBitDepth = (BitDepth)originalBitDepth;
            this.CurrentBitsPerPixel = (BitDepth)originalBitDepth;
            // OriginalBitsPerPixel and CurrentBitsPerPixel are given the same casted value;
            // newBitDepth and the direct cast on the line above are equal.
            this.OriginalBitsPerPixel = newBitDepth;
        }
    }
}
