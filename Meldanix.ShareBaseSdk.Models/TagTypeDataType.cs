namespace Meldanix.ShareBaseSdk.Models
{
    /// <summary>
    /// There is no string converter here, so these values serialize as numbers by default and must
    /// stay fixed.
    /// </summary>
    public enum TagTypeDataType : long
    {
        /// <summary>
        /// Arbitrary string value.
        /// </summary>
        String = 0,

        /// <summary>
        /// Number value that may contain numeric operators.
        /// </summary>
        Numeric = 1,

        /// <summary>
        /// Value that may have a date as well as date/time operators.
        /// </summary>
        Date = 2
    }
}
