using System;
using System.Collections.Generic;
using Meldanix.Types;

namespace Meldanix.Services
{
	/// <summary>
	/// Use this class to get information specific to the currently-executing service method, e.g.,
	/// the service method request object and the authentication context.
	/// </summary>
	public class ServiceMethodContext : IDisposable
	{
		bool _disposed;

		[ThreadStatic]
		static Stack<ServiceMethodContext> _contextStack;

		/// <summary>
		/// The stack is per thread because of ThreadStatic, so each thread lazily creates its own
		/// on first use. A field initializer would run only on the first thread.
		/// </summary>
		static Stack<ServiceMethodContext> ContextStack {
			get	{ 
				if(_contextStack == null)
					_contextStack = new Stack<ServiceMethodContext>(5);
				return _contextStack; 
			}
		}

		ServiceMethodContext(ServiceClassSkeleton handler, Request request, Response response, AuthenticationContextBase authenticationContext)
		{
			Request = request;
			Response = response;
			Handler = handler;
			AuthenticationContext = authenticationContext;
		}

		/// <summary>
		/// Contexts nest: a service method that calls another pushes a new context, and Current
		/// always sees the innermost one.
		/// </summary>
		internal static void Create ( ServiceClassSkeleton handler, Request request, Response response, AuthenticationContextBase authenticationContext ) {
			var smc = new ServiceMethodContext ( handler, request, response, authenticationContext );
			ContextStack.Push ( smc );
		}

		/// <summary>
		/// Pops and disposes the innermost context. It does nothing on an empty stack, so an
		/// unmatched Destroy cannot throw here.
		/// </summary>
		internal static void Destroy () {
			if ( ContextStack.Count > 0 ) {
				ContextStack.Pop ().Dispose ();
			}
		}

		/// <summary>
		/// Get the current service method context
		/// </summary>
		public static ServiceMethodContext Current
		{
			// Returns null when no service method is running on this thread.
			get 
			{
				ServiceMethodContext smc = null;
				if(ContextStack.Count > 0)
					smc = ContextStack.Peek();
				return smc;
			}
		}

		/// <summary>
		/// Get the authenticator for the current service method context
		/// </summary>
		public IAuthenticator Authenticator
		{
			get
			{
                if (AuthenticationContext == null) {
                    return null;
                }

                return AuthenticationContext.Authenticator;
			}
		}   

        /// <summary>
        /// Get the request object for the current service method context
        /// </summary>
        public Request Request
        {
            get; private set;
        }
        
        /// <summary>
        /// Get/set the response object for the current service context
        /// </summary>
        public Response Response {
            get; set;
        }

        /// <summary>
        /// Gets the authentication context for the current service method context.
        /// </summary>
        public AuthenticationContextBase AuthenticationContext {
            get; private set;
        }

        /// <summary>
        /// Gets the executing service class instance.
        /// </summary>
        public ServiceClassSkeleton Handler {
            get; private set;
        }

		#region Implement Dispose

		/// <summary>
		/// Releases the resources held by this context
		/// </summary>
		/// <param name="disposing"></param>
		protected virtual void Dispose(bool disposing)
		{
			// Only an authenticator that is not wrapped is closed here. A wrapped context leaves
			// closing to whoever wraps it.
			if(!_disposed) 			{
				if ( disposing ) {
					//close the authenticator, if necessary
                    if ( AuthenticationContext != null && !AuthenticationContext.IsWrapped ) {
                        AuthenticationContext.Authenticator.Close ();
                    }
				}
			}

			// Set even when disposing is false, so a second Dispose call never closes the
			// authenticator twice.
			_disposed = true;
		}


		///<summary>
		/// Implement IDisposable to release unmanaged resources
		///</summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion
	}
}
