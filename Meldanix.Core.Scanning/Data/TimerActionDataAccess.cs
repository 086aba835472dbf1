using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core.Batch.Routing;
using Meldanix.Core.Routing.Processors;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using FenteLor;
using Select = Meldanix.Data.DynamicQuery.Select;
using Where = Meldanix.Data.DynamicQuery.Where;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Scanning.Data
{
    /// <summary>Class that abstracts away the implementation details of updating sptimeraction objects.</summary>
    public class TimerActionDataAccessRegistry
    {
        /// <summary>Interface for a factory that can create implementations of ITimerActionDataAccess.</summary>
        public interface ITimerActionDataAccessFactory
        {
            ITimerActionDataAccess Create(DatabaseContext dbContext);
        }

        #region Singleton

        /// <summary>Gets the singleton instance of TimerActionDataAccessRegistry.</summary>
        public static TimerActionDataAccessRegistry Instance => _instance.Value;

        /// <summary>Gets the instance of TimerActionDataAccessRegistry.</summary>
        private static System.Lazy<TimerActionDataAccessRegistry> _instance =
            new System.Lazy<TimerActionDataAccessRegistry>(() => new TimerActionDataAccessRegistry());

        /// <summary>Private constructor to avoid instantiation.</summary>
        private TimerActionDataAccessRegistry()
        {
        }
        #endregion

        /// <summary>Initialize the registry with a data access factory instance.</summary>
        /// <param name="factory">factory used to create ITimerActionDataAccess instances</param>
        public void InitializeFactory(ITimerActionDataAccessFactory factory)
        {
            // Replaces any earlier factory; passing null restores the default factory on the next
            // GetService call.
            _factory = factory;
        }

        /// <summary>Get the factory for the sptimeraction table data access.</summary>
        /// <returns>instance of ITimerActionDataAccessFactory</returns>
        public ITimerActionDataAccessFactory GetService()
        {
            // Falls back to the default factory when none was registered, so callers always get a
            // factory; a new default instance is created on each call.
            return _factory ?? new TimerActionDataAccessFactory();
        }

        #region TimerActionDataAccessFactory

        /// <summary>Factory implementation to create instances of the sptimeraction data access class.</summary>
        internal class TimerActionDataAccessFactory : ITimerActionDataAccessFactory
        {
            /// <summary>Default implementation to create and return a data access implementation.</summary>
            /// <param name="dbContext">Database context to initialize the data access implementation with.</param>
            /// <returns>instance of ITimerActionDataAccess.</returns>
            public ITimerActionDataAccess Create(DatabaseContext dbContext)
            {
                // Each call builds a new data access object bound to the given context; nothing is
                // cached or shared between contexts.
                return new TimerActionDataAccess(dbContext);
            }
        }
        #endregion

        /// <summary>Instance of the data access factory.</summary>
        private ITimerActionDataAccessFactory _factory = null;
    }

    /// <summary>Class to abstract away the implementation of the Meldanix.Data DAL.</summary>
    public class TimerActionDataAccess : ITimerActionDataAccess
    {
        /// <summary>
        /// Pairs the logged entry time of an item with the current data source time so the wait in
        /// a step can be measured.
        /// </summary>
        public class TimeInQueue
        {
            /// <summary>Initializes a new instance of the <see cref="TimeInQueue" /> class.</summary>
            /// <param name="loggedTimeIntoStep">Is used as the time into the step.</param>
            /// <param name="currentTime">Is used as the current time.</param>
            public TimeInQueue(DateTime loggedTimeIntoStep, DateTime currentTime)
            {
                this._loggedTimeIntoStep = loggedTimeIntoStep;
                this._currentTime = currentTime;
            }

            /// <summary>Gets the duration.</summary>
            public TimeSpan Duration => this._currentTime.Subtract(this._loggedTimeIntoStep);

            private DateTime _loggedTimeIntoStep;
            private DateTime _currentTime;
        }

        /// <summary>Initializes an instance of the TimerActionDataAccess class.</summary>
        /// <param name="dbContext">DatabaseContext used to execute queries against the sptimeraction table.</param>
        public TimerActionDataAccess(DatabaseContext dbContext)
        {
            _dbContext = dbContext;
        }

        /// <summary>Get sptimeraction by id.</summary>
        /// <returns>instance of TimerAction.</returns>
        public TimerAction GetTimerActionByActionID(long timerActionID)
        {
            // Only the first matching row is used; when no row matches, FirstOrDefault yields null
            // and the method returns null.
            var spTimerAction = _dbContext.Execute(_getTimerActionByActionID, new object[]{timerActionID}).FirstOrDefault()?.GetDataObject<sptimeraction>();
            if (spTimerAction != null)
            {
                return new TimerAction(spTimerAction);
            }
            // If the timer action was not found in the database, return null.
            return null;
        }

        /// <summary>Get list of TimerActions by timer id.</summary>
        /// <returns>list of TimerAction.</returns>
        public IReadOnlyCollection<TimerAction> GetTimerActionsByTimerID(long timerID)
        {
            // Timer actions belong to a timer only when their parent type is the timer trigger
            // type, so the parent type is passed first to match the query's parameter order.
            return this._dbContext.Execute(_getTimerActionsByParentTypeAndParentID, new object[]
            {
                TimerTriggerParentType,
                timerID
            }).Select(ado => new TimerAction(ado.GetDataObject<sptimeraction>())).ToList().AsReadOnly();
        }

        /// <summary>
        /// Returns null when the blob id is zero or negative, when the blob is empty, or when its
        /// contents cannot be deserialized; callers must handle a null result.
        /// </summary>
        public TimerActionSettings GetTimerActionSettings(long blobID)
        {
            TimerActionSettings settings = null;
            if (blobID > 0)
            {
                using (var blob = BlobAccess<sptimeractionblob>.ReadBlob(_dbContext.DataSourceName, blobID))
                {
                    // An empty blob is logged rather than passed to the serializer, which would
                    // fail on zero bytes.
                    if (blob.Length <= 0)
                    {
                        DiagnosticsLogger.WriteWarning($"sptimeractionblob {blobID} is empty or missing; timer action settings may be lost.");
                    }
                    else
                    {
                        try
                        {
                            // Only SerializationException is caught here, so other failures from
                            // reading the blob reach the caller.
                            settings = (TimerActionSettings)new DataContractSerializer(typeof(TimerActionSettings))
                                .ReadObject(blob);
                        }
                        catch (SerializationException)
                        {
                            DiagnosticsLogger.WriteWarning($"Failed to deserialize sptimeractionblob {blobID}; timer action settings may be lost.");
                        }
                    }
                }
            }
            return settings;
        }

        /// <summary>Get count of batch document sets into step for given date range.</summary>
        /// <returns>count of document sets.</returns>
        public long GetInboundDocSetCountForStepForDateRange(long stepId, DateTime startDateTime, DateTime endDateTime)
        {
            // A zero step id or a default DateTime is rejected, because either would count against
            // a step or date that was never set.
            Guard.VerifyArgumentNotZero(stepId,nameof(stepId));
            Guard.VerifyArgumentNotTrue(startDateTime.Equals(new DateTime()), nameof(startDateTime));
            Guard.VerifyArgumentNotTrue(endDateTime.Equals(new DateTime()), nameof(endDateTime));

            // The step clause has no connector because it follows the select; the others are
            // joined with And, so all four conditions must hold.
            var q = new DynamicQuery
            {
                _transitionlogTargetStepNumCountSelect,
                {_transitionlogSetActionIsTransitionWhereClause, Connector.And},
                {_transitionlogTargetStepWhereClause},
                {_transitionlogStartDateTimeWhereClause, Connector.And},
                {_transitionlogEndDateTimeWhereClause, Connector.And}
            };
            var query = q.Compile();
            // A query that fails to compile is reported as a zero count rather than an error.
            if (query == null)
            {
                return 0;
            }

            // Parameters must follow the clause order: step id, then start date, then end date.
            // Both date bounds are inclusive.
            return _dbContext.ExecuteCount(query, new object[] {stepId, startDateTime, endDateTime});
        }

        /// <summary>Select and where clauses used to build the transition log count queries.</summary>
        private Select _transitionlogSourceStepNumCountSelect = Select.Columns(Meldanix.Data.FunctionExtensions.SQLCountOf(transitionlog.Columns.SOURCESTEPNUM)).From<transitionlog>().End;
        private Select _transitionlogTargetStepNumCountSelect = Select.Columns(Meldanix.Data.FunctionExtensions.SQLCountOf(transitionlog.Columns.TARGETSTEPNUM)).From<transitionlog>().End;
        
        private Where _transitionlogSourceStepWhereClause = Where.Column(transitionlog.Columns.SOURCESTEPNUM).Equals.Value.End;
        private Where _transitionlogTargetStepWhereClause = Where.Column(transitionlog.Columns.TARGETSTEPNUM).Equals.Value.End;
        /// <summary>
        /// Only log entries whose set action is Transition are counted, so other set actions in the
        /// log do not change the totals.
        /// </summary>
        private Where _transitionlogSetActionIsTransitionWhereClause = Where.Column(transitionlog.Columns.SETACTION).Equals.ConstantValue(DocumentSetAction.Transition).End;
        private Where _transitionlogStartDateTimeWhereClause = Where.Column(transitionlog.Columns.LOGDATE).GreaterThanEquals.Value.End;
        private Where _transitionlogEndDateTimeWhereClause = Where.Column(transitionlog.Columns.LOGDATE).LessThanEquals.Value.End;

        /// <summary>Get count of batch document sets out of step for given date range.</summary>
        /// <returns>count of document sets.</returns>
        public long GetOutboundDocSetCountForStepForDateRange(long stepId, DateTime startDateTime, DateTime endDateTime)
        {
            // The same checks as the inbound count apply: a zero step id or a default DateTime is
            // rejected.
            Guard.VerifyArgumentNotZero(stepId, nameof(stepId));
            Guard.VerifyArgumentNotTrue(startDateTime.Equals(new DateTime()), nameof(startDateTime));
            Guard.VerifyArgumentNotTrue(endDateTime.Equals(new DateTime()), nameof(endDateTime));

            // The query differs from the inbound count only in matching the source step instead of
            // the target step, which counts sets leaving the step.
            var q = new DynamicQuery
            {
                _transitionlogSourceStepNumCountSelect,
                {_transitionlogSetActionIsTransitionWhereClause, Connector.And},
                {_transitionlogSourceStepWhereClause},
                {_transitionlogStartDateTimeWhereClause, Connector.And },
                {_transitionlogEndDateTimeWhereClause, Connector.And}
            };
            var sqlQuery = q.Compile();
            if (sqlQuery == null)
            {
                return 0;
            }
            // Parameters follow clause order: step id, start date, end date, with both bounds
            // inclusive.
            return _dbContext.ExecuteCount(sqlQuery, new object[] { stepId, startDateTime, endDateTime });
        }

        /// <summary>Get the entries in the itemdataxstatus table for the given step.</summary>
        /// <returns>List of itemdataxstatus objects.</returns>
        public List<itemdataxstatus> GetItemDataXStatusForStep(long stepId)
        {
            var itemDataXStatus = _dbContext.Execute(_getItemDataXStatusByStepID, new object[] { stepId });
            return itemDataXStatus.Select(ado => ado.GetDataObject<itemdataxstatus>()).ToList();
        }

        /// <summary>Gets the time in queue for the entries in the given step.</summary>
        /// <returns>list of times in queue, ordered by batch and transition log entry.</returns>
        public List<TimeInQueue> GetTimeBasedNotifications(long stepId)
        {
            var queryResults = new List<TimeInQueue>();
            var results = _dbContext.Execute(_getTimeBasedNotifications, new object[] { stepId });
            // An empty or null result returns an empty list, never null.
            if (results != null && results.HasItems())
            {
                TimeInQueue timeInQueue = null;
                foreach (var ado in results)
                {
                    var transitionlog = ado.GetDataObject<transitionlog>();
                    // The data source clock is read once per row, so entries in one call can be
                    // measured against slightly different current times.
                    var loggedTimeIntoStep = transitionlog.logdate; var currentTime = DataSource.GetDataSourceTime(_dbContext.DataSourceName);
                    timeInQueue = new TimeInQueue(loggedTimeIntoStep, currentTime);
                    queryResults.Add(timeInQueue);
                }
            }
            return queryResults;
        }
        
        /// <summary>Generic handler to call Update on the dbContext for the desired data object type.</summary>
        /// <typeparam name="T">sptimeraction</typeparam>
        /// <param name="dataObject">instance of T.</param>
        /// <returns>number of records updated.</returns>
        public long Update<T>(T dataObject) where T : DataObject
        {
            return _dbContext.Update(dataObject);
        }

        /// <summary>Parent type value of timer actions that belong to a timer.</summary>
        private const long TimerTriggerParentType = 4;

        private static IQuery _getTimerActionByActionID = Meldanix.Data.StaticQuery.Select.From<sptimeraction>().Where.Column(sptimeraction.Columns.SPTIMERACTIONNUM).Equals.Value.EndQuery;
        private static IQuery _getTimerActionsByParentTypeAndParentID = Meldanix.Data.StaticQuery.Select.From<sptimeraction>().Where.Column(sptimeraction.Columns.PARENTTYPE).Equals.Value
            .And.Column(sptimeraction.Columns.PARENTNUM).Equals.Value.EndQuery;

        private readonly DatabaseContext _dbContext;

        /// <summary>
        /// Distinct rows from transition log entries into the step that still have a matching
        /// status entry for the same set, ordered by batch and then log entry.
        /// </summary>
        private static readonly IQuery _getTimeBasedNotifications = Meldanix.Data.StaticQuery.Select.Distinct.From<transitionlog>()
            .InnerJoin<batchdoclog>().On.Column(transitionlog.Columns.TRANSITIONLOGNUM).Equals.Column(batchdoclog.Columns.TRANSITIONLOGNUM)
            .InnerJoin<itemdataxstatus>().On.BeginScope.Column(transitionlog.Columns.TARGETSTEPNUM).Equals.Column(itemdataxstatus.Columns.STATUSSTEPNUM).And.
            Column(transitionlog.Columns.TARGETSETNUM).Equals.Column(itemdataxstatus.Columns.DOCUMENTSETNUM)
            .EndScope.
            Where.Column(transitionlog.Columns.TARGETSTEPNUM).Equals.Value
            .OrderAscendingBy.Column(transitionlog.Columns.BATCHNUM).OrderAscendingBy.Column(transitionlog.Columns.TRANSITIONLOGNUM).EndQuery;
        private static IQuery _getItemDataXStatusByStepID = Meldanix.Data.StaticQuery.Select.From<itemdataxstatus>().Where.Column(itemdataxstatus.Columns.STATUSSTEPNUM).Equals.Value.EndQuery;

    }
}
