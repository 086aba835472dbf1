using System;
using System.Collections.Generic;

namespace Meldanix.Services.Client
{
    /// <summary>
    /// Raised when a service request fails; the handler sets <see cref="Action"/>.
    /// </summary>
    public class ServiceExceptionEventArgs : EventArgs
    {
        public ServiceExceptionEventArgs(Exception exception, IEnumerable<Guid> requestGuids, bool canRetry)
        {
            Exception = exception;
            RequestGuids = requestGuids;
            CanRetry = canRetry;
            Action = ResponseAction.Dismiss;
        }

        /// <summary>
        /// The exception the request failed with.
        /// </summary>
        public Exception Exception { get; }

        /// <summary>
        /// The ids of the requests that failed.
        /// </summary>
        public IEnumerable<Guid> RequestGuids { get; }

        /// <summary>
        /// Whether the request has retries left.
        /// </summary>
        public bool CanRetry { get; }

        /// <summary>
        /// What to do with the failed request; Dismiss unless the handler says otherwise.
        /// </summary>
        public ResponseAction Action { get; set; }
    }
}
