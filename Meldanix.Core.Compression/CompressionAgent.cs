namespace Meldanix.Core.Compression
{
    /// <summary>
    /// How the file of a page or text document is compressed, as its compressfile value stores it
    /// (1, 2 and 3 are the values a page may hold; 2 is stored for a page that is not compressed).
    /// </summary>
    public enum CompressionAgent : long
    {
        LZO1C_999 = 1,
        None = 2,
        NONE = None,
        Uncompressed = None,
        Iplus = 3,
        TextCompression = 4,
        WORDPACK = 5,
    }
}
