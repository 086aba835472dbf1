/*
 * Checks whether a document tracking notification with the same folder type, institution and
 * message type already exists, and reports a duplicate error against the notification list that is
 * being saved.
 */
using Meldanix.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using FenteLor;

namespace Meldanix.Core.Configuration.Repository.Items.Notifications.NotiDataValidation
{
    public class DocTrackingNotiValidation
    {
        /// <summary>
        /// Returns null when no matching notification is found; otherwise it returns a
        /// DocTrackingDuplicate error.
        /// </summary>
        internal static CommandValidationError ValidateForDuplication(SaveContext context, RepositoryCommandData commandData)
        {
            CommandValidationError error = null;

            NotificationDataAccess dataAccess = new NotificationDataAccess(context.Session);

            if (dataAccess != null)
            {
                var NotiList = commandData.GetDataObject<notificationlist>();

                var DocTrackNoti = commandData.GetDataObject<doctracknotification>();

                // Looks up an existing entry using the folder type number, institution and message
                // type of the incoming notification.
                var docTrackNotiItem = dataAccess.GetDocTrackNoti(DocTrackNoti.foldertypenum, DocTrackNoti.institution, DocTrackNoti.messagetype);

                if (docTrackNotiItem != null)
                {
                    // The error is keyed to the notification list's number, not to the tracking
                    // notification itself.
                    error = new CommandValidationError(new Meldanix.Common.Core.Configuration.ItemID(RepositoryItemType.NotificationList, NotiList.notilistnum),
                        Meldanix.Configuration.Repository.CommandValidationErrorType.DocTrackingDuplicate);
                }

            }

            return error;
        }
    }
}
