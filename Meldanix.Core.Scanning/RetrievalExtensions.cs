/*
 * Extension methods that fetch a page's image data as a stream. The first goes through the
 * session's document data provider as a TIFF backed by a file. The second reads from an IRetrieval
 * and, for multi-page images, cuts out just the requested page.
 */
using System.IO;
using Meldanix.Common.Core;
using Meldanix.Core.PlatterManagement;
using Meldanix.Drawing;

namespace Meldanix.Core.Scanning
{
    public static class RetrievalExtensions
    {
        public static Stream RetrievePageDataStream(this Session session, DocumentPage page)
        {
            GetPageProperties getPageProperties = new GetPageProperties();
            // Asks the provider for a stream backed by a file, with TIFF content, for the page's
            // rendition.
            getPageProperties.GeneralProperties.ForceToBackingFileStream = true;
            getPageProperties.GeneralProperties.ContentType = ContentType.TiffImage;
            return new DocumentDataProvider(session).GetPage(page.Rendition, page, getPageProperties).Stream;
        }

        public static Stream RetrievePageData(this IRetrieval retrieval, DocumentPage page)
        {
            Stream stream = retrieval.GetDocStream(page);
            // Pages flagged as external commercial are returned as read, with no page count check.
            if (Meldanix.Common.FlagUtility.IsFlagSet(page.Type, PageType.ExternalCommercial))
            {
                return stream;
            }
            try
            {
                // A file with at most one page is returned unchanged, and the caller owns that
                // stream.
                if (ImageUtilities.GetPageCount(stream) <= 1)
                {
                    return stream;
                }
                ImageFileType fileType = ImageUtilities.GetFileType(stream);
                using (IImage image = Image.FromStream(stream, page.Offset, page.PhysicalPage))
                {
                    // Once the page image has been loaded, the source stream is disposed here. The
                    // result is a new memory stream of the same file type that holds only this
                    // page, chosen by page.Offset and page.PhysicalPage.
                    stream.Dispose();
                    ImageSaveProps saveProps = new ImageSaveProps { FileType = fileType, JPEGTIFFSystemSetting = false };
                    return image.SaveToMemoryStream(saveProps);
                }
            }
            catch
            {
                // If counting, type detection, loading or saving fails, the source stream is
                // disposed before the exception is rethrown, so the caller never receives it.
                stream.Dispose();
                throw;
            }
        }
    }
}
