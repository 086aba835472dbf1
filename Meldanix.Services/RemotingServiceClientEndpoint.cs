using System;
using Meldanix.Logging;
using Meldanix.Types;
using Meldanix.Server.Diagnostics;
using System.Web;
using Meldanix.Public.Services;
using Meldanix.Public;
using Meldanix.Server;

using ServiceUtility = Meldanix.Public.Utility;

namespace Meldanix.Services
{
    /// <summary>
    /// Service client endpoint that is reached over remoting.
    /// </summary>
    [Serializable]
    public class RemotingServiceClientEndpoint : MarshalByRefObject, IServiceClientInternal
    {
        static RemotingServiceClientEndpoint() { }

        #region Remotable Implementations

        /// <summary>
        /// Executes the requests in the given list.
        /// </summary>
        /// <param name="requestList">The requests to execute</param>
        /// <returns>The responses to the requests</returns>
        public IResponseList Execute(IRequestList requestList)
        {
            // A list that is not a RequestList throws InvalidCastException here.
            return Execute((RequestList)requestList);
        }

        /// <summary>
        /// Unimplemented method.
        /// </summary>
        public IAsyncResult BeginExecute(IRequestList requestList, AsyncCallback callback, object asyncState)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Unimplemented method.
        /// </summary>
        public IResponseList EndExecute(IAsyncResult asyncResult)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns the name of the server if the server is running and able to accept requests.
        /// Throws an exception if the server is not in a valid state to process requests.
        /// </summary>
        /// <returns>The name of the server</returns>
        public string Ping() { return ServiceUtility.Ping(); }

        #endregion // Remotable Implementations

        #region IServiceClientInternal Implementations
        string IServiceClientInternal.OB_Token
        {
            get; set;
        }

        /// <summary>
        /// The performance profile callback is ignored.
        /// </summary>
        ResponseList IServiceClientInternal.Execute(RequestList list, Action<ExecutePerformanceProfileArgs> args) => Execute(list);

        #endregion // IServiceClientInternal Implementations

        /// <summary>
        /// Validate requests and dispatch
        /// </summary>
        /// <param name="requestList">The requests to execute</param>
        /// <returns>The responses to the requests</returns>
        public ResponseList Execute(RequestList requestList)
        {
            try
            {
                foreach (Request request in requestList)
                {
                    // Each request is prepared before the context and culture are set.
                    ServiceUtility.RequestLoadAction(requestList, request);
                }

                // initialize logging
                OnBaseContext.Current = new ApplicationServerContext(HttpContext.Current, string.Empty, string.Empty, string.Empty, 0);

                ServiceUtility.SetCultureLCID(requestList.LanguageCode, requestList.LanguageCodeUI);

                var finalizationDispatcher = new Dispatcher();

                return finalizationDispatcher.DispatchAll(requestList);
            }
            finally
            {
                // Per-call context is cleared in finally so it does not carry over to the next
                // call on this thread, even on error.
                ForwardedHeaderHelperIntenal.Clear();
                OnBaseContext.Clear();
            }
        }

        /// <summary>
        /// Always reported as connected, since the object lives on the remoting server.
        /// </summary>
        bool IServiceClientInternal.IsAlwaysConnected => true;

        /// <summary>
        /// Returns null so that the remoted object's lifetime is not limited by a lease.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            // A null lease keeps the remoted object alive as long as its host app domain.
            return null;
        }
    }
}
