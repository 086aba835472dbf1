using Meldanix.Core.Implementation;

namespace Meldanix.Core
{
    /// <summary>
    /// Factory class for creating <see cref="IImageGpsMetadataProvider"/> instance.
    /// </summary>
    public static class ImageGpsMetadataProviderFactory
    {
        /// <summary>
        /// Creates a <see cref="IImageGpsMetadataProvider"/> instance using the given <see cref="IImageMetadataProvider"/>.
        /// </summary>
        /// <param name="propertyProvider">The <see cref="IImageMetadataProvider"/> being used for delegation.</param>
        /// <returns>An <see cref="IImageGpsMetadataProvider"/> instance that wraps the given <see cref="IImageMetadataProvider"/>.</returns>
        public static IImageGpsMetadataProvider Create( IImageMetadataProvider propertyProvider )
        {
            // A new wrapper is returned on each call; GPS data is read through the given provider.
            return new ImageGpsMetadataProvider( propertyProvider );
        }
    }
}
