/*
 * Wraps a script service client so that request and response lists are recorded in a web service
 * profile around each call. The synchronous Execute profiles the requests before the call and the
 * responses after it, and skips responses when the call throws. The asynchronous pair carries the
 * profile in a private AsyncResult: BeginExecute returns one and wraps the callback so it receives
 * one too, and EndExecute unwraps it to reach the base result and profile the responses. All three
 * entry points reject a null argument and any call after disposal.
 */
using System;

using Core = Meldanix.Public;

using Meldanix.Services;
using Meldanix.Unity.Scripts.Runtime;

namespace Meldanix.Unity.Scripts.Engine.Core
{
    internal partial class CoreScriptServiceClient : ScriptServiceClient
    {
        public override Core::IResponseList Execute( Core::IRequestList requests )
        {
            if( requests == null ) { throw new ArgumentNullException( "requests" ); }
            if( IsDisposed ) { throw new ObjectDisposedException(GetType().FullName); }
            var profile = new OSPWebServiceProfile();
            Core::IResponseList responses = null;
            try
            {
                MaybeWriteWebServiceProfile( profile, requests );
                responses = base.Execute( requests );
            }
            finally
            {
                // When the base call throws, responses is still null, so only the requests are
                // profiled.
                if( responses != null ) { MaybeWriteWebServiceProfile( profile, responses ); }
            }
            return responses;
        }

        public override IAsyncResult BeginExecute( Core::IRequestList requests ,
            AsyncCallback callback , object asyncState )
        {
            if( requests == null ) { throw new ArgumentNullException( "requests" ); }
            if( IsDisposed ) { throw new ObjectDisposedException(GetType().FullName); }
            var profile = new OSPWebServiceProfile();
            MaybeWriteWebServiceProfile( profile, requests );
            // The callback gets a new wrapper around the inner result carrying the same profile,
            // so it can pass that to EndExecute. A null callback stays null.
            AsyncCallback wrappedCallback = callback == null ? null : (AsyncCallback)( ar => callback( new AsyncResult( ar, profile ) ) );
            return ( new AsyncResult( base.BeginExecute( requests , wrappedCallback , asyncState ), profile ) );
        }

        public override Core::IResponseList EndExecute( IAsyncResult asyncResult )
        {
            if( asyncResult == null ) { throw new ArgumentNullException( "asyncResult" ); }
            if( IsDisposed ) { throw new ObjectDisposedException(GetType().FullName); }
            // The cast throws InvalidCastException for any IAsyncResult that BeginExecute here did
            // not return.
            OSPWebServiceProfile profile = ((AsyncResult)asyncResult).WebServiceProfile;
            // The inner result is passed to the base EndExecute, not the wrapper itself.
            Core::IResponseList responses = base.EndExecute( ((AsyncResult)asyncResult).InnerResult );
            MaybeWriteWebServiceProfile( profile, responses );
            return responses;
        }

        #region Construction and destruction

        public CoreScriptServiceClient( Core::IServiceClient serviceClient ) : base( serviceClient )
        { }

        protected override void Dispose( bool disposing )
        {
            // The flag is set before base disposal, so later calls are refused even if the base
            // Dispose throws.
            try { IsDisposed = true; }
            finally { base.Dispose( disposing ); }
        }

        #endregion Construction and destruction

        #region private

        private bool IsDisposed { get; set; }

        /// <summary>
        /// The profile writes request and response lists; lists of another kind are not profiled.
        /// </summary>
        private static void MaybeWriteWebServiceProfile( OSPWebServiceProfile profile, Core::IRequestList requests )
        {
            Meldanix.Types.RequestList requestList = requests as Meldanix.Types.RequestList;
            if( requestList != null ) { profile.RequestReceived( requestList ); }
        }

        private static void MaybeWriteWebServiceProfile( OSPWebServiceProfile profile, Core::IResponseList responses )
        {
            Meldanix.Types.ResponseList responseList = responses as Meldanix.Types.ResponseList;
            if( responseList != null ) { profile.ResponseSent( responseList ); }
        }

        /// <summary>
        /// Forwards every IAsyncResult member to the inner result and adds the profile, which
        /// EndExecute needs after the call completes.
        /// </summary>
        private class AsyncResult : IAsyncResult
        {
            public IAsyncResult InnerResult { get { return ( _innerResult ); } }
            public OSPWebServiceProfile WebServiceProfile { get { return ( _webServiceProfile ); } }

            #region IAsyncResult Members

            object IAsyncResult.AsyncState { get { return( InnerResult.AsyncState); } }
            public System.Threading.WaitHandle AsyncWaitHandle { get { return ( InnerResult.AsyncWaitHandle ); } }
            public bool CompletedSynchronously { get { return ( InnerResult.CompletedSynchronously ); } }
            public bool IsCompleted { get { return ( InnerResult.IsCompleted ); } }
            #endregion

            public AsyncResult( IAsyncResult innerResult , OSPWebServiceProfile webServiceProfile)
            {
                _innerResult = innerResult;
                _webServiceProfile = webServiceProfile;
            }

            private readonly IAsyncResult _innerResult;
            private readonly OSPWebServiceProfile _webServiceProfile;
        }
        #endregion private
    }
}
