/*
 * Runs the class triggers configured for an object's class when that object is created, updated,
 * deleted or validated, and writes the computed values onto the object or onto objects it
 * references. One manager instance is bound to a session and a current object;
 * processClassTriggers walks the class's triggers in their stored order, runs Set, WVCount, WVSum
 * and Evaluate triggers at once, and defers the remaining database aggregate types so that runs of
 * compatible ones share a single SELECT built by createSQLForAggregateSet and applied through
 * UpdateTargetObject. Condition tests and change checks compare the live attribute values with a
 * snapshot of the previous values taken at the start of each processClassTriggers call. Every
 * write goes through storeAttributeDataBypassingSecurity, which stores only values that differ and
 * uses the shared storeObjectOptions, adding UpdateAttributes when the target is the object being
 * processed.
 */
using Meldanix.Data.Database;
using Meldanix.Logging;
using Meldanix.WorkView.Core.FilterQuery;
using Meldanix.WorkView.Fake;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.ResultObjects;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using Meldanix.WorkView.Services;
using Meldanix.WorkView.FilterQuery;
using Meldanix.Common.Core.WorkView;
using Meldanix.Common.Core;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Core.Facades;
using Meldanix.Unity.Scripts.Engine;

namespace Meldanix.WorkView.Core
{
    /// <summary>
    /// Holds one session plus one current object (Object/ObjectID) and keeps per-call state in
    /// SavedPreviousAttributeValues, so an instance processes one object at a time and must not be
    /// shared across threads or objects concurrently.
    /// </summary>
    internal class ClassTriggerManager : IClassTriggerManager
    {
        private readonly IProviderAccess _providerAccess;
        private readonly IDataObjectHelper _dataObjectHelper;
        private readonly ILegacyWorkView _legacyWorkView;
        private readonly IObjectFacade _objectFacade;
        private readonly IEquationProcessorFactory _equationProcessorFactory;
        private readonly IClassTriggerManagerFactory _classTriggerManagerFactory;
        /// <summary>
        /// Diagnostics helper obtained for the ClassTriggers logging type; its LoggingLevel and
        /// SecuredLoggingLevel decide which WriteToLog calls and which costly pre-counting pass
        /// run.
        /// </summary>
        private ISessionDiagnosticsHelper LoggingHelper;

        private IProviderAccess ProviderAccess { get => _providerAccess; }
        private IDataObjectHelper DataObjectHelper { get => _dataObjectHelper; }
        /// <summary>
        /// These accessors resolve through the injected provider and helper objects on every read
        /// rather than caching the providers they return.
        /// </summary>
        private IClassTriggerProvider ClassTriggerProvider { get => ProviderAccess.ClassTriggerProvider; }
        private IClassProvider ClassProvider { get => ProviderAccess.ClassProvider; }
        private IConstraintSetProvider ConstraintSetProvider { get => ProviderAccess.ConstraintSetProvider; }
        private IHelperObjectFactory HelperObjectFactory { get => _dataObjectHelper.HelperObjectFactory; }
        private IObjectServicePrivate ObjectService { get => _objectFacade.ObjectService; }
        private IFilterQueryService FilterQueryService { get => _dataObjectHelper.ServiceAccess.FilterQueryService; }


        /// <summary>
        /// A class ID of 0 loads every trigger for the data source; any other ID loads only that
        /// class's triggers. Both callers in this class pass _wvObject.ClassID, so the current
        /// object must be set first.
        /// </summary>
        private ICoreObjectList<IClassTrigger> getTriggerItems(long classid = 0)
        {
            if (classid == 0)
                return ClassTriggerProvider.GetClassTriggers(Session.DataSourceName);
            else
                return ClassTriggerProvider.GetClassTriggersByClassID(Session.DataSourceName, classid);
        }

        /// <summary>
        /// Static entry point: a manager is created through the service provider's factory for the
        /// given object and its triggers are run. The instance method already wraps failures in
        /// AttributeCalculationException, so an error reaching this catch is wrapped a second time
        /// and the first wrapper becomes the InnerException.
        /// </summary>
        public static object ProcessClassTriggers(ISession session, IObject wvObject, ObjectEventType eventType, long specificAggregateID = 0)
        {
            IClassTriggerManager ctManager = ServiceProvider.GetRequiredService<IClassTriggerManagerFactory>().CreateClassTriggerManager(session, wvObject);
            try
            {
                return ctManager.ProcessClassTriggers(eventType, specificAggregateID);
            }
            catch (Exception ex)
            {
                recordAggregateError(session, ex, wvObject.ClassID, wvObject.ID);
                string errMsg = string.Format("Error processing triggers for class {0}, objectid {1}: {2}",
                    wvObject.Class.Name, wvObject.ID, ex.Message);

                throw new AttributeCalculationException(errMsg, ex);
            }
        }

        /// <summary>
        /// Returns the joined messages of the class's validation aggregates for the current object;
        /// an empty string means none of them produced a message.
        /// </summary>
        public string ProcessValidationTriggers(ObjectEventType eventType)
        {
            return ProcessValidationAggregates(Session, Class, Object, eventType);

        }

        /// <summary>
        /// Runs each validation aggregate on its own by passing its ID as specificAggregateID,
        /// which makes processClassTriggers ignore every other trigger. Each non-empty message is
        /// followed by a newline, so messages "A" and "B" give "A\nB\n".
        /// </summary>
        string ProcessValidationAggregates(ISession session, IClass wvClass, IObject wvObject, ObjectEventType eventType)
        {
            var sb = new StringBuilder(256);


            foreach (var validationAggregate in wvClass.ValidationAggregates)
            {
                // Each call reloads the class's trigger list and retakes the previous-value
                // snapshot, so cost grows with the number of validation aggregates.
                var result = ProcessClassTriggers(eventType, validationAggregate.ID);

                // A null result or an empty string adds nothing to the combined text.
                if (result != null)
                {
                    var errMsg = result.ToString();

                    if (errMsg.Length > 0)
                        sb.Append(errMsg+ "\n");
                }
            }

            return sb.ToString();
        }

        static void recordAggregateError(ISession session, Exception ex, long classID, long objectID)
        {
            var msg = string.Format("Error processing triggers for classID {0}: {1}",
                classID, ex.Message);
        }



        /// <summary>
        /// The object is loaded by ID with default flags; the Object setter then reassigns ObjectID
        /// from the loaded object's ID, so the value assigned just before is replaced.
        /// </summary>
        public ClassTriggerManager(IProviderAccess providerAccess, IDataObjectHelper dataObjectHelper, IObjectFacade objectFacade, ISession session, long objectID, IEquationProcessorFactory equationProcessorFactory, IClassTriggerManagerFactory classTriggerManagerFactory, ILegacyWorkView legacyWorkView)
            : this(session, providerAccess, dataObjectHelper, objectFacade, equationProcessorFactory, classTriggerManagerFactory, legacyWorkView)
        {
            ObjectID = objectID;

            Object = _providerAccess.ObjectProvider.GetObject(session, objectID, GetObjectFlags.Default);
        }

        /// <summary>
        /// Leaves Object unset; processing methods read _wvObject.ClassID, so Object must be
        /// assigned before any of them runs, as ExecuteAggregateOnAllObjectInstancesOfClass does
        /// for each row.
        /// </summary>
        public ClassTriggerManager(IProviderAccess providerAccess, IDataObjectHelper dataObjectHelper, IObjectFacade objectFacade, ISession session, IEquationProcessorFactory equationProcessorFactory, IClassTriggerManagerFactory classTriggerManagerFactory, ILegacyWorkView legacyWorkView)
            : this(session, providerAccess, dataObjectHelper, objectFacade, equationProcessorFactory, classTriggerManagerFactory, legacyWorkView)
        {
        }

        /// <summary>
        /// Binds the manager to an object that the caller has already loaded; Object and ObjectID
        /// are taken from it.
        /// </summary>
        public ClassTriggerManager(IProviderAccess providerAccess, IDataObjectHelper dataObjectHelper, IObjectFacade objectFacade, ISession session, IObject wvObject, IEquationProcessorFactory equationProcessorFactory, IClassTriggerManagerFactory classTriggerManagerFactory, ILegacyWorkView legacyWorkView)
            : this(session, providerAccess, dataObjectHelper, objectFacade, equationProcessorFactory, classTriggerManagerFactory, legacyWorkView)
        {
            Object = wvObject;

            ObjectID = wvObject.ID;
        }

        /// <summary>
        /// Base options for every store made by a trigger; callers add UpdateAttributes only when
        /// the target object is the object being processed.
        /// </summary>
        StoreObjectOptions storeObjectOptions =
            StoreObjectOptions.BypassEvaluateTriggers |
            StoreObjectOptions.BypassExceptionReporting |
            StoreObjectOptions.DoNotEnforceAttributeLocks |
            StoreObjectOptions.DoNotEnforceReferentialIntegrity;

        /// <summary>
        /// Shared by all public constructors: stores the injected services and creates the logging
        /// helper for this session, before any object is bound.
        /// </summary>
        private ClassTriggerManager(ISession session, IProviderAccess providerAccess, IDataObjectHelper dataObjectHelper, IObjectFacade objectFacade, IEquationProcessorFactory equationProcessorFactory, IClassTriggerManagerFactory classTriggerManagerFactory, ILegacyWorkView legacyWorkView)
        {
            this.Session = session;
            _providerAccess = providerAccess;
            _dataObjectHelper = dataObjectHelper;
            _objectFacade = objectFacade;
            _equationProcessorFactory = equationProcessorFactory;
            _classTriggerManagerFactory = classTriggerManagerFactory;
            _legacyWorkView = legacyWorkView;
            LoggingHelper = legacyWorkView.GetSessionDiagnosticsHelper(session, SessionLoggingType.ClassTriggers);
        }



        /// <summary>
        /// The current object whose triggers are processed; the setter keeps ObjectID in step and
        /// reads value.ID, so assigning null throws.
        /// </summary>
        public IObject Object
        {
            get
            {
                return _wvObject;
            }
            set
            {
                _wvObject = value;
                ObjectID = _wvObject.ID;
            }
        }

        private IObject _wvObject;

        private ISession Session { get; set; }
        private long ObjectID { get; set; }

        /// <summary>
        /// Looked up by the current object's class ID on every read, so it follows Object when the
        /// setter changes it.
        /// </summary>
        private IClass Class { get { return ClassProvider.FromID(Session.DataSourceName, _wvObject.ClassID); } }

        /// <summary>
        /// Performs the operations associated with defined aggregates for class changes of the object
        /// </summary>
        /// <param name="eventType">describes the type of object instance event that happened to trigger
        /// class update processing</param>
        /// <param name="specificAggregateID">optionally indicates the execution of a single specified aggregate.  0 will execute all.</param>
        /// <returns>An object that describes an error or message result. It can be cast to an error object or a string.  If it is null it
        /// represents no error.</returns>
        public object ProcessClassTriggers(ObjectEventType eventType, long specificAggregateID = 0)
        {
            // Any failure in processing is rethrown as AttributeCalculationException carrying the
            // class name, object ID and original message, with the original exception kept as the
            // inner one.
            try
            {
                return processClassTriggers(eventType, specificAggregateID);
            }
            catch (Exception ex)
            {
                // Log to record aggregate error
                recordAggregateError(Session, ex, this.Object.ClassID, this.Object.ID);

                string errMsg = string.Format("Error processing triggers for class {0}, objectid {1}: {2}",
                    this.Object.Class.Name, this.Object.ID, ex.Message);

                throw new AttributeCalculationException(errMsg, ex);
            }
        }

        /// <summary>
        /// Snapshot of the object's previous attribute values taken at the start of
        /// processClassTriggers; condition tests, bucket checks and target-change checks read
        /// previous values from here rather than from the object.
        /// </summary>
        private IAttributeValueList SavedPreviousAttributeValues { get; set; }

        /// <summary>
        /// Core pass over the class's triggers. The result is the joined validation text when the
        /// event includes Validate; otherwise it is the value returned by the last immediate
        /// trigger or by the last deferred DB batch, whichever ran last, or null.
        /// </summary>
        private object processClassTriggers(ObjectEventType eventType, long specificAggregateID = 0)
        {
            object returnCode = null;
            StringBuilder validation = null;

            // Validate is tested as a bit, so any combined event type containing it switches on
            // message collection.
            if ((eventType & ObjectEventType.Validate) != 0)
                validation = new StringBuilder();

            var aggregates = getTriggerItems(_wvObject.ClassID);
            // With no triggers, null is returned before any snapshot is taken, so
            // SavedPreviousAttributeValues keeps whatever an earlier call left.
            if (aggregates.Count == 0)
                return returnCode;

            var attrValues = this.Object.PreviousAttributeValues;
            // A missing previous-value list becomes an empty one, so previous-value lookups then
            // yield null and every tested attribute is treated as changed from blank.
            SavedPreviousAttributeValues = attrValues != null ? attrValues.Clone() : new AttributeValueList();


            // This counting pass exists only for logging and applies the same three filters as the
            // main loop. With 5 triggers of which 2 apply, the log reads "Found 5 trigger(s)... 3
            // are not applicable".
            if (LoggingHelper.LoggingLevel >= (long)LogLevel.MoreDetailed)
            {
                long ctr = 0;
                foreach (var aggregateToLog in aggregates)
                {
                    if ((specificAggregateID == 0) || (aggregateToLog.ID == specificAggregateID))
                    {
                        if (aggregateToLog.ShouldExecuteForEvent(eventType))
                        {
                            if (!aggregateToLog.ShouldMatchConfiguredClassExactly || (aggregateToLog.ClassID == _wvObject.ClassID))
                            {
                                ctr++;
                            }
                        }
                    }
                }

                LoggingHelper.WriteToLog((long)LogLevel.MoreDetailed,
                    () => string.Format("Found {1} trigger(s) for class #{0} \"{3}\" - event type: {2}.  {4} are not applicable ",
                    _wvObject.ClassID, aggregates.Count, eventType.ToString(), Class.Name, aggregates.Count - ctr));
            }

            // Deferred DB aggregate triggers, kept in configured order so batching in
            // createSQLForAggregateSet sees them in the same order.
            List<IClassTrigger> ctAggregates = new List<IClassTrigger>();

            int currAggregate = 0;
            foreach (var aggregate in aggregates)
            {
                currAggregate++;
                // The position counts every trigger, including those later skipped by the ID
                // filter, so with 7 triggers the third is logged as "[3 of 7] ".
                string processingPrefix = string.Format("[{0} of {1}] ", currAggregate, aggregates.Count);

                // When a specific aggregate ID is requested, every other trigger is skipped before
                // any event or class test.
                if ((specificAggregateID != 0) && (aggregate.ID != specificAggregateID))
                    continue;

                // ShouldExecuteForEvent decides applicability, including the disabled case that
                // the log message distinguishes.
                if (!aggregate.ShouldExecuteForEvent(eventType))
                {
                    LoggingHelper.WriteToLog((long)LogLevel.Detailed, () => string.Format(processingPrefix + "Skipping \"{0}\" - not applicable: {1}",
                        aggregate.Name, aggregate.IsDisabled ? "Disabled" : "not configured for this event"));
                    continue;
                }
                // Triggers configured for exact class matching are skipped when the object belongs
                // to a different class, such as a subclass.
                if (aggregate.ShouldMatchConfiguredClassExactly && (aggregate.ClassID != _wvObject.ClassID))
                {
                    LoggingHelper.WriteToLog((long)LogLevel.Detailed, () => string.Format(processingPrefix + "Skipping \"{0}\" - object class does not match trigger exactly as required by configuration",
                        aggregate.Name));

                    continue;
                }

                // Combine DB aggregate triggers for processing as a set against the database.
                switch (aggregate.AggregateType)
                {
                    // Immediate types run now; any pending DB triggers are flushed first so DB
                    // aggregates configured earlier land before this one runs. The flush's result
                    // is discarded, and the flush empties ctAggregates because resolved triggers
                    // are removed from the list it is given.
                    case AggregateType.WVCount:
                    case AggregateType.WVSum:
                    case AggregateType.Set:
                    case AggregateType.Evaluate:
                        // these are processed right away, after any pending DB aggregates.
                        if (ctAggregates.Count > 0)
                            processDeferredDBAggregateTriggers(ctAggregates);
                        LoggingHelper.WriteToLog((long)LogLevel.MoreDetailed, () => string.Format(processingPrefix + "Processing \"{0}\" for class {1}",
                        aggregate.Name, Class.Name));
                        // Each immediate trigger overwrites returnCode, so outside validation only
                        // the last one's result survives.
                        returnCode = processClassAggregate(aggregate, eventType);
                        // Messages are joined with a newline only between entries, unlike
                        // ProcessValidationAggregates, which adds one after each.
                        if (validation != null && returnCode != null)
                        {
                            var errMsg = returnCode.ToString();
                            if (errMsg.Length > 0)
                            {
                                if (validation.Length > 0)
                                    validation.Append("\n");

                                validation.Append(errMsg);
                                LoggingHelper.WriteToLog((long)LogLevel.Detailed, () => string.Format("Validation error: " + errMsg));
                            }
                            else
                                LoggingHelper.WriteToLog((long)LogLevel.Debug, () => string.Format("Validation error is empty - data is valid"));
                        }
                        break;
                    // Every other aggregate type is treated as a DB aggregate and waits, so
                    // consecutive compatible ones can share one query.
                    default:
                        // this will be performed at the end, first observing a "set" of ct aggregates.
                        ctAggregates.Add(aggregate);
                        LoggingHelper.WriteToLog((long)LogLevel.MoreDetailed,
                            () => string.Format("[{2} of {3}] \"{0}\" for class \"{1}\" deferred for DB aggregate post-processing",
                            aggregate.Name, Class.Name, currAggregate, aggregates.Count));
                        break;
                }
            }

            // check to see if we have deferred db aggregrates
            if (ctAggregates.Count > 0)
                returnCode = processDeferredDBAggregateTriggers(ctAggregates);

            // In validation mode the collected text replaces any other result, and is returned
            // even when empty.
            if (validation != null)
                returnCode = validation.ToString();

            return returnCode;
        }

        /// <summary>
        /// Resolves the deferred triggers in passes: each pass builds one SELECT for the first
        /// remaining trigger and the contiguous compatible triggers after it, runs it, writes the
        /// results, and removes those triggers. When the target reference has changed since the
        /// snapshot, the same query is rerun for the previous target so that object's aggregate is
        /// refreshed as well. Returns the result written for the current target in the last pass.
        /// </summary>
        private object processDeferredDBAggregateTriggers(IList<IClassTrigger> aggregatesLeftToResolve)
        {
            object returnCode = null;

            LoggingHelper.WriteToLog((long)LogLevel.MoreDetailed,
                   () => string.Format("Processing {0} triggers for class \"{1}\" during post-processing of DB Aggregates",
                   aggregatesLeftToResolve.Count, Class.Name));

            while (aggregatesLeftToResolve.Count > 0)
            {
                long previousTargetObjID = 0;
                // Count before this pass; compared after removal to detect a pass that resolved
                // nothing.
                var previousValue = aggregatesLeftToResolve.Count;

                IList<IClassTrigger> resolvedAggregates = new List<IClassTrigger>();
                long targetObjectID = 0;
                // resolvedAggregates is filled with the triggers placed in this query, and
                // targetObjectID receives the current object's value of the target reference, or 0
                // when the batch has no target address.
                var sql = createSQLForAggregateSet(aggregatesLeftToResolve, ref resolvedAggregates, ref targetObjectID);

                // determine if we need to check for previous value for change in bucketed objects.
                bool bucketChanged = false;
                if (resolvedAggregates.Count > 0)
                {

                    var fullTrigger = resolvedAggregates[0];

                    // A bucket change is detected only when the first resolved trigger has buckets
                    // and the value at its target address differs from the snapshot.
                    if ((fullTrigger.Buckets.Count > 0) &&  BucketedTargetChanged(fullTrigger.TargetAddress))
                        bucketChanged = true;

                    var aggrTarget = fullTrigger.TargetAddress;

                    // For a dotted target such as "Owner.Total", the reference "Owner" is checked;
                    // if it changed from 12 to 15 since the snapshot, previousTargetObjID becomes
                    // 12 so object 12 is recomputed as well.
                    var ndx = aggrTarget.LastIndexOf('.');
                    if (ndx != -1)
                    {
                        string value = aggrTarget.Substring(ndx + 1);
                        string relObjectPart = aggrTarget.Substring(0, ndx);
                        // Stays 0 unless the reference changed and its previous value parses as an
                        // integer.
                        previousTargetObjID = getPreviousTargetObjectID(relObjectPart);
                    }
                    else if (bucketChanged)
                        previousTargetObjID = getPreviousTargetObjectID(fullTrigger.TargetAddress);
                }


                // The query text is logged only when the secured logging level reaches Debug.
                if (LoggingHelper.SecuredLoggingLevel >= (long)LogLevel.Debug)
                    LoggingHelper.WriteToLog((long)LogLevel.Debug, () => string.Format("DB Aggregate query: " + sql));

                // Only the first row is read here; for bucketed triggers updateTargetObjects reads
                // the remaining rows itself. A null reader means the query returned no rows, and
                // the results are written as zeros.
                using (IDataReader reader = DatabaseProfileHelper.ExecuteReader(Session.DataSourceName, sql))
                {
                    if (reader.Read())
                        returnCode = UpdateTargetObject(resolvedAggregates, reader);
                    else
                        returnCode = UpdateTargetObject(resolvedAggregates, null);
                }

                // The rerun reuses the same SQL with the text " = 15" replaced by " = 12" for the
                // previous target, relying on the target filter having been written as " AND
                // column = id".
                if (previousTargetObjID != 0)
                {
                    sql = sql.Replace(" = " + targetObjectID.ToString(), " = " + previousTargetObjID.ToString());

                    using (IDataReader reader = DatabaseProfileHelper.ExecuteReader(Session.DataSourceName, sql))
                    {
                        if (reader.Read())
                        {
                            // Passing the previous ID makes the update load that object directly
                            // instead of following the reference from the current object.
                            UpdateTargetObject(resolvedAggregates, reader, previousTargetObjID);
                        }
                        else
                        {
                            UpdateTargetObject(resolvedAggregates, null, previousTargetObjID);
                        }
                    }
                }



                // remove aggregates we've resolved
                foreach (var aggregate in resolvedAggregates)
                {
                    // Removal is by reference, taking resolved triggers out of the caller's list
                    // as well.
                    aggregatesLeftToResolve.Remove(aggregate);
                }

                // A pass that removed nothing would repeat the same query forever, so the loop
                // stops with an exception instead.
                if (previousValue == aggregatesLeftToResolve.Count)
                    throw new Exception("Aggregate resolution resulted in an infinite loop");
            }
            return returnCode;
        }



        /// <summary>
        /// Performs the operations associated with defined aggregate for class changes of the object for local value updates
        /// </summary>
        /// <param name="eventType">describes the type of object instance event that happened to trigger
        /// class update processing</param>
        public void ProcessClassTriggersForLocalChanges(ObjectEventType eventType)
        {
            // Wraps local-mode processing so any failure surfaces as AttributeCalculationException
            // naming the class and object.
            try
            {
                processClassTriggersForLocalChanges(eventType);
            }
            catch (Exception ex)
            {
                // Log to record aggregate error
                recordAggregateError(Session, ex, this.Object.ClassID, this.Object.ID);

                throw new AttributeCalculationException(string.Format("Error processing trigger for class {0}, objectid {1}: {2}",
                    this.Object.Class.Name, this.Object.ID, ex.Message), ex);
            }
        }

        /// <summary>
        /// Local mode: only enabled, live-update Set triggers whose target is an attribute of the
        /// root object apply, and their values are written into the object's in-memory attribute
        /// values with no store call. It takes no snapshot of its own, so previous values for
        /// condition tests come from the last processClassTriggers call on this manager, if any.
        /// </summary>
        public void processClassTriggersForLocalChanges(ObjectEventType eventType)
        {
            var aggregates = getTriggerItems(_wvObject.ClassID);
            if (aggregates.Count == 0)
                return;

            LoggingHelper.WriteToLog((long)LogLevel.MoreDetailed,
                () => string.Format("Processing {1} triggers in local mode for class #{0} \"{3}\" - event type: {2}, "
                , _wvObject.ClassID, aggregates.Count, eventType.ToString(), _providerAccess.ClassProvider.FromID(Session, _wvObject.ClassID).Name));


            foreach (var aggregate in aggregates)
            {

                // A trigger is skipped when disabled, not enabled for live updates, or when its
                // EventTypes share no bit with the event.
                if (aggregate.IsDisabled || !aggregate.IsLiveUpdateEnabled || (aggregate.EventTypes & eventType) == 0)
                {
                    LoggingHelper.WriteToLog((long)LogLevel.Detailed,
                    () => string.Format("Skipping \"{0}\" - not applicable: {1}{2}",
                        aggregate.Name,
                        aggregate.IsDisabled ? "Disabled" : "not configured for this event",
                        aggregate.IsLiveUpdateEnabled ? "for LiveUpdates." : string.Empty));

                    continue;
                }
                else if (aggregate.ShouldMatchConfiguredClassExactly && (aggregate.ClassID != _wvObject.ClassID))
                {
                    LoggingHelper.WriteToLog((long)LogLevel.Detailed,
                       () => string.Format("Skipping \"{0}\" - object class does not match trigger exactly as required by configuration",
                       aggregate.Name));

                    continue;
                }
                else if (evaluateCondition(aggregate, eventType, ((aggregate.AggregateType == AggregateType.WVCount) || (aggregate.AggregateType == AggregateType.WVSum))) == -2)
                {
                    LoggingHelper.WriteToLog((long)LogLevel.Detailed,
                    () => string.Format("Skipping \"{0}\" - object does not match condition test",
                        aggregate.Name));
                    continue;
                }

                switch (aggregate.AggregateType)
                {
                    case AggregateType.Set:
                        LoggingHelper.WriteToLog((long)LogLevel.MoreDetailed,
                               () => string.Format("Processing \"{0}\" for class {1} (local mode)",
                               aggregate.Name, Class.Name));

                        // Calculations run with forLiveUpdate set; a null result becomes an empty
                        // string.
                        object resultValue = getValueFromAggregateSpecification(Object, aggregate, true);
                        if (resultValue == null)
                            resultValue = "";

                        // Targets containing a dot are left unchanged in local mode; only undotted
                        // targets are written.
                        string fullResolvedTargetAddress = aggregate.TargetAddress;


                        // Local Mode only updates a target on the root object.
                        if (fullResolvedTargetAddress.LastIndexOf('.') == -1)
                        {

                            IObject wvObjectToBeUpdated = Object;
                            string targetAttributeName1 = fullResolvedTargetAddress;

                            IAttributeValue av = wvObjectToBeUpdated.GetAttributeValue(targetAttributeName1);
                            // When the object has no value for the target attribute, a new blank
                            // one is created and the object's InstanceData.AttributeValues is
                            // replaced by a new list of the existing values plus it, so later
                            // reads by name find it.
                            if (av == null)
                            {
                                var targetattr = wvObjectToBeUpdated.Class.Attributes.Find(targetAttributeName1);
                                av = AttributeValue.CreateAttributeValue(Session, targetattr, "", 0L, CultureInfo.CurrentCulture);

                                var attvals = new AttributeValueList();
                                attvals.AddRange(wvObjectToBeUpdated.AttributeValues);
                                attvals.Add(av);
                                wvObjectToBeUpdated.InstanceData.AttributeValues = attvals;
                            }

                            // The existing value object is changed in place; with convertNulls
                            // left true, an empty result becomes the type's default, such as 0 for
                            // Number.
                            setAttributeValueConvertingForType(av, resultValue, aggregate);
                        }

                        break;
                    // Other trigger types are only logged in local mode; none is executed.
                    default:
                        LoggingHelper.WriteToLog((long)LogLevel.Detailed,
                            () => string.Format("Skipping \"{0}\" - not applicable: not a SET action.",
                            aggregate.Name));
                        continue;
                }
            }
        }

        /// <summary>
        /// Compares the current value at the address with the snapshot value, using an empty string
        /// when there is no previous value; true means the value differs.
        /// </summary>
        private bool BucketedTargetChanged(string testAddress)
        {
            var av = Object.GetAttributeValue(testAddress);
            var prevVal = getPreviousAttributeValueBy(testAddress);

            return !WorkViewUtility.CompareAttributeValue(av, wvOperator.Equals, prevVal == null ? "" : prevVal.ToString());
        }


        /// <summary>
        /// Builds one SELECT for the leading trigger and the contiguous run of compatible triggers
        /// after it. Shape: aggregate columns aliased "_&lt;ID&gt;", an optional bucket selector
        /// aliased "_1", the class's instance table as t0 plus joins for dotted sources, a filter
        /// from the test, an equality on the target reference, an optional class restriction and a
        /// GROUP BY on the bucket selector.
        /// </summary>
        private string createSQLForAggregateSet(IList<IClassTrigger> aggregatesLeftToResolve, ref IList<IClassTrigger> resolvedAggregates, ref long targetObjectID)
        {
            // The caller passes a new empty list, so this baseline is 0 and a comma precedes every
            // select item after the first.
            long resolvedAggregatesCount = resolvedAggregates.Count;
            StringBuilder sb = new StringBuilder(1000);
            sb.Append("SELECT ");
            string fullTargetAddress = "";
            string targetAddressPrefix = "";
            IClassTrigger fullTrigger = null;

            // Decided from the first trigger only, yet it applies to the whole batch.
            bool mayNeedToMatchSpecificExtensionClasses = aggregatesLeftToResolve[0].GetNeedToMatchSpecificExtensionClasses(Session);
            string dottedAddressJoin = "";
            Dictionary<string, string> mapSourceNameToColumnAlias = new Dictionary<string, string>();

            // Returns the join text for dotted source addresses and fills the map from those
            // addresses, and from "classid" when needed, to their select column names.
            dottedAddressJoin = checkAndBuildContextForDottedAddressAggregates(aggregatesLeftToResolve, mayNeedToMatchSpecificExtensionClasses, out mapSourceNameToColumnAlias);

            foreach (var aggregate in aggregatesLeftToResolve)
            {
                bool continueWithAggregate = false;

                // The first trigger fixes the batch's target reference: "Owner.Total" gives
                // fullTargetAddress "Owner" and prefix "Owner."; an undotted "Total" stays "Total"
                // with prefix "Total.".
                if (fullTrigger == null)
                {
                    fullTrigger = aggregate;
                    fullTargetAddress = aggregate.TargetAddress;
                    if (StringUtils.IsNotNullOrEmpty(fullTargetAddress))
                    {
                        var ndx = fullTargetAddress.IndexOf('.');
                        if (ndx >= 0)
                            fullTargetAddress = fullTargetAddress.Substring(0, ndx);
                        targetAddressPrefix = fullTargetAddress + '.';
                    }
                    continueWithAggregate = true;
                }
                else if (testCasesAndTargetMatch(fullTrigger, aggregate, targetAddressPrefix))
                {
                    continueWithAggregate = true;
                }

                // Batching stops at the first incompatible trigger, so compatible triggers further
                // down wait for a later pass.
                if (!continueWithAggregate)
                    break;

                if (resolvedAggregates.Count != resolvedAggregatesCount)
                    sb.Append(',');

                // Adds the aggregate expression, such as Sum(t0.col) as "_42", whose alias is how
                // results are later read back by trigger ID.
                sb.Append(getSQLForClassAggregate(aggregate, mapSourceNameToColumnAlias));
                resolvedAggregates.Add(aggregate);
            }


            // OMG! BUCKETS!
            bool hasBuckets = false;
            // The bucket selector comes from the first trigger; compatibility requires the others
            // to share it.
            if (StringUtils.IsNotNullOrEmpty(fullTrigger.BucketSelectorAddress))
            {
                if (resolvedAggregates.Count != resolvedAggregatesCount)
                    sb.Append(',');

                sb.Append(getAttributeColumnName(fullTrigger.BucketSelectorAddress, mapSourceNameToColumnAlias) + " AS \"_1\"");
                hasBuckets = true;
            }

            // Every batch queries the instance table of the first trigger's class, whose name ends
            // in that class ID, aliased t0.
            sb.AppendFormat(" FROM dranerel.rmobjectinstance{0} t0", fullTrigger.ClassID);

            if (StringUtils.IsNotNullOrEmpty(dottedAddressJoin))
                sb.Append(" " + dottedAddressJoin);

            var targetAddressValue = this.Object.GetAttributeValueBy(fullTargetAddress);
            // An empty reference value becomes "0", so the target filter then matches rows whose
            // reference is 0.
            if (StringUtils.IsNullOrEmpty(targetAddressValue))
                targetAddressValue = "0";
            var userFriendlySQlAlias = getAttributeColumnName(fullTargetAddress, mapSourceNameToColumnAlias);

            // Convert.ToInt64 throws FormatException when the reference value is not an integer.
            targetObjectID = Convert.ToInt64(targetAddressValue);

            // TestType 1 with a test address adds a comparison on that column. The test value is
            // resolved against the current object and its quotes are doubled, so O'Neil becomes
            // 'O''Neil'; IsBlank and IsNotBlank take no right-hand side.
            if ((fullTrigger.TestType == 1) && StringUtils.IsNotNullOrEmpty(fullTrigger.TestDataAddress))
            {
                sb.Append(" WHERE t0.activestatus = 0");
                string testRHS = "";
                if ((fullTrigger.TestOperator != wvOperator.IsBlank) && (fullTrigger.TestOperator != wvOperator.IsNotBlank)) // RHS is not a constant for these two operators
                {
                    testRHS = " '" + (DataObjectHelper.WorkViewUtility.ResolveStringValue(Object, fullTrigger.TestValue, false) ?? "").Replace("'", "''") + "'";
                }

                sb.AppendFormat(" AND {0} {1}{2}",
                    getAttributeColumnName(fullTrigger.TestDataAddress, mapSourceNameToColumnAlias), WorkViewUtilities.OperatorToString(fullTrigger.TestOperator), testRHS);

            }
            else if (fullTrigger.TestType == 3)
            {
                // TestType 3 turns the constraint set into a filter query, adds the target
                // reference equality to it, and splices that query's join and where clauses into
                // this SELECT; that is why the target equality is not appended again below for
                // this type.
                var cs = ConstraintSetProvider.FromID(Session.DataSourceName, fullTrigger.ConstraintSetID);
                IFilterQuery constraintSetSFQ = cs.CreateSimulatedFilterQuery(Session);

                if (StringUtils.IsNotNullOrEmpty(fullTargetAddress))
                {
                    constraintSetSFQ.AddConstraint(new FilterQueryConstraintProps(fullTargetAddress, wvOperator.Equals, targetAddressValue, wvConnector.AndConnector));
                }

                string filterAndConstSet = constraintSetSFQ.GenerateSQL(-1, false);

                SQLString sqlh = new SQLString(_dataObjectHelper, filterAndConstSet);

                filterAndConstSet = " " + sqlh.JoinClause + " " + sqlh.WhereClause;


                sb.Append(filterAndConstSet);
            }
            else
            {
                // Any other test type filters only on active status.
                sb.Append(" WHERE t0.activestatus = 0");
            }

            if (StringUtils.IsNotNullOrEmpty(fullTargetAddress))
            {
                if (fullTrigger.TestType != 3)
                    sb.AppendFormat(" AND {0} = {1}", userFriendlySQlAlias, targetAddressValue);
            }
            else
            {
                // With no target address the target ID is forced to 0, and no target equality is
                // added.
                targetObjectID = 0;
            }

            // Both branches read the "classid" alias, which
            // checkAndBuildContextForDottedAddressAggregates adds under exactly these two
            // conditions.
            if (fullTrigger.ShouldMatchConfiguredClassExactly)
            {
                sb.AppendFormat(" AND {0} = {1}",
                    mapSourceNameToColumnAlias["classid"], fullTrigger.ClassID);
            }
            else if (mayNeedToMatchSpecificExtensionClasses)
            {
                // Need to test for classes

                string testString = WorkViewUtility.ToIDListString(fullTrigger.GetApplicableExtensionClasses(Session), ',');

                // Restricts rows to the applicable extension classes, written as a comma-separated
                // ID list.
                sb.AppendFormat(" AND {0} IN ({1})",
                    mapSourceNameToColumnAlias["classid"], testString);
            }

            // Grouping by the selector yields one row per distinct selector value, which
            // updateTargetObjects spreads over buckets.
            if (hasBuckets)
                sb.AppendFormat(" GROUP BY " + getAttributeColumnName(fullTrigger.BucketSelectorAddress, mapSourceNameToColumnAlias));


            return sb.ToString();
        }

        /// <summary>
        /// Chooses the bucket writer when the first trigger has buckets, and returns null in that
        /// case; otherwise returns the last value written by updateTargetObject.
        /// </summary>
        private object UpdateTargetObject(IList<IClassTrigger> aggregates, IDataReader reader, long specificTargetObjectID = 0)
        {
            if (aggregates.Count == 0)
                return null;


            if (aggregates[0].Buckets.Count > 0)
            { updateTargetObjects(aggregates, reader, specificTargetObjectID); return null; }
            else
                return updateTargetObject(aggregates, reader, specificTargetObjectID);
        }

        /// <summary>
        /// Spreads the grouped rows over bucket targets: every bucket target address starts at 0,
        /// each row's selector picks one bucket per trigger, and that trigger's "_&lt;ID&gt;" value
        /// is added to it; the totals are then stored object by object.
        /// </summary>
        private void updateTargetObjects(IList<IClassTrigger> aggregates, IDataReader reader, long specificTargetObjectID)
        {
            if (aggregates.Count == 0)
                return;

            if (aggregates[0].Buckets.Count == 0)
                return;

            // 1) Scan through the reader for each bucket result.
            // 2) Keep, or create, a list of all target addresses to be updated which are all the targets and all the buckets
            // 3) Group things by target object and storeAttributeData.
            // 4) Profit.

            var allBucketedValues = new Dictionary<string, decimal>();

            foreach (var aggregate in aggregates)
            {
                var BASEtargetATTR = aggregate.TargetAddress;  // has been validated during config

                foreach (var bucket in aggregate.Buckets)
                {
                    var trgtadd = getFullBucketTargetAddress(BASEtargetATTR, bucket);
                    // Starting every bucket at zero means a bucket with no rows is written as 0
                    // rather than keeping an old value; repeated addresses share one entry.
                    allBucketedValues[trgtadd] = 0.0m; // initialize to 0.  This alone makes sure object with no data don't get left around w/ stale data.
                }
            }

            if (reader != null)
            {
                // do-while because the caller has already read the first row; a null reader skips
                // straight to storing zeros.
                do
                {
                    string bucketSelector = "";

                    // Evaluate each aggregate having to do with buckets for this aggregate
                    int ndxOfBucketSeletor = reader.GetOrdinal("_1");
                    // The selector column "_1" is compared as trimmed text.
                    bucketSelector = reader.GetValue(ndxOfBucketSeletor).ToString().Trim();

                    foreach (var aggregate in aggregates)
                    {
                        string targetAddy = getBucketedTargetAddress(aggregate, bucketSelector);
                        if (StringUtils.IsNullOrEmpty(targetAddy))
                        {
                            continue; // when no buckets to match - still know the bucketSelector.
                        }

                        var attrOrdinal = reader.GetOrdinal("_" + aggregate.ID.ToString());
                        // DB nulls count as 0; when two triggers select the same bucket address,
                        // their values are summed, so 5 and 3 give 8.
                        var attrValue = reader.IsDBNull(attrOrdinal) ? 0.0m : Convert.ToDecimal(reader.GetValue(attrOrdinal));

                        var prevValue = 0.0m;
                        if (allBucketedValues.TryGetValue(targetAddy, out prevValue))
                            prevValue += attrValue;
                        else
                            prevValue = attrValue;

                        allBucketedValues[targetAddy] = prevValue;
                    }

                } while (reader.Read());
            }

            // Store attr's per target.

            IObject targetObject = specificTargetObjectID == 0 ? Object : _providerAccess.ObjectProvider.GetObject(Session, specificTargetObjectID, GetObjectFlags.Default);

            // targetObject is the current object unless a previous target ID was given, in which
            // case that object is loaded.
            IObject curTargetObject = null;
            string curTargetAddress = null;
            StoreObjectOptions soo = storeObjectOptions;
            AttributeValueList av = new AttributeValueList();
            ICoreObjectList<IAttribute> curAttrList = null;

            // Values are stored in groups: when the owning path changes from one key to the next,
            // the pending values are stored for the previous owner before switching.
            foreach (var itemToSet in allBucketedValues.Keys)  // this is in order of owning object
            {
                var lastDot = itemToSet.LastIndexOf('.');
                // An undotted key belongs to the root target object; "Owner.Low" belongs to the
                // object at "Owner".
                var relativeObject = lastDot == -1 ? "" : itemToSet.Substring(0, lastDot);

                if (relativeObject != curTargetAddress)
                {
                    // EXECUTE enqueued setValue calls 
                    if (curTargetAddress != null) // skip destination object change if not needed
                    {
                        if (av.Count > 0)
                        {
                            // execute updates
                            storeAttributeDataBypassingSecurity(curTargetObject, av, soo);
                            av.Clear();
                        }
                    }

                    if (relativeObject == "")
                    {
                        curTargetObject = targetObject;
                        // The root target gets UpdateAttributes added to the base options.
                        soo = storeObjectOptions | StoreObjectOptions.UpdateAttributes; // force recalc
                    }
                    else
                    {
                        // With a previous target ID, targetObject already is the referenced
                        // object, so the first path segment is dropped: "Owner" maps to
                        // targetObject and "Owner.Sub" to its related object "Sub".
                        if (specificTargetObjectID != 0L) // this is for instance triggers - so we've got an object and need to get whatever it need from it.
                        {
                            int ndxForTarget = relativeObject.IndexOf('.');
                            if (ndxForTarget == -1)
                            { curTargetObject = targetObject; }
                            else
                            {
                                string typeAddressTarget = relativeObject.Substring(ndxForTarget + 1);
                                curTargetObject = targetObject.GetRelatedObject(typeAddressTarget, true);
                            }
                        }
                        else
                            curTargetObject = targetObject.GetRelatedObject(relativeObject, true);

                        soo = storeObjectOptions;
                    }

                    curTargetAddress = relativeObject;
                    // Field attributes are looked up in the class of the object now being written.
                    curAttrList = curTargetObject.Class.Attributes;
                }

                // we'll clone each one to let it belong specifically to an object.
                var fieldAttributeName = itemToSet.Substring(lastDot + 1);
                IAttributeValue attrValToSet = null;

                var fieldValueAttribute = curAttrList.Find(fieldAttributeName);
                // A fresh blank value is created for each key and given the decimal total, rather
                // than reusing the object's existing value.
                attrValToSet = AttributeValue.CreateAttributeValue(Session, fieldValueAttribute, "", 0L, CultureInfo.CurrentCulture);
                setAttributeValueConvertingForType(attrValToSet, allBucketedValues[itemToSet], null);
                av.Add(attrValToSet);
                LoggingHelper.WriteToLog((long)LogLevel.MoreDetailed, () => string.Format("Class: \"{4}\" DB agg: (multiples) setting {0} to {1} for ID #{2} of class {3}",
                            attrValToSet.Attribute.Name, attrValToSet.Value,
                            curTargetObject.ID, curTargetObject.Class.Name, _providerAccess.ClassProvider.FromID(Session, _wvObject.ClassID).Name));
            }

            // Stores the last owner's pending values, which the loop itself never reaches.
            if (av.Count > 0 && curTargetObject != null)
                storeAttributeDataBypassingSecurity(curTargetObject, av, soo);
        }

        /// <summary>
        /// Joins a trigger's target prefix and a bucket's target: "Owner" and "Low" give
        /// "Owner.Low"; an empty prefix leaves just the bucket target.
        /// </summary>
        private string getFullBucketTargetAddress(string classAggrgegarePrefix, IClassTriggerBucket bucket)
        {
            if (StringUtils.IsNullOrEmpty(classAggrgegarePrefix))
                return bucket.TargetAddress; // default trigger bucket agg.

            return classAggrgegarePrefix + "." + bucket.TargetAddress;
        }


        /// <summary>
        /// Writes non-bucketed results: each trigger's "_&lt;ID&gt;" column goes into the attribute
        /// named after the last dot of its target, and triggers naming the same attribute are
        /// summed. Returns the value written by the last trigger.
        /// </summary>
        private object updateTargetObject(IList<IClassTrigger> aggregates, IDataReader reader, long specificTargetObjectID)
        {
            if (aggregates.Count == 0)
                return null;

            var targetAddress = aggregates[0].TargetAddress; // fullTargetAddress == resolvedAggregates[0].TargetAddress

            IObject targetObject = null;

            // A previous target ID loads that object; otherwise the first trigger's target address
            // is followed from the current object.
            if (specificTargetObjectID != 0L)
            {
                targetObject = _providerAccess.ObjectProvider.GetObject(Session, specificTargetObjectID, GetObjectFlags.Default);
            }
            else
            {
                targetObject = Object.GetRelatedObject(targetAddress, true);
            }

            // Without a target object nothing is written and null is returned.
            if (targetObject == null)
                return null;

            object returnCode = null;

            AttributeValueList av = new AttributeValueList();
            Dictionary<string, IAttributeValue> attrsByName = new Dictionary<string, IAttributeValue>();

            // 2) Go through the a list - for each one set the value and advance the read.
            foreach (var aggregate in aggregates)
            {
                targetAddress = aggregate.TargetAddress;
                var ndx = targetAddress.LastIndexOf('.');
                // The attribute name is the part after the last dot, or the whole address when it
                // has none.
                string value = targetAddress.Substring(ndx + 1);

                // With no reader there is no column to look up; the ordinal is unused because 0 is
                // written instead.
                var attrValueOrdinal = reader == null ? 0 : reader.GetOrdinal("_" + aggregate.ID.ToString());
                IAttributeValue valueAttribute = null;

                // A repeated attribute name adds to the value already set in this call: results 4
                // and 6 for "Owner.Total" store 10.
                if (attrsByName.TryGetValue(value, out valueAttribute))
                {
                    // update the previouslyc ache value
                    decimal valueToAdd = reader == null || reader.IsDBNull(attrValueOrdinal) ? 0.0m : Convert.ToDecimal(reader.GetValue(attrValueOrdinal));
                    if (StringUtils.IsNotNullOrEmpty(valueAttribute.Value))
                        valueToAdd += Convert.ToDecimal(valueAttribute.Value);

                    setAttributeValueConvertingForType(valueAttribute, valueToAdd, aggregate);
                    returnCode = valueToAdd;
                }
                else
                {
                    valueAttribute = getOrCreateAttributeValue(targetObject, value);
                    // The first time a name is seen, the existing value is cloned or a blank one
                    // created, and the column value, or 0 with no rows, is converted to its type.
                    setAttributeValueConvertingForType(valueAttribute, reader == null ? 0 : reader.GetValue(attrValueOrdinal), aggregate);
                    av.Add(valueAttribute);
                    attrsByName.Add(value, valueAttribute);
                    returnCode = valueAttribute.Value;
                }


                LoggingHelper.WriteToLog((long)LogLevel.MoreDetailed, () => string.Format("Class \"{5}\" DB agg: {4} - setting {0} to {1} for ID #{2} of class {3}",
                        valueAttribute.Attribute.Name, valueAttribute.Value,
                       targetObject.ID, targetObject.Class.Name, aggregate.Name,
                       _providerAccess.ClassProvider.FromID(Session, _wvObject.ClassID).Name));
            }

            var soo = storeObjectOptions;
            // When the aggregate targets the object being processed, UpdateAttributes is added.
            if (Object.ID == targetObject.ID)
                soo = soo | StoreObjectOptions.UpdateAttributes; // forces the re-eval for a self aggregate.


            // 3) Store any changes at all (the object creator will optimize since the storeObjOptions do not specify revision creation)
            storeAttributeDataBypassingSecurity(targetObject, av, soo);

            return returnCode;
        }

        /// <summary>
        /// Finds the bucket a selector value falls into. If the first bucket's resolved test value
        /// parses as a decimal, comparisons are numeric (as Currency), otherwise textual, so "90"
        /// against "&lt; 100" compares numbers. The first matching bucket wins, "*" matches
        /// anything, and an empty string means no bucket matched.
        /// </summary>
        private string getBucketedTargetAddress(IClassTrigger aggregate, string bucketSelector)
        {
            string returnValue = "";
            var buckets = aggregate.Buckets;

            // determine likely type of bucket selector by inspecting value in test for bucket 1.
            // we might want to absolutely require the testValue for bucket 1 not be *, because we can only evaluate *
            // if the first test value is present sufficiently.
            var typeBucketSelector = AttributeType.VarChar;
            var typeValueTestAsString = DataObjectHelper.WorkViewUtility.ResolveStringValue(this.Object, buckets[0].TestValue);
            decimal decimalValueOfSelector = 0;
            if (Decimal.TryParse(typeValueTestAsString, out decimalValueOfSelector))
                typeBucketSelector = AttributeType.Currency;

            foreach (var bucket in buckets)
            {
                // UI allows '*' - make sure it resolves to "also". This is just to help migrate systems where it was used.
                if ((bucket.TestValue == "*") || WorkViewUtility.CompareValues(typeBucketSelector, bucketSelector, bucket.TestValue, bucket.TestOperator))
                {
                    return getFullBucketTargetAddress(aggregate.TargetAddress, bucket);
                }
            }

            return returnValue;
        }

        private string getSQLForClassAggregate(IClassTrigger aggregate, Dictionary<string, string> mapSourceNameToColumnAlias)
        {
            string funcPrefix = "";
            string func = null;
            // The source column type decides whether Avg and Sum get the "1.0*" multiplier.
            var sourceColumnType = getAttributeColumnType(aggregate.SourceSpec);

            switch (aggregate.AggregateType)
            {
                case AggregateType.DBAverage:
                    // Multiplying a Number source by 1.0 makes the database aggregate a decimal
                    // expression rather than the column's own numeric type.
                    if (sourceColumnType == AttributeType.Number)
                        funcPrefix = "1.0*";
                    func = "Avg";
                    break;
                case AggregateType.DBSum:
                    if (sourceColumnType == AttributeType.Number)
                        funcPrefix = "1.0*";
                    func = "Sum"; break;
                case AggregateType.DBMin: func = "Min"; break;
                case AggregateType.DBMax: func = "Max"; break;
                case AggregateType.DBCount: func = "Count"; break;
                case AggregateType.DBProduct: func = "Product"; break;
            }
            // Non-DB aggregate types yield no select item.
            if (func == null)
                return "";

            string sourceColumnName = getAttributeColumnName(aggregate.SourceSpec, mapSourceNameToColumnAlias);
            // A bare objectid is qualified as t0.objectid only when no prefix was chosen, because
            // the "1.0*" prefix itself contains a dot.
            if ((sourceColumnName == "objectid") && funcPrefix.IndexOf('.') == -1)
                sourceColumnName = "t0.objectid";

            // Product has no plain SQL aggregate function here; a provider-specific expression is
            // built with the same "_<ID>" alias.
            if (aggregate.AggregateType == AggregateType.DBProduct)
            {
                var dbProps = OnBaseDatabase.GetOnBaseDatabaseProperties(Session.DataSourceName);
                return WorkViewUtility.CreateDBAggregateProductString(sourceColumnName, dbProps.DatabaseProvider, string.Format("_{0}", aggregate.ID));
            }
            else
                return string.Format("{0}({3}{1}) as \"_{2}\"", func, sourceColumnName, aggregate.ID, funcPrefix);
        }

        /// <summary>
        /// Maps a source address to a SQL column: "*" passes through for Count(*); dotted addresses
        /// must be in the join map, or the Dictionary indexer throws KeyNotFoundException;
        /// attributes of the current class become "t0.&lt;column&gt;"; any other name, such as
        /// objectid, is returned unchanged.
        /// </summary>
        private string getAttributeColumnName(string source, Dictionary<string, string> mapSourceNameToColumnAlias)
        {
            if (source == "*")
                return source;
            if (source.IndexOf('.') != -1)
            {
                return mapSourceNameToColumnAlias[source];
            }

            var attr = Class.Attributes.Find(source);
            if (attr == null)
                return source;

            return "t0." + attr.ColumnName;

        }

        /// <summary>
        /// "*" counts as Number; otherwise the type of the last attribute on the dotted address
        /// resolved from the current class.
        /// </summary>
        private AttributeType getAttributeColumnType(string source)
        {
            if (source == "*")
                return AttributeType.Number;

            var da = _providerAccess.DottedAddressProvider.CreateDottedAddress(Session, Class, source);
            return da.GetLastAttribute(false).Type;

        }

        /// <summary>
        /// Two triggers may share a query only when their class, test settings, constraint set,
        /// bucket selector and exact-match flag agree and the second's target starts with the
        /// first's reference prefix, such as "Owner.".
        /// </summary>
        private bool testCasesAndTargetMatch(IClassTrigger aggregate1, IClassTrigger aggregate2, string aggregate1TargetDataFragment)
        {
            return ((aggregate1.ClassID == aggregate2.ClassID)
                && (aggregate1.TestDataAddress == aggregate2.TestDataAddress)
                && (aggregate1.TestOperator == aggregate2.TestOperator)
                && (aggregate1.TestValue == aggregate2.TestValue)
                && (aggregate1.BucketSelectorAddress == aggregate2.BucketSelectorAddress)
                && (aggregate1.ShouldMatchConfiguredClassExactly == aggregate2.ShouldMatchConfiguredClassExactly)
                && aggregate2.TargetAddress.StartsWith(aggregate1TargetDataFragment)
                && (aggregate1.TestType == aggregate2.TestType)
                && (aggregate1.ConstraintSetID == aggregate2.ConstraintSetID));
        }


        /// <summary>
        /// Perform the aggregate operation
        /// </summary>
        /// <param name="aggregate">An aggregate description obtained from Class Maintenance</param>
        /// <param name="eventType">Indicates the event to check for validity</param>
        /// <returns>Indicates if the trigger was ok, on only the allowed types.</returns>
        private object processClassAggregate(IClassTrigger aggregate, ObjectEventType eventType)
        {
            // result stays 0 when there is no condition test, which later counts as matched with
            // no change information.
            var result = 0L;
            try
            {
                // An event equal to ValidateOnly bypasses the trigger's own event filter; any
                // other event must share a bit with the trigger's EventTypes.
                if ((int)eventType != (int)TriggerEvents.ValidateOnly  // All Action Triggers are indiscriminately executed for validation.
                    && ((aggregate.EventTypes & eventType) == 0))
                {
                    return null;
                }

                // TestType 0 means no condition; otherwise the test sets result to -2, -1, 0 or 1
                // as evaluateCondition describes.
                if (aggregate.TestType != 0)
                {

                    // the way it works here gets confusing - so watch the order and logic based on "result" and be cautious if changing.
                    result = evaluateCondition(aggregate, eventType,
                        ((aggregate.AggregateType == AggregateType.WVCount) || (aggregate.AggregateType == AggregateType.WVSum)));
                }

                if (result == -2)
                {
                    LoggingHelper.WriteToLog((long)LogLevel.Detailed,
                        () => string.Format("Skipping \"{0}\" - object does not match condition test", aggregate.Name));
                    return null;
                }

                switch (aggregate.AggregateType)
                {
                    // Set writes one computed value to the target attribute; under validation the
                    // value is only returned, never stored.
                    case AggregateType.Set:
                        {
                            IObject wvObjectToUpdate = null;
                            object resultValue = getValueFromAggregateSpecification(Object, aggregate);
                            if (resultValue == null)
                                resultValue = "";

                            string fullTargetAddress = aggregate.TargetAddress;

                            if (((int)eventType & (int)TriggerEvents.Validate) != 0)
                                return resultValue;

                            // A trigger with no target whose event bits within ModifyAny equal
                            // ValidateOnly only returns its value.
                            if ((StringUtils.IsNullOrEmpty(fullTargetAddress)) && (((int)aggregate.EventTypes & (int)TriggerEvents.ModifyAny) == (int)TriggerEvents.ValidateOnly))
                            {
                                return resultValue;
                            }

                            // Local Mode is only if the target is on the root, or
                            // the target is on an object off the root.
                            // Save in DB if the target is on an object one level off the root.
                            string lastAttributePart = fullTargetAddress;
                            // Only the last dot splits the address: "A.B.C" writes attribute "C"
                            // on the object at "A.B"; when that object cannot be found nothing is
                            // stored.
                            var index = fullTargetAddress.LastIndexOf('.');
                            if (index != -1)
                            {
                                lastAttributePart = fullTargetAddress.Substring(index + 1);
                                string relObjectPart = fullTargetAddress.Substring(0, index);
                                wvObjectToUpdate = Object.GetRelatedObject(relObjectPart, true);

                                if (wvObjectToUpdate == null) // not sure if related object path really calls this out - just looks like a fall thru.
                                    return null;
                            }
                            else
                                wvObjectToUpdate = Object;

                            // end locate object to update
                            IAttributeValue valueAttribute = getOrCreateAttributeValue(wvObjectToUpdate, lastAttributePart);
                            // convertNulls is false here, so an empty result or "1/1/0001" on a
                            // date clears the attribute to an empty value instead of becoming 0 or
                            // a default date.
                            setAttributeValueConvertingForType(valueAttribute, resultValue, aggregate, false);
                            AttributeValueList av = new AttributeValueList();
                            av.Add(valueAttribute);
                            var soo = storeObjectOptions;
                            // UpdateAttributes is added when the trigger writes onto the object
                            // being processed.
                            if (Object.ID == wvObjectToUpdate.ID)
                                soo = soo | StoreObjectOptions.UpdateAttributes; // forces the re-eval for a self aggregate.


                            storeAttributeDataBypassingSecurity(wvObjectToUpdate, av, soo);

                            return resultValue;
                        }
                    // WVCount and WVSum keep running totals by applying deltas instead of
                    // recounting.
                    case AggregateType.WVCount:
                    case AggregateType.WVSum:
                        {
                            bool valueUpdated = false;

                            decimal decimalValue = 0;
                            int onOffBump = 0;

                            // Answer the question of magnitude of changes we make (for getting the eventType we need)
                            if (aggregate.AggregateType == AggregateType.WVCount)
                            {
                                // Count rises by 1 on create or when the condition became true
                                // (result 1), and falls by 1 on delete or when it became false
                                // (result -1); otherwise no write happens.
                                if (eventType == ObjectEventType.Create || result == 1)
                                    onOffBump = 1;
                                else if (eventType == ObjectEventType.Delete || result == -1)
                                    onOffBump = -1;
                                valueUpdated = onOffBump != 0;
                            }
                            else
                            {
                                // Blank or missing source values count as 0.
                                object objValue = Object.GetAttributeValueBy(aggregate.SourceSpec);
                                decimal newValue = objValue == null || objValue.ToString().Length == 0 ? 0.0m : Convert.ToDecimal(objValue);
                                switch (eventType)
                                {
                                    case ObjectEventType.Create:
                                        decimalValue = newValue;
                                        break;
                                    case ObjectEventType.Update:
                                        // On update, result 0 adds the difference and result 1
                                        // adds the whole new value, while -1 subtracts the whole
                                        // previous value: with previous 10 and new 15 the deltas
                                        // are +5, +15 and -10.
                                        if (result == 0 || result == 1)
                                            decimalValue = newValue;

                                        objValue = getPreviousAttributeValueBy(aggregate.SourceSpec);
                                        decimal prevValue = objValue == null || objValue.ToString().Length == 0 ? 0.0m : Convert.ToDecimal(objValue);

                                        if (result == 0 || result == -1)
                                            decimalValue -= prevValue;
                                        break;
                                    case ObjectEventType.Delete:
                                        // On delete the object's current value is subtracted from
                                        // the total.
                                        decimalValue = 0.0m - newValue;
                                        break;
                                }
                                // A zero delta skips the write.
                                valueUpdated = decimalValue != 0;
                            }

                            if (valueUpdated)
                            {
                                string fullTargetAddress = aggregate.TargetAddress;
                                var ndx = fullTargetAddress.LastIndexOf('.');
                                string value = fullTargetAddress.Substring(ndx + 1);

                                // The target must exist; if not, the exception names the target
                                // and the value of its first path segment on this object.
                                var objToStore = this.Object.GetRelatedObject(fullTargetAddress, true);

                                if (objToStore == null)
                                {
                                    string addrTest = fullTargetAddress;
                                    if ((ndx = addrTest.IndexOf('.')) != -1)
                                        addrTest = addrTest.Substring(0, ndx);
                                    throw new Exception("Target object not found for " + fullTargetAddress + " off of object #" + this.Object.ID + " (" + addrTest + "  value: [" + this.Object.GetAttributeValueBy(addrTest) + "])");
                                }

                                IAttributeValue valueAttribute = getOrCreateAttributeValue(objToStore, value);

                                if (onOffBump != 0)
                                {
                                    if (aggregate.AggregateType == AggregateType.WVSum)
                                        onOffBump = 0 - onOffBump;
                                    // Count adds the bump to the stored raw value, cast to long.
                                    setAttributeValueConvertingForType(valueAttribute, ((long)valueAttribute.RawValue + onOffBump), aggregate); // was aggregate.TargetType, but that's validated prior to this via attrib.
                                }
                                else
                                {
                                    // The computed delta is added to the stored value.

                                    setAttributeValueConvertingForType(valueAttribute, Convert.ToDecimal(valueAttribute.RawValue) + decimalValue, aggregate); // was aggregate.TargetType, but that's validated prior to this via attrib.
                                }


                                AttributeValueList av = new AttributeValueList();
                                av.Add(valueAttribute);

                                var soo = storeObjectOptions;
                                // UpdateAttributes is added when the total lives on the object
                                // being processed.
                                if (Object.ID == objToStore.ID)
                                    soo = soo | StoreObjectOptions.UpdateAttributes; // forces the re-eval for a self aggregate.


                                storeAttributeDataBypassingSecurity(objToStore, av, soo);
                            }

                        }
                        break;
                    case AggregateType.Evaluate:
                        {
                            // Evaluate runs the triggers of every object selected by its filter or
                            // class; the case yields null.
                            processEvaluateAggregate(aggregate, eventType);
                        }
                        break;

                }
            }
            catch (Exception)
            {
                // The trigger and class are reported before the same exception is rethrown with
                // its stack intact.
                ErrorViewerWriter.WriteMessage(
                    "Exception encountered processing class trigger: " + aggregate.Name + " for class " + Class.Name);

                throw;
            }

            return null;
        }

        /// <summary>
        /// Resolves the address against the snapshot instead of the live values; returns null when
        /// the snapshot has no value there.
        /// </summary>
        private object getPreviousAttributeValueBy(string testAddress)
        {

            IAttributeValue av = Object.GetAttributeValueCore(testAddress, SavedPreviousAttributeValues, false);
            if (av != null)
                return av.Value;
            else
                return null;
        }

        /// <summary>
        /// Returns the reference's previous value as an ID only when the reference changed and that
        /// value parses as a long; otherwise 0.
        /// </summary>
        private long getPreviousTargetObjectID(string relObjectPart)
        {
            long previousID = 0;
            if (BucketedTargetChanged(relObjectPart))
            {
                var prev = getPreviousAttributeValueBy(relObjectPart);
                if (prev != null)
                    Int64.TryParse(prev.ToString(), out previousID);
            }
            return previousID;
        }

        /// <summary>
        /// Returns -2 when the object does not match, which callers treat as skip; 1 when it has
        /// just started matching; -1 when it has just stopped matching; and 0 when it matches with
        /// no change detected. TestType 1 without a test address and unhandled test types return 0.
        /// </summary>
        private long evaluateCondition(IClassTrigger aggregate, ObjectEventType eventType, bool checkForChanges)
        {
            long returnCode = 0;
            if (aggregate.TestType == 1)
            {
                if (StringUtils.IsNotNullOrEmpty(aggregate.TestDataAddress))
                {
                    string actionLit;
                    object prevVal = getPreviousAttributeValueBy(aggregate.TestDataAddress);
                    string testValue = DataObjectHelper.WorkViewUtility.ResolveStringValue(this.Object, aggregate.TestValue, false);


                    // Change tracking applies only when the caller asks for it and either the
                    // event is not an update or the tested value differs from the snapshot.
                    var av = this.Object.GetAttributeValue(aggregate.TestDataAddress);

                    //this method doesn't check whether the attribute value being tested on was changed to then decide whether to perform the aggregate delta
                    // IE: 
                    // attr A matches condition, attr B does not, attr B is changed, class aggregrate is executed when it shouldn't be, because, A did not change.
                    bool checkForChange = !checkForChanges
                        ? false
                        : (eventType != ObjectEventType.Update || !WorkViewUtility.CompareAttributeValue(av, wvOperator.Equals, prevVal == null ? "" : prevVal.ToString()));

                    // For date attributes any time part is stripped from the test value before
                    // comparing.
                    if (av != null && av.Attribute != null && av.Attribute.Type == AttributeType.Date)
                        testValue = WorkViewUtility.RemoveTimeStampFromDateString(testValue);

                    var test = WorkViewUtility.CompareAttributeValue(av, aggregate.TestOperator, testValue);

                    if (checkForChange)
                    {
                        // If the Object has an attribute that it had before as well.
                        bool comparePrevValue = false;
                        // The previous match is tested against the object's own previous values
                        // found by attribute name, and only when the snapshot had a value.
                        if (prevVal != null && Object.PreviousAttributeValues != null)
                        {
                            av = Object.PreviousAttributeValues.FirstOrDefault(o => o.Attribute.Name == aggregate.TestDataAddress);
                            comparePrevValue = WorkViewUtility.CompareAttributeValue(av, aggregate.TestOperator, testValue);
                        }

                        // With tracking, now and before give: true/false 1, true/true 0,
                        // false/true -1, false/false -2. Example: status changed from Open to
                        // Closed under a test for Closed gives 1.
                        if (test)
                        {
                            if (!comparePrevValue)
                                returnCode = 1;
                        }
                        else if (comparePrevValue)
                            returnCode = -1;
                        else
                            returnCode = -2;
                    }
                    else if (!test)
                        returnCode = -2;

                    if (LoggingHelper.LoggingLevel >= (long)LogLevel.Verbose)
                    {
                        actionLit = "";
                        switch (returnCode)
                        {
                            case -2:
                                actionLit = "NOT MATCHED, Skipping execution";
                                break;
                            case 1:
                                actionLit = "Matched - Positive delta";
                                break;
                            case -1:
                                actionLit = "Matched - Negative delta";
                                break;
                            case 0:
                                actionLit = "Matched - same as previous";
                                break;
                        }
                        LoggingHelper.WriteToLog((long)LogLevel.Verbose,
                        () => string.Format("{0}: condition applied: {1} {2} [{3}] -> {4}",
                            aggregate.Name, aggregate.TestDataAddress, aggregate.TestOperator.ToString(),
                            testValue, actionLit));
                    }
                }
            }
            else if (aggregate.TestType == 3)
            {
                // TestType 3 evaluates the constraint set against the object with a macro manager:
                // Matched gives 1, NotMatched -2, Error throws; any other result falls through to
                // 0.
                IMacroStringManager msm = _dataObjectHelper.MacroStringManagerFactory.CreateMacroStringManager(this.Object);

                IConstraintSet cs = _providerAccess.ConstraintSetProvider.FromID(Session.DataSourceName, aggregate.ConstraintSetID);

                var macroRes = cs.EvaluateConstraintsForObject(Session, this.Object, msm);

                switch (macroRes)
                {
                    case TruthTableResult.Matched:
                        return 1;
                    case TruthTableResult.NotMatched:
                        return -2;
                    case TruthTableResult.Error:
                        throw new Exception(string.Format("An unknown error occurred while determining if the trigger ({0}) should execute.", aggregate.Name));
                }
            }
            return returnCode;
        }

        /// <summary>
        /// Produces a trigger's value: a calculation runs the trigger's equation manifest against
        /// the object; otherwise the value at SourceSpec is read.
        /// </summary>
        private object getValueFromAggregateSpecification(IObject wvObject, IClassTrigger aggregate, bool forLiveUpdate = false)
        {
            object returnCode;

            if (aggregate.IsCalculation)
            {
                bool calculationComplete = false;
                INameValueMap nameValueMap;

                // construct the name-value map for arguments based on jsEquationManifest
                nameValueMap = HelperObjectFactory.CreateNameValueMap(wvObject, false);

                // perform the calculation

                var equationProcessor = _equationProcessorFactory.CreateEquationProcessor(wvObject.Session, wvObject.Class, wvObject);
                IEquationManifest manifest = aggregate.Manifest;

                equationProcessor.ForLiveUpdate = forLiveUpdate;
                // The equation processor fills the name-value map with DB aggregate data before
                // the remaining arguments are added.
                equationProcessor.BuildDBAggregateDataMap(nameValueMap, wvObject, manifest);

                // These assignments change the trigger's manifest object itself, which is reused
                // on later calls.
                manifest.DisplayID = "trigger: " + aggregate.Name;

                // The target type is resolved from the current Class and the trigger's target
                // address.
                var attr = _providerAccess.DottedAddressProvider.CreateDottedAddress(Session, Class, aggregate.TargetAddress).GetLastAttribute(false);
                manifest.TargetType = attr.Type;


                // Arguments not yet in the map are added under "_" plus the numeric dotted
                // address, as a typed null when the object has no value for them.
                foreach (var arg in manifest.AttributeManifest)
                {
                    var argStr = arg.ToString();
                    var da = _providerAccess.DottedAddressProvider.CreateDottedAddress(Session, Class, argStr);
                    string key = "_" + da.NumericDottedAddress;
                    if (!nameValueMap.ContainsKey(key))
                    {
                        var av1 = wvObject.GetAttributeValue(argStr);
                        if (av1 != null)
                            nameValueMap.Add(key, new NullableValue(av1));
                        else
                            nameValueMap.Add(key, new NullableValue(da.GetLastAttribute(false).Type, null));
                    }
                }

                returnCode = equationProcessor.PerformCalculation(nameValueMap, manifest, ref calculationComplete);
            }
            else
            {
                returnCode = wvObject.GetAttributeValueBy(aggregate.SourceSpec);
            }
            return returnCode;
        }



        private void setAttributeValueConvertingForType(IAttributeValue av, object value, IClassTrigger executingClassAggregate, bool convertNulls = true)
        {
            try
            {
                // With convertNulls false, empty strings and the text "1/1/0001" on date
                // attributes become null, and null is then stored as empty without conversion.
                if (!convertNulls)
                {
                    if (value != null && (value is string) && ((value as string).Length == 0))
                        value = null;
                    if (av.Attribute.Type == AttributeType.DateTime || av.Attribute.Type == AttributeType.Date)
                    {
                        if (value is string && value.ToString() == "1/1/0001")
                            value = null;
                    }
                }

                // With convertNulls true, null still passes through conversion and becomes the
                // type's default.
                if (convertNulls || value != null)
                {

                    value = getAttributeValueConvertingForType(av.Attribute.Type, value);
                    // Dates before minDBDateTime are stored as empty.
                    if (value is DateTime && (DateTime)value < minDBDateTime)
                        value = null;
                }

                // The converted value is stored in its string form, empty for null.
                av.Value = value == null ? "" : value.ToString();
            }
            catch (Exception ex)
            {
                // Any conversion or assignment failure is rethrown with the attribute, value,
                // trigger, type and current object in the message.
                throw new AttributeCalculationException(string.Format("Calculated value violates the bounds of the {3} datatype; cannot be saved.  Attribute: {0}, Value: {1}, Executing trigger: {2} (Class: {6}, ObjectID: {4}): {5}",
                av.Attribute.Name,
                value == null ? "(null)" : value.ToString(),
                executingClassAggregate == null ? "N/A" : executingClassAggregate.Name,
                av.Attribute.Type.ToString(),
                Object.ID,
                ex.Message,
                Object.Class.Name), ex);
            }
        }

        /// <summary>
        /// Converts a raw value to the form stored for an attribute type. An empty string counts as
        /// null first; text that does not parse for numeric or date types throws through
        /// throwConversionException.
        /// </summary>
        internal static object getAttributeValueConvertingForType(AttributeType type, object value)
        {
            string stringValue = null;
            if (value is string)
            {
                stringValue = value as string;
                if (stringValue.Length == 0)
                {
                    value = null;
                    stringValue = null;
                }
            }
            switch (type)
            {
                case AttributeType.All:
                case AttributeType.Number:
                    if (stringValue != null)
                    {
                        decimal decimalValue = 0;
                        if (decimal.TryParse(stringValue, out decimalValue))
                        {
                            value = decimalValue;
                        }
                        else
                            throwConversionException(type, value);
                    }
                    // Number rounds to whole values away from zero: 2.5 becomes 3 and -2.5 becomes
                    // -3; null becomes 0.
                    if (value is decimal)
                        value = Math.Round((decimal)value, 0, MidpointRounding.AwayFromZero);
                    else if (value is double)
                        value = Math.Round((double)value, 0, MidpointRounding.AwayFromZero);
                    else if (value == null || value is DBNull)
                        value = 0;
                    break;
                case AttributeType.Date:
                case AttributeType.DateTime:
                    if (stringValue != null)
                    {
                        DateTime dateTime;
                        if (DateTime.TryParse(stringValue, out dateTime))
                        {
                            value = dateTime;
                        }
                        else
                            throwConversionException(type, value);
                    }
                    else if (value == null || value is DBNull)
                        value = null;
                    break;
                case AttributeType.VarChar:
                case AttributeType.VarCharLong:
                case AttributeType.Character:
                case AttributeType.SoundAnnotation:
                    // Text types map null to "" and anything else to its string form.
                    if (value == null || value is DBNull)
                        value = "";
                    else
                        value = value.ToString();
                    break;
                case AttributeType.Boolean:
                    value = WorkViewUtility.NormalizeBooleanLiteral(value);
                    break;
                case AttributeType.Currency:
                    if (stringValue != null)
                    {
                        decimal decimalValue = 0;
                        if (decimal.TryParse(stringValue, out decimalValue))
                        {
                            value = decimalValue;
                        }
                        else
                            throwConversionException(type, value);
                    }
                    // Currency rounds to two places away from zero: 1.005 becomes 1.01; null
                    // becomes 0.00.
                    if (value == null || value is DBNull)
                        value = 0.00M;
                    else value = Math.Round(Convert.ToDecimal(value), 2, MidpointRounding.AwayFromZero);
                    break;
                // Other types become a decimal, 0 when null, parsed from the string form when not
                // already a decimal.
                default:
                    decimal defaultValue = 0.0m;
                    if (value != null && !(value is DBNull))
                    {
                        if (value is decimal)
                            defaultValue = (decimal)value;
                        else
                        {
                            if (!decimal.TryParse(value.ToString(), out defaultValue))
                                throwConversionException(type, value);
                        }
                    }
                    value = defaultValue;
                    break;
            }

            return value;
        }

        /// <summary>
        /// Always throws; callers rely on this to leave their switch.
        /// </summary>
        static void throwConversionException(AttributeType type, object value)
        {
           throw new AttributeCalculationException(string.Format("Calculated value violates the bounds of the {0} datatype:  Value: {1}.",
                type.ToString(), value == null ? "(null)" : value.ToString()), new Exception());
        }





        /// <summary>
        /// Builds joins for dotted source addresses by letting a class filter query generate SQL
        /// with one view column per address, plus "classid" first when a class restriction is
        /// needed. The generated main alias is renamed to t0, the join clause is kept, and the
        /// select columns not on t0 are mapped, in order, back to the addresses that produced them.
        /// </summary>
        private string checkAndBuildContextForDottedAddressAggregates(IList<IClassTrigger> aggregatesLeftToResolve, bool needClassJoin, out Dictionary<string, string> mapAggregateToSelectItem)
        {
            string returnValue = "";
            mapAggregateToSelectItem = new Dictionary<string, string>();
            List<string> attributesInDessiredOrder = new List<string>();

            IFilterQuery sfq = null;
            foreach (var aggregate in aggregatesLeftToResolve)
            {
                var address = aggregate.SourceSpec;
                if (address.IndexOf('.') != -1)
                {
                    // The filter query is created lazily, only once any dotted source or a class
                    // restriction needs it.
                    if (sfq == null)
                        sfq = FilterQueryService.CreateFilterQuery(new CreateClassFilterQueryProps(Session, this.Class) { SuppressDefaultViewAttributes = true });

                    sfq.AddViewAttribute(address, address, true);
                    attributesInDessiredOrder.Add(address); // add in expected order.
                }
            }

            if (needClassJoin || aggregatesLeftToResolve[0].ShouldMatchConfiguredClassExactly)
            {
                if (sfq == null)
                    sfq = FilterQueryService.CreateFilterQuery(new CreateClassFilterQueryProps(Session, this.Class) { SuppressDefaultViewAttributes = true });
                sfq.AddViewAttribute("classid", "classid", true);
                // Inserted at the front so it lines up with the first column produced from another
                // table.
                attributesInDessiredOrder.Insert(0, "classid");
            }

            if (sfq != null)
            {
                string splitMeOut = sfq.GenerateSQL(-1);

                SQLString sqlh = new SQLString(_dataObjectHelper, splitMeOut);
                var oldJoinTableAlias = sqlh.MainTableAlias;
                // Text replacement renames every occurrence of the old alias, then the SQL is
                // parsed again so MainTableAlias and joins reflect t0.
                splitMeOut = splitMeOut.Replace(oldJoinTableAlias, "t0");
                sqlh = new SQLString(_dataObjectHelper, splitMeOut);


                returnValue = sqlh.JoinClause;
                var prefix = sqlh.MainTableAlias + '.';

                // The map is filled only when there is a join clause; without joins no address
                // maps to a column.
                if (StringUtils.IsNotNullOrEmpty(returnValue))
                {
                    // Won't be negative (need to reset result name to the column name).
                    // Won't ever do anything if returnValue is null.
                    long columnShift = 0;
                    foreach (var col in sqlh.SelectColumns)
                    {

                        // Columns on t0 are skipped, so mapping depends on the non-t0 columns
                        // appearing in the order the addresses were added.
                        if (!col.ColumnName.StartsWith(prefix))
                            mapAggregateToSelectItem[attributesInDessiredOrder[(int)columnShift++]] = col.ColumnName;
                    }
                }
            }
            return returnValue;
        }


        /// <summary>
        /// Returns a clone of the object's value for the address, or a new blank value for the
        /// class's attribute, so changes reach the object only through a later store.
        /// </summary>
        IAttributeValue getOrCreateAttributeValue(IObject sourceObject, string address)
        {
            IAttributeValue value = sourceObject.GetAttributeValue(address);

            if (value == null)
            {
                var targetAttr = sourceObject.Class.Attributes.Find(address);
                value = AttributeValue.CreateAttributeValue(Session, targetAttr, "", 0L, CultureInfo.CurrentCulture);
            }
            else
                value = (value as ICloneable).Clone() as IAttributeValue;

            return value;
        }

        /// <summary>
        /// Stores only the values that differ from the object's current ones, matched by attribute
        /// alias, and does nothing when none differ. OriginatesFromWorkflow is set to true for the
        /// update call and then restored; any result other than Success throws with the service's
        /// error message.
        /// </summary>
        private void storeAttributeDataBypassingSecurity(IObject wvObject, AttributeValueList values, StoreObjectOptions options)
        {
            IAttributeValueList tempAttrs = wvObject.AttributeValues;
            AttributeValueList toBeUpdated = new AttributeValueList();
            foreach (var item in values)
            {
                // If the attribute value is the same as the one that were about to save, why are we 
                // even executing the store, if it's the same? This also keeps us out of Revision Control.

                var av = tempAttrs.FindBy(item.Attribute.Alias);
                if (av == null || av.CompareTo(item) != 0)
                {
                    toBeUpdated.Add(item);
                }
            }
            if (toBeUpdated.Count == 0)
            {
                LoggingHelper.WriteToLog((long)LogLevel.Detailed, () => string.Format("No values were found to be different; skipping the re-writing of the object."));
                return;
            }

            var originatedFromWorkflow = wvObject.OriginatesFromWorkflow;
            wvObject.OriginatesFromWorkflow = true;
            var results = ObjectService.UpdateObject(Session, wvObject.Class, wvObject, toBeUpdated, options);
            wvObject.OriginatesFromWorkflow = originatedFromWorkflow;
            if (results.Code != UpdateObjectReturnCode.Success)
                throw new Exception("Trigger failed to store attribute values: " + results.ErrorMessage);
        }

        /// <summary>
        /// Evaluates a filter query or class for each instance, running class triggers for each
        /// </summary>
        private void processEvaluateAggregate(IClassTrigger aggregate, ObjectEventType eventType)
        {
            // A source filter takes precedence over a source class; with neither, an exception is
            // thrown.
            long sourceFilterID = aggregate.SourceFilterID; // formerly, sourceSpec has to be an ID.  (can be 0L)
            long sourceClassID = aggregate.SourceClassID; // This or sourceSpec needs to be a filter or a class, but doesn't have to be both.

            string filterConstraint = aggregate.ConstraintDataAddress;  // sets on one test.

            IFilterQuery sfq = null;
            if (sourceFilterID != 0)
            {
                var filterProps = new Meldanix.WorkView.Core.FilterQuery.CreateFilterQueryProps(Session, this._providerAccess.FilterProvider.FromID(Session.DataSourceName, sourceFilterID, false));
                sfq = FilterQueryService.CreateFilterQuery(filterProps);
            }
            else if (sourceClassID != 0)
            {

                sfq = FilterQueryService.CreateFilterQuery(new Meldanix.WorkView.Core.FilterQuery.CreateClassFilterQueryProps(Session, this._providerAccess.ClassProvider.FromID(Session.DataSourceName, sourceClassID)));
            }
            else
                throw new Exception("No query source specified");

            // When a constraint address is set, only objects whose value there equals the current
            // object's ID are selected.
            if (StringUtils.IsNotNullOrEmpty(filterConstraint))
            {
                sfq.AddConstraint(new FilterQueryConstraintProps(filterConstraint, wvOperator.Equals, this.Object.ID.ToString()));
            }

            IClassTriggerManager targetManager = null;

            // One manager is created for the first row and reused, its Object reassigned per row,
            // running all applicable triggers of each selected object for the same event.
            var r = sfq.Execute(-1, false);
            IViewData vd = r.GetNextViewData();
            if (vd != null)
                targetManager = _classTriggerManagerFactory.CreateClassTriggerManager(Session, vd.GetObject(GetObjectFlags.Default));

            while (vd != null)
            {
                targetManager.ProcessClassTriggers(eventType, 0); // iterate through all aggregates that may apply to this object instance.
                vd = r.GetNextViewData();
                if (vd != null)
                    targetManager.Object = vd.GetObject(GetObjectFlags.Default);
            }
        }

        /// <summary>
        /// Runs triggers on every instance of a class, reporting progress after each object and
        /// returning how many were processed. A nonzero aggregate ID clears the constraint set and
        /// trigger caches first so current configuration is used, and when that trigger is found,
        /// objects load with attributes only unless it references text-type attributes.
        /// </summary>
        public long ExecuteAggregateOnAllObjectInstancesOfClass(ObjectEventType eventType, CancellationToken cancellationToken, IProgress<AggregateExecuteProgressInfo> progress, long classID, long aggregateID = 0)
        {
            var dataSource = Session.DataSourceName;
            if (aggregateID != 0L)
            {
                ConstraintSetProvider.ClearCache(dataSource);
                ClassTriggerProvider.ClearCache(dataSource);
            }

            long totalObjectsToCheck = 0L;
            long objectsChecked = 0L;


            IClass class2Execute = ClassProvider.FromID(Session.DataSourceName, classID);
            var props = new CreateClassFilterQueryProps(Session, class2Execute);


            IFilterQuery sfq = DataObjectHelper.ServiceAccess.FilterQueryService.CreateFilterQuery(props);
            var agg = _providerAccess.ClassTriggerProvider.FromID(dataSource, aggregateID);

            var objectConfig = GetObjectFlags.Default;
            if (agg != null)                
                objectConfig = agg.GetReferencesTextTypeAttributes(Session) ? GetObjectFlags.Default : GetObjectFlags.AttributesOnly;

            // The count comes from a separate query before the cursor opens, so Total reflects the
            // instances at that moment.
            totalObjectsToCheck = sfq.ExecuteForCount();
            var results = sfq.ExecuteCursor();
            // Rows are fetched from the cursor in bulk reads of 2000.
            results.SetupBulkReads(2000);
            IViewData vd = results.GetNextBulkViewData();

            while (vd != null)
            {
                // Cancellation is checked before each object, so it stops between objects, never
                // during one.
                cancellationToken.ThrowIfCancellationRequested();

                var wvObject = vd.GetObject(objectConfig);
                // Reassigning Object rebinds this manager, so processing leaves it bound to the
                // last instance.
                this.Object = wvObject;
                this.ProcessClassTriggers(eventType, aggregateID);

                objectsChecked++;
                AggregateExecuteProgressInfo info = new AggregateExecuteProgressInfo();
                info.CurrentItem = objectsChecked;
                info.Total = totalObjectsToCheck;
                progress.Report(info);

                vd = results.GetNextBulkViewData();
            }

            return objectsChecked;
        }

        /// <summary>
        /// Lower bound for stored dates; setAttributeValueConvertingForType stores anything earlier
        /// as empty.
        /// </summary>
        static DateTime minDBDateTime = new DateTime(1753, 1, 1);
    }
}
