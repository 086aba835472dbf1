namespace Meldanix.Core.Scanning
{
    /// <summary>
    /// How a document scanned for review is saved against the document it matched: as a new
    /// revision that replaces or appends all pages, as a new rendition, or as new pages of the
    /// original (with or without indexing the original). No source gives the numbers; they are
    /// in this order from 0.
    /// </summary>
    public enum SaveAsType : long
    {
        NewRevisionReplaceAll = 0,
        NewRevisionAppendAll = 1,
        NewRendition = 2,
        NewPageInOriginal = 3,
        NewPageInOriginalAndIndexOriginal = 4,
    }
}
