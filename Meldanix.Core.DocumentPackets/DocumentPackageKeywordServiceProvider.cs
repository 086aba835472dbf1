namespace Meldanix.Core.DocumentPackets
{
  /// <summary>
  /// Document package sercice provider
  /// </summary>
  public class DocumentPackageKeywordServiceProvider
  {
    /// <summary>
    /// Both services are created once per process and shared by every caller, so they must not hold
    /// per-request state.
    /// </summary>
    static DocumentPackageKeywordServiceProvider()
    {
      Retrieve = new DocumentPackageRetrieveKeywordService();
      Create = new DocumentPackageCreateKeywordService();
    }

    /// <summary>
    /// Gets the document package 'create' service
    /// </summary>
    public static IDocumentPackageCreateKeywordService Create { get;  }

    /// <summary>
    /// Gets the document package 'retrieve' service
    /// </summary>
    public static IDocumentPackageRetrieveKeywordService Retrieve { get;  }
  }
}
