/*
 * Keeps one IDOLDocumentResponse per document token in the ASP.NET cache, building it on a miss.
 */
using System;
using System.Web;
using System.Web.Caching;

namespace Meldanix.Controls.Web.GenericViewer
{
    internal static class IDOLDocumentCache
    {
        internal static IDOLDocumentResponse GetItem(string documentToken, long documentID, long revisionID, long renditionID, string searchPattern, long _idolFlags)
        {
            // Only the token forms the key; on a hit, the document, revision, rendition, pattern
            // and flags arguments are ignored.
            string cacheKey = String.Format("{0}{1}", "IDOLDocument_", documentToken);
            var cachedItem = HttpContext.Current.Cache.Get(cacheKey);
            if (cachedItem == null)
            {
                cachedItem = new IDOLDocumentResponse(documentID, revisionID, renditionID, searchPattern, _idolFlags);
                // Sliding five-minute expiry with no absolute limit, so each access restarts the
                // five minutes.
                HttpContext.Current.Cache.Add(cacheKey, cachedItem, null, DateTime.MaxValue, new TimeSpan(0, 5, 0), CacheItemPriority.Normal, null);
            }
            IDOLDocumentResponse response = (IDOLDocumentResponse)cachedItem;
            return response;
        }               
    }   
}
