/*
 * Exposes an external document page as IExternalDocumentPage. It gives read-only offset and size,
 * page info from PMObjectFactory, and a stream over the page data.
 */
using Meldanix.Common;
using Meldanix.PlatterManagement;
using Meldanix.PlatterManagement.Dependencies;
using System.IO;

namespace Meldanix.Core.PlatterManagement.Dependencies
{
  /// <summary>
  /// This class is a wrapper around a ExternalDocumentPage instance
  /// </summary>
  class ExternalDocumentPageWrapper : IExternalDocumentPage
  {
    private ExternalDocumentPage _externalPage;

    internal ExternalDocumentPageWrapper(ExternalDocumentPage externalPage)
    {
      // Rejects null here, which is what a failed cast in
      // DocumentPageWrapper.AsExternalDocumentPage would pass in.
      Guard.VerifyArgumentNotNull(externalPage, nameof(externalPage));
      _externalPage = externalPage;
    }

    public long Offset
    {
      get { return _externalPage.Offset; }
    }

    public long Size
    {
      get { return _externalPage.Size; }
    }

    public DGPageInfo GetDGPageInfo()
    {
      return PMObjectFactory.GetDGPageInfo(_externalPage);
    }

    public Stream GetStream()
    {
      return _externalPage.Data.GetStream();
    }
  }
}
