using Meldanix.Logging;
using System.Configuration;
using System.Web;

namespace Meldanix.Server
{
    /// <summary>
    /// Provides SSL check methods
    /// </summary>
	public static class SSLCheckUtility
	{
		/// <summary>
		/// Read once per process; a changed setting takes effect only after a restart.
		/// </summary>
		private static bool? _allowInsecureConnection;
		private static bool getConfiguredAllowInsecureConnection()
		{
            string insecureConnections = ConfigurationManager.AppSettings["AllowInsecureConnection"];
			Logger.ILogger.LogTraceProfile("AllowInsecureConnection is configured as " + (insecureConnections ?? "null"));
			// Default is false
			bool retVal;
			// Any missing or unparsable value, including null, leaves insecure connections
			// refused.
			if (!bool.TryParse(insecureConnections, out retVal))
			{
				retVal = false;
			}
			return retVal;
		}
		/// <summary>
		/// Gets a value indicating whether [allow insecure connection].
		/// </summary>
		/// <value>
		/// <c>true</c> if [allow insecure connection]; otherwise, <c>false</c>.
		/// </value>
		private static bool AllowInsecureConnection
		{
			get
			{
				if (_allowInsecureConnection == null)
				{
					_allowInsecureConnection = getConfiguredAllowInsecureConnection();
				}
				return _allowInsecureConnection.Value;
			}
		}
		/// <summary>
		/// Sets the appropriate response.
		/// </summary>
		/// <param name="request">The request.</param>
		/// <param name="response">The response.</param>
		public static void SetAppropriateResponse(HttpRequest request, HttpResponse response)
		{
			// Only sets the status; the caller decides whether to end the response.
			if (!AllowInsecureConnection && !request.IsSecureConnection)
			{
				// 403 with sub-status 4 is the IIS code for "SSL required".
				response.StatusCode = 403; //Forbidden, client does have access the content, the identity is known to the server.
				response.SubStatusCode = 4; //SSL required
				response.StatusDescription = "SSL required"; //Appended to HTTP statuscode
				Logger.ILogger.LogTraceProfile("The server is configured to only allow secure connections. But a request to '" +
				                              request.Url + "' was sent over insecure connection.");
            }
		}
		/// <summary>
		/// Sets the secure cookies.
		/// </summary>
		/// <param name="request">The request.</param>
		/// <param name="response">The response.</param>
		public static void SetSecureCookies(HttpRequest request, HttpResponse response)
		{
			// Cookies are marked secure only on secure requests, so when insecure connections are
			// allowed, cookies on plain HTTP still reach the browser.
			if (request.IsSecureConnection)
			{
				for (int index = 0; index < response.Cookies.Count; index++)
				{
					response.Cookies[index].Secure = true;
				}
			}
		}
	}
}
