using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core.Batch;
using Meldanix.Core.Batch.Routing;
using Meldanix.Core.Data;
using Meldanix.Core.Notifications;
using Meldanix.Core.Scanning.Data;
using Meldanix.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using Schema = FenteLor;

namespace Meldanix.Core.Scanning
{
    /// <summary>
    /// The class is needed to update the body of the open interval activity notification object.
    /// </summary>
    public class IntervalActivityNotification : CaptureNotificationBase
    {
        #region Private Members

        private ITimerActionDataAccess _timerActionDataAccess = null;

        #region Statistics Variables

        /// <summary>
        /// These counters survive between calls; the stats step overwrites them only when both ends
        /// of the reporting interval are known.
        /// </summary>
        private long _docSetCount = 0;
        private DateTime _reportStartTime = DateTime.MinValue;
        private DateTime _reportEndTime = DateTime.MinValue;
        private long _documentCount = 0;
        private long _inboundDocSetCount = 0;
        private long _outboundDocSetCount = 0;

        #endregion

        #endregion Private Members

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="IntervalActivityNotification"/> class.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="timerAction">Data object containing properties of the action.</param>
        /// <param name="settings">The settings.</param>
        /// <param name="scanQueue">The scan queue.</param>
        /// <param name="step">The step.</param>
        /// <param name="runTime">DateTime scheduled timer action run time.</param>
        /// <param name="timerActionDataAccess">The timer action data access.</param>
        /// <exception cref="System.ArgumentNullException"></exception>
        public IntervalActivityNotification(Session session, ITimerAction timerAction, TimerActionSettings settings, ScanQueue scanQueue,
            BatchDocumentStep step, DateTime runTime, ITimerActionDataAccess timerActionDataAccess)
            : base(session, timerAction, settings, scanQueue, step)
        {
            // A default run time would make every derived interval start at or near
            // DateTime.MinValue, so it is rejected up front.
            Guard.VerifyArgumentNotTrue(runTime.Equals(default(DateTime)), nameof(runTime));
            Guard.VerifyArgumentNotNull(timerActionDataAccess, nameof(timerActionDataAccess));

            RunTime = runTime;
            _timerActionDataAccess = timerActionDataAccess;
        }

        #endregion Constructors

        #region Public Methods and Properites

        /// <summary>
        /// Gets the intended run time for this particular interval activity notification object.
        /// </summary>
        public DateTime RunTime { get; }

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

            // Recomputes the interval and counts on every call, so a reused instance never reports
            // a previous run's figures.
            if (!BuildUpIntervalActivityProperties())
                return false;

            // Both ends are reset to default before being built, so default here means no branch
            // produced a start time, for example an undefined interval type or a missing from/to
            // setting.
            if (_reportStartTime.Equals(default(DateTime)))
            {
                TraceLogWriter.WriteAlways("The start time of the reporting interval could not be determined.");
                return false;
            }

            if (_reportEndTime.Equals(default(DateTime)))
            {
                TraceLogWriter.WriteAlways("The end time of the reporting interval could not be determined.");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sets up tokens to be used in the Capture Notification message.
        /// </summary>
        /// <returns></returns>
        public override NotificationTokenDataMap PopulateTokenMap()
        {
            NotificationTokenDataMap myReturnMap = new NotificationTokenDataMap();
            myReturnMap.Add("%PN", ScanQueue.Name ?? string.Empty);
            myReturnMap.Add("%SN", this.Step.Name ?? string.Empty);
            myReturnMap.Add("%CT", DateTime.Now.ToString());
            myReturnMap.Add("%DSCT", _docSetCount.ToString());

            // When the interval stays within one date, only times are shown, because %D already
            // carries the date; e.g. 09:00 to 17:00 on the same day gives "9:00 AM" and "5:00 PM".
            string shortTimeStartAsString = _reportStartTime.ToShortDateString();
            string shortTimeEndAsString = _reportEndTime.ToShortDateString();
            if (!shortTimeStartAsString.Equals(shortTimeEndAsString, StringComparison.Ordinal))
            {
                // An interval crossing midnight, such as a 24 hour window ending at 08:00,
                // prepends each date so the two times are not read as one day.
                myReturnMap.Add("%ST", $"{shortTimeStartAsString} {_reportStartTime.ToShortTimeString()}");
                myReturnMap.Add("%ET", $"{shortTimeEndAsString} {_reportEndTime.ToShortTimeString()}");
            }
            else
            {
                myReturnMap.Add("%ST", _reportStartTime.ToShortTimeString());
                myReturnMap.Add("%ET", _reportEndTime.ToShortTimeString());
            }
            
            myReturnMap.Add("%DCT", _documentCount.ToString());
            myReturnMap.Add("%ICT", _inboundDocSetCount.ToString());
            myReturnMap.Add("%OCT", _outboundDocSetCount.ToString());
            // %D uses the end date, so a cross-day report is labelled with the day it finished on.
            myReturnMap.Add("%D", _reportEndTime.ToShortDateString());

            return myReturnMap;
        }

        /// <summary>
        /// Fixes the interval activity notification message body.
        /// </summary>
        /// <param name="notification">The notification.</param>
        public override void FixMessageBody(ref Notification notification)
        {
            try
            {
                Schema.notificationlist notificationList = notification.dataObject;
                // The stored template is replaced with this fixed text before sending; the
                // %-tokens are filled from PopulateTokenMap.
                notificationList.notilistlongtext =
"Capture Notification: Step interval activity   \r\n" +
"   \r\n" +
"%CT   \r\n" +
"   \r\n" +
"Capture Process: %PN   \r\n" +
"   \r\n" +
"Status Step: %SN   \r\n" +
"   \r\n" +
"Status Step Activity Report for %D, between %ST and %ET.   \r\n" +
"   \r\n" +
"Document sets currently in status step: %DSCT   \r\n" +
"	There are %DCT total documents in these document sets.   \r\n" +
"Document sets that have been routed to this step: %ICT   \r\n" +
"Document sets that have been routed out of this step: %OCT";

                // The text is written back to the database and the notification reloaded by
                // message type, so the sent message reads the updated body rather than the stale
                // object passed in.
                _timerActionDataAccess.Update(notificationList);
                notification = Notification.FromID(Session.DataSourceName, (int)MessageType);
            }
            catch (Exception exception)
            {
                ErrorViewerWriter.WriteMessage($"Timer Action {TimerAction.ActionID} '{TimerAction.ActionName}' - failed to update message text:{Environment.NewLine}{exception}");
                // A null notification tells the caller that the body could not be prepared.
                notification = null;
            }
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Builds up interval activity statistics based on configured settings and populates this class with them until
        /// we are ready to update the database.
        /// </summary>
        private bool BuildUpIntervalActivityProperties()
        {
            // The message type is set before any setting is read, so it holds even when the method
            // returns false.
            MessageType = NotificationSystemMessageType.IntervalActivity;
            _reportStartTime = default(DateTime);
            _reportEndTime = default(DateTime);
            bool isWithin = Settings.GetSetting<bool>("IsWithin", false);
            bool isCurrentDay = Settings.GetSetting<bool>("IsCurrentDay", false);
            bool isPreviousDay = Settings.GetSetting<bool>("IsPreviousDay", false);

            string timerActionSignature = $"(Scan Queue {this.ScanQueue.ID} '{this.ScanQueue.Name}', Status Step {this.Step.ID} '{this.Step.Name}', Timer Action {this.TimerAction.ActionID} '{this.TimerAction.ActionName}')";
            // The flags are checked in this order; if several are set, IsWithin wins, then
            // IsCurrentDay, then IsPreviousDay.
            if (isWithin)
            {
                BuildUpIsWithinProperties();
            }
            else if (isCurrentDay)
            {
                BuildUpCurrentDayProperties(timerActionSignature);
            }
            else if(isPreviousDay)
            {
                BuildUpPreviousDayProperties(timerActionSignature);
            }
            else
            {
                TraceLogWriter.WriteAlways("The interval activity type could not be determined " + timerActionSignature);
                return false;
            }
            
            BuildUpIntervalActivityStats();
            return true;
        }

        /// <summary>
        /// Builds up the interval activity properties for when the report is for a specified interval.
        /// </summary>
        private void BuildUpIsWithinProperties()
        {
            CaptureNotificationIntervalType intervalType = Settings.GetSetting<CaptureNotificationIntervalType>("IntervalType", CaptureNotificationIntervalType.Undefined);
            // Example: Interval 4 with type Hours and a run time of 12:00 gives a window of 08:00
            // to 12:00.
            int interval = Settings.GetSetting<int>("Interval", DEFAULTINTERVAL);

            switch (intervalType)
            {
                case CaptureNotificationIntervalType.Minutes:
                    _reportStartTime = RunTime.AddMinutes(interval * -1);
                    break;
                case CaptureNotificationIntervalType.Hours:
                    _reportStartTime = RunTime.AddHours(interval * -1);
                    break;
                case CaptureNotificationIntervalType.Days:
                    _reportStartTime = RunTime.AddDays(interval * -1);
                    break;
                // An undefined interval type leaves the start at default, which ShouldNotify then
                // rejects.
                default:
                    break;
            }

            _reportEndTime = RunTime;
        }

        /// <summary>
        /// Builds up the interval activity properties for when the report is for the current day.
        /// </summary>
        /// <param name="loggingLabel">A string reference of the step and timer action, mainly used for logging purposes.</param>
        private void BuildUpCurrentDayProperties(string loggingLabel)
        {
            DateTime runTime = RunTime;
            if (Settings.GetSetting<bool>("IsCurrentDayBetween", false))
            {
                DateTime? fromTime = Settings.GetSetting<DateTime?>("CurrentDayTimeStart");
                DateTime? toTime = Settings.GetSetting<DateTime?>("CurrentDayTimeEnd");
                if(fromTime.HasValue && toTime.HasValue)
                {
                    DateTime fromTimeReal = fromTime.Value;
                    DateTime toTimeReal = toTime.Value;

                    // Only hour and minute come from the configured times; the date is taken from
                    // the run time and seconds are zeroed.
                    _reportStartTime = new DateTime(runTime.Year, runTime.Month, runTime.Day, fromTimeReal.Hour, fromTimeReal.Minute, 0);
                    _reportEndTime = new DateTime(runTime.Year, runTime.Month, runTime.Day, toTimeReal.Hour, toTimeReal.Minute, 0);
                    // A run before the configured end means part of the window lies in the future,
                    // so the counts may be short; the notification is still sent.
                    if(RunTime < _reportStartTime || RunTime < _reportEndTime)
                    {
                        TraceLogWriter.WriteAlways($"The notification report may be incomplete. It was scheduled to run at {RunTime.ToShortTimeString()} but was configured to report activity through {toTimeReal.ToShortTimeString()} {loggingLabel}");
                    }
                }
            }
            else
            {
                // Without a configured range the window runs from midnight of the run date up to
                // the run time.
                _reportStartTime = new DateTime(runTime.Year, runTime.Month, runTime.Day);
                _reportEndTime = RunTime;
            }
        }

        /// <summary>
        /// Builds up the interval activity properties for when the report is for the previous day.
        /// </summary>
        /// <param name="loggingLabel">A string reference of the step and timer action, mainly used for logging purposes.</param>
        private void BuildUpPreviousDayProperties(string loggingLabel)
        {
            // The previous day is taken relative to the scheduled run time, not the clock at
            // execution.
            DateTime previousDay = RunTime.AddDays(-1);
            if (Settings.GetSetting<bool>("IsPreviousDayBetween", false))
            {
                DateTime? fromTime = Settings.GetSetting<DateTime?>("PreviousDayTimeStart");
                DateTime? toTime = Settings.GetSetting<DateTime?>("PreviousDayTimeEnd");
                if (fromTime.HasValue && toTime.HasValue)
                {
                    DateTime fromTimeReal = fromTime.Value;
                    DateTime toTimeReal = toTime.Value;

                    _reportStartTime = new DateTime(previousDay.Year, previousDay.Month, previousDay.Day, fromTimeReal.Hour, fromTimeReal.Minute, 0);
                    _reportEndTime = new DateTime(previousDay.Year, previousDay.Month, previousDay.Day, toTimeReal.Hour, toTimeReal.Minute, 0);
                    if (RunTime < _reportStartTime || RunTime < _reportEndTime)
                    {
                        TraceLogWriter.WriteAlways($"The notification report may be incomplete. It was scheduled to run at {RunTime.ToShortTimeString()} but was configured to report activity through {toTimeReal.ToShortTimeString()} {loggingLabel}");
                    }
                }
            }
            else
            {
                _reportStartTime = new DateTime(previousDay.Year, previousDay.Month, previousDay.Day);
                // The default previous-day window ends at 23:59:59, so activity in the final
                // second before midnight is not counted.
                _reportEndTime = new DateTime(previousDay.Year, previousDay.Month, previousDay.Day, 23, 59, 59);
            }
        }

        /// <summary>
        /// Builds up interval activity statistics based on the report start/end times and then populates the stats
        /// in our datamap to be used later on in the notification message body.
        /// </summary>
        private void BuildUpIntervalActivityStats()
        {
            // Counts are left unchanged when either end is missing; ShouldNotify returns false in
            // that case before anything is sent.
            if (_reportStartTime != default(DateTime) && _reportEndTime != default(DateTime))
            {
                List<Schema.itemdataxstatus> docSets = _timerActionDataAccess.GetItemDataXStatusForStep(Step.ID);
                // Rows are one per item, so document sets are counted by distinct set number and
                // documents by distinct item number.
                _docSetCount = docSets.Select(set => set.documentsetnum).Distinct().Count();
                _documentCount = docSets.Select(doc => doc.itemnum).Distinct().Count();
                _inboundDocSetCount = _timerActionDataAccess.GetInboundDocSetCountForStepForDateRange(Step.ID, _reportStartTime, _reportEndTime);
                _outboundDocSetCount = _timerActionDataAccess.GetOutboundDocSetCountForStepForDateRange(Step.ID, _reportStartTime, _reportEndTime);
            }
        }

        #endregion Private Methods
    }
}
