/*
 * Declares one call that sends a notification, by identifier, for a WorkView object given by
 * identifier.
 */
namespace Meldanix.Unity.WorkView.Services
{
    internal interface INotificationServiceAccess
    {
        void Send(long notificationID, long wvObjectID);
    }
}
