namespace Meldanix.Common.Core.Notifications
{
    /// <summary>
    /// A document tracking notification's creation arguments: the folder type, institution and
    /// message type of its tracking row.
    /// </summary>
    public class DocTrackNotificationCreationArgs : NotificationCreationArgs
    {
        public DocTrackNotificationCreationArgs()
        {
            ProcessScope = NotificationProcessScope.DocumentTracking;
        }

        public long FolderTypeNum { get; set; }
        public long InstitutionID { get; set; }
        public long MessageType { get; set; }
    }
}
