/*
 * Exposes a Rendition through IRenditionPM: its document ID, its file type ID and its pages
 * wrapped as DocumentPageWrapper.
 */
using Meldanix.PlatterManagement.Dependencies;
using System.Collections.Generic;

namespace Meldanix.Core.PlatterManagement.Dependencies
{
  /// <summary>
  /// This class is a wrapper around a Rendition instance
  /// </summary>
  class RenditionWrapper : IRenditionPM
  {
    private Rendition _rendition;

    internal RenditionWrapper(Rendition rendition)
    {
      _rendition = rendition;
    }

    public long DocumentID
    {
      get { return _rendition.DBDocumentID; }
    }
    public long FileTypeID
    {
      get { return _rendition.DBFileTypeID; }
    }

    public List<IDocumentPagePM> GetPages()
    {
      // The list is built at once, and each call makes new wrapper objects over the same pages.
      var docPageList = _rendition.Pages;
      var docPageListPM = new List<IDocumentPagePM>();
      foreach (DocumentPage page in docPageList)
      {
        docPageListPM.Add(new DocumentPageWrapper(page));
      }
      return docPageListPM;
    }
  }
}
