using System;
using System.Collections.Generic;
using Meldanix.Core.Data;
using Meldanix.Impersonation;
using Meldanix.Logging;
using System.Data.SqlClient;
using System.Timers;

namespace Meldanix.Core.License
{
    public class HeartbeatEventArgs : EventArgs
    {
        double _minutes;
        object _tag;


        /// <summary>
        /// Minutes are license minutes: time since the fixed epoch used by GetLicenseMinutes.
        /// </summary>
        public HeartbeatEventArgs(double totalMinutes, object tag)
        {
            _minutes = totalMinutes;
            _tag = tag;
        }

        public double Minutes { get { return _minutes; } }
        public object Tag { get { return _tag; } }

        public static HeartbeatEventArgs Create(string datasource, object tag)
        {
            var licenseMinutes = Heartbeat.GetLicenseMinutes(DataSource.GetDataSourceTime(datasource));
            return new HeartbeatEventArgs(licenseMinutes, tag);
        }
    }
    /// <summary>
    /// Heartbeat is a timer that fires every 5 minutes to keep track of license usage.  It is used
    /// by the License Manager to sweep the dirt off the sessions as well as track connection times for
    /// the various products used in the system.
    /// </summary>    
    public class Heartbeat : IDisposable
    {
        /// <summary>
        /// Intervals are 300000 ms, which is 5 minutes. AutoReset is off, so each tick re-arms the
        /// timer itself, in the finally block, and ticks never overlap.
        /// </summary>
        readonly System.Timers.Timer _timer = new System.Timers.Timer(HEARTBEAT_INTERVAL);
        /// <summary>
        /// Data source names are matched case-insensitively.
        /// </summary>
        static readonly System.Collections.Generic.Dictionary<string, Heartbeat> _heartbeatMap = new System.Collections.Generic.Dictionary<string, Heartbeat>(StringComparer.InvariantCultureIgnoreCase);
        static long _timerCount = 0;

        private const long HEARTBEAT_INTERVAL = 300000;

        // we create these objects ONCE - so when we iterate over them, no lock is needed
        // as long as we always clear them before doing a "write". Note that reading is free,
        // because as they are, quite simply - constant.

        object _syncLicManagers = new object();
        HashSet<HeartbeatEventHandler> _registeredLicManagers = new HashSet<HeartbeatEventHandler>();
        HashSet<HeartbeatEventHandler> _preregisteredLicManagers = new HashSet<HeartbeatEventHandler>();
        HashSet<HeartbeatEventHandler> _preunregisteredLicManagers = new HashSet<HeartbeatEventHandler>();

        string _dataSourceName;
        private WindowsIdentityImpersonationHelper _impersonationHelper;
        private bool _isDisposed;

        private Heartbeat(string dataSourceName)
        {
            _impersonationHelper = WindowsIdentityImpersonationHelper.Create();
            _timer.AutoReset = false;
            _timer.Elapsed += new System.Timers.ElapsedEventHandler(timer_Elapsed);
            _timer.Start();
            _dataSourceName = dataSourceName;
        }

        public string DataSource { get { return _dataSourceName; } }

        static public Heartbeat GetHeartbeat(string dataSourceName)
        {            
            return PersistentDataSourceObjects.GetObject(dataSourceName, (dsn) => { return new Heartbeat(dsn); });
        }

        /// <summary>
        /// Converts a data-source timestamp into fractional minutes since a fixed epoch. All stored
        /// CheckIn and HeartBeat values use this scale.
        /// </summary>
        public static double GetLicenseMinutes(DateTime dbDate)
        {
            DateTime _licenseTimeNum = new DateTime(1998, 6, 1, 0, 0, 0);
            TimeSpan dt = dbDate - _licenseTimeNum;

            return dt.TotalMinutes;
        }

        /// <summary>
        /// Adding or removing a handler only queues it. The queues are applied at the next tick, so
        /// handlers can change without locking the set being iterated. Duplicate adds collapse
        /// because the queue is a set.
        /// </summary>
        public event HeartbeatEventHandler OnHeartbeat
        {
            add
            {
                lock (_preregisteredLicManagers)
                {
                    if (!_preregisteredLicManagers.Contains(value))
                    {
                        _preregisteredLicManagers.Add(value);
                    }
                }
            }
            remove
            {
                lock (_preunregisteredLicManagers)
                {
                    _preunregisteredLicManagers.Add(value);
                }
            }
        }

        private void timer_Elapsed(object sender, ElapsedEventArgs args)
        {
            // Listeners run under the impersonated identity captured when this Heartbeat was
            // created.
            using (_impersonationHelper.Impersonate())
            {
                NotifyHeartbeatListeners();
            }
        }

        private void NotifyHeartbeatListeners()
        {
            try
            {
                incrementCounter();

                // Order matters: listeners beat first, then stale rows are cleaned, so live
                // sessions refresh before the 20-minute sweep.
                heartbeatLicenses();

                cleanUpLicenses();

                resetUserCache();
                resetUserGroupCache();
                resetDatabaseTimeOffset();

                // The counter is reset after the modulo checks, so a count of 4 triggers the
                // every-fourth-tick tasks once before returning to 0.
                resetCounterIfNecessary();
            }
            finally
            {
                // since we restart the timer on this thread instead of the GUI thread,
                // we have to do it ourselves. Provide a finally to ensure we always try to restart the timer.
                _timer.Enabled = true;
            }

        }

        private void incrementCounter()
        {
            System.Threading.Interlocked.Increment(ref _timerCount);
        }

        private void resetCounterIfNecessary()
        {
            // Every 4 timer intervals reset the counter to prevent overflow
            // and set the process back at its "zero" time
            if (_timerCount >= 4)
            {
                System.Threading.Interlocked.Exchange(ref _timerCount, 0);
            }
        }

        /// <summary>
        /// We never allow the registered licmanagers object to change - we just interact with it.
        /// We maintain the same map, and clear it every heartbeat of entries that are to be removed and prereged or preunregged.
        ///
        /// </summary>
        private void heartbeatLicenses()
        {
            lock (_registeredLicManagers)
            {
                lock (_preregisteredLicManagers)
                {
                    foreach (HeartbeatEventHandler preRegLicManager in _preregisteredLicManagers)
                    {
                        if (!_registeredLicManagers.Contains(preRegLicManager))
                        {
                            _registeredLicManagers.Add(preRegLicManager);
                        }
                    }

                    // we are done with this map for now.
                    _preregisteredLicManagers.Clear();
                }

                lock (_preunregisteredLicManagers)
                {
                    foreach (HeartbeatEventHandler preUnregLicMgr in _preunregisteredLicManagers)
                    {
                        // Removals are applied after additions, so a handler added and removed
                        // within the same interval ends up unregistered.
                        _registeredLicManagers.Remove(preUnregLicMgr);
                    }

                    // we are done with this map for now.
                    _preunregisteredLicManagers.Clear();
                }
            }

            HeartbeatEventArgs args = HeartbeatEventArgs.Create(_dataSourceName, null);
            foreach (HeartbeatEventHandler eventHandler in _registeredLicManagers)
            {
                eventHandler(this, args);
            }
        }

        private void cleanUpLicenses()
        {
            // only allow the update every fourth timer interval
            if (_timerCount % 4 == 0)
                LicenseDataAccessRegistry.Instance.GetService().Create(DataSource).CleanOutAllThatHaveNotHeartBeated(20);
        }

        private void resetUserCache()
        {
            // use the same tick - every fourth timer interval
            if (_timerCount % 4 == 0)
            {
                CachedUserInfoProvider cachedUserInfo;

                if (Meldanix.Core.DataSource.GetCache(DataSource).TryGetItem(CacheKey.CachedUserInfoProvider, out cachedUserInfo))
                {
                    TraceLogWriter.Write("Heartbeat 4.  UserInfo already cached.  Refreshing.");
                    cachedUserInfo.Refresh();
                }
                else
                {
                    TraceLogWriter.Write("Heartbeat 4.  UserInfo not cached.  Loading for first time.");
                    CachedUserInfoProvider.GetCachedUserInfo(DataSource);
                }
            }
        }

        private void resetUserGroupCache()
        {
            // use the same tick - every fourth timer interval
            if (_timerCount % 4 == 0)
            {
                CachedUserGroupInfoProvider cachedUserGroupInfo;

                if (Meldanix.Core.DataSource.GetCache(DataSource).TryGetItem(CacheKey.CachedUserGroupInfoProvider, out cachedUserGroupInfo))
                {
                    TraceLogWriter.Write("Heartbeat 4.  UserGroupInfo already cached.  Refreshing.");
                    cachedUserGroupInfo.Refresh();
                }
                else
                {
                    TraceLogWriter.Write("Heartbeat 4.  UserGroupInfo not cached.  Loading for first time.");
                    CachedUserGroupInfoProvider.GetCachedUserInfoGroups(DataSource);
                }
            }
        }

        private void resetDatabaseTimeOffset()
        {
            // every second timer interval
            if (_timerCount % 2 == 0)
            {
                TraceLogWriter.Write("Heartbeat 2.  Resetting DBTimeOffset");
                Meldanix.Core.DataSource.ResetDBTimeOffset(DataSource);
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_isDisposed && !disposing)
            {
                if (_timer != null)
                {
                    _timer.Dispose();
                }

                _isDisposed = true;
            }
        }
    }
}
