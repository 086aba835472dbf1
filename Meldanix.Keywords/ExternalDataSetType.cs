namespace Meldanix.Keywords
{
    /// <summary>
    /// The type of stored external data set.
    /// </summary>
    public enum ExternalDataSetType : long
    {
        /// <summary>
        /// The data set is populated via a VBScript.
        /// </summary>
        VbScript = 0,
        /// <summary>
        /// The data set is populated by a SQL query.
        /// </summary>
        ODBC = 1,
        /// <summary>
        /// The data set is populated via an EIS.
        /// </summary>
        EIS = 2,
        /// <summary>
        /// The data set is populated vai a Unity Script.
        /// </summary>
        UnityScript = 3,
    }
}
