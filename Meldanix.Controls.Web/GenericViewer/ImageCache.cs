using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Web.Caching;

using Meldanix.Applications.Web;
using Meldanix.Public;
using Meldanix.Services.Client;
using Meldanix.Types;

namespace Meldanix.Controls.Web.GenericViewer
{
    /// <summary>
    /// The page images the image viewer shows, kept in the web cache for the viewing instance
    /// (document token) that asked for them, so that zooming and thumbnails do not fetch a page
    /// again. A page is fetched as the viewer's image service gives it (TIFF); each caller gets
    /// its own PageImage to resize and dispose.
    /// </summary>
    internal sealed class ImageCache
    {
        private const string KeyPrefix = "PageImage_";

        private static readonly ImageCache instance = new ImageCache();

        private ImageCache()
        {
        }

        internal static ImageCache Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// The page of the document's revision and rendition, with or without its overlay. The
        /// encoding (the one the viewer saved for the document's text) is part of the key, so a
        /// page read under another encoding is fetched again.
        /// </summary>
        internal PageImage GetItem(string sessionId, long documentID, long pageId, long revisionId, long fileTypeId, bool overlay, string documentToken, long encoding)
        {
            string key = string.Format("{0}{1}_{2}_{3}_{4}_{5}_{6}_{7}", KeyPrefix, documentToken, documentID, pageId, revisionId, fileTypeId, overlay, encoding);
            byte[] page = HttpContext.Current.Cache.Get(key) as byte[];
            if (page == null)
            {
                page = RetrievePage(sessionId, documentID, pageId, revisionId, fileTypeId, overlay);
                // A five-minute sliding expiration, as the viewer's other caches use.
                HttpContext.Current.Cache.Insert(key, page, null, Cache.NoAbsoluteExpiration, new TimeSpan(0, 5, 0), CacheItemPriority.Normal, null);
            }
            return new PageImage(page);
        }

        /// <summary>Drops every page kept for the viewing instance, when its viewer closes.</summary>
        internal void RemoveItemsForDocumentViewingInstance(string documentToken)
        {
            string prefix = KeyPrefix + documentToken + "_";
            var keys = new List<string>();
            foreach (DictionaryEntry entry in HttpContext.Current.Cache)
            {
                string key = entry.Key as string;
                if (key != null && key.StartsWith(prefix, StringComparison.Ordinal))
                {
                    keys.Add(key);
                }
            }
            foreach (string key in keys)
            {
                HttpContext.Current.Cache.Remove(key);
            }
        }

        private static byte[] RetrievePage(string sessionId, long documentID, long pageId, long revisionId, long fileTypeId, bool overlay)
        {
            MeldanixWebUtility.SoaAccessor soa = MeldanixWebUtility.SoaAccessor.Instance;
            IRequest request = soa.CreateRequest("Meldanix\\WebControls\\Viewer", "ImageService\\RetrieveFileStream", sessionId);
            request.AddParameter("DocumentId", documentID);
            request.AddParameter("PageId", pageId);
            request.AddParameter("RevisionID", revisionId);
            request.AddParameter("FileTypeID", fileTypeId);
            request.AddParameter("Overlay", overlay);
            request.AddParameter("ContentType", "image/tiff");

            Response response = (Response)soa.ExecuteRequest(request);
            StreamedFile streamFile = StreamedFile.FromResponse(response, "Document-StreamedFile");

            using (Stream stream = Meldanix.Applications.Web.Utilities.StreamServerUtility.CopyFileTransferStreamToStream(soa.ServiceClient, ServiceClientConfiguration.Instance.Url, streamFile.Id))
            using (MemoryStream page = new MemoryStream())
            {
                stream.CopyTo(page);
                return page.ToArray();
            }
        }
    }
}
