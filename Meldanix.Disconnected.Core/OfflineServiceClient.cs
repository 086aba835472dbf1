using System;
using System.Diagnostics;

using Meldanix.Public;
using Meldanix.Types;
using Meldanix.Services;
using Meldanix.Services.Client;
using Meldanix.Logging;
using Meldanix.Common.Disconnected.Services;

namespace Meldanix.Disconnected.Core
{
    /// <summary>
    /// A mediator class that will dispatch requests made for a disconnected provider to the database to retreive data. 
    /// This class should not be used on a server as it will make no requests to external web services, relying on the database and local scope only
    /// </summary>
    public class OfflineServiceClient : IServiceClientInternal, IServiceClient
    {
        private readonly ServiceLoginInformation _sli;

        /// <summary>
        /// The Offline Client cannot use the GetConfiguredLocations function per QA174871, so uses a default database.
        /// </summary>
        public OfflineServiceClient()
        {
            // Without login information, Execute gives the authenticator an empty data source and
            // an empty user name.
            _sli = null;
        }

        /// <summary>
        /// The datasource is the name of the database to connect to.
        /// </summary>
        public OfflineServiceClient(string username, string datasource)
        {
            // Only the data source and user name are filled in. The other location parts are
            // empty, and Windows authentication is recorded.
            _sli = new ServiceLoginInformation
            {
                UserName = username,
                ServiceLocation = new ServiceLocation(String.Empty, datasource, String.Empty, ServiceLoginInformation.AuthUsed.NTAuthentication, false)
            };
        }

        /// <summary>
        /// A null argument is accepted and behaves like the parameterless constructor.
        /// </summary>
        public OfflineServiceClient(ServiceLoginInformation serviceLoginInformation)
        {
            _sli = serviceLoginInformation;
        }

        /// <summary>Executes a single request call to a Service Provider</summary>
        /// <param name="request">the request to send to the server</param>
        /// <returns>a response received from the server</returns>
        public Response Execute(Request request)
        {
            // The single request is wrapped in a list so it passes through the same per-request
            // authentication and dispatch as a batch.
            var collection = new RequestList();
            collection.Add(request);
            var response = Execute(collection);
            Response returnValue = null;
            // Returns null if the list yields no response or if the first entry is not a Response.
            if (response.Count > 0)
            {
                returnValue = response[0] as Response;
            }
            return returnValue;
        }

        /// <summary>Executes a list of requests.</summary>
        /// <param name="requestList">the request list to send to the server</param>
        /// <returns>The list of response objects from the server</returns>
        public IResponseList Execute(IRequestList requestList)
        {
            // Hack: We are supposed to authenticate on offline client creation, so we'll key off of this.
            // An Authentication Token is passed in with Dispatch requests. This token is a way for services on the server
            // to store and share state. In our case we will pass the fieldApplicationId in as that needs to be known, and
            // we will do the same in the authentication manager in meldanix-services-server.
            long fieldApplicationId = -2;

            // fieldApplicationId stays -2 when there is no token or the token has no
            // FieldApplicationID value. Convert.ToInt64 throws if the value is not numeric or does
            // not fit in a long.
            if (requestList.AuthenticationToken != null)
            {
                var fieldApplicationIdValue = requestList.AuthenticationToken.Parameters.Values["FieldApplicationID"];
                if (fieldApplicationIdValue != null)
                {
                    fieldApplicationId = Convert.ToInt64(fieldApplicationIdValue);
                }
            }

            // These become empty strings rather than null when no login information was given.
            var _url = String.Empty;
            var _userName = String.Empty;
            if (_sli != null)
            {
                _url = _sli.ServiceLocation.DataSource;
                _userName = _sli.UserName;
            }
            // in a disconnected environment this is CoreParlance - the Core has already been loaded and we just need to dispatch the
            // calls locally and fake the signed request that we usually would.
            ResponseList returnValue = DispatchAll(requestList as RequestList, new DisconnectedAuthenticator(_url, fieldApplicationId, _userName));

            return returnValue;
        }

        /// <summary>Executes a list of requests with performance profiling</summary>
        /// <param name="requestList">the request list to send to the server</param>
        /// <param name="action">the operation to be carried out by performance profiling</param>
        /// <returns>The list of response objects from the server</returns>
        public ResponseList Execute(RequestList requestList, Action<ExecutePerformanceProfileArgs> action)
        {
            // Nothing is serialized locally, so size, serialization and deserialization times are
            // reported as zero. Only RoundTripTime is measured.
            var args = new ExecutePerformanceProfileArgs();
            args.SerializeRequestTime = new TimeSpan(0);
            var watch = Stopwatch.StartNew();
            var results = Execute(requestList) as ResponseList;

            watch.Stop();
            args.RoundTripTime = watch.Elapsed;
            args.XmlSize = 0L;
            // This is taken after the call finishes, so it marks the end of the round trip.
            args.DeserializationStart = DateTime.Now;
            args.DeserializeResponseTime = new TimeSpan(0);
            args.SerializationOccurred = false;

            // The profiling callback is optional.
            if (action != null)
            {
                action(args);
            }

            return results;
        }

        /// <summary>Starts an async execution.</summary>
        /// <param name="requestList">the request list to send to the server</param>
        /// <param name="callback">the callback to call signifying the async operation is complete</param>
        /// <param name="asyncState">contextual data holding information about the async operation</param>
        /// <returns>
        /// IAsyncResult object containing information to determine series if a call has completed and also hold information
        /// required to retreive the response.
        /// </returns>
        public IAsyncResult BeginExecute(IRequestList requestList, AsyncCallback callback, object asyncState)
        {
            // Only synchronous execution is offered. Callers must use Execute.
            throw new NotSupportedException();
        }

        /// <summary>Determines whether the end of an asynchronous call has completed and returns resultant data</summary>
        /// <param name="asyncResult">held during the request to begin the end of an asynchronous operation</param>
        /// <returns>The list of response objects from the server</returns>
        public IResponseList EndExecute(IAsyncResult asyncResult)
        {
            throw new NotSupportedException();
        }

        internal Response Dispatch(Request request, AuthenticationContextBase authenticator)
        {
            return Handler.HandleRequest(request, authenticator, true);
        }

        private ResponseList DispatchAll(RequestList requestList, IAuthenticator authenticator)
        {
            // The authenticator is wrapped in a context so the context-based overload can check it
            // before each request.
            return DispatchAll(requestList, new DisconnectedAuthenticationContext(authenticator));
        }

        internal ResponseList DispatchAll(RequestList requestList, AuthenticationContextBase authentication)
        {
            var responses = new ResponseList();
            try
            {
                foreach (Request request in requestList)
                {
                    // The original provider name is kept so it can be written back to the caller's
                    // request object after dispatch.
                    string origProvider = request.ServiceProvider;
                    // A provider is renamed only when it defines no method under the requested
                    // name and its name is not already a disconnected provider name.
                    if (!ServiceItemCache.IsServiceMethodDefined(request.ServiceProvider, request.Name) &&
                        !DisconnectedProvider.IsServiceProviderDisconnected(request.ServiceProvider))
                    {
                        //qa174871 allow case sensitive service provider names
                        request.ServiceProvider =
                            DisconnectedProvider.GenerateDisconnectedServiceProviderName(request.ServiceProvider);
                    }
                    // Authentication is checked again before every request. One failure aborts the
                    // whole list, and responses already built are not returned.
                    if (!CheckAuthentication(authentication))
                    {
                        throw new UnauthorizedAccessException("Authentication failed for the request.");
                    }
                    Response response = Dispatch(request, authentication);
                    responses.Add(response);
                    request.ServiceProvider = origProvider;
                }
            }
            catch (Exception x)
            {
                // The exception is logged and rethrown with `throw;`, which keeps its original
                // stack trace.
                DiagnosticsLogger.WriteError(x);
                throw;
            }
            return responses;
        }

        internal bool CheckAuthentication(AuthenticationContextBase authentication)
        {
            try
            {
                // Any exception from Authenticate counts as failure. It is logged and becomes
                // false instead of being raised.
                authentication.Authenticator.Authenticate(true);
                return true;
            }
            catch (Exception e)
            {
                DiagnosticsLogger.WriteError(e);
                return false;
            }
        }
        #region IServiceClientInternal
        string IServiceClientInternal.Ping()
        {
            throw new NotSupportedException();
        }
        ResponseList IServiceClientInternal.Execute(RequestList requestList)
        {
            return Execute(requestList) as ResponseList;
        }
        /// <summary>
        /// The offline client always reports itself as connected.
        /// </summary>
        bool IServiceClientInternal.IsAlwaysConnected
        {
            get
            {
                return true;
            }
        }
        string IServiceClientInternal.OB_Token { get; set; }
        #endregion IServiceClientInternal
    }
}
