namespace Meldanix.Entity
{
    /// <summary>
    /// Defines the base IDs for metadata type classes (about the metadata itself)
    /// </summary>
    public enum EntityMetadataType : long
    {
        /// <summary>
        /// Values are fixed IDs; 0x0d is not used, so keep existing numbers unchanged.
        /// </summary>
        Type = 0x01,
        Field = 0x02,
        Query = 0x03,
        QueryColumn = 0x04,
        QueryConstraint = 0x05,
        QuerySort = 0x06,
        Key = 0x07,
        DataSet = 0x08,
        DataSetValue = 0x09,
        EventLog = 0x0a,
        ItemHistory = 0x0b,
        ItemHistoryText = 0x0c,
        Repository = 0x0e,
        Notification = 0x0f,
        Resource = 0x10,
        NotifyUserPreferences = 0x11,
    }
}
