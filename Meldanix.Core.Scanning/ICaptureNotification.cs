using Meldanix.Common.Core;
using Meldanix.Core.Batch;
using Meldanix.Core.Batch.Routing;
using Meldanix.Core.Scanning.Data;
using Meldanix.Core.Notifications;

namespace Meldanix.Core.Scanning
{
    /// <summary>
    /// Represents a message delivered to users when when backlogs exceed a threshold or when errors occur
    /// </summary>
    public interface ICaptureNotification
    {
        /// <summary>
        /// This session containing the current user with rights to view and be notified.
        /// The data source in the session is used to get settings and data for the message to be sent. 
        /// </summary>
        Session Session { get;}

        /// <summary>
        /// The TimerAction object containing the notification and the recipient group
        /// </summary>
        ITimerAction TimerAction { get; }

        /// <summary>
        /// Settings to determine the notification type, delay, errorMessage, notificationMessage, and the recipient group
        /// </summary>
        TimerActionSettings Settings { get; }

        /// <summary>
        /// The ScanQueue containing the document count.
        /// </summary>
        ScanQueue ScanQueue { get; }

        /// <summary>
        /// The baseStatus to get batch information from
        /// </summary>
        BatchDocumentStep Step { get; }
        
        /// <summary>
        /// Gets or sets the system notification type for message body tokens
        /// </summary>
        NotificationSystemMessageType MessageType { get; set; }

        /// <summary>
        /// Provides the number of items grabbed from the datasource
        /// </summary>
        int ProcessedItems { get; }

        /// <summary>
        /// Gets the default email recipient pulled from the settings
        /// </summary>
        string RecipientEmailAddress { get; }

        /// <summary>
        /// Determines if the message should be sent
        /// </summary>
        /// <returns>The boolean representing if the message should be sent</returns>
        bool ShouldNotify();

        /// <summary>
        /// Sends the notification, normally only after ShouldNotify returns true.
        /// </summary>
        void Notify();
        /// <summary>
        /// Passed by ref so the notification can be replaced, not only changed in place.
        /// </summary>
        void FixMessageBody(ref Notification notification);
        /// <summary>
        /// Builds the token values used to fill in the message body.
        /// </summary>
        NotificationTokenDataMap PopulateTokenMap();
    }
}
