using System;
using System.Runtime;
using System.Security.Principal;
using Meldanix.Core;
using Meldanix.Logging;
using Meldanix.Server.Diagnostics;
using static Meldanix.Services.Configuration;
using Meldanix.Types;
using System.Web.Services;
using System.ComponentModel;
using System.Web;
using System.Threading;

namespace Meldanix.Services.Web {
	/// <summary>
	/// This is the ASMX entry point to the server.  User's call the Execute method, which forwards requests to the appropriate process.
	/// </summary>
	[ToolboxItem(false)]
	public class Service : WebService {

		#region Throttle

		/// <summary>
		/// Delay in milliseconds applied before each Execute. Zero or negative disables it.
		/// </summary>
		public static int throttle = 0;

		/// <summary>
		/// Read once per process from the machine-level environment variable. A missing or
		/// non-integer value leaves throttling off.
		/// </summary>
		static Service() {
			int throttleConfig = 0;
			string throttleString = Environment.GetEnvironmentVariable("_AppServer_Throttle", EnvironmentVariableTarget.Machine);
			if (!String.IsNullOrEmpty(throttleString) && Int32.TryParse(throttleString, out throttleConfig)) {
				throttle = throttleConfig;
			}
		}

		public static void ThrottleIfConfigured() {
			if (throttle > 0) {
				Thread.Sleep(throttle);
			}
		}

		#endregion Throttle


		/// <summary>
		/// Tests io the server is up and running, use WebServiceSender.PingServer
		/// </summary>
		[WebMethod(EnableSession = true)]
		public string Ping() {
			return ServiceUtility.Ping();
		}

		/// <summary>
		/// This is where main calls to the server ultimately come in.
		/// </summary>
		/// <param name="strXML">The request from the client</param>
		/// <returns></returns>
		[WebMethod(EnableSession = true)]
		public string Execute(string strXML) {
			return Execute(strXML, GetSerializationContext());
		}

		/// <summary>
		/// Converts the relevant http headers into a serialization context.
		/// </summary>
		private SerializationContext GetSerializationContext() {
			// Without an HTTP context, for example when called in-process, the client default is
			// used. When the configured minimum is Alpha10 or lower, v3 request-signature
			// validation is forced.
			SerializationContext validationContext;
			if (HttpContext.Current == null) {
				validationContext = SerializationContext.ClientDefault;

			} else if (Config.MinValidationVersion > (long)Meldanix.Types.ValidationVersion.None) {
				validationContext = SerializationContext.GetClientSerializationContext(HttpContext.Current.Request.Headers);

			} else {
				validationContext = new SerializationContext(SerializationFlags.ValidateRequestSignature_v3, HttpContext.Current.Request.Headers);
			}
			return validationContext;
		}

		/// <summary>
		/// This is where main calls to the server ultimately come in.
		/// </summary>
		/// <param name="strXML">The request from the client</param>
		/// <returns></returns>
		public static string Execute(string strXML, SerializationContext context) {
			// The delay happens before any validation, so rejected requests are delayed too.
			ThrottleIfConfigured();
			OSPWebServiceProfile webServiceProfile = new OSPWebServiceProfile();
			try {
				// Check for minimum version
				if (SerializationContext.GetValidationContextVersion(context.Flags) < Config.MinValidationVersion) {
					throw new Exception("Client does not support minimum request validation version level.");
				}

				// Set the current context before logging the request.
				OnBaseContext.Current = new ApplicationServerContext(HttpContext.Current, string.Empty, string.Empty, string.Empty, 0);

				webServiceProfile.RequestReceived(strXML);

				// Translate the request from XML into a RequestList.
				RequestList requestList = new RequestList();
				requestList.LoadItem = new LoadItemDelegate(ServiceUtility.RequestLoadAction);
				requestList.ReadXml(strXML, context);

				// Use the client provided locale.
				ServiceUtility.SetCultureLCID(requestList.LanguageCode, requestList.LanguageCodeUI);

				processHeader();

				Dispatcher d = new Dispatcher();
				// Process the requests. This function will not return until every request has been processed.
				string result = Public.Utility.ServiceObjectToXml(d.DispatchAll(requestList), context);
				webServiceProfile.ResponseSent(result);
				return result;
			} catch (Exception exception) {
				ErrorViewerWriter.Write(exception);
				webServiceProfile.ResponseSent(exception.ToString());
				return string.Empty;
			}
			finally {
				// Both thread-level states are cleared on every path so they do not leak into the
				// next request served on the same thread.
				ForwardedHeaderHelperIntenal.Clear();
				OnBaseContext.Clear();
			}
		}

		/// <summary>
		/// Processes the forwarded header of the current request.
		/// </summary>
		private static void processHeader() {
			HttpRequest request = HttpContext.Current?.Request;
			if (request != null) {
				ForwardedHeaderHelperIntenal.ProcessHeader(request.Headers["Meldanix_IsForwarded"]);
			}
		}
	}
}
