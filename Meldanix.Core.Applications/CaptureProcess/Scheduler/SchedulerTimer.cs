/*
 * Wraps an sptimer row as a schedulable task: a timer attached to a status step runs its
 * configured timer actions against that step and the step's scan queue and reports how many items
 * they processed. Instances come from FromID, which loads the row through SchedulerDataAccess, or
 * from the data layer. The scheduler must assign Configuration before calling Execute, because
 * Execute only proceeds when that configuration carries a positive TimerID. Execute resolves the
 * step and queue, execute builds one action object per timer action and sums their counts, and
 * SPExecuteTaskProgressInfo turns the result into a progress line. OnCancel raises a lock-guarded
 * abort flag that execute reads before loading actions.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Scheduler;
using Meldanix.Core.Applications.CaptureProcess.DataAccess;
using Meldanix.Core.Batch;
using Meldanix.Core.Batch.Routing;
using Meldanix.Core.Scanning;
using Meldanix.Core.Scanning.Data;
using Meldanix.Core.Scheduler.Interfaces;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using FenteLor;
using Session = Meldanix.Core.Session;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Applications.CaptureProcess.Scheduler
{
    /// <summary>
    /// Contains properties defining an sptimer and provides methods for common operations on the sptimer object.
    /// </summary>
    public class SchedulerTimer : CoreDataObjectContainerDataSourceBased<sptimer>, IDataIndexed, ISchedulable
    {
        /// <summary>
        /// Backing value of AbortProcessing; it is read and written only under _abortLock.
        /// </summary>
        private bool _abortProcessing;
        protected readonly object _abortLock = new object();
        /// <summary>
        /// Set through Configuration; execute reads its TimerID to load the timer actions, so it
        /// must be assigned before Execute runs.
        /// </summary>
        private SPSchedulerTaskConfiguration _configuration;
        /// <summary>
        /// Created from the data source name in the constructor and used by execute to build the
        /// timer action data access, apart from the session that Execute receives.
        /// </summary>
        private DatabaseContext _dbContext;
        protected readonly object _lock = new object();
        
        /// <summary>
        /// For use by Meldanix.Data.  
        /// </summary>
        [Obsolete("The parameterless constructor is to be used only by Meldanix.Data", error: true)]
        public SchedulerTimer()
        {
        }

        /// <summary>
        /// Constructs a new instance of SchedulerTimer based on the data object passed in.
        /// </summary>
        /// <param name="datasourcename">the site name</param>
        /// <param name="dataobject">an <see cref="sptimer"/> dataobject connected to this SchedulerTimer</param>
        internal SchedulerTimer(string datasourcename, sptimer dataobject) : base(dataobject)
        {
            // An empty data source name or a null row throws here, before DataSourceName and the
            // database context are set.
            Guard.StringIsNotNullOrEmpty(datasourcename, "datasourcename");
            Guard.VerifyArgumentNotNull(dataobject, "dataobject");

            DataSourceName = datasourcename;
            _dbContext = new DatabaseContext(datasourcename);
        }

        /// <summary>
        /// Signals cancellation request.
        /// </summary>
        public void OnCancel()
        {
            // Only raises the flag; execute reads it once, before the timer actions are loaded.
            AbortProcessing = true;
        }

        /// <summary>
        /// The ID of the Timer
        /// </summary>
        public long ID => dataObject.sptimernum;

        /// <summary>
        /// Name of Timer
        /// </summary>
        public string Name => dataObject.sptimername;

        /// <summary>
        /// Indicates requested stop of scheduled task processing.
        /// </summary>
        public bool AbortProcessing
        {
            get
            {
                bool abortProcessing = false;
                // Taking the lock on both read and write makes a value set by one thread visible
                // to a reader on another.
                lock (_abortLock)
                {
                    abortProcessing = _abortProcessing;
                }

                return abortProcessing;
            }
            set
            {
                lock (_abortLock)
                {
                    _abortProcessing = value;
                }
            }
        }

        /// <summary>
        /// SP-specific configuration info for the scheduled task
        /// </summary>
        public ISchedulerTaskConfiguration Configuration
        {
            // The cast throws InvalidCastException for any other ISchedulerTaskConfiguration type;
            // null is accepted and makes Execute treat the timer as not valid.
            set => _configuration = (SPSchedulerTaskConfiguration)value;
            get => _configuration;
        }

        /// <summary>
        /// Gets the ParentID number of the sptimer
        /// </summary>
        public long ParentID => dataObject.parentnum;

        /// <summary>
        /// Gets the parent type number of the sptimer
        /// </summary>
        public long ParentType => dataObject.parenttype;

        /// <summary>
        /// Gets the display order number of the sptimer
        /// </summary>
        public long DisplayOrder => dataObject.displayorder;

        /// <summary>
        /// Returns true if the sptimer is active
        /// </summary>
        public bool Active => dataObject.active == 1;

        /// <summary>
        /// Gets the obblobnum of the sptimer
        /// </summary>
        public long Obblobnum => dataObject.obblobnum;

        /// <summary>
        /// Returns a SchedulerTimer as given by the database ID
        /// </summary>
        /// <param name="datasourcename">the site name</param>
        /// <param name="id">the ID of the Scheduler Timer</param>
        public static SchedulerTimer FromID(string datasourcename, long id)
        {
            // Returns null when no sptimer row has this id; the returned timer has no
            // Configuration yet, so the caller must assign one before Execute.
            Guard.StringIsNotNullOrEmpty(datasourcename, "datasourcename");
            var access = new SchedulerDataAccess(datasourcename);
            return access.GetSchedulerTimer(id);
        }

        /// <inheritdoc />
        public long Execute(Session session, IProgress<ExecuteTaskProgressInfo> progress)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            long actualProcessedItems = 0;

            // An inactive timer returns 0 without any lookup and without reporting progress.
            if (!Active)
            {
                TraceLogWriter.WriteAlways($"Timer {ID} '{Name}' is inactive and will not be executed.");
                return actualProcessedItems;
            }

            var statusStepAccess = StatusStepDataAccessRegistry.Instance.GetService().Create(session);
            ScanQueue scanQueue = null;
            BatchDocumentStep batchDocumentStep = null;
            // All four conditions must hold: a configuration with a positive TimerID, a positive
            // ParentID, and ParentType equal to 3; only then is ParentID looked up as a batch
            // document step. Example: ParentID 42 with ParentType 3 loads the step for 42, then
            // the scan queue bound to that step's ID.
            if (_configuration != null && _configuration.TimerID > 0 && ParentID > 0 && ParentType == 3)
            {
                batchDocumentStep = statusStepAccess?.GetBatchDocumentStep(ParentID);
                if (batchDocumentStep != null)
                {
                    scanQueue = statusStepAccess.GetScanQueueByStatusStepID(batchDocumentStep.ID);
                }
            }

            // If either lookup failed, no action runs and the timer is logged as not valid with a
            // count of 0.
            if (scanQueue != null && batchDocumentStep != null)
            {
                // The caller's progress is wrapped so that execute can be handed an IProgress of
                // SPExecuteTaskProgressInfo.
                actualProcessedItems += execute(session, scanQueue, batchDocumentStep, SchedulerCommonUtils.CreateProgressAdapter<SPExecuteTaskProgressInfo>(progress));
                TraceLogWriter.WriteAlways($"Execute timer {Name}, of status step {batchDocumentStep.Name}, scan queue {scanQueue.NameLocalized}, processed items: {actualProcessedItems}.");
                // One report is sent after all actions finish, carrying the total; with a null
                // progress nothing is reported.
                progress?.Report(new SPExecuteTaskProgressInfo(scanQueue, batchDocumentStep, this, actualProcessedItems));
            }
            else
            {
                TraceLogWriter.WriteAlways($"Timer {ID} '{Name}' is not valid.");
            }

            return actualProcessedItems;
        }

        /// <inheritdoc />
        public bool WasCancelled => AbortProcessing;

        /// <summary>
        /// Runs each timer action configured for _configuration.TimerID against the given step and
        /// queue and returns the sum of ProcessedItems over the actions that actually executed.
        /// </summary>
        private long execute(Session session, ScanQueue scanQueue, BatchDocumentStep step, IProgress<SPExecuteTaskProgressInfo> progress)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(scanQueue, nameof(scanQueue));
            Guard.VerifyArgumentNotNull(step, nameof(step));

            long processed = 0;

            // This method reads the abort flag only at this point, before any action is loaded.
            if (AbortProcessing)
            {
                return processed;
            }

            // Actions are read through the timer's own database context and keyed by the
            // configuration's TimerID, not by ID.
            var timerActionAccess = TimerActionDataAccessRegistry.Instance.GetService().Create(_dbContext);
            var actions = timerActionAccess?.GetTimerActionsByTimerID(_configuration.TimerID);
            // A null result and an empty list are handled alike: one log line and a return of 0.
            if (actions == null || !actions.HasItems())
            {
                TraceLogWriter.WriteAlways($"Timer {ID} '{Name}' has no assigned timer actions.");
                return processed;
            }

            foreach (var action in actions)
            {
                TimerActionBase executeAction = null;

                // Settings are read for every action, including one whose type turns out to be
                // unknown.
                TimerActionSettings timerActionSettings = timerActionAccess.GetTimerActionSettings(action.OBBlobNum);

                // Only Notify, Reevaluate and Transition map to an action class; each receives the
                // same session, action, step, queue and settings.
                switch (action.TimerActionType)
                {
                    case TimerActionType.Notify:
                        executeAction = new NotifierTimerAction(session, action, step, scanQueue, timerActionSettings);
                        break;
                    case TimerActionType.Reevaluate:
                        executeAction = new ReevaluatorTimerAction(session, action, step, scanQueue, timerActionSettings);
                        break;
                    case TimerActionType.Transition:
                        executeAction = new TransitionerTimerAction(session, action, step, scanQueue, timerActionSettings);
                        break;
                    // An unknown type is logged here and leaves executeAction null, so the check
                    // below writes a second line and skips the action.
                    default:
                        TraceLogWriter.WriteAlways($"Timer {ID} '{Name}' - invalid action type {(long)action.TimerActionType} for Timer Action {action.ActionID} {action.ActionName}.");
                        break;
                }

                if (executeAction == null)
                {
                    TraceLogWriter.WriteAlways($"Timer {ID} '{Name}' - could not load Timer Action {action.ActionID} {action.ActionName} for execution.");
                    continue;
                }

                // An action whose ShouldExecute returns false adds nothing. Example: actions
                // reporting 3 and 5 plus one skipped action give a total of 8.
                if (executeAction.ShouldExecute())
                {
                    executeAction.Execute();
                    processed += executeAction.ProcessedItems;
                }
            }

            return processed;
        }
    }

    /// <inheritdoc />
    public class SPExecuteTaskProgressInfo : ExecuteTaskProgressInfo
    {
        /// <summary>
        /// Stored as passed; ProgressText dereferences the queue, step and timer, so they must be
        /// non-null when the text is read, as they are when Execute builds this object.
        /// </summary>
        private readonly ScanQueue _scanQueue;
        private readonly BatchDocumentStep _step;
        private readonly SchedulerTimer _timer;
        private readonly long _processed;

        /// <inheritdoc />
        public SPExecuteTaskProgressInfo(
            ScanQueue scanQueue,
            BatchDocumentStep step,
            SchedulerTimer timer,
            long processed)
        {
            _scanQueue = scanQueue;
            _step = step;
            _timer = timer;
            _processed = processed;
        }

        /// <inheritdoc />
        public override string ProgressText
        {
            get
            {
                // Example: queue Inbox, step Review, timer Nightly and 8 processed give the text
                // Inbox - Review - Nightly (8).
                StringBuilder sb = new StringBuilder();

                sb.Append(_scanQueue.NameLocalized);
                sb.Append(" - ");
                sb.Append(_step.Name);
                sb.Append(" - ");
                sb.Append(_timer.Name);
                sb.Append(" (");
                sb.Append(_processed);
                sb.Append(")");

                return sb.ToString();
            }
        }
    }
}
