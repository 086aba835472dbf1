/*
 * Builds one of three capture notification kinds from a single set of shared inputs: the session,
 * timer action, settings, scan queue and step are checked and stored once, and each
 * `CreateInstance` call picks the kind by enum value and hands those stored values to a new
 * notification object. All instances made by one factory share the single `DatabaseContext` opened
 * in the constructor. Each call also builds a fresh data access object for the new notification.
 * An unknown kind throws rather than returning null.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core.Batch;
using Meldanix.Core.Batch.Routing;
using Meldanix.Core.Data;
using Meldanix.Core.Scanning.Data;
using Meldanix.Data;

using System.ComponentModel;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Scanning
{
    public class CaptureNotificationFactory
    {
        /// <summary>
        /// Every field is set once in the constructor and only read afterwards.
        /// </summary>
        private Session _session;
        /// <summary>
        /// Opened from the session's data source name and handed to every time-based and
        /// interval-activity notification this factory creates, so they all share this one context.
        /// </summary>
        private DatabaseContext _dbContext;
        private ITimerAction _timerAction;
        private TimerActionSettings _settings;
        private ScanQueue _scanQueue;
        private BatchDocumentStep _step;

        /// <summary>
        /// Base Constructor
        /// </summary>
        public CaptureNotificationFactory(Session session, ITimerAction timerAction, TimerActionSettings settings, ScanQueue scanQueue, BatchDocumentStep step)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(timerAction, nameof(timerAction));
            Guard.VerifyArgumentNotNull(settings, nameof(settings));
            Guard.VerifyArgumentNotNull(scanQueue, nameof(scanQueue));
            Guard.VerifyArgumentNotNull(step, nameof(step));

            this._session = session;
            // This is the only place the context is created; `session` has already passed its null
            // check above, so reading `DataSourceName` here is guarded.
            this._dbContext = new DatabaseContext(session.DataSourceName);
            this._timerAction = timerAction;
            this._settings = settings;
            this._scanQueue = scanQueue;
            this._step = step;
        }

        /// <summary>
        /// Creates an instance of a capture notification based on the provided type.
        /// </summary>
        public ICaptureNotification CreateInstance(CaptureNotificationType captureNotificationType)
        {
            // Stays null only until one switch case assigns it; the default case throws, so null
            // is never returned.
            ICaptureNotification captureNotification = null;

            switch (captureNotificationType)
            {
                case CaptureNotificationType.TimeBased:
                    // The timer action data access object is built fresh for each call, on top of
                    // the shared context.
                    captureNotification = new TimeBasedNotification(
                        this._session, 
                        this._timerAction, 
                        this._settings, 
                        this._scanQueue,
                        this._step, 
                        TimerActionDataAccessRegistry.Instance.GetService().Create(this._dbContext));
                    break;
                case CaptureNotificationType.QuantityBased:
                    // This is the only kind whose data access is built from the session rather
                    // than the shared database context.
                    captureNotification = new QuantityBasedNotification(
                        this._session, 
                        this._timerAction, 
                        this._settings, 
                        this._scanQueue,
                        this._step, 
                        new BatchDocumentDataAccess(this._session));
                    break;
                case CaptureNotificationType.IntervalActivity:
                    // The data source time is read at creation, once per call, and fixed into the
                    // new notification; two instances made at different moments get different
                    // times.
                    var dataSourceTime = DataSource.GetDataSourceTime(this._session.DataSourceName);
                    captureNotification = new IntervalActivityNotification(
                        this._session, 
                        this._timerAction, 
                        this._settings, 
                        this._scanQueue, 
                        this._step, 
                        dataSourceTime, 
                        TimerActionDataAccessRegistry.Instance.GetService().Create(this._dbContext));
                    break;
                default:
                    // Any value outside the three handled kinds, including a value cast from an
                    // undefined number, ends here.
                    throw new InvalidEnumArgumentException();
            }

            return captureNotification;
        }
    }
}
