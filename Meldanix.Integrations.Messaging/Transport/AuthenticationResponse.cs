using System.Net.Http.Headers;

namespace Meldanix.Integrations.Messaging.Transport
{
	/// <summary>
	/// Object to hold authentication information 
	/// </summary>
	public class AuthenticationResponse
	{
		/// <summary>
		/// Authentication token.
		/// </summary>
		public OffRampAuthenticationToken AuthorizationToken { get; set; }
		/// <summary>
		/// Http response headers received from the authentication call.
		/// </summary>
		public HttpResponseHeaders ResponseHeaders { get; set; }
		/// <summary>
		/// Http response headers received from the authentication call.
		/// </summary>
		public HttpContentHeaders ResponseContentHeaders { get; set; }
	}
}
