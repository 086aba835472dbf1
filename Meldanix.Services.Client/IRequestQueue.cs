using System;

namespace Meldanix.Services.Client
{
    /// <summary>
    /// A queue of service requests waiting for dispatch. The dispatch worker waits and pulses on
    /// SyncLock; a request stays in the queue until it has been dispatched and removed.
    /// </summary>
    public interface IRequestQueue
    {
        /// <summary>Raised after a request was added.</summary>
        event EventHandler<RequestEnqueuedEventArgs> RequestEnqueued;

        /// <summary>Gets the object that guards the queue and that the worker waits on.</summary>
        object SyncLock { get; }

        /// <summary>Adds a request at the end of the queue.</summary>
        void Enqueue(ServiceRequest request);

        /// <summary>Gets the oldest request without removing it, or null when the queue is empty.</summary>
        ServiceRequest GetNextRequest();

        /// <summary>Removes a dispatched request.</summary>
        void Remove(ServiceRequest request);

        /// <summary>Gets the number of requests in the queue.</summary>
        int GetCount();

        /// <summary>Removes every request.</summary>
        void Clear();
    }
}
