namespace Meldanix.WorkView
{
    using System;

    /// <summary>
    /// Defines the Flags that are associated with the external <see
    /// cref="Meldanix.WorkView.DataSet"/> object.
    /// </summary>
    [Flags]
    public enum ExternalDatasetFlags
    {
        /// <summary>
        /// Indicates uses a remote dataset
        /// </summary>
        RemoteDB = 0x1,

        /// <summary>
        /// Indicates uses a local dataset
        /// </summary>
        LocalDB = 0x1 << 1,

        /// <summary>
        /// A flag indicating whether or not the data set is sorted in ascending
        /// order.
        /// </summary>
        SortByAscendingOrder = 0x1 << 2,

        /// <summary>
        /// A flag indicating whether or not the data set is sorted in 
        /// descending order.
        /// </summary>
        SortByDescendingOrder = 0x1 << 3,

        /// <summary>
        /// A flag indicating whether or not the data set is a filter data set.
        /// </summary>
        IsFilterDataSet = 0x1 << 4,

        /// <summary>
        /// A flag indicating whether or not a constraint for the current value 
        /// of the attribute being evaluated should be added to this data set.
        /// </summary>
        PrependConstraintForCurrentValue = 0x1 << 5,

        // The names 120's data sets read the flags above under; an ODBC connection data set and a
        // keyword type data set have no flag above, so they take unused bits.
        Ascending = SortByAscendingOrder,
        Descending = SortByDescendingOrder,
        External = RemoteDB,
        Filter = IsFilterDataSet,
        ODBCConnection = 0x1 << 6,
        KeywordType = 0x1 << 7,
        // The sources of an external data set whose connection info the configuration repository's
        // data set handler (017) exports: a SQL database is the remote database, an ODBC database
        // the ODBC connection; a web service has no bit above, so it takes an unused one.
        SqlDatabase = RemoteDB,
        ODBCDatabase = ODBCConnection,
        WebService = 0x1 << 30,
    }
}
