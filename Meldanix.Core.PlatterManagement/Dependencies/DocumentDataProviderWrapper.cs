/*
 * Loads every page of one document rendition and returns them as IPageData. The document is looked
 * up by ID with query security checks overridden for the whole call. The rendition is chosen by
 * revision and file type.
 */
using Meldanix.PlatterManagement.Dependencies;
using Meldanix.PlatterManagement.Utility;

namespace Meldanix.Core.PlatterManagement.Dependencies
{
  using IPageData = Meldanix.PlatterManagement.Dependencies.IPageData;

  internal class DocumentDataProviderWrapper : IDocumentDataProvider
  {
    private Session _session;
    private DocumentDataProvider _documentDataProvider;

    internal DocumentDataProviderWrapper(Session session)
    {
      _session = session;
      _documentDataProvider = new DocumentDataProvider(session);
    }

    /// <summary>
    /// Returns null, not an empty list, when lookup or paging fails, so callers must check for
    /// null.
    /// </summary>
    DisposableList<IPageData> IDocumentDataProvider.GetAllPageData(long documentId, long revision, FileTypes fileType)
    {
      var pageDataList = new DisposableList<IPageData>();
      using (_session.Security.OverrideDocumentQuerySecurityChecks())
      {
        try
        {
          // The FileTypes value is cast to long because that is the form the rendition lookup
          // takes.
          var rendition = Document.FromID(_session, documentId).GetRenditionForRevision(revision, (long)fileType);
          // PageRangeSet.AllPages() requests every page, and each one is wrapped as it arrives.
          foreach (var p in _documentDataProvider.GetPages(rendition, PageRangeSet.AllPages(), new GetPageProperties()))
          {
            pageDataList.Add(new PageDataWrapper(p));
          }
        }
        catch
        {
          return null;
        }
      }
      return pageDataList;
    }
  }
}
