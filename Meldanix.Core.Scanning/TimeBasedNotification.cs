using Meldanix.Common.Core;
using Meldanix.Core.Batch;
using Meldanix.Core.Batch.Routing;
using Meldanix.Core.Data;
using Meldanix.Core.Notifications;
using Meldanix.Core.Scanning.Data;
using Meldanix.Logging;
using System;
using System.Linq;
using System.Text;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Scanning
{
    /// <summary>
    /// Represents an implementation of the ICaptureNotification interface.  This implementation represents
    /// time-based notifications which handles the logic behind sending notifications based on when the last
    /// document set first entered into a status step.  For example, send a notification out to a recipient list
    /// if there is a set of document that has been sitting in a step for 2 days.
    /// </summary>
    /// <seealso cref="Meldanix.Core.Scanning.ICaptureNotification" />
    public class TimeBasedNotification : CaptureNotificationBase
    {
        #region Private Members

        private ITimerActionDataAccess _timerActionDataAccess;
        private long _docSetCount = 0;
        private string _timeInQueue = string.Empty;

        #endregion Private Members

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TimeBasedNotification" /> class.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="timerAction">Data object containing properties of the action.</param>
        /// <param name="settings">The settings.</param>
        /// <param name="scanQueue">The scan queue.</param>
        /// <param name="step">The step.</param>
        public TimeBasedNotification(Session session, ITimerAction timerAction, TimerActionSettings settings,
            ScanQueue scanQueue, BatchDocumentStep step, ITimerActionDataAccess timerActionDataAccess) :
            base(session, timerAction, settings, scanQueue, step)
        {
            Guard.VerifyArgumentNotNull(timerActionDataAccess, nameof(timerActionDataAccess));
            this._timerActionDataAccess = timerActionDataAccess;
        }

        #endregion Constructors

        #region Public Methods and Properites

        /// <summary>
        /// Determines whether or not the object should actually send a notification.  This is used when we check to see 
        /// whether or not configured Notifier timer actions should be fired off, particularly with timer actions tied 
        /// to a status step, where we need to check for an available timer action to get the qualifying document sets.
        /// </summary>
        public override bool ShouldNotify()
        {
            if (!TimerAction.Active)
            {
                TraceLogWriter.WriteAlways($"Timer Action {TimerAction.ActionID} '{TimerAction.ActionName}' is inactive and will not be executed.");
                return false;
            }

            int interval = Settings.GetSetting<int>("Interval", DEFAULTINTERVAL);
            CaptureNotificationIntervalType intervalType = Settings.GetSetting<CaptureNotificationIntervalType>("IntervalType", CaptureNotificationIntervalType.Undefined);
            TimeSpan ts = GetTimeSpanFromInterval(interval, intervalType);

            MessageType = NotificationSystemMessageType.TimeBasedNotification;
            // Only records that have stayed longer than the interval count; a record exactly at
            // the interval is excluded.
            _docSetCount = _timerActionDataAccess.GetTimeBasedNotifications(Step.ID).Where(rec => rec.Duration > ts).LongCount();
            _timeInQueue = GetTimeInQueueString(interval, intervalType);
            // No notification is sent when no document set exceeds the interval.
            return _docSetCount > 0;
        }

        /// <summary>
        /// Sets up tokens to be used in the Capture Notification message.
        /// </summary>
        /// <returns>
        ///   <see cref="NotificationTokenDataMap"/> The notification token data map.
        /// </returns>
        public override NotificationTokenDataMap PopulateTokenMap()
        {
            return new NotificationTokenDataMap()
            {
                {"%PN", ScanQueue.Name ?? string.Empty },
                {"%SN", Step.Name ?? string.Empty },
                {"%CT", DateTime.Now.ToString() },
                {"%DSCT", _docSetCount.ToString() },
                {"%INT", _timeInQueue }
            };
        }

        /// <summary>
        /// Fixes the notification message body.
        /// </summary>
		/// <param name="notification">The notification.</param>
        public override void FixMessageBody(ref Notification notification)
        {
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Gets the configured equivalent time stamp object of the configured report time interval (e.g. 1 day, 4 hours, etc.)
        /// </summary>
        /// <param name="interval">The interval count (e.g. in 1 day, this would be 1, for 4 hours this would be 4, etc.).</param>
        /// <param name="intervalType">The interval type (e.g. in 1 day, this would be days, for 4 hours this would be hours, etc.).</param>
        /// <returns></returns>
        private TimeSpan GetTimeSpanFromInterval(int interval, CaptureNotificationIntervalType intervalType)
        {
            // An undefined interval type yields a zero span, so every record with a positive
            // duration qualifies.
            TimeSpan ts = new TimeSpan();
            switch (intervalType)
            {
                case CaptureNotificationIntervalType.Minutes:
                    ts = new TimeSpan(0, interval, 0);
                    break;
                case CaptureNotificationIntervalType.Hours:
                    ts = new TimeSpan(interval, 0, 0);
                    break;
                case CaptureNotificationIntervalType.Days:
                    ts = new TimeSpan(interval, 0, 0, 0);
                    break;
                default:
                    // no case, leave as is
                    break;
            }

            return ts;
        }

        /// <summary>
        /// Gets the time in queue string. This string is used in notification message body to communicate how long
        /// a document has been in queue via a user-friendly natural language text string.
        /// </summary>
        /// <param name="interval">The interval.</param>
        /// <param name="intervalType">Type of the interval.</param>
        /// <returns></returns>
        private string GetTimeInQueueString(long interval, CaptureNotificationIntervalType intervalType)
        {
            StringBuilder sb = new StringBuilder(interval.ToString());
            sb.Append(" ");
            switch (intervalType)
            {
                case CaptureNotificationIntervalType.Minutes:
                    sb.Append(Localization.Strings.GetString("STR_RC_MINUTE_S"));
                    break;
                case CaptureNotificationIntervalType.Hours:
                    sb.Append(Localization.Strings.GetString("STR_RC_HOUR_S"));
                    break;
                case CaptureNotificationIntervalType.Days:
                    // Only days get a singular form; minutes and hours use one combined plural
                    // string.
                    if (interval == 1)
                        sb.Append(Localization.Strings.GetString("STR_RC_DAY"));
                    else
                        sb.Append(Localization.Strings.GetString("STR_RC_DAYS"));
                    break;
                // With an undefined type the text is just the number and a trailing space.
                default:
                    //do nothing the text has been added
                    break;
            }

            return sb.ToString();
        }

        #endregion Private Methods
    }
}
