using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Core;
using Meldanix.Workflow.Core.Trace;
using Meldanix.Workflow.Internal.Security;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.Security
{
    /// <summary>
    /// Keeps the per-session map of active workflow clearances and the acceptance threshold, both
    /// stored together in the session cache under one controller key.
    /// </summary>
    internal static class WorkflowSecurityClearanceController
    {
        const long DEFAULT_ACCEPTANCE_THRESHOLD = 50L;

        #region Public Methods

        /// <summary>
        ///     This is the call back method used in session's security map.
        ///     Check to see if the cache is expired. If it is re validate.
        ///     If valid, return true.
        /// </summary>
        public static bool Validate(IWorkflowSecurityClearance clearance)
        {
            Guard.DoNotVerify(clearance);

            // When the data source uses legacy workflow security, every clearance is reported
            // valid without calling its own validation and nothing is removed from the map.
            if (!string.IsNullOrWhiteSpace(clearance?.Session?.DataSourceName) &&
                SystemProperties.GetSystemProperties(clearance.Session.DataSourceName).WFUseLegacySecurity)
            {
                return true;
            }

            // A null clearance counts as not valid; a clearance that fails validation is dropped
            // from the map so a later request can add a fresh one for the same item.
            var validated = clearance?.Validate() == true;

            if (clearance != null && !validated)
            {
                TryRemoveFromMap(clearance);
            }

            return validated;
        }

        /// <summary>
        ///     This is the call back method used in session's security map.
        ///     Check to see if the cache is expired. If it is Re-Evaluate the
        ///     privileges. Then return the Evaluated privileges.
        /// </summary>
        public static DocumentPrivilege ReEvaluate(IWorkflowSecurityClearance clearance)
        {
            Guard.DoNotVerify(clearance);

            // A null clearance yields no rights.
            var rights = clearance != null ? (long)clearance.ReEvaluate() : 0L;
            // The clearance is disposed as soon as its rights are recalculated, so this callback
            // runs once per clearance.
            clearance?.Dispose();

            return (DocumentPrivilege)rights;
        }

        /// <summary>
        ///     Gets the acceptance threshold from the given <see cref="WorkflowSecurityClearance" />.
        /// </summary>
        /// <param name="clearance">Workflow Security Clearance to get threshold from.</param>
        /// <returns>
        ///     The acceptance threshold set on the session, if there is one.
        ///     If not, the validation timeout threshold of the clearance, or 50 when there is no clearance.
        /// </returns>
        public static long GetAcceptanceThreshold(WorkflowSecurityClearance clearance)
        {
            Guard.DoNotVerify(clearance);

            // Order of precedence: a threshold set on the session cache wins, then the clearance's
            // own timeout, then 50 when there is no clearance at all.
            var threshold = DEFAULT_ACCEPTANCE_THRESHOLD;

            if (clearance != null)
            {
                threshold = clearance.ValidationTimeoutThreshold;

                if (clearance.SessionCache?.TryGetItem(ClearanceControllerCacheKey.ControllerCacheKey,
                    out CacheKeyProperties properties) == true && properties != null)
                {
                    // A stored null threshold means none was set, so the clearance timeout is
                    // kept.
                    if (properties.AcceptanceThreshold.HasValue)
                    {
                        threshold = properties.AcceptanceThreshold.Value;
                    }
                }
            }
            return threshold;
        }

        /// <summary>
        ///     Sets the acceptance threshold on a given <see cref="Session" />.
        ///     Optionally returns a <see cref="Nullable{Int64}" /> acceptance threshold value the session had before this method was called.
        /// </summary>
        /// <param name="session">Session to set the acceptance threshold on</param>
        /// <param name="value">Value to set the acceptance threshold to</param>
        /// <param name="previous"><see cref="Nullable{Int64}" /> value of the previous acceptance threshold, or null if there was none</param>
        public static void SetAcceptanceThreshold(Session session, long? value, out long? previous)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(value);

            // Previous stays null when the session has no cache or no controller entry yet; in
            // that case the value is not stored either, because the entry is only created by
            // TryAddToMap.
            previous = default(long?);

            CacheKeyProperties properties = null;

            if (session?.Cache?.TryGetItem(ClearanceControllerCacheKey.ControllerCacheKey, out properties) == true)
            {
                previous = properties.AcceptanceThreshold;
                properties.AcceptanceThreshold = value;
            }
        }

        /// <summary>
        ///     Tries to add a clearance for the given properties to the session's security map and creates its broker.
        /// </summary>
        /// <param name="sessionIn">Current Meldanix Session.</param>
        /// <param name="privileges">Privileges to be applied by the clearance.</param>
        /// <param name="props">The Properties of the QueueItemFactory object used to create a broker.</param>
        /// <param name="broker">The <see cref="IWorkflowSecurityClearanceBroker"/> that is returned.</param>
        /// <returns>True if a new clearance was added to the map, false if not.</returns>
        public static bool TryAddToMap(ISession sessionIn, DocumentPrivilege privileges, IWorkflowSecurityClearanceProperties props, out IWorkflowSecurityClearanceBroker broker)
        {
            Guard.DoNotVerify(sessionIn);
            Guard.DoNotVerify(privileges);
            Guard.DoNotVerify(props);

            var session = (Session)sessionIn;
            // Without a session cache no map can be kept, so the empty broker is returned and no
            // clearance is recorded.
            if (session?.Cache == null)
            {
                broker = WorkflowSecurityClearanceBroker.Empty;
                return false;
            }
             
            // Creates the controller entry on first use and returns the existing one afterwards,
            // so all clearances of a session share one map and threshold.
            session.Cache.TryAddItem(ClearanceControllerCacheKey.ControllerCacheKey, () => new CacheKeyProperties(), out CacheKeyProperties cprop);

            // Entries are grouped by content ID and clearance type; within a group they differ by
            // content type and identifier list.
            var mapKey = WorkflowSecurityClearanceMapKey.Create(props);
            // The empty ID is only for matching, since MapValue equality ignores the ID.
            var mapValue = WorkflowSecurityClearanceMapValue.Create(props, string.Empty);

            if (!cprop.ClearanceMap.ContainsKey(mapKey))
            {
                // If there are no current clearances, add an empty List.
                cprop.ClearanceMap.Add(mapKey, new List<WorkflowSecurityClearanceMapValue>());
            }
            // Is there a matching clearance for this item?
            for (var i = 0; i < cprop.ClearanceMap[mapKey].Count; i++)
            {
                // A matching entry means the item already has this clearance, so a new broker is
                // built but given the existing entry's ID and no new entry is added.
                if (cprop.ClearanceMap[mapKey][i].Equals(mapValue))
                {
                    // Yes, so return the broker
                    var trace = WorkflowTrace.GetWorkflowTrace(session);
                    trace.Write(WorkflowTraceLevel.Info, $"Security clearance already applied for work item [{props.ContentID}] of type [{props.ContentType}].");
                    broker = new WorkflowSecurityClearanceBroker(session, privileges, props);
                    ((WorkflowSecurityClearanceBroker)broker).SetID(cprop.ClearanceMap[mapKey][i].ID);

                    // False tells the caller not to create a second clearance; the proxy then
                    // returns an empty clearance holding this broker.
                    return false;
                }
            }
            // No, so create a new broker.
            broker = new WorkflowSecurityClearanceBroker(session, privileges, props);
            // The stored entry carries the new broker's ID so it can later be found and removed by
            // broker ID.
            cprop.ClearanceMap[mapKey].Add(WorkflowSecurityClearanceMapValue.Create(props, broker.ID));

            return true;
        }

        /// <summary>
        ///     Removes the security clearance from the map.
        /// </summary>
        /// <param name="clearance">Security clearance to remove.</param>
        /// <returns>True if removed, false if not.</returns>
        public static bool TryRemoveFromMap(IWorkflowSecurityClearance clearance)
        {
            Guard.DoNotVerify(clearance);

            var wfsc = clearance as WorkflowSecurityClearance;
            // Only the concrete clearance type exposes the session cache, so other implementations
            // are never removed.
            if (wfsc?.SessionCache == null)
            {
                return false;
            }

            var wasRemoved = false;

            if (wfsc.SessionCache.TryGetItem(ClearanceControllerCacheKey.ControllerCacheKey, out CacheKeyProperties controllerCacheKey))
            {
                var mapKey = WorkflowSecurityClearanceMapKey.Create(clearance.Properties);
                var mapValue = WorkflowSecurityClearanceMapValue.Create(clearance.Properties, wfsc.Broker.ID);

                if (controllerCacheKey.ClearanceMap.ContainsKey(mapKey))
                {
                    for (var i = 0; i < controllerCacheKey.ClearanceMap[mapKey].Count; i++)
                    {
                        if (controllerCacheKey.ClearanceMap[mapKey][i].Equals(mapValue))
                        {
                            // Removes the first entry equal by content type and identifiers;
                            // because equality ignores the ID, this may not be the entry holding
                            // this broker's ID.
                            wasRemoved = controllerCacheKey.ClearanceMap[mapKey].Remove(controllerCacheKey.ClearanceMap[mapKey][i]);

                            // An empty group is dropped so the next TryAddToMap for this key
                            // starts clean.
                            if (controllerCacheKey.ClearanceMap[mapKey].Count == 0)
                            {
                                controllerCacheKey.ClearanceMap.Remove(mapKey);
                                break;
                            }
                            break;
                        }
                    }
                }
            }

            return wasRemoved;
        }

        /// <summary>
        /// Tries to remove a <see cref="IWorkflowSecurityClearanceBroker"/> from the session's security map.
        /// </summary>
        /// <param name="broker">The <see cref="IWorkflowSecurityClearanceBroker"/> to remove.</param>
        /// <returns>True if removed, false if not.</returns>
        public static bool TryRemoveFromMap(IWorkflowSecurityClearanceBroker broker)
        {
            Guard.DoNotVerify(broker);

            if (broker?.Session == null || ((Session)broker.Session).Cache == null)
            {
                return false;
            }

            var session = (Session)broker.Session;
            var wasRemoved = false;

            if (session.Cache.TryGetItem(ClearanceControllerCacheKey.ControllerCacheKey, out CacheKeyProperties controllerCacheKey))
            {
                // Here the broker's own ID is matched, not the properties, so only the entry
                // created for this broker is removed.
                var mapKey = WorkflowSecurityClearanceMapKey.Create(broker);

                if (controllerCacheKey.ClearanceMap.ContainsKey(mapKey))
                {
                    for (var i = 0; i < controllerCacheKey.ClearanceMap[mapKey].Count; i++)
                    {
                        if (controllerCacheKey.ClearanceMap[mapKey][i].ID.Equals(broker.ID))
                        {
                            wasRemoved = controllerCacheKey.ClearanceMap[mapKey].Remove(controllerCacheKey.ClearanceMap[mapKey][i]);

                            if (controllerCacheKey.ClearanceMap[mapKey].Count == 0)
                            {
                                controllerCacheKey.ClearanceMap.Remove(mapKey);
                                break;
                            }
                            break;
                        }
                    }
                }
            }

            return wasRemoved;
        }

        /// <summary>
        /// Returns a bool indicating if the given clearance is currently applied.
        /// </summary>
        /// <param name="clearance">The clearance to check.</param>
        /// <returns>T/F if the clearance is applied.</returns>
        public static bool IsInMap(IWorkflowSecurityClearance clearance)
        {
            Guard.DoNotVerify(clearance);

            var wfsc = clearance as WorkflowSecurityClearance;
            if (wfsc?.SessionCache == null)
            {
                return false;
            }

            var isInMap = false;

            if (wfsc.SessionCache.TryGetItem(ClearanceControllerCacheKey.ControllerCacheKey, out CacheKeyProperties controllerCacheKey))
            {
                var mapKey = WorkflowSecurityClearanceMapKey.Create(clearance.Properties);
                var mapValue = WorkflowSecurityClearanceMapValue.Create(clearance.Properties, clearance.Broker.ID);

                if (controllerCacheKey.ClearanceMap.ContainsKey(mapKey))
                {
                    foreach (var map in controllerCacheKey.ClearanceMap[mapKey])
                    {
                        // Both the properties and the broker ID must match, so an equal entry made
                        // for another broker does not count.
                        if (mapValue.Equals(map))
                        {
                            if (map.ID == clearance.Broker.ID)
                            {
                                isInMap = true;
                            }
                        }
                    }
                }
            }

            return isInMap;
        }

        #endregion

        private class CacheKeyProperties
        {
            public Dictionary<WorkflowSecurityClearanceMapKey, List<WorkflowSecurityClearanceMapValue>> ClearanceMap { get; set; } = new Dictionary<WorkflowSecurityClearanceMapKey, List<WorkflowSecurityClearanceMapValue>>();
            public long? AcceptanceThreshold { get; set; }
        }

        #region Nested Class - WorkflowSecurityClearanceMapKey

        /// <summary>
        /// Tuple base supplies value equality and hashing on (content ID, clearance type), which
        /// the dictionary lookup relies on.
        /// </summary>
        private class WorkflowSecurityClearanceMapKey : Tuple<long, WorkflowSecurityClearanceType>
        {
            WorkflowSecurityClearanceMapKey(long contentid, WorkflowSecurityClearanceType type)
                : base(contentid, type)
            {
                Guard.DoNotVerify(contentid);
            }

            public static WorkflowSecurityClearanceMapKey Create(IWorkflowSecurityClearanceProperties props)
            {
                Guard.VerifyArgumentNotNull(props, nameof(props));
                return new WorkflowSecurityClearanceMapKey(props.ContentID, props.Type);
            }

            public static WorkflowSecurityClearanceMapKey Create(IWorkflowSecurityClearanceBroker broker)
            {
                Guard.VerifyArgumentNotNull(broker, nameof(broker));
                return new WorkflowSecurityClearanceMapKey(broker.ContentID, broker.ClearanceType);
            }
        }

        #endregion

        #region Nested Class - WorkflowSecurityClearanceMapValue

        /// <summary>
        /// Holds content type, identifier list and broker ID; equality compares only type and
        /// identifiers, and ID is carried for removal and lookup.
        /// </summary>
        private class WorkflowSecurityClearanceMapValue
        {
            readonly List<string> _properties;
            readonly WorkItemType _contenttype;
            
            WorkflowSecurityClearanceMapValue(WorkItemType contenttype, List<string> properties, string id)
            {
                Guard.DoNotVerify(properties);
                Guard.DoNotVerify(id);

                _contenttype = contenttype;
                _properties = properties;
                ID = id;
            }

            public string ID { get; private set; }

            public static WorkflowSecurityClearanceMapValue Create(IWorkflowSecurityClearanceProperties props, string id)
            {
                Guard.VerifyArgumentNotNull(props, nameof(props));
                Guard.DoNotVerify(id);
                return new WorkflowSecurityClearanceMapValue(props.ContentType, props.GetIdentifierList(), id);
            }

            public override bool Equals(object obj)
            {
                Guard.DoNotVerify(obj);

                // The hash is taken from the same content type and identifiers, so unequal hashes
                // rule a match out early.
                if (!(obj is WorkflowSecurityClearanceMapValue otherValue) || otherValue.GetHashCode() != GetHashCode())
                {
                    return false;
                }

                return _contenttype == otherValue._contenttype && _properties.SequenceEqual(otherValue._properties);
            }

            public override int GetHashCode()
            {
                return _properties.Aggregate((int)_contenttype, (hash, property) => hash * 31 + (property?.GetHashCode() ?? 0));
            }
        }

        #endregion
    }
}
