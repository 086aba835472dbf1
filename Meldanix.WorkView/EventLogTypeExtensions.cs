namespace Meldanix.WorkView
{
    /// <summary>
    /// Maps an object's event log entry to the class trigger event it raises.
    /// </summary>
    public static class EventLogTypeExtensions
    {
        /// <summary>
        /// An add, create, save or activation raises OnActivate; a change, revision or update
        /// OnModify; a delete or archive OnDelete; any other entry (a view, comment or document
        /// entry) raises no trigger event.
        /// </summary>
        public static ObjectEventType ToObjectEventType(this EventLogType eventLogType)
        {
            switch (eventLogType)
            {
                case EventLogType.ObjectAdded:
                case EventLogType.Added:
                case EventLogType.Add:
                case EventLogType.Create:
                case EventLogType.ObjectActivated:
                case EventLogType.SAVEOBJECT:
                    return ObjectEventType.OnActivate;
                case EventLogType.ObjectModified:
                case EventLogType.Modified:
                case EventLogType.Modify:
                case EventLogType.ObjectChange:
                case EventLogType.ObjectRevised:
                case EventLogType.UPDATEOBJECT:
                    return ObjectEventType.OnModify;
                case EventLogType.ObjectDeleted:
                case EventLogType.Deleted:
                case EventLogType.DELETEOBJECT:
                case EventLogType.ObjectArchived:
                    return ObjectEventType.OnDelete;
                default:
                    return ObjectEventType.None;
            }
        }
    }
}
