/*
 * Exposes one stored document page through IDocumentPagePM. Most properties read the page
 * directly, and the storage-location setters write straight back to it. CreateNew and Create build
 * further wrapped pages on the same session. Create copies this page's layout fields and takes its
 * location from a StorageRef. AsExternalDocumentPage hands the same page to
 * ExternalDocumentPageWrapper.
 */
using Meldanix.Common.Core;
using Meldanix.Data.Legacy;
using Meldanix.PlatterManagement.Dependencies;
using System.IO;
using System.Text;
using Meldanix.PlatterManagement;

namespace Meldanix.Core.PlatterManagement.Dependencies
{
  /// <summary>
  /// This class is a wrapper around a DocumentPage instance
  /// </summary>
  class DocumentPageWrapper : IDocumentPagePM
  {
    private DocumentPage _page;

    internal DocumentPageWrapper(DocumentPage page)
    {
      _page = page;
    }

    /// <summary>
    /// Gives code in this assembly the underlying page, for calls that need the core type rather
    /// than the interface.
    /// </summary>
    internal DocumentPage Page
    {
      get { return _page; }
    }

    public long DocumentID
    {
      get { return _page.DocumentID; }
    }
    public long RevisionID
    {
      get { return _page.RevisionID; }
    }
    public long DocumentTypeID
    {
      // Yields 0 when the page has no rendition or the rendition has no document, so 0 means
      // unknown, not a real type.
      get { return _page.Rendition?.Document?.DocumentTypeID ?? 0; }
    }

    public bool IsExternalDocumentPage
    {
      get { return _page is ExternalDocumentPage; }
    }

    public bool IsCoreDocument
    {
      get { return _page.Document.IsCoreDocument; }
    }

    public bool UsesPhysicalFile
    {
      get { return _page.FileType.UsesPhysicalFile; }
    }

    /// <summary>
    /// Setters from here on change the wrapped DocumentPage itself; nothing here saves the change.
    /// </summary>
    public long DiskgroupID
    {
      get { return _page.DiskgroupID; }
      set { _page.DiskgroupID = value; }
    }
    public long LogicalPlatterID
    {
      get { return _page.LogicalPlatterID; }
      set { _page.LogicalPlatterID = value; }
    }
    public string RelativePath
    {
      get { return _page.RelativePath; }
      set { _page.RelativePath = value; }
    }
    public long Offset
    {
      get { return _page.Offset; }
      set { _page.Offset = value; }
    }
    public long Size
    {
      get { return _page.Size; }
      set { _page.Size = value; }
    }
    public long PhysicalPage
    {
      get { return _page.PhysicalPage; }
      set { _page.PhysicalPage = value; }
    }
    public Encoding TextEncoding
    {
      get { return _page.TextEncoding; }
    }
    public IFileType FileType
    {
      get { return _page.FileType; }
    }
    public DisplayType DisplayType
    {
      get { return _page.FileType.DisplayType; }
    }
    public long FileTypeID
    {
      get { return _page.FileTypeID; }
    }

    public bool IsNew
    {
      get
      {
        return _page.IsNew;
      }
      set
      {
        _page.IsNew = value;
      }
    }

    /// <summary>
    /// Exposed under a different name from the page's BatchID property.
    /// </summary>
    public long BatchNum
    {
      get { return _page.BatchID; }
    }

    public IDocumentPagePM CreateNew()
    {
      // The new page shares this page's session but copies none of its fields.
      return new DocumentPageWrapper(new CoreDocumentPage(_page.Session));
    }

    public IDocumentPagePM Create(Meldanix.PlatterManagement.StorageRef file)
    {
      // Offset, size, physical page, batch and file type come from this page; diskgroup, logical
      // platter, relative path and text encoding come from the StorageRef. The result is a copy of
      // the page at a new storage location.
      return new DocumentPageWrapper(CoreDocumentPage.Create(_page.Session, _page.Offset, _page.Size,
        file.DiskgroupId, file.LogicalPlatterId, _page.PhysicalPage, file.RelativePath, _page.BatchID,
        PageCreation.None, _page.FileType, file.TextEncoding));
    }

    public IExternalDocumentPage AsExternalDocumentPage()
    {
      // The as-cast yields null for a page that is not external, and the wrapper's constructor
      // checks for null, so test IsExternalDocumentPage before calling.
      return new ExternalDocumentPageWrapper(_page as ExternalDocumentPage);
    }
  }
}
