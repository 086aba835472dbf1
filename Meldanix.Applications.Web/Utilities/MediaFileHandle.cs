namespace Meldanix.Applications.Web.Utilities
{
  /// <summary>
  /// The object that is returned from the webapi/Media resource
  /// </summary>
  public struct MediaFileHandle
  {
    ///<summary>
    ///The ID of the Stream that was just uploaded to OnBase.
    ///</summary>
    public string FileStreamID { get; set; }

    ///<summary>
    ///The size of the Stream that was just uploaded to OnBase.
    ///</summary>
    public long FileLength { get; set; }

    ///<summary>
    ///Mime type of the document.
    ///</summary>
    public string MimeType { get; set; }
  }
}
