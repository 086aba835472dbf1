using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Meldanix.Drawing;

namespace Meldanix.Core.Canvas
{
    /// <summary>
    /// Static class that contains various utility functions for BitmapIcons
    /// </summary>
    public static class BitmapIconUtility
    {
        /// <summary>
        /// Given a BitmapIcon (or Bundled BitmapIcon) ID, returns a bytestream of the bitmapIcon or null if
        /// it does not exist on disk.
        /// </summary>
        /// <param name="session">User Session</param>
        /// <param name="bitmapIconId">Docid of a bitmapIcon (or bundled bitmapIcon)</param>
        /// <param name="overrideSecurity">True to override security behavior, false to use the standard security behaviors.</param>
        /// <returns>A bytestream of the bitmapIcon, or null if not found</returns>
        public static PageData GetBitmapIconPageData(Session session, long bitmapIconId, bool overrideSecurity=false)
        {
            // Ids 8 and 9 are served from DocumentDataProvider.staple as PNG images and never
            // touch the disk group.
            switch (bitmapIconId)
            {
                case 8:
                case 9:
                    return new PageData(DocumentDataProvider.staple(bitmapIconId), "png");
                default:
                    return GetFromDiskgroup(session, bitmapIconId, overrideSecurity);
            }
        }

        ///<summary>
        /// Need this handled seperately because in its wisdom, the DataProvider's GetPage method will
        /// use AnnNext when it does not recognize the bitmapIcon being passed in, we want to avoid this.
        ///</summary>
        private static PageData GetFromDiskgroup(Session session, long bitmapIconId, bool overrideSecurity)
        {
            // Returns null rather than throwing when the document is missing, has the wrong type
            // or has no pages, so callers must check for null.
            var doc = DocumentHelper.GetDocument(session, bitmapIconId, overrideSecurity);
            if (doc == null)
            {
                return null;
            }
            // Only document types 7 and 8 are accepted as icon documents. Any other document id
            // gives null.
            if(doc.DocumentTypeID != 8 && doc.DocumentTypeID != 7)
            {
                return null;
            }
            Rendition rendition;
            // Rendering privilege checks are overridden only while the rendition is being fetched,
            // so that a user can load an icon without rendering rights on its document type.
            using (session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> { DocumentPrivilege.RenderingEntryPoint, DocumentPrivilege.RemoteRenderingEntryPoint }))
            {
                rendition = doc.DefaultRenditionOfLatestRevision;
            }
            if ((rendition == null) || !rendition.Pages.Any())
            {
                return null;
            }
            // Only the first page of the rendition is used as the icon image.
            var page = rendition.Pages[0];
            var dataprovider = new DocumentDataProvider(session);
            return dataprovider.GetPage(rendition, page, new GetPageProperties { GeneralProperties = { ContentType = 0 } });
        }

        /// <summary>
        /// Given a BitmapIcon (or Bundled BitmapIcon) ID, returns the size in pixels of the bitmapIcon or 0, 0
        /// if it does not exist.
        /// </summary>
        /// <param name="session">User Session</param>
        /// <param name="bitmapIconId">Docid of a bitmapIcon (or bundled bitmapIcon)</param>
        /// <param name="overrideSecurity">True to override security behavior, false to use the standard security behaviors.</param>
        /// <returns>The size in pixels of the given BitmapIcon, or 0, 0 if the BitmapIcon does not exist. </returns>
        public static Size GetBitmapIconSize(Session session, long bitmapIconId, bool overrideSecurity=false)
        {
            // Disposing the page data releases its stream, so the image has to be read before this
            // block ends.
            using (var pageData = GetBitmapIconPageData(session, bitmapIconId, overrideSecurity))
            {
                if (pageData == null)
                {
                    // A missing icon is reported as 0 by 0 rather than as an error.
                    return new Size(0, 0);
                }
                var image = Meldanix.Drawing.Image.FromStream(pageData.Stream);
                // The size comes from the bitmap header, not from decoding the whole image.
                var header = image.GetBitmapInfoHeader();
                return new Size(header.Width, header.Height);
            }
        }
    }
}
