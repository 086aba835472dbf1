using System;
using Meldanix.Types;

namespace Meldanix.Services
{
    /// <summary>
    /// This class provides events fired for requests handled by the worker pool
    /// </summary>
    public static class ServicesApplication
    {
        /// <summary>
        /// A copy of the request is passed as the sender as well as inside the arguments.
        /// </summary>
        internal static void OnPreRequestHandlerExecute(Request request, Response response, AuthenticationContextBase context, bool isTracked)
        {
            if (PreRequestHandlerExecute != null)
            {
                PreRequestHandlerExecute(request, new RequestHandlerExecuteEventArgs(request, response, isTracked, context));
            }
        }

        internal static void OnPostRequestHandlerExecute(Request request, Response response, AuthenticationContextBase context, bool isTracked)
        {
            if (PostRequestHandlerExecute != null)
            {
                PostRequestHandlerExecute(request, new RequestHandlerExecuteEventArgs(request, response, isTracked, context));
            }
        }
        
        /// <summary>
        /// Fires before the request handler's execute method is invoked
        /// </summary>
        public static event EventHandler<RequestHandlerExecuteEventArgs> PreRequestHandlerExecute;

        /// <summary>
        /// Fires after the request handler's execute method is invoked
        /// </summary>
        public static event EventHandler<RequestHandlerExecuteEventArgs> PostRequestHandlerExecute;

        /// <summary>
        /// This event fires immediately before a service method is invoked.
        /// </summary>
        public static event BeginSvcMethodInvokeDelegate BeginSvcMethodInvoke;
        /// <summary>
        /// The event delegate for BeginSvcMethodInvoke events
        /// </summary>
        /// <param name="serviceRequestPath">The fully-qualified name of the service which was just invoked, for example [SELF]/DocMan/CreateDoc</param>
        /// <returns>An arbitrary object that will be passed back to the EndSvcMethodInvoke event when this service method finishes</returns>
        public delegate object BeginSvcMethodInvokeDelegate( string serviceRequestPath );

        /// <summary>
        /// This event fires immediately after a service method has finished invoking (even if the service method threw an exception).
        /// </summary>
        public static event EndSvcMethodInvokeDelegate EndSvcMethodInvoke;
        /// <summary>
        /// The event delegate for EndSvcMethodInvoke events
        /// </summary>
        /// <param name="key">The key object which was passed back from when the paired BeginSvcMethodInvoke event was fired</param>
        /// <param name="response">The response that will be sent back to the client after this service method completes</param>
        public delegate void EndSvcMethodInvokeDelegate( object key, Response response );

        /// <summary>
        /// Returns null when nobody subscribes. With several subscribers, only the last handler's
        /// return value becomes the key.
        /// </summary>
        internal static object OnBeginSvcMethodInvoke( string serviceRequestPath ) {
            if ( BeginSvcMethodInvoke != null ) {
                return BeginSvcMethodInvoke( serviceRequestPath );
            } else {
                return null;
            }
        }

        /// <summary>
        /// Runs from a finally block, so a handler exception here replaces any exception the
        /// service method threw.
        /// </summary>
        internal static void OnEndSvcMethodInvoke( object key, Response response ) {
            if ( EndSvcMethodInvoke != null ) {
                EndSvcMethodInvoke( key, response );
            }
        }

    }
}
