namespace Meldanix.Core.Text
{
    /// <summary>
    /// Backed by long, with values rising by one per version, 0 through 6, so a numeric comparison
    /// orders them. The text and binary 1.1.177 forms differ only in the low bit (2 vs 3). A new
    /// version takes 7.
    /// </summary>
    public enum ColumnIndexVersion : long
    {
        /// <remarks>Version 1.0.0 is the initial full release of retrieval using column indexes</remarks>
        Version100 = 0x0,
        /// <remarks>Version 1.0.1 is used for performance refactoring</remarks>
        Version101 = 0x1,
        /// <remarks>Version 1.1.177.0 is binary at the time of prolific trunk development</remarks>
        Version11177Text = 0x2,
        /// <remarks>Version 1.1.177.0 is binary at the time of prolific trunk development</remarks>
        Version11177Binary = 0x03,
        /// <remarks>Version 2.0.0 reuired all column values to be separated by null characters, but before the end of an index record</remarks>
        Version200Binary = 0x4,
        /// <remarks>Version 2.0.0 is binary at the time of prolific trunk development</remarks>
        Version201Binary = 0x5,
        /// <remarks>
        /// Version 2.0.1 is geared towards FX capture and includes:
        ///    1. Added behavior for formatting index values
        ///    2. Modified behavior for a char denoting how to append a value (either splace index value by IFS or NULL -- both or neither is not supported)
        /// </remarks>
        Version202Binary = 0x6
    }

}
