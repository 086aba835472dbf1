using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core.Batch;
using Meldanix.Core.Batch.Routing;
using Meldanix.Logging;
using System;

namespace Meldanix.Core.Scanning
{
    /// <summary>
    /// Represents a notifier timer action and all notifier-related functionality.  This class essentially receives an ICaptureNotification interface
    /// instance from the CaptureNotificationFactory.  This instance is later used to set off specific notifications such as notifications on the 
    /// time passed since the document set entered the step or notifications based on a document set count in the step.  All actual notification
    /// functionality resides in the ICaptureNotification implementation.
    /// </summary>
    public class NotifierTimerAction : TimerActionBase
    {
        #region Private Members

        private ITimerAction _timerAction = null;
        private ScanQueue _scanQueue = null;
        private BatchDocumentStep _step = null;

        /// <summary>
        /// Always non-null after construction; the constructor throws if the factory could not
        /// produce one.
        /// </summary>
        private ICaptureNotification _notifierSubType = null;

        #endregion Private Members

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="NotifierTimerAction"/> class.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="action">The action.</param>
        /// <param name="step">The step.</param>
        /// <param name="scanQueue">The scan queue.</param>
        public NotifierTimerAction(Session session, ITimerAction action,
            BatchDocumentStep step, ScanQueue scanQueue, TimerActionSettings actionSettings)
            : base(session, action, actionSettings)
        {
            _timerAction = action;
            _scanQueue = scanQueue;
            _step = step;

            // Factory errors are logged and swallowed, so a failed creation surfaces as a null
            // here and then as an argument exception from the guard.
            _notifierSubType = GetNotifierSubType();
            Guard.VerifyArgumentNotNull(_notifierSubType, "_notifierSubType");
        }

        #endregion Constructors

        /// <summary>
        /// Determines whether this instance should execute.
        /// </summary>
        /// <returns>
        ///   Boolean based on the configured settings whether or not the notification should be sent.
        /// </returns>
        public override bool ShouldExecute()
        {
            // Whether the action runs depends entirely on the sub type, including the inactive
            // check.
            return _notifierSubType.ShouldNotify();
        }

        /// <summary>
        /// This method is where the magic happens.  This method calls the actual notifier's notify method (for example the time-based sub type
        /// class for a time-based notification or the quantity-based sub type class for quantity-based notifications) to send the actual notification.
        /// </summary>
        public override void Execute()
        {
            _notifierSubType.Notify();
            // Copied after Notify so the timer action reports the count the sub type produced.
            ProcessedItems = _notifierSubType.ProcessedItems;
        }

        #region Private Methods

        /// <summary>
        /// Gets the notifier sub type instance based on the configured timer action settings in the Capture Admin application.  This method essentially
        /// leverages the CaptureNotificationFactory in order to return the correct class implentation of the ICaptureNotification interface.
        /// </summary>
        /// <returns>An implementation of an ICaptureNotification interface instance.</returns>
        private ICaptureNotification GetNotifierSubType()
        {
            ICaptureNotification notifierSubType = null;
            try
            {
                CaptureNotificationFactory factory = new CaptureNotificationFactory(Session, _timerAction,
                    ActionSettings, _scanQueue, _step);
                CaptureNotificationType notificationType = ActionSettings.GetSetting<CaptureNotificationType>("NotificationType", CaptureNotificationType.Undefined);
                notifierSubType = factory.CreateInstance(notificationType);
            }
            catch (Exception captureNotificationException)
            {
                ErrorViewerWriter.WriteMessage($"Error creating an instance of ICaptureNotification:{Environment.NewLine}{captureNotificationException}");
            }

            return notifierSubType;
        }
        #endregion Private Methods
    }
}
