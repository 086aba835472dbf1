using System;
using System.Linq;
using Meldanix.Localization;
using Meldanix.Public;
using Meldanix.Services.Client;
using Meldanix.Types;
using System.Web;
using Factory = Meldanix.Public.Factory;


namespace Meldanix.Applications.Web.SOA
{
    /// <summary>
    /// Class wraps SOA methods to facilitate in retrieval of Public interface.
    /// </summary>
    public class Accessor
    {
        /// <summary>
        /// Each access creates a client through the factory and binds it to the current ASP.NET
        /// session through WebClientState, so it needs an HttpContext with session state.
        /// </summary>
        public static IServiceClient ServiceClient
        {
            get
            {
                return ServiceClientFactory.GetServiceClient(new WebClientState(), "");
            }
        }

        /// <summary> Create a request with the necessary provider name
        /// and method name. Also supplies the user's session id in the authentication token.
        /// IMPORTANT: The service method must be listed in the Services.xml file.  If a service method fails and the provider
        /// name and method name are correct, check the Services.xml file. </summary>
        /// <param name="serviceProvider">Name of service provider</param>
        /// <param name="method">Method to execute from a service provider class</param>
        /// <param name="sessionID">Session ID identifying the user executing the request</param>
        /// <param name="useInvalidSessionException">Indicates if the special session exception 
        /// thrown indicating an invalid session should be thrown.</param>
        /// <returns>IRequest</returns>
        /// <exception cref="Accessor.SessionNotFoundException">Occurs if special session exception thrown indicating an invalid session should not be thrown.</exception>
        /// <exception cref="InvalidAppServerSessionException">Occurs if special session exception thrown 
        /// indicating an invalid session should be thrown.</exception>
        public static IRequest CreateRequest(string serviceProvider, string method, string sessionID, bool useInvalidSessionException = false)
        {
            // The request object is created before the session check but is discarded if the check
            // fails.
            IRequest request = Factory.CreateObject(typeof(IRequest)) as IRequest;
            // A missing session id throws instead of returning a request. The flag chooses which
            // of the two exception types the caller sees; both carry the same localized message.
            if (string.IsNullOrEmpty(sessionID))
            {
                request = null;
                if ( useInvalidSessionException )
                {
                    throw new InvalidAppServerSessionException( Strings.GetString("STR_RC_INVALIDSESSIONID") );
                }
                else
                {
                    throw new Accessor.SessionNotFoundException(Strings.GetString("STR_RC_INVALIDSESSIONID"));
                }
                
            }
            IAuthenticationToken authenticationToken = Factory.CreateObject(typeof(IAuthenticationToken)) as IAuthenticationToken;
            // The service identifies the user by this "sessionId" parameter, which is the service
            // session id passed in by the caller.
            authenticationToken.AddParameter("sessionId", sessionID);
            request.AuthenticationToken = authenticationToken;
            request.Name = method;
            request.ServiceProvider = serviceProvider;
            return request;
        }

        /// <summary>Execute the IRequest object and pass back the IResponse object containing the data from the service provider.</summary>
        /// <param name="request">IRequest object which holds the request information for the service provider class.</param>
        /// <param name="throwInvalidAppServerSessionException">Indicates if the special session exception 
        /// thrown indicating an invalid session should be thrown.</param>
        /// <returns>Returns an IResponse object which contains data from the service provider.</returns>
        /// <exception cref="InvalidAppServerSessionException">Thrown if the service provider returns with a error indicating
        /// the web session has expired (opposed to the user manually logging out.</exception>
        public static IResponse ExecuteRequest(IRequest request, bool throwInvalidAppServerSessionException = false)
        {
            // The service call itself is made outside the try, so only validation errors are
            // translated. Transport failures propagate unchanged.
            IResponse response = ExecuteRequestWithoutValidation(request);
            try
            {
                response.Validate();
            }
            catch (Meldanix.Public.ServiceException e)
            {
                // Only a SESSION_NOT_FOUND error is converted, and only when the caller opts in.
                // Every other service error is rethrown with its original stack.
                if (throwInvalidAppServerSessionException && e.Error.ErrorCode == "SESSION_NOT_FOUND")
                {
                    throw new InvalidAppServerSessionException(Strings.GetString("STR_RC_INVALIDSESSIONID"));
                }
                throw;
            }
            
            return response;
        }

        /// <summary>
        /// Sends a single request as a one-item batch and returns the first response without
        /// calling Validate, so callers must inspect any errors themselves.
        /// </summary>
        public static IResponse ExecuteRequestWithoutValidation(IRequest request)
        {
            IRequestList requestList = Factory.CreateObject(typeof(IRequestList)) as IRequestList;
            requestList.Add(request);
            IResponseList responseList = ServiceClient.Execute(requestList);
            return responseList[0];
        }

        /// <summary>
        /// Create an IRequestList object containing IRequest objects.
        /// </summary>
        /// <returns>An IRequestList object which contains a list of IRequest objects.</returns>
        public static IRequestList CreateRequestList()
        {
            return Factory.CreateObject(typeof(IRequestList)) as IRequestList;
        }

        /// <summary>
        /// Execute each IRequest object and pass back a IResponseList object that contains corresponding IResponse objects.
        /// </summary>
        /// <param name="requestList">An IRequestList object which holds a list of IRequest objects.</param>
        /// <returns>An IResponseList object which contains IResponse objects from the service provider(s).</returns>
        /// <exception cref="InvalidAppServerSessionException">Thrown 
        /// if the service provider returns with a error indicating the web session has expired 
        /// (opposed to the user manually logging out.</exception>
        public static IResponseList ExecuteRequestList(IRequestList requestList, 
            bool throwInvalidAppServerSessionException = false)
        {
            // Responses are validated in order, so the first failing response aborts the loop and
            // later ones are never checked.
            IResponseList responseList = null;
            try
            {
                responseList = ServiceClient.Execute(requestList);
                for (var i = 0; i < responseList.Count; i++)
                {
                    responseList[i].Validate();
                }
            }
            catch (Meldanix.Public.ServiceException e)
            {
                if (throwInvalidAppServerSessionException && e.Error.ErrorCode == "SESSION_NOT_FOUND")
                {
                    throw new InvalidAppServerSessionException(Strings.GetString("STR_RC_INVALIDSESSIONID"));
                }
                throw;
            }

            return responseList;
        }

        /// <summary>
        /// Creates an IQueryToken object for query XML documents.
        /// </summary>
        /// <param name="queryType">Query type (e.g., table, local search, etc.).</param>
        /// <returns>IQueryToken</returns>
        public static IQueryToken CreateQueryToken(string queryType)
        {
            IQueryToken token = Factory.CreateObject(typeof(IQueryToken)) as IQueryToken;
            token.QueryType = queryType;
            return token;
        }

        /// <summary>
        /// Thrown when CreateRequest gets no session id and the caller did not ask for
        /// InvalidAppServerSessionException. Both types carry ServiceError.SessionNotFound.
        /// </summary>
        public class SessionNotFoundException : MeldanixException
        {
            public SessionNotFoundException(String msg)
                : base(msg, ServiceError.SessionNotFound, 0)
            { }
        }
    }
    /// <summary>
    /// Exception class which gets thrown when a session expired is found.
    /// </summary>
    public class InvalidAppServerSessionException: MeldanixException
    {

        public InvalidAppServerSessionException(String msg)
            : base(msg, ServiceError.SessionNotFound, 0)
        { }
    }

    public class WebClientState : ClientState
    {
        public override String GetState()
        {
            // Supplies the ASP.NET session id as the client state. This throws when there is no
            // current HttpContext or session.
            return HttpContext.Current.Session.SessionID;
        }
    }
}
