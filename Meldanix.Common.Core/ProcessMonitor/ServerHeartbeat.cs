/*
 * Sends a role's heartbeat on a timer that fires at once and then every minute: each tick
 * refreshes the role's process data, sends it through the channel, keeps the returned id for the
 * next send and raises the completion event. One lock keeps ticks and ForcePulse from overlapping,
 * and Dispose takes it before dropping the timer, so no send starts after Dispose returns.
 * Exception counts come from handlers hooked once per application domain and shared by every
 * instance.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading;

namespace Meldanix.Common.Core.ProcessMonitor
{
    /// <summary>
    /// Sends the heartbeat of a process through a channel once a minute, starting at once, and
    /// raises <see cref="ServerHeartbeatComplete"/> with each answer. Disposing it stops the
    /// heartbeats.
    /// </summary>
    public sealed class ServerHeartbeat : IDisposable
    {
        private static readonly TimeSpan Interval = TimeSpan.FromMinutes(1);
        /// <summary>
        /// Shared by all instances and changed only through Interlocked, since the AppDomain
        /// exception events can fire on any thread.
        /// </summary>
        private static long _firstChanceExceptions;
        private static long _unhandledExceptions;
        private static int _countersHooked;

        private readonly IHeartbeatChannel _channel;
        private readonly object _lock = new object();
        private Timer _timer;
        private long _heartbeatId;

        internal ServerHeartbeat(ServerRole role, IHeartbeatChannel channel)
        {
            Role = role;
            _channel = channel;
            HookExceptionCounters();
            // Due time zero starts the first heartbeat at once on a thread-pool thread, which can
            // be before the caller has subscribed to the event.
            _timer = new Timer(OnTimer, null, TimeSpan.Zero, Interval);
        }

        /// <summary>
        /// Raised on the timer's thread after each heartbeat that the server answered.
        /// </summary>
        public event EventHandler<ServerHeartBeatArgs> ServerHeartbeatComplete;

        public ServerRole Role { get; }

        /// <summary>
        /// Sends a heartbeat now, without waiting for the next tick.
        /// </summary>
        public void ForcePulse()
        {
            // Runs on the caller's thread; it is skipped like a tick if a heartbeat is in progress
            // or after Dispose.
            OnTimer(null);
        }

        private void OnTimer(object state)
        {
            // A heartbeat still under way when the next tick comes makes that tick pass.
            if (!Monitor.TryEnter(_lock))
            {
                return;
            }

            try
            {
                // After Dispose the timer is null, so a tick already queued ends here.
                if (_timer == null)
                {
                    return;
                }

                FillProcessData(Role);
                ServerHeartBeatArgs args = _channel.SendAndReceiveFeedback(_heartbeatId, Role);
                _heartbeatId = args.HeartbeatId;
                ServerHeartbeatComplete?.Invoke(this, args);
            }
            catch (Exception ex)
            {
                // Any failure, including the channel's exception for an error reply, is traced and
                // swallowed so later ticks still run; the stored id then stays as it was.
                Trace.WriteLine("Heartbeat of " + Role.Role + " failed: " + ex, "Error");
            }
            finally
            {
                Monitor.Exit(_lock);
            }
        }

        private static void FillProcessData(ServerRole role)
        {
            ProcessData data = role.Data;
            using (Process process = Process.GetCurrentProcess())
            {
                process.Refresh();
                data.ProcessID = process.Id;
                data.ProcessName = process.ProcessName;
                // The cast drops the fraction, so 1234.9 ms of processor time becomes 1234.
                data.ProcessTime = (long)process.TotalProcessorTime.TotalMilliseconds;
                data.ThreadCount = process.Threads.Count;
                data.MemorySize = process.WorkingSet64;
            }

            data.ProcessRoleName = role.Role;
            data.MachineName = Environment.MachineName;
            data.OSName = Environment.OSVersion.VersionString;
            data.Is64bitOS = Environment.Is64BitOperatingSystem;
            data.Is64bitProcess = Environment.Is64BitProcess;
            data.AppDomainID = AppDomain.CurrentDomain.Id;
            data.AppDomainName = AppDomain.CurrentDomain.FriendlyName;
            data.IdentityName = Environment.UserDomainName + "\\" + Environment.UserName;
            data.FriendlyName = role.FriendlyName;
            data.DataSourceName = role.DataSourceName;
            data.BuildVersion = typeof(ServerHeartbeat).Assembly.GetName().Version.ToString();
            data.FirstChanceExceptions = Interlocked.Read(ref _firstChanceExceptions);
            data.UnhandledExceptions = Interlocked.Read(ref _unhandledExceptions);
            data.LastHeartbeat = DateTime.Now;
        }

        private static void HookExceptionCounters()
        {
            // Exchange sets the flag and returns its old value, so only the first instance in the
            // application domain sees 0 and adds the two handlers.
            if (Interlocked.Exchange(ref _countersHooked, 1) == 0)
            {
                AppDomain.CurrentDomain.FirstChanceException += (sender, e) => Interlocked.Increment(ref _firstChanceExceptions);
                AppDomain.CurrentDomain.UnhandledException += (sender, e) => Interlocked.Increment(ref _unhandledExceptions);
            }
        }

        public void Dispose()
        {
            lock (_lock)
            {
                // A second Dispose finds the timer already null and does nothing.
                if (_timer != null)
                {
                    _timer.Dispose();
                    _timer = null;
                }
            }
        }
    }
}
