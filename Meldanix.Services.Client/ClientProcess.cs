using System;
using Meldanix.Public;
using Meldanix.Types;

namespace Meldanix.Services.Client
{
    /// <summary>
    /// Work that runs against a service client through <see cref="ServiceConnectionBase.BeginClientProcess"/>,
    /// queued and dispatched like any other request. A <see cref="ClientProcessAgent"/> runs it.
    /// </summary>
    public abstract class ClientProcess : IDisposable
    {
        private IServiceClient _serviceClient;

        /// <summary>
        /// Does the process's work with the connection's service client and session.
        /// </summary>
        public abstract void Process(IServiceClient serviceClient, string sessionID);

        /// <summary>
        /// False for processes that must not be cut off by the request timeout.
        /// </summary>
        internal virtual bool CanTimeout
        {
            get { return true; }
        }

        /// <summary>
        /// Runs <see cref="Process"/>, keeping the service client so that <see cref="Abort"/> can reach it.
        /// </summary>
        internal void Run(IServiceClient serviceClient, string sessionID)
        {
            _serviceClient = serviceClient;
            Process(serviceClient, sessionID);
        }

        /// <summary>
        /// Sends one request and returns its response, unvalidated.
        /// </summary>
        protected Response Execute(IServiceClient serviceClient, Request request)
        {
            RequestList requestList = new RequestList();
            requestList.Add(request);
            return serviceClient.Execute(requestList)[0] as Response;
        }

        /// <summary>
        /// Aborts the call in progress on the service client the process runs with.
        /// </summary>
        protected internal void Abort()
        {
            if (_serviceClient != null)
            {
                ServiceRequest.AbortServiceClient(_serviceClient);
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool isDisposing)
        {
        }

        #endregion
    }
}
