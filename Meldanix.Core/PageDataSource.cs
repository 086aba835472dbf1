namespace Meldanix.Core
{
    /// <summary>
    /// How the data of a page added to a document was captured.
    /// </summary>
    public enum PageDataSource
    {
        UNKNOWN = 0,
        ImageScan = 1,
        ImportScan = 2,
    }
}
