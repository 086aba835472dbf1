using System;

namespace Meldanix.Services.Client
{
    /// <summary>
    /// Raised after a queued request was dispatched, with how the dispatch ended.
    /// </summary>
    public class RequestDispatchedEventArgs : EventArgs
    {
        public RequestDispatchedEventArgs(ServiceRequest request, DispatchResult result)
        {
            Request = request;
            Result = result;
        }

        /// <summary>
        /// The request that was dispatched.
        /// </summary>
        public ServiceRequest Request { get; }

        /// <summary>
        /// How the dispatch ended.
        /// </summary>
        public DispatchResult Result { get; }
    }
}
