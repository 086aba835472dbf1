namespace Meldanix.Common.Core.Notifications
{
    public class DocTrackNotificationCreationArgs
    {
        public long FolderTypeNum { get; set; }
        public long InstitutionID { get; set; }
        public long MessageType { get; set; }
    }
}
