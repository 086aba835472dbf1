/*
 * Caches the lookups used while converting timers: life cycle names, life cycle calendar IDs and
 * the user groups assigned to queues. Each value is fetched through the conversion data access the
 * first time its ID is asked for, then kept in a dictionary for the life of the instance. The
 * scheduler AdminAPI is likewise created on first use and then reused. The converter makes one
 * instance per Convert call, so cached values last only for that run.
 */
namespace Meldanix.Workflow.Core.Scheduler.Conversion {

  using System.Collections.Generic;
  using Meldanix.Core;
  using Meldanix.Core.Scheduler;
  using Meldanix.Workflow.Data;
  using Meldanix.Workflow.Shared;
  using Common.Core;
  using Localization;

  /// <summary>
  /// This is a cache and convenience class for the conversion process.
  /// </summary>
  internal class WFTimerToSchedulerTaskConverterContext {

    /* ================================================================ */
    #region constructor
    /* ================================================================ */

    public WFTimerToSchedulerTaskConverterContext(Session session) {
      Guard.DoNotVerify(session);

      _session = session;
      _dataAccess = Common.Core.ServiceProvider.GetRequiredService<IWFTimerSchedulerConversionDataAccess>();
    }

    #endregion

    /* ================================================================ */
    #region Public interface
    /* ================================================================ */

    public AdminAPI SchedulerAPI {
      // The API is created from the session on first access, and later calls return the same
      // instance.
      get {
        if (_schedulerAPI == null) {
          _schedulerAPI = new AdminAPI(_session);
        }

        return _schedulerAPI;
      }
    }

    public string GetLifeCycleName(long lifeCycleId) {
      Guard.DoNotVerify(lifeCycleId);

      string name; 
      // Whatever value the data access returns is stored, so each life cycle ID is queried at most
      // once per instance.
      if (!_lifeCycleId2NameMap.TryGetValue(lifeCycleId, out name)) {
        name = _dataAccess.GetLifeCycleName(_session.DataSourceName, lifeCycleId); 
        _lifeCycleId2NameMap.Add(lifeCycleId, name);
      }

      return name;
    }

    public long GetCalendarIDForLifeCycle(long lifeCycleId) {
      Guard.DoNotVerify(lifeCycleId);

      long calendarId;
      // A returned 0 is cached like any other value, so a life cycle without a calendar is not
      // queried again; the converter treats 0 as no calendar.
      if (!_lifeCycleId2CalendarIdMap.TryGetValue(lifeCycleId, out calendarId)) {
        calendarId = _dataAccess.GetCalendarIDForLifeCycle(_session.DataSourceName, lifeCycleId);
        _lifeCycleId2CalendarIdMap.Add(lifeCycleId, calendarId);
      }

      return calendarId;
    }

    public HashSet<long> GetUserGroupsAssignedToQueue(long queueId) {
      Guard.DoNotVerify(queueId);

      HashSet<long> userGroupIDs;
      // The set is built from the data access result, so duplicate group IDs collapse into one.
      // Later calls for the queue return this same set instance, so any change a caller makes to
      // it would be seen by them.
      if (!_queueId2UserGroupIdsMap.TryGetValue(queueId, out userGroupIDs)) {
        userGroupIDs = new HashSet<long>(_dataAccess.GetUserGroupsAssignedToQueue(_session.DataSourceName, queueId));
        _queueId2UserGroupIdsMap.Add(queueId, userGroupIDs);
      }

      return userGroupIDs;
    }

    #endregion

    /* ================================================================ */
    #region private fields
    /* ================================================================ */

    private readonly Session _session;
    private readonly IWFTimerSchedulerConversionDataAccess _dataAccess;
    private AdminAPI _schedulerAPI;

    /// <summary>
    /// Entries are keyed by ID and are never removed while the instance lives.
    /// </summary>
    private Dictionary<long, string> _lifeCycleId2NameMap = new Dictionary<long, string>();
    private Dictionary<long, long> _lifeCycleId2CalendarIdMap = new Dictionary<long, long>();
    private Dictionary<long, HashSet<long>> _queueId2UserGroupIdsMap = new Dictionary<long, HashSet<long>>();

    #endregion

  }
}
