using System.Web;
using System.Web.UI;

namespace Meldanix.Applications.Web.Utilities.ClientSideAccess
{
	/// <summary>
	/// Provides information necessary for an instance to call client-side methods.
	/// </summary>
	public class ClientSideMethodProvider : IClientSideMethodProvider
	{
		#region Member Fields

		private HttpRequest m_request;
		private HttpResponse m_response;
		private object m_owner;

		#endregion Member Fields

		#region Constructors

		/// <summary>
		/// Creates the provider.
		/// </summary>
		/// <param name="owner"></param>
		/// <param name="request"></param>
		/// <param name="response"></param>
		private ClientSideMethodProvider(object owner, HttpRequest request, HttpResponse response)
		{
			m_owner = owner;
			m_request = request;
			m_response = response;
		}

		#endregion Constructors
		#region Public Methods

		public static IClientSideMethodProvider FromPage(Page aspxPage)
		{
			// The page is both the owner whose methods get invoked and the source of the request
			// and response.
			return new ClientSideMethodProvider(aspxPage, aspxPage.Request, aspxPage.Response);
		}

		#endregion Public Methods
		#region IClientSideMethodProvider Members

		/// <summary>
		/// HTTP Request
		/// </summary>
		public HttpRequest Request
		{
			get { return m_request; }
		}

		/// <summary>
		/// HTTP Response
		/// </summary>
		public HttpResponse Response
		{
			get { return m_response; }
		}

		/// <summary>
		/// Instance this provider is servicing
		/// </summary>
		public object Owner
		{
			get { return m_owner; }
		}

		#endregion
	}
}
