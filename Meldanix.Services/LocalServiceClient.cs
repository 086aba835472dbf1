using System;
using System.Diagnostics.CodeAnalysis;
using Meldanix.Logging;
using Meldanix.Core;
using Meldanix.Common;
using Meldanix.Public;
using Meldanix.Public.Services;
using Meldanix.Types;

namespace Meldanix.Services
{
    /// <summary>
    /// Service client that dispatches requests in the local process.
    /// </summary>
    public class LocalServiceClient : ILocalServiceClient
    {
        /// <summary>
        /// Both default to true when the parameterless constructor is used.
        /// </summary>
        private bool _lockOnDispatch = true;
        private bool _localModeAuthentication = true;

        public LocalServiceClient() { }

        /// <summary>
        /// Creates a <see cref="LocalServiceClient"/> object.
        /// </summary>
        /// <param name="lockOnDispatch">Whether to lock requests when dispatching</param>
        public LocalServiceClient(bool lockOnDispatch)
        {
            _lockOnDispatch = lockOnDispatch;
        }

        /// <summary>
        /// Gets or sets whether to lock requests when dispatching. This is true by default.
        /// </summary>
        internal bool lockOnDispatch
        {
            // The getter is private, so only this class reads the flag; other code in the assembly
            // can only set it.
            private get { return _lockOnDispatch; }
            set { _lockOnDispatch = value; }
        }

        /// <summary>
        /// Gets or sets whether to use the IIS local mode authentication. This is true by default.
        /// </summary>
        public bool UseLocalModeAuthentication
        {
            get { return _localModeAuthentication; }
            set { _localModeAuthentication = value; }
        }

        /// <summary>
        /// Run the specified Requests in the specified list, and returns their corresponding Responses in
        /// a ResponseList.
        /// </summary>
        public IResponseList Execute(IRequestList requestList)
        {
            // Avoid causing a circular reference between LocalServiceClient and Dispatcher
            return new Dispatcher() { LockOnDispatch = lockOnDispatch, IsLocal = _localModeAuthentication }.DispatchAll(requestList as RequestList);
        }

        /// <summary>
        /// Unimplemented method.
        /// </summary>
        public IAsyncResult BeginExecute(IRequestList requestList, AsyncCallback callback, object asyncState)
        {
            throw new Exception("Method not implemented on LocalServiceClient");
        }

        /// <summary>
        /// Unimplemented method.
        /// </summary>
        public IResponseList EndExecute(IAsyncResult asyncResult)
        {
            throw new Exception("Method not implemented on LocalServiceClient");
        }

        /// <summary>
        /// Used by the installer and migration guides. Not intended for general use.
        /// </summary>
        public ResponseList Execute(RequestList requests, IAuthenticator authenticator)
        {
            ServiceProfileCollection profiles;
            // Always locks on dispatch, whatever lockOnDispatch is set to, and IsLocal keeps the
            // Dispatcher's own default.
            return new Dispatcher { LockOnDispatch = true }.DispatchAll(authenticator, requests, out profiles);
        }

        /// <summary>
        /// Used by the installer and migration guides. Not intended for general use.
        /// </summary>
        public Response Execute(Request request, IAuthenticator authenticator)
        {
            // Unlike the list overload above, this one passes the local-mode authentication
            // setting.
            return new Dispatcher { IsLocal = _localModeAuthentication, LockOnDispatch = true }.Dispatch(request, new AuthenticationContext(authenticator, true));
        }
    }
}
