/*
 * Declares a content source that is set up from a ContentLastModified crawl item, gives a crawl
 * object for a session and a launch URL, and can be closed.
 */
using SPSearch;
using Meldanix.Applications.Sharepoint.SearchAdapter.Data;
using Meldanix.Core;

namespace Meldanix.Applications.Sharepoint.SearchAdapter
{
    public interface IContentProvider
    {
        void Initialize(ContentLastModified crawlItem);
        object GetCrawlObject(Session session);
        void Close();
        string GetLaunchUrl();

    }
}
