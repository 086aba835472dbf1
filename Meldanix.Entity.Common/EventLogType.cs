namespace Meldanix.Entity.Common
{
    /// <summary>
    /// The event an entity item logs and notifies. The number is written to the event log, which
    /// WorkView shares (Meldanix.WorkView.EventLogType: viewed 1, modified 2, added 3, deleted 4,
    /// a free-text comment 0), so the same events keep those numbers. Items log an add as
    /// NewDataObject and notifications test for Create, so the names of one event stand as
    /// aliases.
    /// </summary>
    public enum EventLogType
    {
        Custom = 0,
        Read = 1,
        DataObjectModified = 2,
        NewDataObject = 3,
        DataObjectDeleted = 4,
        Add = NewDataObject,
        Create = NewDataObject,
        Created = NewDataObject,
        Modify = DataObjectModified,
        Change = DataObjectModified,
        Modified = DataObjectModified,
        Update = DataObjectModified,
        Updated = DataObjectModified,
        Delete = DataObjectDeleted
    }
}
