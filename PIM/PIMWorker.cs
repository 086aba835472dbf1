using System;
using System.Diagnostics;
using System.IO;
using NamedPipeCore;

namespace PIM
{
    /// <summary>
    /// Runs one isolated rendering process, named by its executable, and talks to it over a named
    /// pipe whose name is the process's only argument. Packets are sent one at a time.
    /// </summary>
    internal sealed class PIMWorker<TSend, TReceive> : IPIMWorker<TSend, TReceive>
        where TSend : TransmissionPacket
        where TReceive : TransmissionPacket
    {
        private const int ExitWait = 5000;
        private readonly object _syncLock = new object();
        private readonly string _executable;
        private Process _process;
        private NamedPipeClient<TReceive, TSend> _client;

        public PIMWorker(string executable)
        {
            _executable = executable;
        }

        public TReceive Send(TSend packet)
        {
            lock (_syncLock)
            {
                ensureStarted();
                if (!_client.PushMessage(packet).GetAwaiter().GetResult())
                {
                    throw new IOException("The isolated process " + _executable + " did not take the request.");
                }
                TReceive reply = _client.GetMessage().GetAwaiter().GetResult();
                if (reply == null)
                {
                    throw new IOException("The isolated process " + _executable + " did not answer.");
                }
                if (reply.Response != null && reply.Response.Error)
                {
                    throw new InvalidOperationException(reply.Response.Exception);
                }
                return reply;
            }
        }

        private void ensureStarted()
        {
            if (_process != null && !_process.HasExited && _client != null)
            {
                return;
            }
            stop();
            string pipeName = "PIM_" + Guid.NewGuid().ToString("N");
            var startInfo = new ProcessStartInfo(Path.Combine(PIMManager.ExecutableDirectory, _executable), pipeName)
            {
                UseShellExecute = false,
                CreateNoWindow = true,
                WorkingDirectory = PIMManager.ExecutableDirectory,
                // The process's standard input stays open while this worker holds it; the process
                // ends when it closes (PIMManager.EndWithHost), so it never outlives its host.
                RedirectStandardInput = true,
            };
            startInfo.EnvironmentVariables[PIMManager.HostVariable] = Process.GetCurrentProcess().Id.ToString();
            _process = Process.Start(startInfo);
            PIMManager.Track(this, true);
            _client = new NamedPipeClient<TReceive, TSend>(pipeName, ".");
            _client.Start();
        }

        private void stop()
        {
            if (_client != null)
            {
                _client.Stop();
                _client.Dispose();
                _client = null;
            }
            if (_process != null)
            {
                PIMManager.Track(this, false);
                try
                {
                    // Closing its input asks the process to end; one that does not is killed.
                    _process.StandardInput.Close();
                    if (!_process.WaitForExit(ExitWait))
                    {
                        _process.Kill();
                    }
                }
                catch (InvalidOperationException)
                {
                }
                _process.Dispose();
                _process = null;
            }
        }

        public void Dispose()
        {
            lock (_syncLock)
            {
                stop();
            }
        }
    }
}
