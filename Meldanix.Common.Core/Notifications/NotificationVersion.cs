using System;

namespace Meldanix.Common.Core.Notifications
{
    /// <summary>
    /// One stored version of a notification: its row number, comment, version number, when it was
    /// saved and by whom.
    /// </summary>
    public class NotificationVersion
    {
        public NotificationVersion()
        {
        }

        public NotificationVersion(long id, string comment, long version, DateTime lastModified)
        {
            ID = id;
            Comment = comment;
            Version = version;
            LastModified = lastModified;
        }

        public long ID { get; set; }

        public string Comment { get; set; }

        public long Version { get; set; }

        public DateTime LastModified { get; set; }

        public string ModifiedBy { get; set; }
    }
}
