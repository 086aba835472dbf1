/*
 * Exposes a stored Document through IDocumentPM. It reports the document's status, opens privilege
 * overrides on the document's session, and wraps its pages as DocumentPageWrapper objects. The
 * internal Document property lets EventManagerWrapper get back the core document after casting.
 */
using Meldanix.PlatterManagement.Dependencies;
using System;
using System.Collections.Generic;

namespace Meldanix.Core.PlatterManagement.Dependencies
{
  /// <summary>
  /// This class is a wrapper around a Document instance
  /// </summary>
  class DocumentWrapper : IDocumentPM
  {
    private Document _document;

    internal DocumentWrapper(Document document)
    {
      _document = document;
    }

    internal Document Document
    {
      get { return _document; }
    }

    public DocumentStatus Status
    {
      get { return _document.Status; }
    }

    /// <summary>
    /// The returned IDisposable comes from the session's security; the caller disposes it to end
    /// the override.
    /// </summary>
    public IDisposable OverrideDocumentTypePrivilegeChecks(List<DocumentPrivilege> privileges)
    {
      return _document.Session.Security.OverrideDocumentTypePrivilegeChecks(privileges);
    }

    /// <summary>
    /// Builds the whole list at once, from the default rendition of the latest revision only.
    /// </summary>
    public List<IDocumentPagePM> GetPagesFromDefaultRenditionOfLatestRevision()
    {
      var docPageList = _document.DefaultRenditionOfLatestRevision.Pages;
      var docPageListPM = new List<IDocumentPagePM>();
      foreach (DocumentPage page in docPageList)
      {
        docPageListPM.Add(new DocumentPageWrapper(page));
      }
      return docPageListPM;
    }

    /// <summary>
    /// Iterated lazily with yield: revisions, then their renditions, then their pages. Nothing is
    /// read until the caller enumerates, and each enumeration walks the document again.
    /// </summary>
    public System.Collections.Generic.IEnumerable<IDocumentPagePM> GetAllPages()
    {
      foreach (Revision rev in _document.Revisions)
      {
        foreach (Rendition rend in rev.Renditions)
        {
          foreach (DocumentPage page in rend.Pages)
          {
            yield return new DocumentPageWrapper(page);
          }
        }
      }
    }
  }
}
