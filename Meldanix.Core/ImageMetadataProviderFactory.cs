using System.IO;
using Meldanix.Core.Implementation;

namespace Meldanix.Core
{
    /// <summary>
    /// Factory class for creating <see cref="IImageMetadataProvider"/> instance.
    /// </summary>
    public static class ImageMetadataProviderFactory
    {
        /// <summary>
        /// Creates a <see cref="IImageMetadataProvider"/> instance using the given <see cref="Stream"/>.
        /// </summary>
        /// <param name="stream">The <see cref="Stream"/> of an image.</param>
        /// <returns>An <see cref="IImageMetadataProvider"/> instance.</returns>
        public static IImageMetadataProvider Create( Stream stream )
        {
            // Each call creates a new provider over the stream passed in.
            return new ImageMetadataProvider( stream );
        }
    }
}
