using System.IO;

namespace Meldanix.IO
{
    /// <summary>
    /// Exposes an image over a Stream
    /// </summary>
    public class ImageContentStream : DelegateStream
    {
        /// <summary>
        /// Adds nothing to DelegateStream but marks the content as an image.
        /// </summary>
        public ImageContentStream(Stream innerStream) : base(innerStream) { }
    }
}
