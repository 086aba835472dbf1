/*
 * Asks the server to send a notification, optionally tied to an object, through Notification\Send;
 * the reply is discarded.
 */
namespace Meldanix.Unity.WorkView.Services.MeldanixServices
{
    internal class NotificationServiceAccess : Meldanix.Unity.Services.MeldanixServices.ServiceAccessBase, INotificationServiceAccess
    {
        public NotificationServiceAccess(Meldanix.Unity.Application application, UnityServiceClient serviceClient)
            : base(application, serviceClient) { }

        void INotificationServiceAccess.Send(long notificationID, long wvObjectID)
        {
            Meldanix.Types.Request request = ServiceClient.CreateRequest("UnityWorkView", "Notification\\Send");
            request.AddParameter("NotificationID", notificationID);
            // An object ID of zero or less is left out, so the notification is requested with only
            // its own ID.
            if (wvObjectID > 0)
            {
                request.AddParameter("ObjectID", wvObjectID);
            }

            ServiceClient.Execute(request);
        }
    }
}
