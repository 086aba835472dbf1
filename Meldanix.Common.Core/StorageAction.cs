namespace Meldanix.Common.Core
{
    /// <summary>
    /// What storing pages does: make a new document, add pages, a revision or a rendition to an
    /// existing one, or import. Unknown lets the storage provider work it out from the barcode
    /// and document type.
    /// </summary>
    public enum StorageAction
    {
        Unknown,
        CreateDocument,
        AddPage,
        AppendRevision,
        AddRevision,
        AddRendition,
        AppendRendition,
        DefaultRenditionOverwrite,
        Import
    }
}
