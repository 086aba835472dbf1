namespace Meldanix.WorkView
{
    using System;

    /// <summary>
    /// Defines the Flags that are associated with a <see cref="Meldanix.WorkView.DataSet"/> object.
    /// </summary>
    [Flags]
    public enum DataSetFlags
    {
        /// <summary>
        /// No flags have been configured for the data set.
        /// </summary>
        None = 0,

        /// <summary>
        /// A flag indicating whether or not the data set is associated with an ODBC external.
        /// </summary>
        ODBCExternal = 0x1,

        /// <summary>
        /// A flag indicating whether or not the data set is associated with a linked external.
        /// </summary>
        LinkedExternal = 0x1 << 1,

        /// <summary>
        /// A flag indicating whether or not the data set is sorted in ascending order.
        /// </summary>
        ApplySortAsc = 0x1 << 2,

        /// <summary>
        /// A flag indicating whether or not the data set is sorted in descending order.
        /// </summary>
        ApplySortDesc = 0x1 << 3,

        /// <summary>
        /// A flag indicating whether or not the data set is a filter data set.
        /// </summary>
        IsFilterDataSet = 0x1 << 4,

        /// <summary>
        /// A flag indicating whether or not a constraint for the current value 
        /// of the attribute being evaluated should be added to this data set.
        /// </summary>
        PrependConstraintForCurrentValue = 0x1 << 5,

        /// <summary>
        /// Bit 6 is 64; ascending and descending sort are separate bits, and the code shown does
        /// not prevent both from being set.
        /// </summary>
        GetNonDistinctResults = 0x1 << 6,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        AscendingOrder = 0x80,
        DescendingOrder = 0x100,
        DoNotGetDistinctExternalDataSetValues = 0x200,
        ExternalDataSource = 0x400,
        Linked = 0x800,
        ProtectedPassword = 0x1000,
        UnityExternalDataSource = 0x2000,
        // The names 120's configuration items give these values.
        RetrieveDuplicates = GetNonDistinctResults,
        // The flags the configuration repository's (017) data set previews run with when the client
        // gives none: the local or linked server preview's own default, and the ODBC preview's.
        GeneratesRequiredExternalTables = LinkedExternal,
        IsPreview = ODBCExternal,
    }
}
