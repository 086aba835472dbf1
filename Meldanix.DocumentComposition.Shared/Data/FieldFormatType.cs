namespace Meldanix.DocumentComposition.Shared.Data
{
    /// <summary>
    /// Values after None follow declaration order: Date 1, Currency 2, Mask 3, Barcode 4. Inserting
    /// a member would shift every later value.
    /// </summary>
    public enum FieldFormatType : long
    {
        None = 0,
        Date,
        Currency,
        Mask,
        Barcode,
        // The names the composer's formatting switch uses.
        Raw = None,
        DateTime = Date,
        AlphaNumeric = Mask,
    }
}
