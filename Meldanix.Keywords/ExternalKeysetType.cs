namespace Meldanix.Keywords
{
    /// <summary>
    /// The type of stored external keyset.
    /// </summary>
    public enum ExternalKeysetType : long
    {
        /// <summary>
        /// The keyset utilizes a keyword type group to determine the valid list of keyword
        /// values for the keyset.
        /// </summary>
        KeyTypeGroup = 0,
        /// <summary>
        /// The keyset is populated with a VBScript.
        /// </summary>
        VBScript = 1,
        /// <summary>
        /// The keyset is populated with a SQL query.
        /// </summary>
        ExternalODBC = 2,
        /// <summary>
        /// The keyset is populated with an EIS.
        /// </summary>
        EIS = 3,
        /// <summary>
        /// The keyset is populated with a Unity script.
        /// </summary>
        UnityScript = 4,
        /// <summary>
        /// The keyset is populated with a Workview filter.
        /// </summary>
        WorkviewFilter = 5,
        // The auto-fill keyset that WorkView fills from a filter (its WorkviewFilterID).
        WorkviewAutoFill = WorkviewFilter,
        /// <summary>
        /// The keyset is populated with on OnRamp source.
        /// </summary>
        HISOnRamp = 6,
        Database = 7,
        ORWorkview = 8,
        Workview = 9,
    }
}
