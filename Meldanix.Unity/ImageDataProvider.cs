using System;

namespace Meldanix.Unity
{
    /// <summary>
    /// Provides methods to Get Document, Page and Pages data in Image rendition format.
    /// Used to get documents from Unity.
    /// </summary>
    public sealed class ImageDataProvider : DataProvider
    {
        internal ImageDataProvider(Application app)
            : base(app)
        {
        }

        /// <summary>
        /// Create a new ImageGetDocumentProperties class
        /// </summary>
        /// <returns>
        /// ImageGetDocumentProperties
        /// </returns>
        public ImageGetDocumentProperties CreateImageGetDocumentProperties()
        {
            // Its constructor is internal, so this factory is the only public way to create these
            // options.
            return new ImageGetDocumentProperties();
        }

        /// <summary>
        /// Gets a Document (all pages) with options.
        /// </summary>
        /// <param name="rendition">The rendition.</param>
        /// <returns>PageData</returns>
        public PageData GetDocument(Rendition rendition)
        {
            // Defaults to plain Tiff with no options.
            return GetDocument(rendition, null, ImageContentType.Tiff);
        }

        /// <summary>
        /// Gets a Document (all pages) with options.
        /// </summary>
        /// <param name="rendition">The rendition.</param>
        /// <param name="optionalProperties">Optional parameters to pass in with the request.</param>
        /// <returns>PageData</returns>
        public PageData GetDocument(Rendition rendition, ImageGetDocumentProperties optionalProperties)
        {
            return GetDocument(rendition, optionalProperties, ImageContentType.Tiff);
        }

        /// <summary>
        /// Gets a Document (all pages) with options.
        /// </summary>
        /// <param name="rendition">The rendition.</param>
        /// <param name="optionalProperties">Optional parameters to pass in with the request.</param>
        /// <param name="imageContentType">Set the resulting imagetext type.</param>
        /// <returns>PageData</returns>
        public PageData GetDocument(Rendition rendition, ImageGetDocumentProperties optionalProperties,
                                    ImageContentType imageContentType)
        {
            if (rendition == null)
            {
                throw ArgumentExceptions.ObjectNull("rendition");
            }

            // Only the three Tiff variants are accepted; any other value throws before the service
            // is called.
            switch (imageContentType)
            {
                case ImageContentType.Tiff:
                case ImageContentType.TiffLossless:
                // Each of these cases falls through to the shared break, so all three are accepted
                // the same way.
                case ImageContentType.TiffGroupIV:
                    break;
                default:
                    // The message names the rejected value, for example "Image ContentType 'X' is
                    // not supported Tiff Format."
                    throw ArgumentExceptions.Custom("imageContentType",
                        String.Format("Image ContentType '{0}' is not supported Tiff Format.", imageContentType));
            }

            return
                Application.CoreContext.DataProviderServiceAccess.ImageGetDocument(rendition, optionalProperties,
                    imageContentType);
        }

        /// <summary>
        /// Gets a single page.
        /// </summary>
        /// <param name="rendition">The rendition.</param>
        /// <param name="page">The page.</param>
        /// <returns>PageData</returns>
        public PageData GetPage(Rendition rendition, long page)
        {
            // Defaults to plain Tiff.
            return GetPage(rendition, page, ImageContentType.Tiff);
        }

        /// <summary>
        /// Gets a single page.
        /// </summary>
        /// <param name="rendition">The rendition.</param>
        /// <param name="imageContentType">Type of the image</param>
        /// <param name="page">The page.</param>
        /// <returns>PageData</returns>
        public PageData GetPage(Rendition rendition, long page, ImageContentType imageContentType)
        {
            if (rendition == null)
            {
                throw ArgumentExceptions.ObjectNull("rendition");
            }

            // Unlike GetDocument, this path does not check imageContentType, so non-Tiff values go
            // straight to the service. The service call also takes the content type before the
            // page.
            return Application.CoreContext.DataProviderServiceAccess.ImageGetPage(rendition, imageContentType, page);
        }

        /// <summary>
        /// Gets specified pages.
        /// </summary>
        /// <param name="rendition">The rendition.</param>
        /// <param name="pageRanges">The page ranges.</param>
        /// <returns>PageDataList</returns>
        public PageDataList GetPages(Rendition rendition, PageRangeSet pageRanges)
        {
            // Defaults to no options and plain Tiff.
            return GetPages(rendition, pageRanges, null, ImageContentType.Tiff);
        }

        /// <summary>
        /// Gets the specified page data.
        /// </summary>
        /// <param name="rendition">The rendition.</param>
        /// <param name="pageRanges">The page ranges to retrieve.</param>
        /// <param name="optionalProperties">The optional properties.</param>
        /// <returns>PageDataList</returns>
        public PageDataList GetPages(Rendition rendition, PageRangeSet pageRanges,
                                     ImageGetDocumentProperties optionalProperties)
        {
            return GetPages(rendition, pageRanges, optionalProperties, ImageContentType.Tiff);
        }

        /// <summary>
        /// Gets a list of specified pages from the given rendition
        /// </summary>
        /// <param name="rendition">The rendition to get pages from</param>
        /// <param name="pageRanges">The range of pages from that rendition</param>
        /// <param name="optionalProperties">Optional properties used to retrieve the page stream.</param>
        /// <param name="imageContentType">The form the returned images should take</param>
        /// <returns></returns>
        public PageDataList GetPages(Rendition rendition, PageRangeSet pageRanges,
                                     ImageGetDocumentProperties optionalProperties, ImageContentType imageContentType)
        {
            if (rendition == null)
            {
                throw ArgumentExceptions.ObjectNull("rendition");
            }

            if (pageRanges == null)
            {
                throw ArgumentExceptions.ObjectNull("pageRanges");
            }

            // imageContentType is not limited to Tiff here, unlike in GetDocument.
            return
                Application.CoreContext.DataProviderServiceAccess.ImageGetPages(rendition, pageRanges, optionalProperties,
                    imageContentType);
        }
    }
}
