using System;
using System.Collections.Generic;

namespace Meldanix.Services.Client
{
    /// <summary>
    /// A request queue held in this process's memory, in the order the requests came.
    /// </summary>
    internal class MemoryRequestQueue : IRequestQueue
    {
        private readonly object _syncLock = new object();
        private readonly List<ServiceRequest> _requests = new List<ServiceRequest>();

        public event EventHandler<RequestEnqueuedEventArgs> RequestEnqueued;

        public object SyncLock
        {
            get { return _syncLock; }
        }

        public void Enqueue(ServiceRequest request)
        {
            lock (_syncLock)
            {
                _requests.Add(request);
                request.RequestQueue = this;
            }
            // Raised outside the lock: the handlers take the request manager's lock and pulse
            // SyncLock themselves.
            RequestEnqueued?.Invoke(this, new RequestEnqueuedEventArgs());
        }

        public ServiceRequest GetNextRequest()
        {
            lock (_syncLock)
            {
                return _requests.Count == 0 ? null : _requests[0];
            }
        }

        public void Remove(ServiceRequest request)
        {
            lock (_syncLock)
            {
                _requests.Remove(request);
            }
        }

        public int GetCount()
        {
            lock (_syncLock)
            {
                return _requests.Count;
            }
        }

        public void Clear()
        {
            lock (_syncLock)
            {
                _requests.Clear();
            }
        }
    }
}
