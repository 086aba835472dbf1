namespace Meldanix.WorkView
{
    /// <summary>
    /// Data set type enum.
    /// </summary>
    public enum DataSetType
    {
        /// <summary>
        /// Zero is Internal, so an unset type means internal data.
        /// </summary>
        Internal = 0,

        /// <summary>
        /// The underscore names are kept as they are because they match stored or serialized names.
        /// </summary>
        External_LocalDB = 1,

        External_RemoteDB = 2,

        Filter = 3,

        // The names 120's data sets give the types above; an ODBC connection data set has none
        // above, so it takes an unused number.
        ExternalDB = External_RemoteDB,
        LocalDB = External_LocalDB,
        ODBCConnection = 4,
    }
}
