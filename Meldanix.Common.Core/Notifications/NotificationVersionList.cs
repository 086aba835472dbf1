namespace Meldanix.Common.Core.Notifications
{
    public class NotificationVersionList
    {
        public void Add(object versionObject)
        {
            throw new System.NotImplementedException();
        }
    }
}
