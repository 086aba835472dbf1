using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core.Batch;
using Meldanix.Core.Batch.Routing;
using Meldanix.Core.Data;
using Meldanix.Core.Notifications;
using Meldanix.Logging;
using System;

namespace Meldanix.Core.Scanning
{
    /// <summary>
    /// Shared state and send logic for capture timer action notifications; subclasses decide when
    /// to send and how the body is built.
    /// </summary>
    public abstract class CaptureNotificationBase : ICaptureNotification
    {
        /// <summary>
        /// Default interval
        /// </summary>
        public readonly int DEFAULTINTERVAL = 1;

        /// <summary>
        /// Gets the OnBase session.
        /// </summary>
        public Session Session { get; }

        /// <summary>
        /// Gets the timer action.
        /// </summary>
        public ITimerAction TimerAction { get; }

        /// <summary>
        /// Gets the settings.
        /// </summary>
        public TimerActionSettings Settings { get; }

        /// <summary>
        /// Gets the scan queue.
        /// </summary>
        public ScanQueue ScanQueue { get; }

        /// <summary>
        /// Gets the step.
        /// </summary>
        public BatchDocumentStep Step { get; }

        /// <summary>
        /// Gets or sets the type of the message that should be sent as a notification.
        /// </summary>
        /// <value>The type of the message.</value>
        public NotificationSystemMessageType MessageType { get; set; }

        /// <summary>
        /// Gets the number of items processed in the last Notify call.
        /// </summary>
        /// <value>The number of processed items.</value>
        public int ProcessedItems { get; private set; }

        /// <summary>
        /// Gets the notification recipient email or OnBase group name
        /// </summary>
        public string RecipientEmailAddress
        {
            get
            {
                // Returns an empty string when the setting is absent, never null.
                return this.Settings.GetSetting("RecipientEmailAddress", string.Empty);
            }
        }

        /// <summary>
        /// Constructor for Time-Based and Quantity-Based Notications
        /// </summary>
        /// <param name="session">OnBase session.</param>
        /// <param name="timerAction">Timer Action.</param>
        /// <param name="settings">Timer Action Settings.</param>
        /// <param name="scanQueue">Scan Queue.</param>
        /// <param name="step">Status Step</param>
        public CaptureNotificationBase(Session session, ITimerAction timerAction, TimerActionSettings settings, ScanQueue scanQueue, BatchDocumentStep step)
        {
            // Every dependency is required; subclasses get non-null properties.
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(timerAction, nameof(timerAction));
            Guard.VerifyArgumentNotNull(settings, nameof(settings));
            Guard.VerifyArgumentNotNull(scanQueue, nameof(scanQueue));
            Guard.VerifyArgumentNotNull(step, nameof(step));

            this.Session = session;
            this.TimerAction = timerAction;
            this.Settings = settings;
            this.ScanQueue = scanQueue;
            this.Step = step;

        }

        /// <summary>
        /// Determines whether the notification conditions are met and a notification should be sent.
        /// </summary>
        /// <returns>True if the notification conditions are met and a notification should be sent, false otherwise</returns>
        public abstract bool ShouldNotify();

        /// <summary>
        /// Fixes the notification body for a notification based on determined conditions.
        /// </summary>
        /// <param name="notification">The notification that needs to be fixed.</param>
        public abstract void FixMessageBody(ref Notification notification);

        /// <summary>
        /// Populates the token map.
        /// </summary>
        /// <returns>NotificationTokenDataMap populated token map.</returns>
        public abstract NotificationTokenDataMap PopulateTokenMap();

        /// <summary>
        /// Notifies the configured recipient with the configured message or email.
        /// </summary>
        public virtual void Notify()
        {
            var notifier = new CaptureProcessNotifier(this.Session, this);
            // The message type's numeric value is used as the notification ID.
            Notification notification = Notification.FromID(this.Session.DataSourceName, (int)MessageType);

            if (notifier != null && notification != null)
            {
                // Subclasses may set the notification to null to cancel the send; that case is
                // checked straight after.
                FixMessageBody(ref notification);
                if (notification == null)
                {
                    //Exit out now if the notification could not be fixed.
                    return;
                }

                if (NotificationDispatcher.TrySend(this.Session, notification, notifier))
                {
                    // The count only goes up when the dispatcher accepts the notification; a
                    // failed send is logged and not counted.
                    ProcessedItems++;
                }
                else
                {
                    TraceLogWriter.WriteAlways($"Timer Action {this.TimerAction.ActionID} '{this.TimerAction.ActionName}' - failed to queue the notification.");
                }
            }
            else
            {
                TraceLogWriter.WriteAlways($"Timer Action {this.TimerAction.ActionID} '{this.TimerAction.ActionName}' - could not load the notification for execution.");
            }
        }
    }
}
