using Meldanix.Common.Core;
using Meldanix.Core.Batch;
using Meldanix.Core.Batch.Routing;
using Meldanix.Core.Data;
using Meldanix.Core.Notifications;
using Meldanix.Logging;
using System;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Scanning
{
    /// <summary>
    /// Represents an implementation of the ICaptureNotification interface.  This implementation represents
    /// quantity-based notifications which handles the logic behind sending notifications based on a certain amount
    /// of document sets being in a status step.  For example, based on the amount of document sets being in a specific step,
    /// send a notification out to a recipient list to figure out why an excess amount of document sets are sitting in a step.
    /// </summary>
    /// <seealso cref="Meldanix.Core.Scanning.ICaptureNotification" />
    public class QuantityBasedNotification : CaptureNotificationBase
    {
        #region Private Members

        private IBatchDocumentDataAccess _batchDocumentDataAccess;
        /// <summary>
        /// Refreshed on every ShouldNotify call and reused as the %DSCT token.
        /// </summary>
        private long _docSetCount = 0;
        private long _belowAmount = 0;
        private long _aboveAmount = 0;

        #endregion Private Members

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="QuantityBasedNotification"/> class.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="timerAction">Data object containing properties of the action.</param>
        /// <param name="settings">The settings.</param>
        /// <param name="scanQueue">The scan queue.</param>
        /// <param name="step">The step.</param>
        /// <param name="batchDocumentDataAccess">A <see cref="IBatchDocumentDataAccess"/> instance for access to our data.</param>
        public QuantityBasedNotification(Session session, ITimerAction timerAction, TimerActionSettings settings, ScanQueue scanQueue, 
            BatchDocumentStep step, IBatchDocumentDataAccess batchDocumentDataAccess)
            : base(session, timerAction, settings, scanQueue, step)
        {
            Guard.VerifyArgumentNotNull(batchDocumentDataAccess, nameof(batchDocumentDataAccess));
            _batchDocumentDataAccess = batchDocumentDataAccess;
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

            // Thresholds are stored before the branches so PopulateTokenMap can report them even
            // when the range check is not used.
            _belowAmount = Settings.GetSetting<long>("BelowAmount", 0);
            _aboveAmount = Settings.GetSetting<long>("AboveAmount", 0);

            _docSetCount = _batchDocumentDataAccess.GetItemDataXStatusDocumentSetNumCountByStatusStepID(base.Step.ID);
            // The checks are ordered: empty, then not empty, then a specific range; the first
            // match decides the message type.
            if (Settings.GetSetting<bool>("IsWhenEmpty", false) && _docSetCount == 0)
            {
                MessageType = NotificationSystemMessageType.QuantityBasedNotificationEmptyStep;
                return true;
            }
            else if (Settings.GetSetting<bool>("IsWhenNotEmpty", false) && _docSetCount > 0)
            {
                MessageType = NotificationSystemMessageType.QuantityBasedNotificationNotEmptyStep;
                return true;
            }
            else if (Settings.GetSetting<bool>("IsSpecificRange", false))
            {
                bool checkBelowAmount = Settings.GetSetting<bool>("CheckBelowAmount", false);
                bool checkAboveAmount = Settings.GetSetting<bool>("CheckAboveAmount", false);
                // With both limits on, above must exceed below by at least two; e.g. below 5 and
                // above 6 is rejected, since no count fits strictly between them.
                if(checkBelowAmount && checkAboveAmount && (_aboveAmount - _belowAmount <= 1))
                {
                    TraceLogWriter.WriteAlways($"Document Set Count Above Threshold {_aboveAmount} must be greater than Below Threshold {_belowAmount} for a Quantity Based Notification with a Specific Range.");
                    return false;
                }

                if (checkBelowAmount)
                {
                    // A below threshold under 1 can never be undercut by a count, so it is treated
                    // as a configuration error.
                    if(_belowAmount < 1)
                    {
                        TraceLogWriter.WriteAlways($"Document Set Count Below Threshold {_belowAmount} cannot be less than 1 for a Quantity Based Notification with a Specific Range.");
                        return false;
                    }

                    // Both comparisons are strict: with below 5, a count of 5 does not notify;
                    // with above 10, a count of 10 does not.
                    if (_docSetCount < _belowAmount)
                    {
                        MessageType = NotificationSystemMessageType.QuantityBasedNotificationSpecificRangeBelow;
                        return true;
                    }
                }
                if(checkAboveAmount)
                {
                    if(_docSetCount > _aboveAmount)
                    {
                        MessageType = NotificationSystemMessageType.QuantityBasedNotificationSpecificRangeAbove;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Sets up tokens to be used in the Capture Notification message.
        /// </summary>
        /// <returns>
        /// The notification token data map with notification token data.
        /// </returns>
        public override NotificationTokenDataMap PopulateTokenMap()
        {
            NotificationTokenDataMap myReturnMap = new NotificationTokenDataMap();
            myReturnMap.Add("%PN", ScanQueue.Name ?? string.Empty);
            myReturnMap.Add("%SN", Step.Name ?? string.Empty);
            myReturnMap.Add("%CT", DateTime.Now.ToString());
            myReturnMap.Add("%DSCT", _docSetCount.ToString());
            // Only the limit that was crossed is added as a token.
            if (MessageType == NotificationSystemMessageType.QuantityBasedNotificationSpecificRangeBelow)
            {
                myReturnMap.Add("%LL", _belowAmount.ToString());
            }
            if (MessageType == NotificationSystemMessageType.QuantityBasedNotificationSpecificRangeAbove)
            {
                myReturnMap.Add("%HL", _aboveAmount.ToString());
            }

            return myReturnMap;
        }

        /// <summary>
        /// Fixes the notification message body.
        /// </summary>
		/// <param name="notification">The notification.</param>
        public override void FixMessageBody(ref Notification notification)
        {
        }

        #endregion Public Methods
    }
}
