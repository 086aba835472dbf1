/*
 * Turns renditions into page images, whole-document content and page counts, all within one
 * session. Each public method first resolves the incoming IRendition to a core Rendition. It uses
 * the object directly when it already is one and otherwise looks it up by document, revision and
 * file type. Conversions create a new DocumentDataProvider per call. The requested
 * ConversionFormat is mapped to a content type before the call, and the returned content type is
 * checked afterwards. Returned streams wrap the provider's page data stream.
 */
using System;

using Meldanix.IO;
using Meldanix.Common;
using Meldanix.Common.Core;

namespace Meldanix.Core.Services
{
    /// <summary>
    /// Implements of <see cref="Meldanix.IImageContentService" />.
    /// </summary>
    internal sealed class ImageContentServiceImpl : IImageContentService
    {
        /// <summary>
        /// Every rendition lookup and provider call in this class uses this session.
        /// </summary>
        public ImageContentServiceImpl(Session session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            _session = session;
        }

        public bool CanConvert(IRendition rendition)
        {
            Guard.VerifyArgumentNotNull(rendition, nameof(rendition));

            // Answers from the file type alone, without converting anything.
            Rendition coreRendition = ToCoreRenditionOrThrow(rendition, _session);
            return coreRendition.FileType.CanConvertToImage;
        }

        public ImageContentStream GetImageContent(IRendition rendition, long pageID, ConversionFormat format)
        {
            Guard.VerifyArgumentNotNull(rendition, nameof(rendition));
            // pageID is 1-based: it must be at least 1 and is shifted down by one for the
            // provider.
            Guard.VerifyArgumentGreaterThanZero(pageID, nameof(pageID));

            Rendition coreRendition = ToCoreRenditionOrThrow(rendition, _session);

            GetPageProperties getPageProperties = new GetPageProperties
            {
                GeneralProperties =
                {
                    ContentType = MapConversionFormatToContentType(format)
                }
            };

            DocumentDataProvider provider = new DocumentDataProvider(_session);

            // For pageID 3 the provider is asked for page index 2. A null result becomes a
            // CoreServicesException carrying the document ID and the page ID.
            PageData pageData = provider.GetPage(coreRendition, pageID - 1, getPageProperties);
            if (pageData == null)
            {
                throw new CoreServicesException($"Unable to get rendition page data for document ID: {rendition.Document.ID} and page ID: {pageID}.", MeldanixErrorCodes.GetHRESULT(MeldanixErrorCodeIndexes.DocumentRenditionUnexpectedFailure));
            }

            // The provider can return a content type other than the one requested. On a mismatch
            // the page data is disposed here, because no stream reaches the caller.
            if (!WasConvertedToProperFormat(format, pageData))
            {
                pageData.Dispose();
                throw new CoreServicesException($"Unable to convert rendition to specified type '{format}'.", MeldanixErrorCodes.GetHRESULT(MeldanixErrorCodeIndexes.CannotConvertToRequestedFormat));
            }

            return new ImageContentStream(pageData.Stream);
        }

        public ContentStream GetDocumentContent(IRendition rendition, ConversionFormat format)
        {
            Guard.VerifyArgumentNotNull(rendition, nameof(rendition));

            Rendition coreRendition = ToCoreRenditionOrThrow(rendition, _session);

            GetDocumentProperties getDocumentProperties = new GetDocumentProperties
            {
                PageRanges = PageRangeSet.AllPages()
            };

            DocumentDataProvider provider = new DocumentDataProvider(_session);
            // All pages are requested in one call, using the same format-to-content-type mapping
            // as the single-page path.
            PageData pageData = provider.GetDocument(coreRendition, MapConversionFormatToContentType(format), getDocumentProperties);

            if (!WasConvertedToProperFormat(format, pageData))
            {
                pageData.Dispose();
                throw new CoreServicesException("Unable to convert rendition to specified type 'application/pdf'.", MeldanixErrorCodes.GetHRESULT(MeldanixErrorCodeIndexes.CannotConvertToRequestedFormat));
            }

            // The file extension reported by the provider travels with the stream.
            return new ContentStream(pageData.Stream, pageData.GeneralProperties.Extension);
        }

        public long GetPageCount(IRendition rendition)
        {
            Guard.VerifyArgumentNotNull(rendition, nameof(rendition));
            return GetPageCount(rendition, _session);
        }

        /// <summary>
        /// Compares the returned media type case-insensitively, so "IMAGE/PNG" matches Png. Formats
        /// other than Png, Jpeg and Tiff never match.
        /// </summary>
        private bool WasConvertedToProperFormat(ConversionFormat requestedFormat, PageData pageData)
        {
            var mediaType = pageData.GeneralProperties.ContentType;
            switch (requestedFormat)
            {
                case ConversionFormat.Png:
                    return "image/png".Equals(mediaType, StringComparison.InvariantCultureIgnoreCase);
                case ConversionFormat.Jpeg:
                    return "image/jpeg".Equals(mediaType, StringComparison.InvariantCultureIgnoreCase);
                case ConversionFormat.Tiff:
                    return "image/tiff".Equals(mediaType, StringComparison.InvariantCultureIgnoreCase);
                default:
                    return false;
            }
        }

        /// <summary>
        /// Only Png, Jpeg and Tiff are mapped; any other format throws InvalidArgument before the
        /// provider is called.
        /// </summary>
        private ContentType MapConversionFormatToContentType(ConversionFormat format)
        {
            switch (format)
            {
                case ConversionFormat.Png:
                    return ContentType.PngImage;
                case ConversionFormat.Jpeg:
                    return ContentType.JpegImage;
                case ConversionFormat.Tiff:
                    return ContentType.TiffImage;
                default:
                    throw new CoreServicesException($"Unexpected conversion format: '{format}'.", MeldanixErrorCodes.GetHRESULT(MeldanixErrorCodeIndexes.InvalidArgument));
            }
        }

        /// <summary>
        /// The lookup takes the document ID, revision ID and file type ID from the interface
        /// object. A null lookup result raises UnexpectedFailure.
        /// </summary>
        private Rendition ToCoreRenditionOrThrow(IRendition rendition, Session session)
        {
            Rendition coreRendition = rendition as Rendition;
            if (coreRendition != null)
            {
                return coreRendition;
            }
            else if ((coreRendition = DocumentUtils.GetRendition(session, rendition.Document.ID, rendition.RevisionID, rendition.FileType.ID)) == null)
            {
                throw new CoreServicesException($"Unable to create rendition object. CoreRendition was {coreRendition?.ToString() ?? "null"}.", MeldanixErrorCodes.GetHRESULT(MeldanixErrorCodeIndexes.UnexpectedFailure));
            }

            return coreRendition;
        }

        private long GetPageCount(IRendition rendition, Session session)
        {
            Guard.VerifyArgumentNotNull(rendition, nameof(rendition));

            Rendition coreRendition = ToCoreRenditionOrThrow(rendition, session);

            // Turns on page counting for OLE, UnityFormImage and text content, so those renditions
            // report a page count too.
            DocumentProperties.QueryParameters parameters = new DocumentProperties.QueryParameters
            {
                GetPageCountForOLE = true,
                GetPageCountForUnityFormImage = true,
                GetPageCountForText = true
            };

            DocumentProperties.QueryFlags flags = (DocumentProperties.QueryFlags.Document | DocumentProperties.QueryFlags.Rendering);
            // Document and rendering properties are both queried, and only the rendering page
            // count is returned.
            return DocumentProperties.GetDocumentProperties(session, coreRendition, flags, parameters).RenderingInfo.PageCount;
        }

        #region Private Fields

        private readonly Session _session;

        #endregion Private Fields
    }
}
