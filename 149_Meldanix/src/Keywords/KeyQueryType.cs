namespace Meldanix.Keywords
{
    /// <summary>
    /// Selects whether keyword queries target folders or documents.
    /// </summary>
    public enum KeyQueryType : long
    {
        Folder = 0L,

        Document = 1L,
    }
}
