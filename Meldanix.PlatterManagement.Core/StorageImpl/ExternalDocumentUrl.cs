namespace Meldanix.PlatterManagement.Core.StorageImpl
{
  using System.IO;
  using Meldanix.PlatterManagement.Dependencies;

  /// <summary>
  /// Class is used when accessing document page content from an external source
  /// like a web service. The stream and other methods are not based on a disk but
  /// instead are based on whatever the external document page provides.
  /// </summary>
  internal class ExternalDocumentUrl : UrlBase
  {
    private IExternalDocumentPage _externalPage;

    /// <summary>
    /// There is no platter access and the file path is empty; offset and size come from the
    /// external page.
    /// </summary>
    internal ExternalDocumentUrl(IPMSessionContext context, IExternalDocumentPage externalPage)
      : base(context, null, externalPage.GetDGPageInfo(), string.Empty, externalPage.Offset, externalPage.Size, 0L)
    {
      _externalPage = externalPage;
    }

    public override Stream GetFileStream()
    {
      return GetLocalFileStream();
    }

    public override Stream GetDocStream()
    {
      return GetLocalFileStream();
    }

    internal override string GetUniquePath()
    {
      // With no unique path, GetLoggingData from PMUrl throws as well.
      throw new System.InvalidOperationException("You may not attempt to GetUniquePath with an external document page");
    }

    /// <summary>
    /// Create the file stream from a temporary file since the request cannot be fulfilled by
    /// anything passed to a disk group file path
    /// </summary>
    /// <returns>A File Stream</returns>
    public override FileStream GetLocalFileStream()
    {
      // Each call copies the external content into a new temp file, so repeated calls fetch the
      // content again.
      string filePath = _context.Factory.GetTempFileFactory().GetFullTempFileName();

      using (System.IO.Stream externalStream = _externalPage.GetStream())
      {
        StreamUtility.CopyStreamToFile(_context, externalStream, filePath);
      }

      // DeleteOnClose removes the temp file once the caller disposes the stream.
      return new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read, 4096, FileOptions.DeleteOnClose);
    }

    internal override long GetFileSize()
    {
      throw new System.NotImplementedException("GetFileSize");
    }
  }
}
