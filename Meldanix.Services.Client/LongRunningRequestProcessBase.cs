/*
 * Runs a list of requests on a service connection with the client's timeout extended, for work
 * that may take longer than a normal call. The constructors keep the list and the connection.
 * ExecuteWithoutTimeout adds the connection's current session ID to the list's authentication
 * token, lets the connection prepare the list, and then executes it inside a
 * SoapServiceClientTimeoutExtender scope. CanTimeout returns false, and AbortLongRunningProcess
 * forwards to the inherited Abort.
 */
using System;
using Meldanix.Public;
using Meldanix.Types;

namespace Meldanix.Services.Client
{
    /// <summary>
    /// Provides the base implementation for executing long-running <see cref="Request"/> objects.
    /// </summary>
    public abstract class LongRunningRequestProcessBase : ClientProcess
    {
        private readonly RequestList _requestList;
        private readonly ServiceConnection _connection;

        #region Constructor/Destructor

        /// <summary>
        /// Constructor
        /// </summary>
        protected LongRunningRequestProcessBase(ServiceConnection connection, Request request) :
            this(connection, new RequestList() { request })
        {
            // This check runs only after the chained constructor has built the one-item list.
            if (request == null)
                throw new ArgumentNullException(nameof(request));
        }

        /// <summary>
        /// Constructor
        /// </summary>
        protected LongRunningRequestProcessBase(ServiceConnection connection, RequestList requestList)
        {
            if (requestList == null)
                throw new ArgumentNullException(nameof(requestList));

            _connection = connection;
            _requestList = requestList;
        }

        #endregion

        #region Helpers

        private void EnsureAuthentication()
        {
            // Create an authentication token if it does not exist.
            if (_requestList.AuthenticationToken == null)
            {
                // An existing token is kept, so parameters already on it remain; the session ID is
                // added on every call from the connection's current SessionID.
                _requestList.AuthenticationToken = new AuthenticationToken();
            }

            _requestList.AuthenticationToken.AddParameterSessionID(_connection.SessionID);

            // Runs after the token is set, so the connection prepares the list with the session ID
            // already in place.
            _connection.PrepareRequest(_requestList);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Long-running processes report that they can't time out.
        /// </summary>
        internal override bool CanTimeout => false;

        #endregion

        #region Methods

        /// <summary>
        /// Executes the request against the server - soap timeout is infinite
        /// </summary>
        public ResponseList ExecuteWithoutTimeout()
        {
            EnsureAuthentication();
            IServiceClient oClient = _connection.ServiceClient;
            // The extender is disposed when the using block exits, including when Execute throws.
            // The "as" cast gives null if the client returns something other than a ResponseList.
            using (new SoapServiceClientTimeoutExtender(oClient))
            {
                return oClient.Execute(_requestList) as ResponseList;
            }
        }

        /// <summary>
        /// Aborts the long running process.
        /// </summary>
        public void AbortLongRunningProcess()
        {
            Abort();
        }
        #endregion

        #region IDisposable Members

        protected override void Dispose(bool isDisposing)
        { }

        #endregion
    }
}
