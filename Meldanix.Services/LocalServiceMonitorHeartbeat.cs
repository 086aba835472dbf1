/*
 * Tracks one local service heartbeat per initialized data source and answers whether the service
 * on a data source is alive. The constructor hooks DataSource.DataSourceInitialized, so each data
 * source that initializes afterwards gets a heartbeat in a shared list. IsAlive reads from that
 * list through GetServerHeartBeat. When a completed heartbeat asks for a cache reset, that data
 * source's cache is dropped. LocalServiceMonitorHeartbeatFactory creates the instance in its
 * static constructor.
 */
using Meldanix.Common.Core.ProcessMonitor;
using Meldanix.Core;
using Meldanix.Logging;
using Meldanix.Services.Interfaces;
using System;
using System.Collections.Generic;

namespace Meldanix.Services
{
    internal class LocalServiceMonitorHeartbeat : IServiceMonitorHeartbeat
    {
        internal List<ServerHeartbeat> heartbeats = new List<ServerHeartbeat>();

        internal LocalServiceMonitorHeartbeat()
        {
            DataSource.DataSourceInitialized += (DataSourceInitializationArgs args) =>
            {
                ServerHeartbeat heartbeat = null;
                bool heartbeatisnew = false;
                try
                {
                    
                    heartbeat = ProcessMonitor.CreateHeartbeat(new ApplicationServerRole() { DataSourceName = args.DataSourceName }, new LocalCoreHeartbeatChannel());
                    // Stamped now so that a new heartbeat counts as alive in IsAlive before its
                    // first pulse completes.
                    heartbeat.Role.Data.LastHeartbeat = DateTime.Now;
                    // Removing the handler first keeps it from being attached twice to the same
                    // heartbeat.
                    heartbeat.ServerHeartbeatComplete -= heartBeatComplete;
                    heartbeat.ServerHeartbeatComplete += heartBeatComplete;

                    // A heartbeat counts as a duplicate when its data source name and friendly
                    // name match ignoring case and its role is equal.
                    if (heartbeats.Find(s => s.Role.DataSourceName.Equals(heartbeat.Role.DataSourceName, StringComparison.OrdinalIgnoreCase) &&
                        s.Role.Role == heartbeat.Role.Role &&
                        string.Equals(s.Role.FriendlyName, heartbeat.Role.FriendlyName, StringComparison.OrdinalIgnoreCase)) == null)
                    {
                        heartbeats.Add(heartbeat);
                        heartbeatisnew = true;
                    }
                }
                catch
                {
                    throw;
                }
                finally
                {
                    // A heartbeat that was not added, either because it duplicates one already in
                    // the list or because a step failed before adding, is disposed here. The ones
                    // that were kept stay in the list.
                    if (!heartbeatisnew && heartbeat != null)
                    {
                        heartbeat.Dispose();
                    }
                }
            };
        }

        void heartBeatComplete(object sender, ServerHeartBeatArgs responseargs)
        {
            if (responseargs.ResetCache)
            {
                DataSource.DropCache(responseargs.DataSourceName);
            }
        }

        /// <summary>
        /// Returns true is the service is "Alive" on the given datasource.
        /// </summary>
        /// <param name="dataSourceName">The DataSourceName</param>
        public bool IsAlive(string dataSourceName)
        {
            bool isAlive = false;
            try
            {
                ServerHeartbeat serverHeartbeat = GetServerHeartBeat(dataSourceName);

                if (serverHeartbeat != null)
                {
                    // Alive means the last heartbeat is less than 1.25 minutes (75 seconds) old:
                    // one stamped 60 seconds ago passes, one stamped 80 seconds ago does not.
                    if (serverHeartbeat.Role.Data.LastHeartbeat.AddMinutes(1.25) > DateTime.Now)
                    {
                        isAlive = true;
                    }
                }
            }
            catch (Exception e)
            {
                ErrorViewerWriter.Write(e, true, null, Microsoft.Extensions.Logging.LogLevel.Error);
            }
            return isAlive;
        }

        private ServerHeartbeat GetServerHeartBeat(string dataSourceName)
        {
            var heartbeat = heartbeats.Find(thisHeartbeat => thisHeartbeat.Role.DataSourceName.Equals(dataSourceName, StringComparison.OrdinalIgnoreCase));

            if (heartbeat == null)
            {
                //load servicemonitor into the new datasource cache
                var systemProperties = SystemProperties.GetSystemProperties(dataSourceName);
                // In the shown code only the DataSourceInitialized handler adds to the list, so
                // this second search finds something only if loading the system properties raised
                // that event.
                heartbeat = heartbeats.Find(thisHeartbeat => thisHeartbeat.Role.DataSourceName.Equals(dataSourceName, StringComparison.OrdinalIgnoreCase));
                heartbeat?.ForcePulse();
            }
            return heartbeat;
        }
    }
    public static class LocalServiceMonitorHeartbeatFactory
    {
        public static IServiceMonitorHeartbeat Instance { get; internal set; }

        static LocalServiceMonitorHeartbeatFactory()
        {
            Instance = new LocalServiceMonitorHeartbeat();
        }
        public static void Initialize()
        {
            // Creates an instance only when Instance was cleared through its internal setter,
            // since the static constructor has already set it.
            if (Instance == null)
            {
                Instance = new LocalServiceMonitorHeartbeat();
            }
        }
    }
}
