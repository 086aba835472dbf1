/*
 * Lets queue processing stop when the session disconnects. Work run through ExecuteWork gets a
 * token that is cancelled either by the source token or by the SessionDisconnected event, and the
 * event handler then waits up to a minute for that work to return.
 */
using System;
using System.Threading;
using Meldanix.PlatterManagement;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    public class F3ProcessorSessionDisconnectHandler : IDisposable
    {
        private readonly ISessionEventDelegator _sessionEventHandler;
        private readonly CancellationTokenSource _cancellationTokenSource;
        private readonly IPMLogger _logger;
        private readonly ManualResetEvent _stoppedProcessing = new ManualResetEvent(false);

        public F3ProcessorSessionDisconnectHandler(ISessionEventDelegator sessionEventHandler, CancellationToken sourceToken, IPMLogger logger)
        {
            _sessionEventHandler = sessionEventHandler;
            _logger = logger;
            // This is a linked source, so cancelling it on disconnect leaves the caller's token
            // uncancelled.
            _cancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(sourceToken);
            _sessionEventHandler.SessionDisconnected += OnSessionDisconnected;
        }

        public long ExecuteWork(Func<CancellationToken, long> processorWork)
        {
            long result = processorWork(_cancellationTokenSource.Token);
            // Set only when processorWork returns normally; a ManualResetEvent stays set, so a
            // later disconnect does not wait.
            _stoppedProcessing.Set();
            return result;
        }

        public void Dispose()
        {
            // Unsubscribed before the token source is disposed, so later disconnect events no
            // longer reach this handler.
            _sessionEventHandler.SessionDisconnected -= OnSessionDisconnected;
            _cancellationTokenSource.Dispose();
        }

        private void OnSessionDisconnected(object sender, SessionDisconnectedEventArgs e)
        {
            _logger.LogMessage("Session disconnected while processing Conversion Disk Group Migration Queue.");
            _cancellationTokenSource.Cancel();

            int waitTimeout = 60000;
            // Blocks the thread raising the event for up to 60000 ms; if ExecuteWork was never
            // called or its work threw, the full minute passes.
            bool waitSignalled = _stoppedProcessing.WaitOne(waitTimeout);
            if (!waitSignalled)
            {
                // F3ConversionService will cancel the current conversion when it gets the session disconnect event.
                // If conversion is still running after 60 seconds, the plugin is ignoring the cancellation.
                _logger.LogMessage("Processing did not stop in a timely manner.");
            }

        }

    }
}
