/*
 * Client end of a pipe that sends TWrite messages and receives TRead messages. A start method
 * opens a NamedPipeClientStream to the given server, or to the local machine when the name is
 * empty. It waits for the connection and wraps it in a NamedPipeConnection that all later calls go
 * through. Before a start succeeds the connection is null: PushMessage returns false, GetMessage
 * returns null and GUID cannot be read. Start failures are logged and rethrown, while send and
 * read failures are logged and turned into false or null.
 */
using System;
using System.IO.Pipes;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;

namespace NamedPipeCore
{
    public sealed class NamedPipeClient<TRead, TWrite>
        : IDisposable where TRead : class where TWrite : class
    {
        private readonly string _pipeName;
        private const bool _awaitContext = false;
        private NamedPipeConnection<TRead, TWrite> _connection = null;
        /// <summary>
        /// Connect timeout of 30 seconds used by Start and StartAsync; the quiet variants take
        /// their own timeout.
        /// </summary>
        private const int _timeoutInMs = 30000;

        public NamedPipeClient(string pipeName, string serverName)
        {
            _pipeName = pipeName;
            _serverName = serverName;
        }

        public Guid GUID
        {
            get => _connection.GUID;
        }

        private string _serverName { get; set; }

        public async Task StartAsync()
        {
            try
            {
                // Impersonation lets the server act as this client's identity; Asynchronous opens
                // the handle for the async reads and writes the connection does.
                var client = new NamedPipeClientStream(string.IsNullOrEmpty(_serverName) ? "." : _serverName, _pipeName, PipeDirection.InOut, PipeOptions.Asynchronous, TokenImpersonationLevel.Impersonation);
                await client.ConnectAsync(_timeoutInMs).ConfigureAwait(false);

                _connection = new NamedPipeConnection<TRead, TWrite>(client);
                NamedPipeLogger.LogInfoMessage($"NamedPipeClient Connected to [{_pipeName}].");
            }
            catch (Exception ex)
            {
                NamedPipeLogger.LogMessage(NamedPipeStates.STARTFAIL, ex.Message);
                // Rethrown after logging so the caller sees a failed connect, such as the
                // TimeoutException raised after 30 seconds.
                throw;
            }
        }

        public void Start()
        {
            try
            {
                var client = new NamedPipeClientStream(string.IsNullOrEmpty(_serverName) ? "." : _serverName, _pipeName, PipeDirection.InOut, PipeOptions.Asynchronous, TokenImpersonationLevel.Impersonation);
                client.Connect(_timeoutInMs);

                _connection = new NamedPipeConnection<TRead, TWrite>(client);
                NamedPipeLogger.LogInfoMessage($"NamedPipeClient Connected to [{_pipeName}].");
            }
            catch (Exception ex)
            {
                NamedPipeLogger.LogMessage(NamedPipeStates.STARTFAIL, ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Unlike StartAsync, this logs failures at Information rather than Error level and logs
        /// nothing on success.
        /// </summary>
        public async Task QuietStartAsync(int timeout = 30000, CancellationToken cancellationToken = default)
        {
            try
            {
                var client = new NamedPipeClientStream(string.IsNullOrEmpty(_serverName) ? "." : _serverName, _pipeName, PipeDirection.InOut, PipeOptions.Asynchronous, TokenImpersonationLevel.Impersonation);
                await client.ConnectAsync(timeout, cancellationToken).ConfigureAwait(false);

                _connection = new NamedPipeConnection<TRead, TWrite>(client);
            }
            catch (OperationCanceledException)
            {
                // Cancellation through the token is passed on without being logged.
                throw;
            }
            catch (Exception ex)
            {
                NamedPipeLogger.LogMessage(NamedPipeStates.STARTFAIL, ex.Message, Microsoft.Extensions.Logging.LogLevel.Information);
                throw;
            }
        }

        public void QuietStart(int timeout = 30000)
        {
            try
            {
                var client = new NamedPipeClientStream(string.IsNullOrEmpty(_serverName) ? "." : _serverName, _pipeName, PipeDirection.InOut, PipeOptions.Asynchronous, TokenImpersonationLevel.Impersonation);
                client.Connect(timeout);

                _connection = new NamedPipeConnection<TRead, TWrite>(client);
            }
            catch (Exception ex)
            {
                NamedPipeLogger.LogMessage(NamedPipeStates.STARTFAIL, ex.Message, Microsoft.Extensions.Logging.LogLevel.Information);
                throw;
            }
        }

        /// <summary>
        /// Returns true only once the write has finished. Any exception, such as the IOException a
        /// disconnected pipe gives, is logged and becomes false.
        /// </summary>
        public async Task<bool> PushMessage(TWrite message)
        {
            if (_connection == null)
            {
                return false;
            }

            try
            {
                await _connection.PushMessage(message).ConfigureAwait(false);
                return true;
            }
            catch (Exception ex)
            {
                NamedPipeLogger.LogMessage(NamedPipeStates.PUSHFAIL, ex.Message);
            }

            return false;
        }

        /// <summary>
        /// Null can mean not started, a read failure, a closed pipe or a body that failed to
        /// deserialize; callers cannot tell these cases apart.
        /// </summary>
        public async Task<TRead> GetMessage()
        {
            try
            {
                if (_connection == null)
                {
                    return null;
                }

                return await _connection.ReadMessage().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                NamedPipeLogger.LogMessage(NamedPipeStates.READFAIL, ex.Message);
                
                return null;
            }
        }

        public void Stop()
        {
            // The closed connection stays assigned, so later pushes and reads reach it, and their
            // errors come back as false or null.
            if (_connection != null)
            {
                _connection.Close();
            }
        }

        #region IDisposable Support

        public void Dispose()
        {
            _connection?.Dispose();
        }

        #endregion
    }
}
