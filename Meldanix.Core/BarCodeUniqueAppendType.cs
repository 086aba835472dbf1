namespace Meldanix.Core {
    /// <summary>
    /// How a stored item whose unique barcode matches an existing document is appended to it.
    /// Only the positive values use the unique barcode; Ignore and None leave it unused.
    /// </summary>
    public enum BarCodeUniqueAppendType {
        Ignore = -1,
        None = 0,
        Page = 1,
        Document = 2
    }
}
