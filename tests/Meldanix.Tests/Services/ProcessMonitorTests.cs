/*
 * Sends one scheduler heartbeat through a local channel and waits up to thirty seconds for its
 * completion event. It then queries the created database's process monitor for the row matching
 * this process's role, id and machine, and checks that the row's entry number equals the heartbeat
 * id from the answer. The collection attribute shares the created database with the other tests in
 * that collection.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using FenteLor;
using Meldanix.Common.Core.ProcessMonitor;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Services;
using Meldanix.Tests.Data;
using Xunit;

namespace Meldanix.Tests.Services
{
    /// <summary>
    /// The heartbeats that other processes send to the application server (Utility\ProcessMonitor\Heartbeat),
    /// sent as the scheduler sends them, in process, and written to the created database's process monitor.
    /// </summary>
    [Collection(CreatedDatabaseCollection.Name)]
    public class ProcessMonitorTests
    {
        [Fact]
        public void TheSchedulersHeartbeatIsWrittenToTheProcessMonitorAndAnsweredWithItsEntry()
        {
            // TrySetResult keeps the first answer and ignores any later completion events instead
            // of throwing.
            var answered = new TaskCompletionSource<ServerHeartBeatArgs>();
            var role = new SchedulerServiceRole { FriendlyName = "UnitySchedulerService", DataSourceName = CreatedDatabase.DataSourceName };
            using (ServerHeartbeat heartbeat = ProcessMonitor.CreateHeartbeat(role, new LocalHeartbeatChannel()))
            {
                heartbeat.ServerHeartbeatComplete += (sender, e) => answered.TrySetResult(e);
                // ForcePulse triggers the beat, and the bounded wait fails the test with a message
                // instead of hanging if no answer arrives.
                heartbeat.ForcePulse();
                Assert.True(answered.Task.Wait(TimeSpan.FromSeconds(30)), "The heartbeat was not answered.");
            }

            using (var context = new DatabaseContext(CreatedDatabase.DataSourceName))
            {
                // The role is matched as SchedulerService, not the role's friendly name, and the
                // process id is passed as a long to match the column.
                DataTable rows = context.ExecuteDataTable(Select.From<wkstmonitor>()
                    .Where.Column(wkstmonitor.Columns.WKSTPROCESSROLE).Equals.Value
                    .And.Column(wkstmonitor.Columns.WKSTPROCESSID).Equals.Value
                    .And.Column(wkstmonitor.Columns.WKSTMACHINENAME).Equals.Value.EndQuery,
                    "SchedulerService", (long)Process.GetCurrentProcess().Id, Environment.MachineName);
                // Assert.Single also proves that only one row exists for this role, process and
                // machine.
                DataRow row = Assert.Single(rows.Rows.Cast<DataRow>());
                Assert.NotEqual(0L, answered.Task.Result.HeartbeatId);
                // A nonzero heartbeat id that equals wkstentrynum ties the answer to the row that
                // was written.
                Assert.Equal(answered.Task.Result.HeartbeatId, Convert.ToInt64(row["wkstentrynum"]));
            }
        }
    }
}
