using System;
using System.Reflection;
using Meldanix.Types;

namespace Meldanix.Services
{
	/// <summary>
	/// This class encapsulates a service method instance:
	///		-	the service method definition
	///		-	the method's MethodInfo data
	///		-	whether the request is tracked
	/// </summary>
	internal sealed class ServiceMethodInstance
	{
		internal ServiceMethodInstance( MethodInfo methodInfo, ServiceMethod sm, bool isTracked )
		{
			ServiceMethod = sm;
			MethodInfo = methodInfo;
			IsTracked = isTracked;
		}

		/// <summary>
		/// The the invoked service method definition
		/// </summary>
		internal ServiceMethod ServiceMethod { get; private set; }

		/// <summary>
		///  Gets the service method's runtime assembly type information
		/// </summary>
		internal MethodInfo MethodInfo { get; private set; }

		/// <summary>
		/// Indicates if the service request event should be logged by the security server
		/// </summary>
		internal bool IsTracked { get; private set; }

		#region --------------------public methods----------------------------------------

		/// <summary>
		/// Executes the service method 
		/// </summary>
		/// <param name="handler"></param>
		/// <param name="request"></param>
		/// <param name="authenticationContext"></param>
		/// <param name="isLocal"></param>
		/// <returns></returns>
		internal Response Execute( ServiceClassSkeleton handler, Request request, AuthenticationContextBase authenticationContext, bool isLocal ) {

			Response response;
			response = new Response(request.Guid);
			response.SerializationContext = request.SerializationContext;
			// The context is pushed before any event fires, so handlers of the begin and pre
			// events can already read ServiceMethodContext.Current.
			ServiceMethodContext.Create ( handler, request, response, authenticationContext );
			String serviceRequestPath = ServiceItemCache.GetFullPath( request.ServiceProvider, request.Name );
			object service_request_key = null;

			try {
				// The key returned here is handed back to the end event. It stays null if the
				// begin handler or anything before it throws.
				service_request_key = ServicesApplication.OnBeginSvcMethodInvoke( serviceRequestPath );

				ServicesApplication.OnPreRequestHandlerExecute( request, response, authenticationContext, IsTracked );

				// Service methods take no arguments; they read input and write output through
				// ServiceMethodContext.Current.
				MethodInfo.Invoke( handler, new Object[0] );

				ServicesApplication.OnPostRequestHandlerExecute( request, response, authenticationContext, IsTracked );
			} finally {
				// Runs even when the method throws, so the thread's context stack stays balanced
				// and the end event always pairs with the begin event.
				ServiceMethodContext.Destroy();
				ServicesApplication.OnEndSvcMethodInvoke( service_request_key, response );
			}

			return response;
		}

		#endregion

	}
}
