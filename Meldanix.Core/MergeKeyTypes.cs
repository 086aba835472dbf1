namespace Meldanix.Core
{
    /// <summary>
    /// The kind of a merge key, as stored in its keykeytype column.
    /// </summary>
    public enum MergeKeyTypes : long
    {
        Barcode = 1,
    }
}
