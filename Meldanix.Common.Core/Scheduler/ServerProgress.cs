using System;

namespace Meldanix.Common.Core.Scheduler {
    /// <summary>
    /// Progress for server-side work: each report runs the handler at once on the reporting
    /// thread, as a server has no synchronization context to post it to.
    /// </summary>
    public class ServerProgress<T> : IProgress<T> {
        private readonly Action<T> _handler;

        public ServerProgress(Action<T> handler) {
            _handler = handler ?? throw new ArgumentNullException(nameof(handler));
        }

        public void Report(T value) {
            _handler(value);
        }
    }
}
