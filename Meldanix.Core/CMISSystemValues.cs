namespace Meldanix.Core
{
  /// <summary>Constants for CMIS system-level values.</summary>
  public static class CMISSystemValues
  {
    /// <summary>The format for the content stream of a CMIS document.</summary>
    public const string StreamedFileFormat = "Streamed File Format";
  }
}
