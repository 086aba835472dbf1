/*
 * Exposes three service methods on the Core\ClientNotifications route of the canvas provider. Each
 * one reads request values through the base class and writes its results to SoaResponse. Two of
 * them query the client notifications for the session's data source. One returns an element list
 * with name, ID and sample text for each notification, and the other returns only a true or false
 * flag saying whether any exist. The third loads one notification by ID, binds it to a document,
 * and returns its subject and body after token expansion.
 */
using System;
using Meldanix.Core.Notifications;
using Meldanix.Data.Legacy;
using Meldanix.Drawing;
using Meldanix.Public;
using Meldanix.Services;
using Meldanix.Types;
using NotificationMessage = Meldanix.Workflow.Core.Notifications.NotificationMessage;

namespace Meldanix.Canvas.Services
{
    [ServiceClass(typeof(CanvasProvider), "Core\\ClientNotifications")]
    internal class ClientNotifications : ServiceClassBase
    {
        /// <summary>
        /// Retrieve a list of client notifications from the database.
        /// </summary>  
        [ServiceMethod("GetClientNotifications")]
        [ServiceParameter("notifications", true, Meldanix.Services.ServiceParameterDirection.Out)]
        public void GetClientNotifications()
        {
            // The list element is named "notifications" to match the out parameter it is returned
            // as. When the query finds nothing, the parameter is still added, holding an empty
            // list.
            var notificationsList = new ElementList("notifications");

            foreach (Notification notification in Notification.GetClientNotifications(Session.DataSourceName))
            {
                var notifNode = new Element("notification");
#pragma warning disable CS0612 // Type or member is obsolete
                // NameLocalized is marked obsolete, so the warning is suppressed only around this
                // single read.
                notifNode.Properties.Add("Name", notification.NameLocalized);
#pragma warning restore CS0612 // Type or member is obsolete
                notifNode.Properties.Add("ID", notification.ID);
                // SampleText prefers the subject. When the subject is null or empty, the message
                // text is used instead, so a notification without a subject still shows some
                // preview text.
                notifNode.Properties.Add("SampleText", StringUtils.IsNotNullOrEmpty(notification.Subject) ? notification.Subject : notification.MessageText);

                notificationsList.Add(notifNode);
            }

            SoaResponse.AddParameter("notifications", notificationsList);
        }

        /// <summary>
        /// Determine whether any client notifications are defined in the database.
        /// </summary>  
        [ServiceMethod("HasNotifications")]
        [ServiceParameter("hasNotifications", true, Meldanix.Services.ServiceParameterDirection.Out)]
        public void HasNotifications()
        {
            // Get a list of all client notifications defined in the system not caring about the categories at this point
            DataObjectListBase<Notification> clientNotifications = Notification.GetClientNotifications(Session.DataSourceName);

            // Only the count is used here. The loaded list is discarded once the flag is written.
            if (clientNotifications.Count > 0)
            {
                SoaResponse.AddParameter("hasNotifications", true);
            }
            else
            {
                SoaResponse.AddParameter("hasNotifications", false);
            }
        }


        /// <summary>
        /// Retrieve a notification and expand the tokens for review.
        /// </summary>  
        [ServiceMethod("GetClientNotification")]
        [ServiceParameter("NotificationID", true, Meldanix.Services.ServiceParameterDirection.In)]
        [ServiceParameter("DocID", true, Meldanix.Services.ServiceParameterDirection.In)]
        [ServiceParameter("Subject", true, Meldanix.Services.ServiceParameterDirection.Out)]
        [ServiceParameter("Body", true, Meldanix.Services.ServiceParameterDirection.Out)]
        public void GetClientNotification()
        {
            string subject = string.Empty;
            string body = string.Empty;

            // A missing DocID falls back to -1, and that value is passed unchanged to the document
            // lookup.
            long docId = GetRequestProperty("DocID", -1L);
            Meldanix.Core.Document notifDoc = Meldanix.Core.Canvas.DocumentHelper.GetDocument(Session, docId);

            // NotificationID is converted with Convert.ToInt64 instead of GetRequestProperty, so
            // it gets no default, and a non-numeric value throws.
            long notificationID = Convert.ToInt64(SoaRequest["NotificationID"]);
            Notification notification = Notification.FromID(Session.DataSourceName, notificationID);

            var notifyMsg = new NotificationMessage(Session, notifDoc, notification);
            // The raw subject and message text from the notification are set on the message before
            // expansion is requested from it.
            notifyMsg.Subject = notification.Subject;
            notifyMsg.MessageText = notification.MessageText;

            // The out order is subject first, then body, matching the two locals declared above.
            notifyMsg.GetExpandedMessageAndSubject(out subject, out body);

            SoaResponse.AddParameter("Subject", subject);
            SoaResponse.AddParameter("Body", body);

        }
    }
}
