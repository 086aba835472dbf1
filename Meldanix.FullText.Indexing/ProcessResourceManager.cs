/*
 * Creates and tears down OCR worker processes for a Pool<Process>, and pulls a worker out of the
 * pool once it fails or exits. Create starts a hidden worker with redirected stderr and records it
 * by PID. A worker that writes to stderr, or whose WMI stop event matches a recorded PID, is
 * destroyed through ParentPool. Destroy kills the worker's child processes first, then the worker,
 * and drops it from the PID map. Set ParentPool before any worker reports an error or stops,
 * because both handlers depend on it.
 */
using Meldanix.Common.Core.Services;
using Meldanix.Services;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Management;
using System.Threading.Tasks;

namespace Meldanix.FullText.Indexing
{
    public class ProcessResourceManager : PoolResourceManager<Process>, IDisposable
    {
        /// <summary>
        /// The executable name is used both to start workers and to match WMI stop events by
        /// process name.
        /// </summary>
        private string _pooledProcess = string.Empty;
        private string _processArguments = string.Empty;
        /// <summary>
        /// Win32_ProcessStopTrace reports every process that stops on the machine, so
        /// processStopped has to filter the events.
        /// </summary>
        private ManagementEventWatcher _processStopEvent = new ManagementEventWatcher("SELECT * FROM Win32_ProcessStopTrace");
        /// <summary>
        /// Maps the PID of each live worker this manager started to its Process. An entry is
        /// removed on destroy or on a stderr error, so a later stop event for that PID is ignored.
        /// </summary>
        private ConcurrentDictionary<long, Process> _watchedProcesses = new ConcurrentDictionary<long, Process>();

        public ProcessResourceManager(string process, string arguments)
        {
            _pooledProcess = process;
            if (!string.IsNullOrWhiteSpace(arguments))
            {
                _processArguments = arguments;
            }
            // A background loop turns WMI process-stop events into pool destruction until the
            // service's configured source is cancelled.
            Task.Factory.StartNew(() =>
            {
                while (!Configuration.Source.IsCancellationRequested)
                {
                    // WaitForNextEvent blocks until some process stops, so the cancellation check
                    // runs only between events.
                    var evt = _processStopEvent.WaitForNextEvent();

                    processStopped(evt);
                }
            });
        }

        /// <summary>
        /// Both Process_ErrorDataReceived and processStopped call Destroy through this pool, so it
        /// must be set before workers are created.
        /// </summary>
        public Pool<Process> ParentPool { get; set; }

        public override Process Create()
        {
            Process newProc = new Process();
            newProc.StartInfo = new ProcessStartInfo(_pooledProcess, _processArguments)
            {
                RedirectStandardError = true,
                WindowStyle = ProcessWindowStyle.Hidden,
                ErrorDialog = false,
                CreateNoWindow = true,
                UseShellExecute = false
            };
            newProc.EnableRaisingEvents = true;
            // Anything written to a worker's stderr counts as a failure and removes that worker
            // from the pool.
            newProc.ErrorDataReceived += Process_ErrorDataReceived;
            newProc.Start();
            // Asynchronous reading must begin here, or ErrorDataReceived is never raised for this
            // worker.
            newProc.BeginErrorReadLine();
            _watchedProcesses.TryAdd(newProc.Id, newProc);
            return newProc;
        }

        private void Process_ErrorDataReceived(object sender, DataReceivedEventArgs e)
        {
            try
            {
                var proc = sender as Process;
                if (proc != null)
                {
                    ((IPool<Process>)ParentPool).Destroy(proc);
                    Process removed = null;
                    // The entry is removed after the pool destroy, so a stop event for this PID
                    // later does nothing.
                    _watchedProcesses.TryRemove(proc.Id, out removed);
                }
                Log.WriteError($"Process '{proc?.Id}' encountered an error. {e?.Data}");
            }
            catch (Exception ex)
            {
                Log.WriteError(ex);
            }
        }

        public override void Destroy(Process pooledObject)
        {
            try
            {
                using (ManagementObjectSearcher managementObjectSearcher = new ManagementObjectSearcher(string.Format("select * from Win32_Process where ParentProcessID={0}", pooledObject.Id)))
                {
                    // Worker children are killed first so they do not outlive the pooled process.
                    foreach (ManagementObject managementObject in managementObjectSearcher.Get())
                    {
                        Process workerProc = Process.GetProcessById(Convert.ToInt32(managementObject["ProcessID"]));
                        Log.WriteDebug($"Shutting down worker child process {workerProc.Id}.");
                        workerProc.Kill();
                    }
                    Process removed = null;
                    _watchedProcesses.TryRemove(pooledObject.Id, out removed);
                    // Refresh updates the cached state so HasExited is current, since the children
                    // were just killed.
                    pooledObject.Refresh();
                    if (!pooledObject.HasExited)
                    {
                        pooledObject?.Kill();
                    }
                    pooledObject?.Dispose();
                }
            }
            catch (Exception ex)
            {
                Log.WriteError(ex);
            }
        }

        private void processStopped(ManagementBaseObject wmiEvent)
        {
            var processName = wmiEvent.Properties["ProcessName"].Value.ToString();
            // Stop events arrive for every process on the machine; only those with the worker's
            // image name and a PID this manager started are handled.
            if (_pooledProcess.Equals(processName, StringComparison.OrdinalIgnoreCase))
            {
                // once this is enabled there may be no way to nicely destroy a process.
                var processID = Convert.ToInt32(wmiEvent.Properties["ProcessID"].Value);
                Process watchedProc = null;
                // A PID missing from the map is either not from this manager or already destroyed,
                // so the event is ignored.
                if (_watchedProcesses.TryGetValue(processID, out watchedProc))
                {
                    Log.WriteDebug($"Process '{processName}' ({processID}) exited.");
                    ((IPool<Process>)ParentPool).Destroy(watchedProc);
                }
            }
        }

        public void Dispose()
        {
            _processStopEvent.Dispose();
        }
    }
}
