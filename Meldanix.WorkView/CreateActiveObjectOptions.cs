/*
 * Options for creating an active object; one bit requests notifications.
 */
namespace Meldanix.WorkView
{
    public enum CreateActiveObjectOptions
    {
        None = 0x0,
        SendNotifications = 0x1,
    }
}
