/*
 * Dispatches a Request to its service code and reports failures as logged errors. A static service
 * method registered for the request's full path is tried first. Otherwise the service class is
 * looked up and, if it is a gateway, given a service client. Its method instance then runs between
 * checks of the input and output parameters against the method's contract.
 */
using System;
using System.Text;
using System.Reflection;
using System.Collections.Generic;
using Meldanix.Types;
using Meldanix.Services;
using Meldanix.Services.Static;
using Meldanix.Public;
using Meldanix.Logging;

namespace Meldanix.Services
{
	/// <summary>
	/// Request Handler
	/// </summary>
	public static class Handler
	{
		public static Response HandleRequest(Request r, AuthenticationContextBase authenticationContext, bool isLocal)
		{
			return HandleRequest(r, authenticationContext, isLocal, null);
		}

		public static Response HandleRequest(Request request, ServiceClient backingServiceClient)
		{
			return HandleRequest(request, null, false, backingServiceClient);
		}

		private static Response HandleRequest(Request r, AuthenticationContextBase authenticationContext, bool isLocal, ServiceClient backingServiceClient)
		{
			//First try to handle as a static service
			var response = InvokeStaticServiceMethodOrNull(r, authenticationContext, isLocal);
			// A null result sends dispatch on to the service-class lookup.
			if (response != null)
				return response;

			var serviceClass = ServiceItemCache.GetServiceClass(r.ServiceProvider, r.Name);

			// An unknown class produces an error response instead of a throw, and the message
			// names both the class path and the full service path.
			if (serviceClass == null)
			{
				Exception ex = new Exception(
					string.Format("Service class '{0}' for service path '{1}' not found.",
								  ServiceItemCache.GetClassPath(r.ServiceProvider, r.Name),
								  ServiceItemCache.GetFullPath(r.ServiceProvider, r.Name)));
				response = new Response(r.Guid);
				DiagnosticsLogger.WriteError(ex, r.Guid.ToString());
				response.Error = new ServiceError(ex);
			}
			else
			{
				try
				{
					var gatewayServiceClass = serviceClass as IGatewayServiceClass;

					if (gatewayServiceClass != null)
					{
						gatewayServiceClass.Client = backingServiceClient ?? gatewayServiceClass.NewServiceClient();
						// The session id comes from the "sessionID" parameter of the request's
						// authentication token. The cast requires the token to be IParameterized,
						// and a failed cast is caught below.
						gatewayServiceClass.Client.SessionId = Convert.ToString(((IParameterized)r.AuthenticationToken).Parameters.Values["sessionID"]);
					}

					HandleRequest(serviceClass, r, out response, authenticationContext, isLocal);
				}
				catch (TargetInvocationException tie)
				{
					// The out argument is assigned only when Execute returns. So response is still
					// null if the input check or execution failed, but holds the method's response
					// if only the output check failed.
					if (response == null)
						response = new Response(r.Guid);

					processException(tie.InnerException, response, serviceClass);
				}
				catch (Exception ex)
				{
					if (response == null)
						response = new Response(r.Guid);

					processException(ex, response, serviceClass);
				}
			}
			return response;
		}

		/// <summary>
		/// Unlike the service-class path, a failure here always becomes a new response whose Error
		/// is set by CreateResponseFromException.
		/// </summary>
		private static Response InvokeStaticServiceMethodOrNull(Request request, AuthenticationContextBase authenticationContext, bool isLocal)
		{
			Response response = null;
			var methodInstance = ServiceItemCache.GetStaticServiceMethodInstance(ServiceItemCache.GetFullPath(request.ServiceProvider, request.Name));
			if (methodInstance != null)
			{
				try
				{
					response = methodInstance.Execute(request, authenticationContext, isLocal);
				}
				catch (TargetInvocationException tie)
				{
					response = CreateResponseFromException(tie.InnerException, request.Guid);
				}
				catch (Exception ex)
				{
					response = CreateResponseFromException(ex, request.Guid);
				}
			}
			return response;
		}

		/// <summary>
		/// The service class sees the exception and the response first, and if it sets Cancel
		/// nothing is logged. Otherwise the exception is logged under the response Guid.
		/// </summary>
		private static void processException(Exception e, Response response, ServiceClassSkeleton serviceClass)
		{
			var args = new ServiceClassExceptionArgs();
			args.Exception = e;
			args.Response = response;

			serviceClass.OnException(args);

			if(!args.Cancel)
			{
				var clientString = response.Guid.ToString();

				DiagnosticsLogger.WriteError(e, clientString);
			}
		}

		/// <summary>
		/// Returns the authenticator that the named provider gives for the token. An unknown
		/// provider name throws InvalidOperationException.
		/// </summary>
		public static IAuthenticator Authenticate(string serviceProviderName, AuthenticationToken authToken)
		{
			var provider = ServiceItemCache.GetServiceProvider(serviceProviderName);

			if (provider == null)
				throw new InvalidOperationException("No ServiceProvider for the requested name: '" + serviceProviderName + "'");

			return provider.GetAuthenticator(authToken);
		}

		/// <summary>
		/// Runs the method instance for the full path between a check of the request against its
		/// input parameters and a check of the response against its output parameters.
		/// </summary>
		public static void HandleRequest(ServiceClassSkeleton serviceClass, Request r, out Response re, AuthenticationContextBase authenticationContext, bool isLocal)
		{
			var path = ServiceItemCache.GetFullPath(r.ServiceProvider, r.Name);
			var method = ServiceItemCache.GetServiceMethodInstance(path);

			if (method == null)
				throw new Exception("Request for '" + path + "' is not recognized.");

			verifyInputParameters(r, method);

			//Do the actual work...
			re = method.Execute(serviceClass, r, authenticationContext, isLocal);

			verifyOutputParameters(re, method);
		}

		/// <summary>
		/// A missing required parameter throws ArgumentException, and a missing one with a
		/// non-empty DefaultValue is added to the bag. Any supplied name not in the contract throws
		/// ApplicationException. For example, contract {a required, b default "5"} with request {a,
		/// c} adds b = "5", leaves {c} and throws naming c.
		/// </summary>
		private static void verifyParameters(IParameterized parameterized, ServiceMethodInstance method, List<ServiceParameter> paramz, string message, string message2)
		{
			var theRest = Utility.CreateParameterDictionary(parameterized.Parameters);

			string argName;
			object argValue = null;
			foreach (ServiceParameter a in paramz)
			{
				argName = a.Name;

				if (!theRest.TryGetValue(argName, out argValue))
				{
					if (a.IsRequired)
						throw new ArgumentException(string.Concat(message2, " '", a.Name, "' is missing for: ", buildMethodString(method)));

					if (!string.IsNullOrEmpty(a.DefaultValue))
						parameterized.AddParameter(argName, a.DefaultValue);
				}

				// Removing every contract name, present or not, leaves theRest holding only
				// undeclared parameters.
				theRest.Remove(argName);
			}

			if (theRest.Count > 0)
			{
				var sb = new StringBuilder(theRest.Keys.Count * 10);
				foreach (var k in theRest.Keys)
				{
					sb.AppendFormat("{0}, ", k.ToString());
				}

				// ToString(0, Length - 2) drops the trailing ", " after the last name.
				throw new ApplicationException(string.Format(@"Request contains one or more parameters ( {0} ) not specified in the contract for: {1})", sb.ToString(0, sb.Length - 2), buildMethodString(method)));
			}
		}

		private static string buildMethodString(ServiceMethodInstance method)
		{
			return string.Format("{0} (Method: '{1}', Type: '{2}'", method.ServiceMethod.Name, method.MethodInfo.Name, method.MethodInfo.DeclaringType.AssemblyQualifiedName);
		}

		private static void verifyInputParameters(Request request, ServiceMethodInstance method)
		{
			var certainParameters = method.ServiceMethod.InputParameters;

			verifyParameters(request, method, certainParameters, "verifyInputParameters", "Required input parameter");
		}

		private static void verifyOutputParameters(Response response, ServiceMethodInstance method)
		{
			var certainParameters = method.ServiceMethod.OutputParameters;

			verifyParameters(response, method, certainParameters, "verifyOutputParameters", "Required output parameter");
		}

        /// <summary>
        /// Logs the exception under the request Guid and returns a Response whose Error wraps it.
        /// </summary>
        public static Meldanix.Types.Response CreateResponseFromException(Exception exception, Guid requestGuid)
        {
            DiagnosticsLogger.WriteError(exception, requestGuid.ToString());
            var error = new Meldanix.Types.ServiceError(exception);
            // Only MeldanixException supplies an error code. Other exceptions keep the ServiceError
            // default.
            var exceptionToCheck = exception as MeldanixException;
            if (exceptionToCheck != null)
            {
                error.ErrorCode = exceptionToCheck.ErrorCode;
            }
            return new Meldanix.Types.Response { Guid = requestGuid, Error = error };
        }
	}
}
