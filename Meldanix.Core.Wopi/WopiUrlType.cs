namespace Meldanix.Core.Wopi
{
    /// <summary>
    /// The URL forms WopiModule builds, passed as its format argument ("fullurl" is its default).
    /// </summary>
    public static class WopiUrlType
    {
        public const string FullUrl = "fullurl";
        public const string DownloadFormat = "downloadformat";
    }
}
