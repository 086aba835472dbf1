using System;
using Meldanix.Types;

namespace Meldanix.Services
{
    /// <summary>
    /// Arguments provided with pre / post request execution events.
    /// </summary>
    public class RequestHandlerExecuteEventArgs : EventArgs
    {
 
        /// <summary>
        /// Built fresh for every pre and post event; all values are read-only after construction.
        /// </summary>
        internal RequestHandlerExecuteEventArgs(Request request, Response response, bool isTracked, AuthenticationContextBase ac)
        {
            Request = request;
            Response = response;
            AuthenticationContext = ac;
            IsTracked = isTracked;
        }
        
        /// <summary>
        /// Gets the service request
        /// </summary>
        public Request Request { get; private set; }
        
        /// <summary>
        /// Gets if the request should be tracked
        /// </summary>
        public bool IsTracked { get; private set; }

        /// <summary>
        /// Gets the response object containing xml that will be returned to the client.
        /// </summary>
        public Response Response { get; private set; }

        /// <summary>
        /// Gets the AuthenticationContext
        /// </summary>
        public AuthenticationContextBase AuthenticationContext { get; private set; }
    }
}
