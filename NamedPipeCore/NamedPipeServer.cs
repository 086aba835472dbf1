/*
 * Accepts clients on a named pipe and runs the message callback for each message they send. Start
 * blocks its thread in a loop. Each pass creates a new server pipe instance, waits for a client,
 * registers a NamedPipeConnection under its GUID and starts a task that reads that client's
 * messages until a read returns null. Each task is stored under its own GUID and removes itself
 * when it completes. Stop, called from another thread, cancels the shared token, closes every
 * connection and waits for all tasks, after which Start can set up again. On Windows every
 * instance gets an access rule for the current user.
 */
using NamedPipeCore.IO;
using System;
using System.Collections.Concurrent;
using System.IO;
using System.IO.Pipes;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace NamedPipeCore
{
    /// <summary>
    /// The callback gets the connection with each message, so it can reply through PushMessage.
    /// </summary>
    public delegate Task ClientMessage<TRead, TWrite>(NamedPipeConnection<TRead, TWrite> connection, TRead read) where TRead : class where TWrite : class;

    public sealed class NamedPipeServer<TRead, TWrite> : IDisposable
        where TRead : class where TWrite : class
    {
        const bool _awaitContext = false;
        private bool _started;

        private readonly string _pipeName;
        private SecurityIdentifier _sid;
        private PipeAccessRule _par;

        private CancellationTokenSource _cts;
        private CancellationToken _cancellationToken;

        private ClientMessage<TRead, TWrite> _messageAction;
        /// <summary>
        /// Keyed by a GUID made for each task, separate from the connection GUID used in
        /// _connections.
        /// </summary>
        private ConcurrentDictionary<Guid, Task> _taskbagtory = new ConcurrentDictionary<Guid, Task>();
        private ConcurrentDictionary<Guid, NamedPipeConnection<TRead, TWrite>> _connections = new ConcurrentDictionary<Guid, NamedPipeConnection<TRead, TWrite>>();

        public NamedPipeServer(string pipename, ClientMessage<TRead, TWrite> messageAction)
        {
            _pipeName = pipename;
            _messageAction = messageAction;

            // The rule serves only the Windows pipe security (see Start). The pipe's clients are
            // processes of the account that runs this server, so that account alone is allowed.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                _sid = WindowsIdentity.GetCurrent().User;
                _par = new PipeAccessRule(_sid, PipeAccessRights.ReadWrite, AccessControlType.Allow);
            }
        }

        /// <summary>
        /// Returns only when a pass sees the token cancelled. A second call while started skips
        /// setup and runs another loop on the same token.
        /// </summary>
        public void Start()
        {
            if (!_started)
            {
                _cts = new CancellationTokenSource();
                _cancellationToken = _cts.Token;

                _started = true;
                NamedPipeLogger.LogInfoMessage($"NamedPipeServer [{_pipeName}] online.");
            }

            while (_started)
            {
                NamedPipeServerStream pipeStream = null;
                try
                {
                    if (_cancellationToken.IsCancellationRequested)
                    {
                        return;
                    }

                    NamedPipeLogger.LogDebugMessage($"NamedPipeServer [{_pipeName}] creating pipe.");
                    // Pipe security (access rights and rules) exists only on Windows; elsewhere
                    // (Mono on Unix) the pipe is a socket that the file system's rights guard.
                    if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                    {
                        // MaxAllowedServerInstances lets a new instance wait for the next client
                        // while earlier ones still serve theirs.
                        pipeStream = new NamedPipeServerStream(_pipeName, PipeDirection.InOut,
                            NamedPipeServerStream.MaxAllowedServerInstances, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
                    }
                    else
                    {
                        // ChangePermissions is requested as an extra right because
                        // SetAccessControl below needs it; zero buffer sizes leave the defaults.
                        pipeStream = new NamedPipeServerStream(
                            _pipeName,
                            PipeDirection.InOut,
                            NamedPipeServerStream.MaxAllowedServerInstances,
                            PipeTransmissionMode.Byte,
                            PipeOptions.Asynchronous,
                            0,
                            0,
                            null,
                            HandleInheritability.Inheritable,
                            PipeAccessRights.ChangePermissions);

                        var ps = pipeStream.GetAccessControl();
                        // The rule is added to the instance's existing rules rather than replacing
                        // them.
                        ps.AddAccessRule(_par);
                        pipeStream.SetAccessControl(ps);
                    }
                    NamedPipeLogger.LogDebugMessage($"NamedPipeServer [{_pipeName}] pipe created.");

                    Console.WriteLine("Waiting for connection");
                    NamedPipeLogger.LogDebugMessage($"NamedPipeServer [{_pipeName}] waiting for connection.");
                    // Blocks until a client connects. Cancellation throws here, the catch closes
                    // the instance, and the next pass returns.
                    pipeStream.WaitForConnectionAsync(_cancellationToken).GetAwaiter().GetResult();
                    NamedPipeLogger.LogDebugMessage($"NamedPipeServer [{_pipeName}] connection established.");

                    var connection = new NamedPipeConnection<TRead, TWrite>(pipeStream);
                    _connections.TryAdd(connection.GUID, connection);

                    var taskGuid = Guid.NewGuid();
                    // The outer task is created unstarted so its unwrapped form can be stored and
                    // given a continuation before listenToConnection runs. Unwrap yields a task
                    // that ends when the async listening ends.
                    var outerTask = new Task<Task>(() => listenToConnection(pipeStream, connection), _cancellationToken);
                    _taskbagtory[taskGuid] = outerTask.Unwrap();
                    // The entry is stored first because taskComplete looks it up by this GUID.
                    _taskbagtory[taskGuid].ContinueWith(c => taskComplete(taskGuid));
                    outerTask.Start();
                }
                catch (Exception ex)
                {
                    if (ex is AggregateException agex) { ex = agex.Flatten(); }
                    NamedPipeLogger.LogMessage(NamedPipeStates.STARTFAIL, ex.Message);
                    // Closes the instance of the failed pass; the loop then tries again.
                    if (pipeStream != null) { pipeStream.Close(); }
                }
            }
        }

        public void Stop()
        {
            if (!_started) { return; }

            // Cancelling first makes accept loops and listening tasks stop at their next check;
            // closing each connection disposes its stream.
            _cts.Cancel();
            foreach (var connection in _connections)
            {
                connection.Value.Close();
            }

            try
            {
                // Works on a snapshot of the tasks running at this point.
                var taskarry = new Task[_taskbagtory.Count];
            _taskbagtory.Values.CopyTo(taskarry, 0);
                Task.WaitAll(taskarry);
            }
            catch (AggregateException ex)
            {
                bool isFirst = false;
                StringBuilder sb = new StringBuilder();
                foreach (var e in ex.Flatten().InnerExceptions)
                {
                    // TaskCanceledException is expected after cancelling and is left out of the
                    // report; every other exception is listed with its type and message.
                    if (e.GetType() != typeof(TaskCanceledException))
                    {
                        if (!isFirst)
                        {
                            sb.Append("Unexpected exceptions thrown while stopping NamedPipeServer:");
                            isFirst = true;
                        }

                        sb.AppendFormat("\nException: {0}\nMessage: {1}", e.GetType().Name, e.Message);
                    }
                }

                NamedPipeLogger.LogMessage(NamedPipeStates.UNKNOWN, sb.ToString());
            }
            finally
            {
                // Runs even when the wait threw. The finished tasks are disposed and the map
                // cleared, and resetting _started lets a later Start build a new token source.
                _cts.Dispose();
                foreach (var task in _taskbagtory)
                {
                    task.Value.Dispose();
                }

                _taskbagtory.Clear();
            
                _started = false;
            }
        }

        /// <summary>
        /// Handles one client. Each message's callback is awaited before the next read, so a
        /// client's messages are handled in order, one at a time. A null read ends the loop, and
        /// the connection is then removed from _connections and disposed along with its stream.
        /// </summary>
        private async Task listenToConnection(NamedPipeServerStream pipeStream, NamedPipeConnection<TRead, TWrite> connection)
        {
            Console.WriteLine($"Client connected, waiting to read.");
            try
            {
                using (connection)
                {
                    using (pipeStream)
                    {
                        bool cancelled = false;
                        TRead message;
                        do
                        {
                            // Cancellation is seen only between messages, not during a pending
                            // read.
                            if (_cancellationToken.IsCancellationRequested) { cancelled = true; break; }
                            message = await connection.ReadMessage().ConfigureAwait(_awaitContext);
                            if (message != null) { await _messageAction.Invoke(connection, message).ConfigureAwait(_awaitContext); }
                        }
                        while (message != null);

                        // Disconnect runs only when the client ended the exchange; after
                        // cancellation the stream is just disposed.
                        if (!cancelled) { pipeStream.Disconnect(); }
                    }
                    _connections.TryRemove(connection.GUID, out connection);
                }
            }
            catch (Exception ex)
            {
                NamedPipeLogger.LogMessage(NamedPipeStates.UNKNOWN, ex.Message);
                if (connection != null) 
                { 
                    _connections.TryRemove(connection.GUID, out connection);
                    connection.Close();
                } 
            }
        }


        /// <summary>
        /// Runs as the continuation of each listening task: it logs a fault's exceptions, then
        /// drops the task's entry.
        /// </summary>
        private void taskComplete(Guid g)
        {
            var task = _taskbagtory[g];
            if (task.IsFaulted)
            {
                StringBuilder sb = new StringBuilder();
                foreach (var ex in task.Exception.Flatten().InnerExceptions)
                {
                    sb.Append("Unexpected exceptions thrown during completion of server task:");
                    sb.AppendFormat("\nException: {0}\nMessage: {1}", ex.GetType().Name, ex.Message);
                }

                NamedPipeLogger.LogMessage(NamedPipeStates.UNKNOWN, sb.ToString());
            }

            _taskbagtory.TryRemove(g, out task);
        }

        #region IDisposable Support

        private bool disposedValue;

        void Dispose(bool disposing)
        {
            // Stop runs once; later Dispose calls do nothing.
            if (!disposedValue)
            {
                if (disposing)
                {
                    Stop();
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        #endregion
    }
}
